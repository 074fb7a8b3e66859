/*
 * Rating prompt page: the OK button closes the page and then asks the platform to open the app
 * store, while the close button only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameEvaluate : BaseUIPage
{
    private Button okBtn;
    private Button closeBtn;

    public UIGameEvaluate() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameEvaluate";
    }

    protected override void Awake()
    {
        okBtn = transform.Find("Star/Button_Ok").GetComponent<Button>();
        okBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
            PlatformUtil.Instance().OnGoAppStore();
        });
        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
        });
    }
}
