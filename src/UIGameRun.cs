/*
 * Runs the in-run HUD page: live score, token counter, heart display, pause menu, revive offer and
 * end-of-run results with a shareable screenshot. It reads and writes state on the GameManager and
 * GameEntityManager singletons. Awake finds every child by path and wires the button listeners,
 * and Start sets the first panel visibility and input mode. Update refreshes the score each frame,
 * advances the revive countdown and steps the token counter. OpenRecive, ReviveCallback and
 * OpenClearing are public entry points for the death, revive and results steps, and both pause and
 * revive end through a three-tick countdown that clears isPause and calls AllContinue.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class UIGameRun : BaseUIPage {

	private Text scoreText;
	private Text tokenText;
	private Text countDownText;
	private Text maxScoreText;
	private Text comboText;
	private Text photoScoreText;
	private Text photoMaxScoreText;

	private Button pauseBtn;
	private Button reviveBtn;
	private Button refuseBtn;//拒绝复活
	private Button continueBtn;
	private Button watchBtn;
	private Button againBtn;
	private Button collectionBtn;
	private Button shareBtn;

	private GameObject Hp1bg;
	private GameObject Hp2bg;
	private GameObject Hp3bg;
	private GameObject Hp4bg;

	private GameObject Hp1;
	private GameObject Hp2;
	private GameObject Hp3;
	private GameObject Hp4;

	private Image reciveCountDownImage;//复活时间倒计时
	private RawImage shootRawimage;//结算界面显示游戏截图
	private RawImage photoRaw;//分享照片

	private ScrollCircle touch;//手机摇杆

	private TouchCompoment touchPanel;

	private GameObject revicePanel;
	private GameObject clearingPanel;
	private GameObject hpPanel;
	private GameObject pausePanel;
	private GameObject challengePanel;
	private GameObject comboPanel;
	private GameObject accPanel;

	private GameObject tapPanel;

	/// <summary>
	/// Gates ReviceCountdown in Update; OpenRecive sets it, and ReviveCallback, OpenClearing and
	/// Refresh clear it.
	/// </summary>
	bool isRevice = false;//能否允许复活
    /// <summary>
    /// 复活时间
    /// </summary>
	float reviceCountdown = 0;
	/// <summary>
	/// Fraction of the revive wait still left, running from 1 toward 0; it is also written straight
	/// into the countdown image's fill amount.
	/// </summary>
	float curCountdown = 0;
	Texture2D sharePhoto;


	/// <summary>
	/// One message is picked at random when sharing; string.Format puts the best score into {0},
	/// and the messages without a placeholder come through unchanged.
	/// </summary>
	string[] msgArr = { "I am playing Zombie Rush Now,Join us!", "WOW,I Got {0} Scores,Come to Play with me!", "I am the high ranking on the leaderboard of Zombie Rush,Let's play together!" };


	public UIGameRun() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None){
	
	}

	protected override string PrefabPathName ()
	{
		return "Prefabs/UI/UIGameRun";
	}

	protected override void Awake ()
	{
		/*计分界面*/
		scoreText = transform.Find ("Text_Score").GetComponent<Text> ();
		tokenText = transform.Find ("GoldPanel/Text_Money").GetComponent<Text> ();
		countDownText = transform.Find ("Text_Countdown").GetComponent<Text> ();
		maxScoreText = transform.Find ("Clearing/Image_MaxScore/Text_MaxScore").GetComponent<Text> ();
		comboText = transform.Find ("Combo/Text_Num").GetComponent<Text> ();
		photoScoreText = transform.Find ("Photo/Text_Score").GetComponent<Text> ();
		photoMaxScoreText = transform.Find ("Photo/Image_MaxScore/Text_MaxScore").GetComponent<Text> ();

		/*触摸界面*/
		touchPanel = transform.Find ("TouchPanel").GetComponent<TouchCompoment> ();
		// The joystick angle becomes the player's turn direction, stored as a Vector3 with the
		// angle in its y component.
		touchPanel.OnAngleChangle = (_angle) => {
			Singletion<GameEntityManager>.Instance.playerCtrl.TurnDirection = Vector3.up * _angle;
		};

		tapPanel = transform.Find("TapPanel").gameObject;
		/*暂停游戏*/
		pauseBtn = transform.Find ("Button_Pause").GetComponent<Button> ();
		// Requests an interstitial ad, then pauses; the pause panel is shown here because
		// OpenPause does not show it.
		pauseBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (pauseBtn);
			PlatformUtil.Instance ().OnShowAdInterstitial ("INTER_AD_2");
			OpenPause ();
			pausePanel.SetActive (true);
		});

		/*复活*/
		reviveBtn = transform.Find ("Resurrection/Image/Button_Agree").GetComponent<Button> ();
		// In debug mode the revive happens at once; otherwise this handler only requests a
		// rewarded ad under the "ReviveReward" key and does not revive by itself.
		reviveBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (reviveBtn);
			if (GameLogic.isDebug) {
				ReviveCallback ();
			} else {
				PlatformUtil.Instance ().OnShowAdRewarded ("ReviveReward", "MIXED_AD_1");
			}
		});

		//拒绝复活
		refuseBtn = transform.Find ("Resurrection/Image/Button_Refuse").GetComponent<Button> ();
		refuseBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (refuseBtn);
			GameStateManager.Instance.EnterNextState (GameStateEnum.Over);
		});


		/*暂停界面*/
		continueBtn = transform.Find ("Pause/Button_Continue").GetComponent<Button> ();
		continueBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (continueBtn);
			StartPauseCountDown ();
		});
		/*结算界面*/
		//观看广告
		watchBtn = transform.Find ("Clearing/Button_WatchAdvertise").GetComponent<Button> ();
		watchBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (watchBtn);
			PlatformUtil.Instance ().OnShowAdRewarded ("TokenReward", "MIXED_AD_2");
		});

		//再来一局
		againBtn = transform.Find ("Clearing/Button_Continue").GetComponent<Button> ();
		againBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (againBtn);

			// The interstitial is skipped in debug, when fewer than 180 seconds have passed since
			// lastDate, or when the saved "NotAds" flag is 1. For example, a replay 100 s after
			// the last ad shows no ad. Otherwise lastDate is stamped so the next 180-second window
			// starts now. Both branches enter the Start state.
			if (GameLogic.isDebug || (DateTime.Now - Singletion<GameManager>.Instance.lastDate).TotalSeconds<180 
				|| Singleton <GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1) {
				GameStateManager.Instance.EnterNextState (GameStateEnum.Start);
			} else {
				Singletion <GameManager>.Instance.lastDate = DateTime.Now;
				PlatformUtil.Instance ().OnShowAdInterstitial ("INTER_AD_1");
				GameStateManager.Instance.EnterNextState (GameStateEnum.Start);//进游戏界面
			}
		});

		//收藏游戏
		collectionBtn = transform.Find ("Clearing/Button_Collection").GetComponent<Button> ();
		collectionBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (collectionBtn);
			PlatformUtil.Instance ().OnGoAppStore ();
		});

		/*分享截图*/
		shareBtn = transform.Find ("Clearing/Image_Screenshots/Button_Share").GetComponent<Button> ();
		shootRawimage = transform.Find ("Clearing/Image_Screenshots/Shoot").GetComponent<RawImage> ();
		photoRaw = transform.Find ("Photo").GetComponent<RawImage> ();

		shareBtn.onClick.AddListener (() => {
			// The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
			int tempIndex = UnityEngine.Random.Range (0, msgArr.Length);
			 

			// sharePhoto is filled by SetRawimage in OpenClearing's screenshot callback; until
			// then it holds the field default.
			PlatformUtil.Instance ().OnNativeShare (string.Format (msgArr[tempIndex], GameData.MaxGameScore.ToString ()), sharePhoto);
		});
		

		/*血量*/
		Hp1bg = transform.Find ("Hp/Image_Hp_Bg01").gameObject;
		Hp2bg = transform.Find ("Hp/Image_Hp_Bg02").gameObject;
		Hp3bg = transform.Find ("Hp/Image_Hp_Bg03").gameObject;
		Hp4bg = transform.Find ("Hp/Image_Hp_Bg04").gameObject;

		Hp1 = transform.Find ("Hp/Image_Hp_Bg01/Image").gameObject;
		Hp2 = transform.Find ("Hp/Image_Hp_Bg02/Image").gameObject;
		Hp3 = transform.Find ("Hp/Image_Hp_Bg03/Image").gameObject;
		Hp4 = transform.Find ("Hp/Image_Hp_Bg04/Image").gameObject;

		reciveCountDownImage = transform.Find ("Resurrection/Image/Button_Agree/Image_TimeCountdown").GetComponent<Image> ();

		revicePanel = transform.Find ("Resurrection").gameObject;
		clearingPanel = transform.Find ("Clearing").gameObject;
		hpPanel = transform.Find ("Hp").gameObject;
		pausePanel = transform.Find ("Pause").gameObject;
		challengePanel = transform.Find ("Challenge").gameObject;
		comboPanel = transform.Find ("Combo").gameObject;
		accPanel = transform.Find ("AccState_Image").gameObject;
	}

	/// <summary>
	/// Hides every overlay, then picks the input surface: when operation equals 1 the touch panel
	/// is shown, otherwise the tap panel. The hearts are drawn last.
	/// </summary>
	protected override void Start ()
	{
		scoreText.text = string.Empty;
		tokenText.text = GameData.GameToken.ToString();
		countDownText.text = string.Empty;
		maxScoreText.text = string.Empty;
		revicePanel.SetActive (false);
		clearingPanel.SetActive (false);
		hpPanel.SetActive (true);
		pausePanel.SetActive (false);
		challengePanel.SetActive (false);
		pauseBtn.gameObject.SetActive (true);
		comboPanel.SetActive (false);
		accPanel.SetActive (false);
		photoRaw.gameObject.SetActive (false);
		countDownText.gameObject.SetActive (false);
		this.touchPanel.gameObject.SetActive (false);
		this.tapPanel.gameObject.SetActive (false);
		if (Singletion <GameManager> .Instance.operation == 1) {
			SetTouch (true);
		} else {
			tapPanel.gameObject.SetActive (true);
		}
		SetHpCount ();
		SetHp ();

	}

	public override void Update () { 
		scoreText.text = Singletion <GameManager> .Instance.curScore.ToString () ;
		this.ReviceCountdown ();
		UpdateToken ();
	}

	//设置血量Bg
	void SetHpCount(){
		Hp1bg.SetActive (false);
		Hp2bg.SetActive (false);
		Hp3bg.SetActive (false);
		Hp4bg.SetActive (false);

		if (Singletion <GameManager> .Instance.life >= 1) {
			Hp1bg.SetActive (true);
		}
		if (Singletion <GameManager> .Instance.life >= 2) {
			Hp2bg.SetActive (true);
		}
		if (Singletion <GameManager> .Instance.life >= 3) {
			Hp3bg.SetActive (true);
		}
		if (Singletion <GameManager> .Instance.life >= 4) {
			Hp4bg.SetActive (true);
		}
	}
	/// <summary>
	/// 设置血量
	/// </summary>
	public void SetHp(){
		// t_dif is the role's full life minus the current life, and hearts empty from Hp1 upward.
		// Example: full 4, life 2, so t_dif is 2; Hp1 and Hp2 hide while Hp3 and Hp4 stay. A t_dif
		// outside 0 to 4 leaves the hearts as they were.
		int t_dif = GameStaticDataManager.GetRoleDataBaseIndex (GameData.RoleIndex).Life - Singletion <GameManager> .Instance.life;

		if (t_dif == 0) {
			Hp1.SetActive (true);
			Hp2.SetActive (true);
			Hp3.SetActive (true);
			Hp4.SetActive (true);
		}
		if (t_dif == 1) {
			Hp1.SetActive (false);
			Hp2.SetActive (true);
			Hp3.SetActive (true);
			Hp4.SetActive (true);
		}
		if (t_dif == 2) {
			Hp1.SetActive (false);
			Hp2.SetActive (false);
			Hp3.SetActive (true);
			Hp4.SetActive (true);
		}
		if (t_dif == 3) {
			Hp1.SetActive (false);
			Hp2.SetActive (false);
			Hp3.SetActive (false);
			Hp4.SetActive (true);
		}
		if (t_dif == 4) {
			Hp1.SetActive (false);
			Hp2.SetActive (false);
			Hp3.SetActive (false);
			Hp4.SetActive (false);
		}


	}
	//显示金币
	public void SetTokenCount(){
		tokenText.text = GameData.GameToken.ToString();
	}
	//设置观看广告按钮显示隐藏
	public void SetWatchBtnActive(bool _isShow){
		watchBtn.gameObject.SetActive (_isShow);
	}
	/// <summary>
	/// 设置连击次数
	/// </summary>
	public void SetComboCount(){
		comboText.text = Singletion <GameManager> .Instance.comboCount.ToString () ;
		comboPanel.SetActive (true);

		// Each call starts a "Combo" timer that hides the combo panel after one second.
		TimeReckon comboReckon = Singletion <TimeReckonManager> .Instance.CreateTimeReckon ("Combo",this.gameobject);
		comboReckon.StartTimerForSecond (1, () => {
			comboPanel.SetActive (false);
		});
	}
	/// <summary>
	/// 设置ACC状态
	/// </summary>
	public void SetAccPanel(){
		accPanel.SetActive (Singletion <GameManager> .Instance.isCombo);
	}
	/// <summary>
	///打开复活界面
	/// </summary>
	public void OpenRecive(){
		// Touch input, the pause button and the hearts are hidden first. A revive is offered only
		// while reviveCount is above zero or in debug; otherwise the game goes straight to Over.
		// The refuse button starts hidden and appears in ReviceCountdown once half the wait has
		// passed.
		SetTouch (false);
		pauseBtn.gameObject.SetActive (false);
		hpPanel.SetActive (false);
		if ((Singletion <GameManager> .Instance.reviveCount > 0) || GameLogic.isDebug) {
			revicePanel.SetActive (true);
			refuseBtn.gameObject.SetActive (false);
			// reviceCountdown holds the full wait in seconds, while curCountdown is the fraction
			// left, starting full at 1.
			reviceCountdown = GameStaticDataManager.staticData.Resurrection_WaitingTime;
			curCountdown = 1;
			reciveCountDownImage.fillAmount = curCountdown;
			isRevice = true;
		} else {
			GameStateManager.Instance.EnterNextState (GameStateEnum.Over);
		}
	}

	/// <summary>
	/// 打开结算界面
	/// </summary>
	public void OpenClearing(){
		// SetPhoto first shows the photo panel with both scores, and TakePhoto captures that rect
		// through the UI camera. The callback then hides the photo panel, stores the texture for
		// display and sharing, shows the results panel, and ends any pending revive.
		SetPhoto ();
		Singleton<TakePhoto>.Instance.Shoot (photoRaw.GetComponent<RectTransform>(), UIManager.Instance.uiCamera, (_t) => {
			photoRaw.gameObject.SetActive(false);
			SetRawimage (_t);
			maxScoreText.text = GameData.MaxGameScore.ToString ();
			clearingPanel.SetActive (true);
			isRevice = false;
			revicePanel.SetActive (false);
			SetWatchBtnActive (true);
		});
		
	}
	/// <summary>
	/// Only swaps the photo texture; the parameterless overload below is the one that shows the
	/// panel and fills its scores.
	/// </summary>
	public void SetPhoto(Texture2D _t){
		photoRaw.texture = _t;	
	}
	private void SetPhoto(){
		photoRaw.gameObject.SetActive (true);
		photoScoreText.text = Singletion <GameManager> .Instance.curScore.ToString ();
		photoMaxScoreText.text = GameData.MaxGameScore.ToString ();
	}

	/// <summary>
	/// 设置分享的截屏图案
	/// </summary>
	public void SetRawimage(Texture2D _t){
		sharePhoto = _t;
		shootRawimage.texture = _t;
	}

	/// <summary>
	/// 复活倒计时
	/// </summary>
	void ReviceCountdown(){
		if (!isRevice) {
			return;
		}
		// Each frame subtracts deltaTime divided by the full wait, so the fraction reaches 0 after
		// reviceCountdown seconds. With a 10 s wait at 60 fps, each frame takes about 0.0017, and
		// the refuse button shows at 5 s.
		curCountdown -= Time.deltaTime / reviceCountdown;
		reciveCountDownImage.fillAmount = curCountdown;
		if (curCountdown < 0.5f) {
			refuseBtn.gameObject.SetActive (true);
		}
		if (curCountdown <= 0) {
			GameStateManager.Instance.EnterNextState (GameStateEnum.Over);
		}
	}

	/// <summary>
	/// Clears the revive state so an earlier run's countdown does not carry over.
	/// </summary>
	protected override void Refresh(){
		isRevice = false;
		reviceCountdown = 0;
		curCountdown = 0;
	}

	/// <summary>
	/// 开始倒计时
	/// </summary>
	public void StartPauseCountDown(){
		// A "Continue" timer ticks three times, one second apart, and each tick shows 3 minus the
		// timer's countIndex. When it finishes it clears isPause, hides the pause panel, restores
		// touch input, resumes all entities and brings back the pause button.
		TimeReckon tr = Singletion <TimeReckonManager> .Instance.CreateTimeReckon ("Continue",gameobject);
		tr.StartTimerForPreMoment (3, 1f, () => {
			//countDown
			countDownText.text =(3- tr.countIndex).ToString();
		}, () => {
			//结束
			countDownText.text = string.Empty;
			countDownText.gameObject.SetActive(false);
			Singletion <GameManager>.Instance.isPause = false;
			pausePanel.SetActive(false);
			this.SetTouch(true);
			Singletion<GameEntityManager>.Instance.AllContinue();
			pauseBtn.gameObject.SetActive(true);
		});
		// Set right away so "3" is visible during the first second, before the first tick.
		countDownText.text = "3";
		countDownText.gameObject.SetActive(true);
		pausePanel.SetActive (false);
	}
	/// <summary>
	/// 游戏暂停
	/// </summary>
	public void OpenPause(){
		// Stops input and freezes all entities; the caller is responsible for showing the pause
		// panel.
		SetTouch (false);
		pauseBtn.gameObject.SetActive (false);
		Singletion <GameManager>.Instance.isPause = true;
		Singletion <GameEntityManager>.Instance.AllPause ();
	}
	private void SetTouch(bool _isshow){
		// When operation is not 1, requests to show the touch panel are ignored while hiding still
		// goes through, so tap mode never shows the joystick.
		if (Singletion<GameManager> .Instance.operation != 1) {
			if(_isshow)return;
		}
		touchPanel.gameObject.SetActive (_isshow);
	}

	/// <summary>
	/// 复活回调
	/// </summary>
	public void ReviveCallback(){

		// Plays the player's revive animation and closes the revive panel. After 0.25 s it pauses
		// everything and runs a three-second "Revive" countdown. At the end it restores full life,
		// spends one revive, redraws the hearts, resumes the entities and clears isDeath. hpPanel
		// is shown again because OpenRecive hid it.
		TestExtend.PlayAudio (reviveBtn);
		Singletion <GameEntityManager>.Instance.playerCtrl.ReciveAnimation ();
		isRevice = false;
		revicePanel.SetActive (false);
		TimeReckon reciveAnim = Singletion <TimeReckonManager>.Instance.CreateTimeReckon (this.gameobject);
		reciveAnim.StartTimerForSecond (0.25f, () => {
			Singletion <GameManager>.Instance.isPause = true;
			Singletion <GameEntityManager>.Instance.AllPause ();
			countDownText.text = "3";
			countDownText.gameObject.SetActive(true);
			TimeReckon tr = Singletion <TimeReckonManager> .Instance.CreateTimeReckon ("Revive",gameobject);
			tr.StartTimerForPreMoment (3, 1f, () => {
				//countDown
				countDownText.text =(3- tr.countIndex).ToString();
			}, () => {
				//结束
				countDownText.text = string.Empty;
				countDownText.gameObject.SetActive(false);
				pauseBtn.gameObject.SetActive(true);
				Singletion <GameManager>.Instance.isPause = false;
				hpPanel.SetActive (true);
				SetTouch (true);
				// Life is reset before SetHp, so t_dif is 0 and all four hearts show.
				Singletion <GameManager>.Instance.life = GameStaticDataManager.GetRoleDataBaseIndex (GameData.RoleIndex).Life;
				Singletion<GameManager>.Instance.reviveCount --;
				Singletion<GameEntityManager>.Instance.playerCtrl.Recive ();
				SetHp ();
				Singletion<GameEntityManager>.Instance.AllContinue();
				Singletion <GameManager>.Instance.isDeath = false;
			});
		});

	}

    /// <summary>
    /// Moves the shown token value up by interval each frame until it reaches GameData.GameToken,
    /// then clamps it and stops. Example: from 100 toward 130 with interval 10, it shows 110, 120
    /// and 130, then stops. The counter lives on GameManager, so the shop page steps the same
    /// value.
    /// </summary>
    void UpdateToken() {
        if (Singletion<GameManager>.Instance.isUpdateToken) {
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken >= GameData.GameToken) {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            float curToken = Singletion<GameManager>.Instance.curToken;
            tokenText.text = Mathf.FloorToInt(curToken).ToString();
        }

    }
}
