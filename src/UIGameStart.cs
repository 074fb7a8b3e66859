/*
 * Runs the start screen. Awake finds child buttons and toggles by path and wires them to audio,
 * page navigation, the platform ranking view, or the switch into the Run game state. Start fills
 * the token label, syncs the two operation toggles with GameManager.operation, hides the rank
 * button, disables the no-ads button when the saved "NotAds" flag is 1, opens a platform element,
 * and picks a role to hint. Each frame, Update advances the token count toward GameData.GameToken.
 * Hide and OnDestroy both close the platform element that Start opened.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIGameStart : BaseUIPage
{

    private Button rankBtn;
    private Button shopBtn;
    private Button roleBtn;
    private Button setBtn;
    private Button playBtn;
    private Button notAdsBtn;
    private Toggle operationClickToggle;
    private Toggle operationDelimitToggle;
    private Text tokenText;
    private GameObject goldPanel;
    private GameObject challengePanel;
    private GameObject logoPanel;
    private GameObject playerTips;

    /// <summary>
    /// Role index chosen by DetectionRole and passed as page data when the player button opens
    /// UIGamePlayer; it stays 0 until Start has run.
    /// </summary>
    private int curTipsRole;

    /// <summary>
    /// HideOther mode means that UIManager.HideOldNodes hides the active pages below this one when
    /// it becomes the top of the page list.
    /// </summary>
    public UIGameStart() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameStart";
    }

    protected override void Awake()
    {

        // Every lookup is a path relative to the prefab root. A renamed child makes Find return
        // null, and the chained GetComponent then throws.
        setBtn = transform.Find("Button_Setting").GetComponent<Button>();
        setBtn.onClick.AddListener(()=> 
        {
            TestExtend.PlayAudio(setBtn);
            UIManager.Instance.ShowPage<UIGameSetting>();
        });

        rankBtn = transform.Find("Button_Rank").GetComponent<Button>();
        rankBtn.onClick.AddListener(() =>
        {
            PlatformUtil.Instance().OnShowRanking();
        });

		roleBtn = transform.Find("Button_Player").GetComponent<Button>();
		roleBtn.onClick.AddListener(() =>
		{
            TestExtend.PlayAudio(transform);
            UIManager.Instance.ShowPage<UIGamePlayer>(curTipsRole);
		});

        shopBtn = transform.Find("GoldPanel/Button_Shop").GetComponent<Button>();
		shopBtn.onClick.AddListener(() =>
		{
            TestExtend.PlayAudio(shopBtn);
            UIManager.Instance.ShowPage<UIGameShop>();
        });

        playBtn = transform.Find("Button_Start").GetComponent<Button>();
        playBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(playBtn);
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        operationDelimitToggle = transform.Find("Toggle_HandleMod").GetComponent<Toggle>();
        // The two toggles work as a pair. Each listener acts only when its toggle becomes checked,
        // writing its mode to GameManager.operation and saving it under "OperationModel".
        // Unchecking the other toggle therefore does nothing.
        operationDelimitToggle.onValueChanged.AddListener((bool ischeck)=> 
        {
            if (ischeck)
            {
                TestExtend.PlayAudio(transform);
                Singletion<GameManager>.Instance.operation = 1;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("OperationModel", Singletion<GameManager>.Instance.operation);
            }
        });

        operationClickToggle = transform.Find("Toggle_ScreenMod").GetComponent<Toggle>();
        operationClickToggle.onValueChanged.AddListener((bool ischeck) =>
        {
            if (ischeck)
            {
                TestExtend.PlayAudio(transform);
                // Start treats any stored value other than 1 as this toggle's mode.
                Singletion<GameManager>.Instance.operation = (int)OperationModel.Custom;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("OperationModel", Singletion<GameManager>.Instance.operation);
            }
        });

        notAdsBtn = transform.Find("Button_NoAds").GetComponent<Button>();
        notAdsBtn.onClick.AddListener(() => 
        {
            UIManager.Instance.ShowPage<UIGameNotAds>();
        });
        tokenText = transform.Find("GoldPanel/Text_Money").GetComponent<Text>();

        goldPanel = transform.Find("GoldPanel").gameObject;
        challengePanel = transform.Find("Challenge").gameObject;
        logoPanel = transform.Find("Static_Image_Logo").gameObject;
        // Image under the player button that DetectionRole shows when there is a role to hint.
        playerTips = transform.Find("Button_Player/Image").gameObject;
	}

    protected override void Start()
    {
        // Shows the final token value at once. UpdateToken overwrites it every frame while
        // GameManager.isUpdateToken is set.
        tokenText.text = GameData.GameToken.ToString();

        // Listeners were added in Awake, so setting isOn here raises onValueChanged whenever a
        // value actually changes, which plays audio and saves the same mode again.
        if (Singletion<GameManager>.Instance.operation==1)
        {
            operationDelimitToggle.isOn = true;
            operationClickToggle.isOn = false;
        }
        else
        {
            operationDelimitToggle.isOn = false;
            operationClickToggle.isOn = true;
        }

        TestExtend.SetActive(rankBtn, false);

        // Disabling only the Button component leaves the object in place but stops it from
        // reacting to clicks.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)notAdsBtn.enabled = false;

        // With size 400x400 and x = Screen.width - 400, y = Screen.height / 2 - 200, a 1080x1920
        // screen gives (680, 760).
        PlatformUtil.Instance().OnShowElect(Screen.width - 400, Screen.height / 2 - 200, 400, 400);

        DetectionRole();
    }

    public override void Update()
    {
        base.Update();
        UpdateToken();
    }

    public override void Hide()
    {
        // Closing here and in OnDestroy means the element opened in Start is closed on either
        // exit.
        PlatformUtil.Instance().OnCloseElect();
        base.Hide();
    }

    protected override void OnDestroy()
    {
        PlatformUtil.Instance().OnCloseElect();
        base.OnDestroy();
    }

    /// <summary>
    /// Adds GameManager.interval to curToken each frame, clamps at GameData.GameToken and clears
    /// isUpdateToken at the cap; the label shows the floored value. Example: curToken 98.5,
    /// interval 1, GameToken 100 shows "99", then 100.5 clamps to 100 and the count stops.
    /// </summary>
    private void UpdateToken()
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken >= GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            float token = Singletion<GameManager>.Instance.curToken;
            tokenText.text = Mathf.FloorToInt(token).ToString();
        }
    }

    /// <summary>
    /// First looks for unowned roles (not in GameData.roleIndexs) with BuyMod 7 whose Price is at
    /// most that role's stored sign-in count, and hints the cheapest. Otherwise it looks for
    /// unowned BuyMod 1 roles priced at most GameData.GameToken and hints the dearest. If neither
    /// search finds a role, the hint is hidden and curTipsRole falls back to GameData.RoleIndex.
    /// </summary>
    private void DetectionRole()
    {
        int nCount = 0;
        List<RoleData> roleDatas = new List<RoleData>(GameStaticDataManager.roleDataDic.Values);
        List<RoleData> tempRoleDatas = roleDatas.FindAll(r=>
        {
            // Reassigned inside the predicate, so it holds the current role's own count when Price
            // is compared.
            nCount = Singleton<GamePlayerPrefsManager>.Instance.GetSingleSignInData(r.Index.ToString());
            if (r.BuyMod != 7)return false;
            if (GameData.roleIndexs.Contains(r.Index))return false;
            if (r.Price > nCount)return false;
            return true;
        });
        if (tempRoleDatas.Count>0)
        {
            // Ascending sort: prices 30, 10, 20 become 10, 20, 30, so the cheapest role is hinted.
            // List.Sort is not stable, so among equal prices the pick is unspecified.
            tempRoleDatas.Sort((itemA, itemB) =>
            {
                return itemA.Price.CompareTo(itemB.Price);
            });

            curTipsRole = tempRoleDatas[0].Index;
            playerTips.gameObject.SetActive(true);
        }
        else
        {
            tempRoleDatas = roleDatas.FindAll(r =>
            {
                if (r.BuyMod != 1) return false;
                if (r.Price > GameData.GameToken) return false;
                if (GameData.roleIndexs.Contains(r.Index)) return false;
                return true;
            });

            if (tempRoleDatas.Count > 0)
            {
                // Descending sort: with 500 tokens and affordable prices 100 and 300, the 300 role
                // is hinted.
                tempRoleDatas.Sort((itemA, itemB) =>
                {
                    return itemB.Price.CompareTo(itemA.Price);
                });

                curTipsRole = tempRoleDatas[0].Index;
                playerTips.gameObject.SetActive(true);
            }
            else
            {
                curTipsRole = GameData.RoleIndex;
                playerTips.gameObject.SetActive(false);
            }   
        }
    }

    /// <summary>
    /// Each tween jumps instantly (duration 0) to a start x, then slides in OnComplete over 0.5
    /// seconds to its resting local x.
    /// </summary>
    private void DoAnimation()
    {
        roleBtn.transform.DOLocalMoveX(-1149,0).OnComplete(()=> { roleBtn.transform.DOLocalMoveX(-161, 0.5f); });
        operationClickToggle.transform.DOLocalMoveX(-710, 0).OnComplete(() => { operationClickToggle.transform.DOLocalMoveX(-503, 0.5f); });
        operationDelimitToggle.transform.DOLocalMoveX(-710, 0).OnComplete(() => { operationDelimitToggle.transform.DOLocalMoveX(-503, 0.5f); });
        playBtn.transform.DOLocalMoveX(-827, 0).OnComplete(() => { playBtn.transform.DOLocalMoveX(161, 0.5f); });
        challengePanel.transform.DOLocalMoveX(-1405, 0).OnComplete(() => { challengePanel.transform.DOLocalMoveX(-621, 0.5f); });
        logoPanel.transform.DOLocalMoveX(-1065,0).OnComplete(()=> { logoPanel.transform.DOLocalMoveX(0,0.5f); });
    }
}
