/*
 * Role selection page that also shows the coin total and an eight-hour cooldown on the ad bonus.
 * Swiping the page view runs OnPageChanged, which sets selectIndex and shows play, buy or get
 * according to ownership and BuyMod. Buy and get add the role to GameData.roleIndexs, save the
 * list and make the role current through SetCurRole. The watch button saves a timestamp under
 * TokenReward; Start turns that timestamp into surplusTime and Update counts it down. Update also
 * steps GameManager.curToken toward GameData.GameToken to animate the coin text.
 */
using DG.Tweening;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayer : BaseUIPage
{
    private Button backBtn;
    private Button watchBtn;
    private Button playBtn;
    private Button buyBtn;
    private Button getBtn;
    private Text desText;
    private Text tokenText;
    private Text priceText;
    private Text dailyText;
    private Text receiveText;
    private UIPageView pageView;
    private GameObject receivedPanel;
    /// <summary>
    /// Role Index of the page on screen, which is separate from the ID that sets page order.
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// Role child of the enlarged page; null until the first page change.
    /// </summary>
    private Transform curSelect;

    /// <summary>
    /// 倒计时
    /// </summary>
    private double surplusTime;
    /// <summary>
    /// Whether the ad bonus cooldown counts down; surplusTime holds the seconds left.
    /// </summary>
    private bool isUpdateTime = false;
    public UIGamePlayer() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGamePlayer";
    }

    protected override void Awake()
    {
        backBtn = transform.Find("Button_Black").GetComponent<Button>();
        backBtn.onClick.AddListener(() =>
        {
            transform.PlayAudio();
            UIManager.Instance.ClosePage();
        });

        watchBtn = transform.Find("Button_GiveMoney").GetComponent<Button>();
        watchBtn.onClick.AddListener(() =>
        {
            watchBtn.PlayAudio();
            // The cooldown starts at the click, before the ad plays, and Start parses this
            // invariant-culture timestamp back.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("TokenReward", DateTime.Now.ToString(CultureInfo.InvariantCulture));

            receivedPanel.SetActive(true);
            watchBtn.SetActive(false);
            isUpdateTime = true;
            // Eight hours is 28800 seconds, shown as 08:00:00.
            surplusTime = 60 * 60 * 8;
            TimeSpan ts2 = new TimeSpan(0, 0, (int)surplusTime);
            receiveText.text = ts2.ToString();

            PlatformUtil.Instance().OnShowAdRewarded("TokenReward", "MIXED_AD_3");
        });

        playBtn = transform.Find("Button_StartGame").GetComponent<Button>();
        playBtn.onClick.AddListener(() =>
        {
            playBtn.PlayAudio();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        buyBtn = transform.Find("Button_BuyPlayer").GetComponent<Button>();
        buyBtn.onClick.AddListener(() =>
        {
            buyBtn.PlayAudio();
            // The float price is truncated to int; a player with fewer coins than that gets no
            // change and no message.
            int _price = (int)GameStaticDataManager.GetRoleDataBaseIndex(selectIndex).Price;
            if (GameData.GameToken < _price)
            {
                return;
            }
            // The total before payment is passed to SetCurToken after GameToken has been lowered
            // and saved.
            int curToken = GameData.GameToken;
            GameData.GameToken -= _price;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
            Singletion<GameManager>.Instance.SetCurToken(curToken);
            GameData.roleIndexs.Add(selectIndex);
            Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(GameData.roleIndexs);
            PlatformUtil.Instance().OnPurchase(GameStaticDataManager.GetRoleDataBaseIndex(selectIndex).Name, _price);
            SetCurRole();
        });

        getBtn = transform.Find("Button_GetPlayer").GetComponent<Button>();
        // Get only reacts while the Button component is enabled, which OnPageChanged allows once
        // the sign-in count reaches the role's Price.
        getBtn.onClick.AddListener(() =>
        {
            getBtn.PlayAudio();
            GameData.roleIndexs.Add(selectIndex);
            Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(GameData.roleIndexs);
            SetCurRole();
        });

        receivedPanel = transform.Find("Image_Received").gameObject;
        desText = transform.Find("Des").GetComponent<Text>();
        tokenText = transform.Find("GoldPanel/Text_Money").GetComponent<Text>();
        priceText = transform.Find("Button_BuyPlayer/Text").GetComponent<Text>();
        dailyText = transform.Find("Button_GetPlayer/Text").GetComponent<Text>();
        receiveText = transform.Find("Image_Received/Text_Time").GetComponent<Text>();
        pageView = transform.Find("RoleScroll").GetComponent<UIPageView>();
        // index is the zero-based page, so the role ID is index + 1.
        pageView.OnPageChanged = (index) =>
        {
            RoleData _dCurData = GameStaticDataManager.GetRoleDataBaseID(index + 1);
            selectIndex = _dCurData.Index;
            desText.text = _dCurData.Description;
            float price = _dCurData.Price;
            // A role with price 0 is added to the owned list the first time its page is shown.
            if (price == 0 && !GameData.roleIndexs.Contains(selectIndex))
            {
                GameData.roleIndexs.Add(selectIndex);
                Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(GameData.roleIndexs);
            }
            if (GameData.roleIndexs.Contains(selectIndex))
            {
                SetCurRole();
            }
            else
            {
                playBtn.gameObject.SetActive(false);
                // BuyMod 1 sells the role for coins and BuyMod 7 unlocks it by sign-in days
                // counted under its Index; any other value changes neither button.
                if (_dCurData.BuyMod == 1)
                {
                    priceText.text = price.ToString();
                    buyBtn.gameObject.SetActive(true);
                    getBtn.gameObject.SetActive(false);
                }
                else if (_dCurData.BuyMod == 7)
                {
                    buyBtn.gameObject.SetActive(false);
                    int count = Singleton<GamePlayerPrefsManager>.Instance.GetSingleSignInData(_dCurData.Index.ToString());
                    string curDaily = string.Empty;
                    // With count 3 and Price 7 the label reads 3/7 Day, and clicks are ignored
                    // because only the Button component is disabled while it stays visible.
                    if (count >= _dCurData.Price)
                    {
                        curDaily = "Get";
                        getBtn.enabled = true;
                    }
                    else
                    {
                        curDaily = string.Format("{0}/{1} Day", count, _dCurData.Price);
                        getBtn.enabled = false;
                    }
                    dailyText.text = curDaily;
                    getBtn.gameObject.SetActive(true);
                }
            }
            // The previous role shrinks back to scale 100 and the new one grows to 200 over 0.3
            // seconds; on the first call there is no previous role, so the new one is set to 200
            // at once.
            if(curSelect != null)
            {
                curSelect.DOScale(Vector3.one * 100, 0.3f);
            }
            else
            {
                curSelect = pageView.content.GetChild(index).Find("Role");
                curSelect.localScale = Vector3.one * 200;
                return;
            }
            curSelect = pageView.content.GetChild(index).Find("Role");
            curSelect.DOScale(Vector3.one * 200, 0.3f);
        };
    }

    protected override void Start()
    {
        tokenText.text = GameData.GameToken.ToString();
        if (data != null)
        {
            // data holds a role Index, turned into its zero-based page as ID - 1; without data the
            // view stays on its current page.
            pageView.pageTo(GameStaticDataManager.GetRoleDataBaseIndex((int)data).ID - 1);
        }
        string getSaveTime = Singleton<GamePlayerPrefsManager>.Instance.GetStringData("TokenReward");
        DateTime curDateTime = DateTime.Now;
        isUpdateTime = false;
        // An empty value means the bonus was never taken.
        if (getSaveTime == string.Empty)
        {
            receivedPanel.SetActive(false);
            watchBtn.SetActive(true);
        }
        else
        {
            DateTime saveTime = Convert.ToDateTime(getSaveTime, CultureInfo.InvariantCulture);
            TimeSpan ts = curDateTime - saveTime;
            double hour = ts.TotalHours;
            if (hour >= 8)
            {
                receivedPanel.SetActive(false);
                watchBtn.SetActive(true);
            }
            else
            {
                isUpdateTime = true;
                // For a timestamp saved three hours ago this gives 28800 - 10800 = 18000 seconds,
                // shown as 05:00:00.
                surplusTime = 60 * 60 * 8 - ts.TotalSeconds;
                receivedPanel.SetActive(true);
                watchBtn.SetActive(false);
                TimeSpan ts2 = new TimeSpan(0, 0, (int)surplusTime);
                receiveText.text = ts2.ToString();
            }
        }
    }

    /// <summary>
    /// The base update runs first, then the coin counter and the cooldown text.
    /// </summary>
    public override void Update()
    {
        base.Update();
        UpdateToken();
        UpdateTime();
    }

    private void SetCurRole()
    {
        buyBtn.gameObject.SetActive(false);
        getBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        // Makes the selected role current, saves it under PlayerRole, and clears and reinitialises
        // the scene entities.
        GameData.RoleIndex = selectIndex;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerRole", GameData.RoleIndex);
        Singletion<GameEntityManager>.Instance.ClearEntity();
        Singletion<GameEntityManager>.Instance.InitScene();
    }
    /// <summary>
    /// 更新金币
    /// </summary>
    private void UpdateToken()
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            // Each frame curToken moves by interval; when the gap is smaller than the step, the
            // step becomes the gap. From 90 toward 100 with interval 3 it goes 93, 96, 99, 100 and
            // then stops. The shortened interval stays stored in GameManager.
            if (Mathf.Abs(GameData.GameToken - Singletion<GameManager>.Instance.curToken) < Mathf.Abs(Singletion<GameManager>.Instance.interval))
            {
                Singletion<GameManager>.Instance.interval = GameData.GameToken - Singletion<GameManager>.Instance.curToken;
            }
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken == GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            float tokenValue = Singletion<GameManager>.Instance.curToken;
            tokenText.text = Mathf.FloorToInt(tokenValue).ToString();
        }
    }
    /// <summary>
    /// 更新时间
    /// </summary>
    private void UpdateTime()
    {
        if (!isUpdateTime)
        {
            return;
        }
        // surplusTime drops by the frame time; below one second the cooldown ends and the watch
        // button returns. The int cast drops fractions, so 3599.7 shows as 00:59:59.
        surplusTime -= Time.deltaTime;
        if (surplusTime < 1)
        {
            isUpdateTime = false;
            receivedPanel.SetActive(false);
            watchBtn.SetActive(true);
            return;
        }
        TimeSpan ts = new TimeSpan(0, 0, (int)surplusTime);
        receiveText.text = ts.ToString();
    }
}
