/*
 * Handles space-separated result messages from the platform SDK and applies them to game data and
 * UI. The first word picks the kind: Rewarded (ad rewards), Interstitial (return to the start
 * state) or BuyGoods (purchases). The words after it carry the details, e.g. "Rewarded 1
 * TokenReward" adds the ad gold reward. Init does nothing.
 */
using UnityEngine;

public class GameSdkManager : Singleton<GameSdkManager>
{
    public void Init()
    {

    }

    public void SDKCallBack(string _value)
    {
        // Word order: the kind first, then for Rewarded a success flag and an ad kind, and for
        // BuyGoods a product id.
        string[] str = _value.Split(' ');
        if (str.Length <= 0)
        {
            return;
        }
        string _type = str[0];
        if (_type == "Rewarded")
        {
            if (str.Length == 1)
            {
                return;
            }
            // A flag of 0 means the ad did not pay out, so nothing is granted; a non-numeric flag
            // throws FormatException.
            int rewarded =int.Parse(str[1]);
            if (rewarded ==0)
            {
                return;
            }
            string _adsType = str[2];

            //  获取金币成功
            if (_adsType == "TokenReward")
            {
                // The balance before the reward is handed to SetCurToken, while the new balance is
                // saved.
                int token = GameData.GameToken;
                GameData.GameToken += GameStaticDataManager.staticData.AdsReward;
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken, GameData.GameToken);
                Singletion<GameManager>.Instance.SetCurToken(token);

                // The watch button is hidden only when the run page is the page on top.
                UIGameRun page = UIManager.Instance.GetTopPage() as UIGameRun;
                if (page != null)
                {
                    page.SetWatchBtnActive(false);
                }
            }
            //  复活成功
            else if (_adsType == "ReviveReward")
            {
                UIManager.Instance.GetPage<UIGameRun>().ReviveCallback();
            }
            //  签到成功
            else if (_adsType == "DailyRewardDouble")
            {
                UIManager.Instance.GetPage<UIGameDailyReward>().DailyRewardDouble();
            }

        }
        else if (_type == "Interstitial")
        {
            //  切换场景
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);

        }
        else if (_type == "BuyGoods")
        {
            //  购买成功
            string productId = str[1];
            // removeads is handled apart from the shop table: it sets NotAds, closes that page and
            // the banner, and returns.
            if (productId == "removeads")
            {
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.NotAds, 1);
                UIManager.Instance.ClosePage<UIGameNotAds>();
                PlatformUtil.Instance().OnCloseAdBanner();
                return;
            }
            GameShopData shopDataBase = GameStaticDataManager.GetShopDataBaseGoodsIndex(productId);
            if (shopDataBase == null)
            {
                return;
            }
            //  限购物品存档
            if (shopDataBase.Count > 0)
            {
                // Only goods with a positive Count are recorded, as a purchase count per goods
                // index.
                GamePlayerPrefsManager.Instance.SaveShopData(shopDataBase.Index.ToString());
            }
            //  如果是金币 -- 给予玩家金币
            if (shopDataBase.ProductType == 1)
            {
                int token = GameData.GameToken;
                // ProductType 1 is gold, and Product[0] holds the amount added.
                GameData.GameToken += shopDataBase.Product[0];
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken, GameData.GameToken);
                UIManager.Instance.GetPage<UIGameShop>().SetToken(shopDataBase.Index , token);
            }
            //  如果是角色 -- 判断是否以拥有 -- 给予角色
            else if (shopDataBase.ProductType == 2)
            {
                // ProductType 2 grants every role id in Product, skipping ones already owned so
                // that roleIndexs never holds duplicates; the full list is then saved.
                shopDataBase.Product.ForEach(_id =>
                {
                    if (!GameData.roleIndexs.Contains(_id))
                    {
                        GameData.roleIndexs.Add(_id);
                    }

                });
                GamePlayerPrefsManager.Instance.SaveRolesData(GameData.roleIndexs);
                UIManager.Instance.GetPage<UIGameShop>().RefreshGoods();
            }
        }
    }
}
