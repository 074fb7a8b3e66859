/*
 * Loading screen whose only behaviour is a slider that callers set through SetSliderValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameLoading : BaseUIPage
{
    private Slider slider;

    public UIGameLoading() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameLoading";
    }

    protected override void Awake()
    {
        slider = transform.Find("Slider").GetComponent<Slider>();
    }

    /// <summary>
    /// The value goes straight to Slider.value, which Unity clamps to the slider's min and max.
    /// </summary>
    public void SetSliderValue(float _value)
    {
        slider.value = _value;
    }
}
