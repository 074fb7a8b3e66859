/*
 * From a fresh save, takes the 10-coin day-one reward, opens the shop and presses buy on the
 * 100-coin offer; the platform call is made but nothing answers, so the start page still shows 10
 * coins.
 */
using Xunit;

public class ShopTest
{
    [Fact]
    public void ShopOpensFromTheStartPageWithItsOffersAndGoesBack()
    {
        string output = Player.Play(Player.NewData(), "click Button_Get; frames 60; click GoldPanel/Button_Shop; screen; click Offer_Coins100/Button_Buy; click UIGameShop/Button_Black; screen");
        string shop = Player.Part(output, "screen");
        Assert.Contains("Content/Offer_Coins100/Button_Buy/Text_MoneyNum \"$0.99\"", shop);
        Assert.Contains("Content/Offer_Coins1000/Text_CommodityNum \"1000\"", shop);
        Assert.Contains("Content/Offer_RolePack/Button_Buy/Text_MoneyNum \"$2.99\"", shop);
        // Arguments are goods id, price and coins.
        Assert.Contains("PlatformUtil.OnBuyGoogs coins100 0.99 100", output);
        string back = Player.Part(output, "screen", 1);
        Assert.Contains("UIGameStart/GoldPanel/Text_Money \"10\"", back);
        Assert.Contains("UIGameStart/Button_Start [button]", back);
        Assert.DoesNotContain("UIGameShop", back);
    }
}
