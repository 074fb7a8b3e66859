/*
 * Boots the game inside the test process, buys goods by feeding SDK callback strings straight to
 * GameSdkManager, and checks each purchase in the saved JSON and on screen; a separate process on
 * the same data folder then checks that they are read back at launch.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The one test that boots the game in this process: a paid purchase can only come from the
// test's own call of GameSdkManager.SDKCallBack.
public class PaidPurchaseTest
{
    private static void Click(string path)
    {
        // Pages sit under UIRoot/NormalRoot as instantiated clones, hence "(Clone)" in the path;
        // the click is invoked on the Button with null event data.
        GameObject.Find("UIRoot").transform.Find("NormalRoot/" + path).GetComponent<Button>().OnPointerClick(null);
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) UnityPlayer.Frame();
    }

    [Fact]
    public void PaidPurchasesGiveWhatWasBoughtAndReadBackOnTheNextLaunch()
    {
        // Starts at 10 coins: coins100 brings it to 110, then the paying rewarded ad to 160.
        string data = Player.Returning("\"PlayerToken\":10");
        UnityPlayer.dataPath = data;
        Program.Boot();
        GameSdkManager sdk = Singleton<GameSdkManager>.Instance;

        Click("UIGameStart(Clone)/Button_NoAds");
        sdk.SDKCallBack("BuyGoods removeads");
        Assert.Equal(1, (int)Player.Saved(data)["NotAds"]);
        Assert.False(UIManager.Instance.GetPage<UIGameNotAds>().isActive());

        Click("UIGameStart(Clone)/GoldPanel/Button_Shop");
        Transform shop = UIManager.Instance.GetPage<UIGameShop>().transform;
        sdk.SDKCallBack("BuyGoods coins100");
        Assert.Equal(110, (int)Player.Saved(data)["PlayerToken"]);
        // The coins are saved at once but shown later: objects appear under Image_Gold within 5
        // frames, and the text reads 110 only after 60 more.
        Frames(5);
        Assert.True(shop.Find("GoldPanel/Image_Gold").childCount > 0);
        Frames(60);
        Assert.Equal("110", shop.Find("GoldPanel/Text_Money").GetComponent<Text>().text);

        sdk.SDKCallBack("BuyGoods rolepack");
        Frames(1);
        Assert.Equal("[1,2,3]", Player.Saved(data)["PlayerRoles"].ToJson());
        Assert.Null(shop.Find("ShopScroll/Viewport/Content/Offer_RolePack(Clone)"));
        Assert.NotNull(shop.Find("ShopScroll/Viewport/Content/Offer_Coins100(Clone)"));

        // Neither a "Rewarded 0" answer nor an unknown goods id changes the coins; "Rewarded 1"
        // adds 50.
        sdk.SDKCallBack("Rewarded 0 TokenReward");
        sdk.SDKCallBack("BuyGoods nosuchgoods");
        Assert.Equal(110, (int)Player.Saved(data)["PlayerToken"]);
        sdk.SDKCallBack("Rewarded 1 TokenReward");
        Assert.Equal(160, (int)Player.Saved(data)["PlayerToken"]);

        string next = Player.Play(data, "screen; click GoldPanel/Button_Shop; screen");
        Assert.Contains("PlatformUtil.OnCloseAdBanner", next);
        Assert.DoesNotContain("OnShowAdBanner", next);
        Assert.Contains("UIGameStart/Button_NoAds [button disabled]", Player.Part(next, "screen"));
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"160\"", Player.Part(next, "screen"));
        Assert.DoesNotContain("Offer_RolePack", Player.Part(next, "screen", 1));
        Assert.Contains("Offer_Coins100/Button_Buy", Player.Part(next, "screen", 1));
    }
}
