/*
 * Runs when the game goes to the menu state. It advances single sign-in progress for unowned
 * roles, shows the start page and sets up the scene. It also opens the daily reward page when no
 * sign-in is stored or at least a day has passed. Both checks read the stored time through
 * GetSignInData, and neither method here writes the time back. In debug builds the stored sign-in
 * is wiped before the daily check, so the reward page opens on every entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateStart : BaseGameState
{
    public GameStateStart()
    {
        state = GameStateEnum.Start;
    }
    public override void EnterState()
    {
        // Runs before the debug wipe below, so it sees the real stored sign-in time.
        DetectionSingleSignIn_Gap();
        UIManager.Instance.ShowPage<UIGameStart>();
        Singletion<GameEntityManager>.Instance.InitScene();
        
        if (GameLogic.isDebug)
        {
            GamePlayerPrefsManager.Instance.SaveSignInData(string.Empty, 0);
        }
        DetectionSignIn_Gap();
    }

    /// <summary>
    /// 单独签到检测（非连续模式）
    /// </summary>
    private void DetectionSingleSignIn_Gap()
    {
        string _signinTime = string.Empty;
        int _ncount = 0;
        GamePlayerPrefsManager.Instance.GetSignInData(out _signinTime, out _ncount);
        System.DateTime curTime = System.DateTime.Now;
        //  如果获取到上次时间
        if (_signinTime != string.Empty)
        {
            // The stored time is parsed with the invariant culture, and an unparseable string
            // throws FormatException.
            System.DateTime playerTime = System.Convert.ToDateTime(_signinTime, System.Globalization.CultureInfo.InvariantCulture);
            System.TimeSpan span = curTime - playerTime;
            double days = span.TotalDays;
            // Less than 24 hours since the last daily sign-in means no progress, except in debug.
            if (days < 1 && !GameLogic.isDebug)
            {
                return;
            }
        }
        List<RoleData> roleDatas = new List<RoleData>(GameStaticDataManager.roleDataDic.Values);

        List<RoleData> newRoleDatas = roleDatas.FindAll(r => {
            // Candidates are roles with a BuyMod of 7 that the player does not own yet.
            if (r.BuyMod != 7)
            {
                return false;
            }
            if (GameData.roleIndexs.Contains(r.Index))
            {
                return false;
            }
            return true;
        });

        if (newRoleDatas.Count <= 0)
        {
            return;
        }
        foreach (RoleData item in newRoleDatas)
        {
            int ncount = GamePlayerPrefsManager.Instance.GetSingleSignInData(item.Index.ToString());

            // Price is the number of sign-ins a role needs, and progress stops there, e.g. a Price
            // of 3 goes 1, 2, 3 and then stays at 3.
            if (ncount >= item.Price)
            {
                continue;
            }

            ncount++;
            
            GamePlayerPrefsManager.Instance.SaveSingleSignInData(item.Index.ToString() , ncount);
        }
    }

    /// <summary>
    /// 每日签到检测 （非连续登陆模式）
    /// </summary>
    private void DetectionSignIn_Gap()
    {
        string _signinTime = string.Empty;
        int _ncount = 0;
        GamePlayerPrefsManager.Instance.GetSignInData(out _signinTime, out _ncount);
        System.DateTime curTime = System.DateTime.Now;
        //  如果未获取上次时间
        if (_signinTime == string.Empty)
        {
            // No stored time: this is the first sign-in, shown as day 1.
            _ncount = 1;
        }
        else
        {
            System.DateTime playerTime = System.Convert.ToDateTime(_signinTime, System.Globalization.CultureInfo.InvariantCulture);
            System.TimeSpan span = curTime - playerTime;
            double days = span.TotalDays;
            // Gap mode: any gap of 24 hours or more counts as the next day, e.g. a count of 3
            // after five days away becomes 4.
            if (days >= 1)
            {
                _ncount++;
            }
            else
            {
                return;
            }
        }

        UIManager.Instance.ShowPage<UIGameDailyReward>(_ncount);
    }
    /// <summary>
    /// 每日签到检测（连续登陆模式，如果中断一天，就从头开始登陆）
    /// </summary>
    private void DetectionSignIn_Continuous()
    {
        string _signinTime = string.Empty;
        int _ncount = 0;
        GamePlayerPrefsManager.Instance.GetSignInData(out _signinTime, out _ncount);
        System.DateTime curTime = System.DateTime.Now;
        //  如果未获取上次时间
        if (_signinTime == string.Empty)
        {
            _ncount = 1;
        }
        else
        {
            System.DateTime playerTime = System.Convert.ToDateTime(_signinTime, System.Globalization.CultureInfo.InvariantCulture);
            System.TimeSpan span = curTime - playerTime;
            // Continuous mode uses whole days: 2 or more resets the count to 1, exactly 1 advances
            // it, and less returns; e.g. 47 hours is Days 1, so the count advances.
            int days = span.Days;
            if (days > 1)
            {
                _ncount = 1;
            }
            else if (days == 1)
            {
                _ncount++;
            }
            else
            {
                return;
            }
        }
        
        UIManager.Instance.ShowPage<UIGameDailyReward>(_ncount);
    }
}
