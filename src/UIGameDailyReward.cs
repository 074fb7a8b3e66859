/*
 * Shows the weekly sign-in reward page and grants its coins. Awake fills one slot for each reward
 * row and indexes the slots by their day. Start stamps the days already passed this week. A claim,
 * single or doubled, saves the sign-in count and time and adds coins. It then runs timers that
 * animate the token counter, fly gold icons to goldPos, and close the page after one second.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily sign-in page. data holds the player's sign-in day count, and ((int)data - 1) % 7 + 1 picks
/// the slot in the week, so day 7 is slot 7 and day 8 starts a new week at slot 1.
/// </summary>
public class UIGameDailyReward : BaseUIPage
{
    private Button getBtn;
    private Button getDoubleBtn;
    private Transform content;
    private Transform goldPos;

    /// <summary>
    /// Slot transforms keyed by each reward row's Days value; Awake fills it, and Start and
    /// SetDailySucceed read it.
    /// </summary>
    private Dictionary<int, Transform> dayDic = new Dictionary<int, Transform>();

    public UIGameDailyReward() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameDailyReward";
    }

    protected override void Awake()
    {
        getBtn = transform.Find("Button_Get").GetComponent<Button>();
        getDoubleBtn = transform.Find("Button_Getx2").GetComponent<Button>();
        content = transform.Find("Content");
        goldPos = transform.Find("GoldPos");
        getBtn.onClick.AddListener(() =>
        {
            SetDailySucceed(1);
        });
        // The double button only requests a rewarded ad; the doubled grant itself goes through
        // DailyRewardDouble.
        getDoubleBtn.onClick.AddListener(() =>
        {
            PlatformUtil.Instance().OnShowAdRewarded("DailyRewardDouble", "MIXED_AD_4");
        });
        Transform trans = null;
        foreach (GameDailyReward _dCurData in GameStaticDataManager.dailyRewardDataDic.Values)
        {
            // The row ID picks the child slot, so ID 1 is the first child; Dictionary.Add throws
            // if two rows share a Days value.
            trans = content.GetChild(_dCurData.ID - 1);
            trans.Find("Static_Text").GetComponent<Text>().text = string.Format("{0} Day", _dCurData.Days);
            trans.Find("Text_Coins").GetComponent<Text>().text = string.Format("+{0}", _dCurData.GetGoldCoins);
            dayDic.Add(_dCurData.Days, trans);
        }
    }

    protected override void Start()
    {
        foreach (Transform trans in dayDic.Values)
        {
            trans.Find("Static_Image").SetActive(false);
        }
        // With data 10 this gives 9 % 7 + 1 = 3, so slots 1 and 2 get their stamp; every day from
        // 1 to curDay - 1 must be a key in dayDic.
        int curDay = ((int)data - 1) % 7 + 1;
        for (int i = 1; i < curDay; i++)
        {
            dayDic[i].Find("Static_Image").SetActive(true);
        }
        PlatformUtil.Instance().OnCloseElect();
    }

    public void DailyRewardDouble()
    {
        SetDailySucceed(2);
    }
    /// <summary>
    /// 签到成功
    /// </summary>
    private void SetDailySucceed(int _dCount)
    {
        // The current slot is stamped before the guard, so a repeated claim still shows it as
        // taken.
        int curDay = ((int)data - 1) % 7 + 1;
        dayDic[curDay].Find("Static_Image").SetActive(true);
        string saveTime = string.Empty;
        int savedCount = 0;
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out saveTime, out savedCount);
        // A saved count equal to data means this sign-in was already claimed, so no coins are
        // added a second time.
        if(savedCount == (int)data)
        {
            return;
        }
        Singleton<GamePlayerPrefsManager>.Instance.SaveSignInData(DateTime.Now.ToString(CultureInfo.InvariantCulture), (int)data);
        // The total before the reward is kept for SetCurToken, which runs 0.2 seconds later.
        int curToken = GameData.GameToken;
        // The coins are the slot's GetGoldCoins times _dCount, for example 50 × 2 = 100 for a
        // doubled claim.
        GameData.GameToken += GameStaticDataManager.GetDailyRewardBaseDays(curDay).GetGoldCoins * _dCount;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
        var tokenReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        tokenReckon.StartTimerForSecond(0.2f, () =>
        {
            Singletion<GameManager>.Instance.SetCurToken(curToken);
        });
        Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.GoldCoins));
        var tr = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        tr.StartTimerForPreMoment(10, 0.05f, () =>
        {
            // Each icon is placed on the day slot before reparenting; SetParent keeps its world
            // position, so the tween to local zero flies it from the slot to goldPos, and the icon
            // then goes back to the pool.
            var props = GamePoolManager.CreateUIGold(dayDic[curDay]).transform;
            props.localScale = Vector3.one;
            props.localPosition = Vector3.zero;
            props.SetParent(goldPos);
            var Tween = props.DOLocalMove(Vector3.zero, 0.2f);
            Tween.onComplete = () =>
            {
                GamePoolManager.RecoverUIGold(props.gameObject);
            };
        }, () =>
        {
        });
        var closeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        closeReckon.StartTimerForSecond(1, () =>
        {
            UIManager.Instance.ClosePage<UIGameDailyReward>();
            // After one second the page closes and OnShowElect gets a 400 by 400 box at x =
            // Screen.width - 400; on a 1080 by 1920 screen that is x 680, y 760.
            PlatformUtil.Instance().OnShowElect(Screen.width - 400, Screen.height / 2 - 200, 400, 400);
        });
    }
}
