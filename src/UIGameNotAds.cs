/*
 * Remove-ads offer page: refuse closes it, while restore and buy pass the same removeads product
 * ID to the platform purchase calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameNotAds : BaseUIPage
{
    private Button closeBtn;
    private Button restoreBtn;
    private Button buyBtn;
    public UIGameNotAds() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameNotAds";
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("Request/Static_Image_Bg/Button_Refuse").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage<UIGameNotAds>();
        });

        restoreBtn = transform.Find("Request/Static_Image_Bg/Button_Synchronize").GetComponent<Button>();
        restoreBtn.onClick.AddListener(() =>
        {
            PlatformUtil.Instance().OnRestoreIAP("removeads");
        });
        buyBtn = transform.Find("Request/Static_Image_Bg/Button_Buy").GetComponent<Button>();
        buyBtn.onClick.AddListener(() =>
        {
            // The price is parsed from a literal and passed with 0 as the third argument; the page
            // stays open after this call.
            PlatformUtil.Instance().OnBuyGoogs("removeads", double.Parse("2.99"), 0);
        });
    }
}
