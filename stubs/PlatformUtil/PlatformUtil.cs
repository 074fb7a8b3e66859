// Stand-in for the phone platform's SDK bridge. Each call logs what it was asked. Rewarded ads
// finish at once and answer as the phone SDK does, through GameSdkManager.SDKCallBack.
// Purchases and restores answer unpaid: nothing is sent back. Interstitials, banners, the store,
// ranking, share and analytics only log.
using UnityEngine;

public class PlatformUtil
{
    private static PlatformUtil instance;

    public static PlatformUtil Instance()
    {
        if (instance == null) instance = new PlatformUtil();
        return instance;
    }

    private static void Log(string call) { Debug.Log("PlatformUtil." + call); }

    public void OnShowAdRewarded(string type, string adId)
    {
        Log("OnShowAdRewarded " + type + " " + adId);
        GameObject.Find("GameSdkManager").SendMessage("SDKCallBack", "Rewarded 1 " + type);
    }

    public void OnBuyGoogs(string goodsId, double price, int count) { Log("OnBuyGoogs " + goodsId + " " + price + " " + count + ": unpaid"); }
    public void OnRestoreIAP(string goodsId) { Log("OnRestoreIAP " + goodsId + ": nothing to restore"); }
    public void OnShowAdInterstitial(string adId) { Log("OnShowAdInterstitial " + adId); }
    public void OnShowAdBanner(string adId) { Log("OnShowAdBanner " + adId); }
    public void OnCloseAdBanner() { Log("OnCloseAdBanner"); }
    public void OnShowElect(int x, int y, int width, int height) { Log("OnShowElect " + x + " " + y + " " + width + " " + height); }
    public void OnCloseElect() { Log("OnCloseElect"); }
    public void OnGoAppStore() { Log("OnGoAppStore"); }
    public void OnShowRanking() { Log("OnShowRanking"); }
    public void OnUploadScore(int score) { Log("OnUploadScore " + score); }
    public void OnNativeShare(string message, Texture2D image) { Log("OnNativeShare " + message + " [" + (image == null ? "no image" : image.name) + "]"); }
    public void OnPurchase(string item, double price) { Log("OnPurchase " + item + " " + price); }
    public void OnTDEvent(string eventName) { Log("OnTDEvent " + eventName); }
    public void OnTDLevel(int level) { Log("OnTDLevel " + level); }
}
