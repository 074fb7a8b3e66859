/*
 * Settings page holding three open/close button pairs for sound, music and shock. Start reads each
 * saved flag from GamePlayerPrefsManager, and a value of 1 shows that setting's Open button while
 * hiding its Close button. A click calls the matching Set*State method, which swaps the pair,
 * saves the new value under the same key and passes it on to SoundManage.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIGameSetting : BaseUIPage {

	private Button closeBtn;

	private Button soundOpen;
	private Button soundClose;
	private Button musicOpen;
	private Button musicClose;
	private Button shockOpen;
	private Button shockClose;

	public UIGameSetting() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None){
	
	}
	protected override string PrefabPathName ()
	{
		return "Prefabs/UI/UIGameSetting";
	}

	protected override void Awake ()
	{
		// Closes this page through UIManager.
		closeBtn = transform.Find ("Button_Black").GetComponent<Button> ();
		closeBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (closeBtn);
			UIManager.Instance.ClosePage ();
		});

		soundOpen = transform.Find ("Button_SoundOpen").GetComponent<Button> ();
		// The Open button is the one visible while a setting is on, so clicking it saves 0 and
		// turns the setting off; each Close button does the reverse with 1.
		soundOpen.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			SetSoundState (0);
		});
		soundClose = transform.Find ("Button_SoundClose").GetComponent<Button> ();
		soundClose.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			SetSoundState (1);
		});

		musicOpen = transform.Find ("Button_MusicOpen").GetComponent<Button> ();
		musicOpen.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			SetMusicState (0);
		});
		musicClose = transform.Find ("Button_MusicClose").GetComponent<Button> ();
		musicClose.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			SetMusicState (1);
		});

		shockOpen = transform.Find ("Button_ShockOpen").GetComponent<Button> ();
		shockOpen.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			SetShockState (0);
		});
		shockClose = transform.Find ("Button_ShockClose").GetComponent<Button> ();
		shockClose.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			SetShockState (1);
		});

	}
	protected override void Start ()
	{
		// Any saved value other than 1 counts as off here, which includes a key that has never
		// been saved.
		int sound = Singleton <GamePlayerPrefsManager>.Instance.GetIntData("SoundOpen");
		int music = Singleton <GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen");
		int shock = Singleton <GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen");

		bool bool_sound = sound == 1;
		this.soundOpen.gameObject.SetActive (bool_sound);
		this.soundClose.gameObject.SetActive (!bool_sound);

		bool bool_music = music == 1;
		this.musicOpen.gameObject.SetActive (bool_music);
		this.musicClose.gameObject.SetActive (!bool_music);

		bool bool_shock = shock == 1;
		this.shockOpen.gameObject.SetActive (bool_shock);
		this.shockClose.gameObject.SetActive (!bool_shock);

	}


	/// <summary>
	/// State 0 means off and any other value means on. The raw int is saved unchanged, so Start
	/// sees it as on only if it is exactly 1.
	/// </summary>
	void SetSoundState(int _state){
		bool isopen = _state == 0 ? false : true;
		soundOpen.gameObject.SetActive (isopen);
		soundClose.gameObject.SetActive (!isopen);
		Singleton <GamePlayerPrefsManager>.Instance.SaveData("SoundOpen", _state);
		Singleton<SoundManage>.Instance.SetSoundOpen (isopen);
	}
	void SetMusicState(int _state){
		bool isopen = _state == 0 ? false : true;
		musicOpen.gameObject.SetActive (isopen);
		musicClose.gameObject.SetActive (!isopen);
		Singleton <GamePlayerPrefsManager>.Instance.SaveData("MusicOpen", _state);
		Singleton<SoundManage>.Instance.SetMusicOpen (isopen);
	}
	void SetShockState(int _state){
		bool isopen = _state == 0 ? false : true;
		shockOpen.gameObject.SetActive (isopen);
		shockClose.gameObject.SetActive (!isopen);
		Singleton <GamePlayerPrefsManager>.Instance.SaveData("ShockOpen", _state);
		Singleton<SoundManage>.Instance.SetShcokOpen (isopen);
	}

}
