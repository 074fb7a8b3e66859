/*
 * Entry point for the running game. Start loads UI bindings, static tables, prefabs, saved
 * preferences and the SDK, in that order. It seeds defaults on first login, loads the GameManager
 * values, starts sound, shows the loading page and runs InitLoad. After that, the frame callbacks
 * forward to GameStateManager and GameEntityManager, and OnApplicationPause forwards to the state
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour
{
    private bool isLoading;
    private float loadingValue;
	public static bool isDebug = false;

	private void Start()
    {
        ZalvaLor.UI.MUJIUIBind.Bind();
        // Static data must load before the seeding below and GetGameData, both of which read
        // staticData.
        GameStaticDataManager.LoadData();
        GamePoolManager.LoadAllPrefabs();
        Singleton<GamePlayerPrefsManager>.Instance.Init();
        Singleton<GameSdkManager>.Instance.Init();

        // Runs only when the stored FirstLogin value is 1. Resetting it to 0 keeps the seeding
        // from running again, and it stores the starting role as both current and owned.
        if(Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstLogin") == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstLogin",0);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerCode", SystemInfo.deviceUniqueIdentifier);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerRole",GameStaticDataManager.staticData.StartRole);
            Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(new List<int> { GameStaticDataManager.staticData.StartRole });
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("OperationModel", 1);
        }

        // Reads the preferences seeded above, so it has to come after them.
        Singletion<GameManager>.Instance.GetGameData();

        Singleton<SoundManage>.Instance.Init();

        UIManager.Instance.ShowPage<UIGameLoading>();
        InitLoad();
    }


    private void Update()
    {
        GameStateManager.Instance.Update();

        Singletion<GameEntityManager>.Instance.Update();
    }

    private void FixedUpdate()
    {
        Singletion<GameEntityManager>.Instance.FixedUpdate();
    }

    private void LateUpdate()
    {
        Singletion<GameEntityManager>.Instance.LateUpdate();
    }

    private void InitLoad()
    {
        PlatformUtil.Instance().OnUploadScore(GameData.MaxGameScore);

        GameStateManager.Instance.Init();

        // A banner is shown only while the stored NotAds value is 0. Any other value closes it.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 0)
        {
            PlatformUtil.Instance().OnShowAdBanner("INTER_AD_2");
        }
        else
        {
            PlatformUtil.Instance().OnCloseAdBanner();
        }
        
        isLoading = false;
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        GameStateManager.Instance.OnApplicationPause(pauseStatus);
    }
}
