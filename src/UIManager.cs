/*
 * Singleton that, on first access, builds a screen-space-camera canvas with its own orthographic
 * UI camera, three stretched child roots and a fresh EventSystem. Pages are cached in pageDict by
 * type-name string, so each type has one instance; ShowPage sets page.data and calls Show, with or
 * without a callback. PopNode keeps pageList as a back-stack whose last entry is the top, and
 * hides lower pages under a HideOther top. ClosePage pops the top, re-shows the new top, and hides
 * the closed page either in the async callback or immediately. Update forwards per-frame updates
 * to active listed pages.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by a scene-placed UIManager's Awake or by InitRoot; OnDestroy clears it, so the next
    /// Instance access builds a new root.
    /// </summary>
    private static UIManager instance = null;

    /// <summary>
    /// Lazy creation: the first read with no live instance builds the whole UI hierarchy in one
    /// call.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                InitRoot();
            }

            return instance;
        }
    }

    public Transform root;

    public Transform fixedRoot;

    public Transform normalRoot;

    public Transform popupRoot;

    public Camera uiCamera;

    /// <summary>
    /// Keyed by Type.ToString(), which is the full type name. Entries are only removed by
    /// ClearPanelDict.
    /// </summary>
    private Dictionary<string, BaseUIPage> pageDict = new Dictionary<string, BaseUIPage>();

    /// <summary>
    /// Back-stack ordered oldest first; the last element is the top page.
    /// </summary>
    private List<BaseUIPage> pageList = new List<BaseUIPage>();

    private void Awake()
    {
        instance = this;
    }

    private static void InitRoot()
    {
        GameObject uiRoot = new GameObject("UIRoot");
        uiRoot.layer = LayerMask.NameToLayer("UI");

        instance = uiRoot.AddComponent<UIManager>();
        uiRoot.AddComponent<RectTransform>();
        Canvas canvas = uiRoot.AddComponent<Canvas>();

        // ScreenSpaceCamera needs worldCamera, which is assigned below once the camera exists.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.pixelPerfect = true;

        //GraphicRayCater
        uiRoot.AddComponent<GraphicRaycaster>();

        instance.root = uiRoot.transform;

        #region 创建 UICamera
        GameObject uiCamera = new GameObject("UICamera");
        uiCamera.layer = LayerMask.NameToLayer("UI");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.transform.localPosition = new Vector3(0, 0, -100);
        Camera ca = uiCamera.AddComponent<Camera>();
        // Depth-only clearing lets the UI draw over what other cameras rendered. The culling mask
        // limits this camera to the "UI" layer.
        ca.clearFlags = CameraClearFlags.Depth;
        ca.orthographic = true;
        ca.farClipPlane = 200;
        canvas.worldCamera = ca;
        ca.cullingMask = 1 << LayerMask.NameToLayer("UI");
        ca.nearClipPlane = -50;
        ca.farClipPlane = 50;
        instance.uiCamera = ca;

        uiCamera.AddComponent<GUILayer>();


        //CanvasScaler 设置屏幕自适应
        CanvasScaler cs =  uiRoot.AddComponent<CanvasScaler>();
        cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // Expand scales by the smaller of the width and height ratios, so the whole 1242x2208
        // reference stays visible. On a 1080x2400 screen the ratios are 0.870 and 1.087; with
        // 0.870 the canvas is 1242x2760 units.
        cs.referenceResolution = new Vector2(1242, 2208);
        cs.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        #endregion

        #region 创建 一级目录

        // All three roots are filled to the canvas by CreateSubCanvasForRoot and reset to unit
        // scale.
        GameObject subCanvas = CreateSubCanvasForRoot(uiRoot.transform, 0);
        subCanvas.name = "NormalRoot";
        instance.normalRoot = subCanvas.transform;
        instance.normalRoot.transform.localScale = Vector3.one;

        subCanvas = CreateSubCanvasForRoot(uiRoot.transform, 250);
        subCanvas.name = "FixedRoot";
        instance.fixedRoot = subCanvas.transform;
        instance.fixedRoot.transform.localScale = Vector3.one;

        subCanvas = CreateSubCanvasForRoot(uiRoot.transform, 500);
        subCanvas.name = "PopupRoot";
        instance.popupRoot = subCanvas.transform;
        instance.popupRoot.transform.localScale = Vector3.one;
        #endregion

        // Any EventSystem object found by that name is destroyed at once, before the new one is
        // parented under UIRoot in this same call.
        GameObject evObj = GameObject.Find("EventSystem");

        if (evObj != null)
        {
            DestroyImmediate(evObj);
        }

        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.layer = LayerMask.NameToLayer("UI");
        eventSystem.transform.SetParent(uiRoot.transform);
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<StandaloneInputModule>();
    }

    /// <summary>
    /// The two edge calls zero the size and inset; anchors 0..1 then make the rect span its parent.
    /// The object gets a RectTransform but no Canvas component.
    /// </summary>
    private static GameObject CreateSubCanvasForRoot(Transform root, int sort)
    {
        GameObject subCanvas = new GameObject("canvas");

        subCanvas.transform.parent = root;

        subCanvas.layer = LayerMask.NameToLayer("UI");

        RectTransform r = subCanvas.AddComponent<RectTransform>();

        r.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);

        r.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);


        r.anchorMin = Vector2.zero;

        r.anchorMax = Vector2.one;

        return subCanvas;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// These clear methods only drop references. None of them calls Hide or destroys a page.
    /// </summary>
    public void ClearList()
    {
        pageList.Clear();
    }

    public void ClearPanelDict()
    {
        pageDict.Clear();
    }

    public void ClearAllPanel()
    {
        ClearList();
        ClearPanelDict();
    }

    #region ShowPage

    /// <summary>
    /// Reuses the cached instance for T's name, or constructs a new T that the inner ShowPage then
    /// caches. isAsync is true only through the overloads that take a callback.
    /// </summary>
    private void ShowPage<T>(Action callback,object pageData,bool isAsync) where T : BaseUIPage, new()
	{
		Type t = typeof(T);
		string pageName = t.ToString();
		if (pageDict != null && pageDict.ContainsKey(pageName))
		{
			ShowPage(pageName, pageDict[pageName], callback, pageData, isAsync);
        }
        else
        {
            T instance = new T();
            ShowPage(pageName, instance, callback, pageData, isAsync);
        }
	}

    /// <summary>
    /// An empty name or null instance logs an error and returns. When the name is already cached,
    /// the cached page is shown even if a different instance was passed.
    /// </summary>
    private void ShowPage(string pageName, BaseUIPage pageInstance, Action callback, object pageData, bool  isAsync)
    {
        if (string.IsNullOrEmpty(pageName) || pageInstance == null)
        {
            Debug.LogError("[UI] show page error with :" + pageName + " maybe null instance.");
            return;
        }
        
        if (pageDict == null)
        {
            pageDict = new Dictionary<string, BaseUIPage>();
        }

        BaseUIPage page = null;

        if (pageDict.ContainsKey(pageName))
        {
            page = pageDict[pageName];
        }
        else
        {
            pageDict.Add(pageName, pageInstance);
            page = pageInstance;
        }
        // Overwritten on every show, so overloads without data reset the page's data to null.
        page.data = pageData;

        if (isAsync)
        {
            page.Show(callback);
        }
        else
        {
            page.Show();
        }
    }

    public void ShowPage<T>() where T : BaseUIPage, new()
    {
        ShowPage<T>(null, null, false);
    }

    public void ShowPage<T>(object pageData) where T : BaseUIPage, new()
    {
        ShowPage<T>(null, pageData, false);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance)
    {
        ShowPage(pageName, pageInstance, null, null, false);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, object pageData)
    {
        ShowPage(pageName, pageInstance, null, pageData, false);
    }

    public void ShowPage<T>(Action callback) where T : BaseUIPage, new()
    {
        ShowPage<T>(callback, null, true);
    }

    public void ShowPage<T>(Action callback, object pageData) where T : BaseUIPage, new()
    {
        ShowPage<T>(callback, pageData, true);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, Action callback)
    {
        ShowPage(pageName, pageInstance, callback, null, true);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, Action callback, object pageData)
    {
        ShowPage(pageName, pageInstance, callback, pageData, true);
    }

    #endregion

    /// <summary>
    /// Pushes the page onto pageList unless its CheckIfNeedBack returns true, in which case it is
    /// not tracked. A page already present moves to the end instead of being duplicated: [A, B, C]
    /// pushing A gives [B, C, A]. HideOldNodes then runs.
    /// </summary>
    public void PopNode(BaseUIPage page)
    {
        if (pageList == null)
        {
            pageList = new List<BaseUIPage>();
        }

        if (page == null)
        {
            Debug.LogError("[UI] page popup is null.");
            return;
        }

        if (CheckIfNeedBack(page))
        {
            return;
        }

        bool foundSamePage = false;

        for (int i = 0; i < pageList.Count; i++)
        {
            if (pageList[i].Equals(page))
            {
                pageList.RemoveAt(i);
                pageList.Add(page);
                foundSamePage = true;
                break;
            }
        }

        if (!foundSamePage)
        {
            pageList.Add(page);
        }

        HideOldNodes();
    }

    private static bool CheckIfNeedBack(BaseUIPage page)
    {
        if (page != null)
        {
            return page.CheckIfNeedBack();
        }

        return false;
    }

    private void HideOldNodes()
    {
        if (pageList.Count < 0)
        {
            return;
        }

        // The top is the page PopNode just added or moved, so the list is non-empty here.
        BaseUIPage topPage = pageList[pageList.Count - 1];

        if (topPage.mode == UIPageMode.HideOther)
        {
            // Walks down from the second-to-top entry hiding active pages. They stay in the list,
            // so ClosePage can show them again.
            for (int i = pageList.Count - 2; i >= 0; i--)
            {
                if (pageList[i].isActive())
                {
                    pageList[i].Hide();
                }
            }
        }
    }

    #region ClosePage

    /// <summary>
    /// Does nothing when one page or fewer is listed, so the last page is never closed this way.
    /// Re-showing the new top through ShowPage sets its data to null. The closed page is hidden in
    /// the callback when the new top isAsyncUI, otherwise immediately.
    /// </summary>
    public void ClosePage()
    {
        if (pageList == null || pageList.Count <= 1)
        {
            return;
        }

        BaseUIPage closePage = pageList[pageList.Count - 1];

        pageList.RemoveAt(pageList.Count - 1);

        if (pageList.Count > 0)
        {
            BaseUIPage last = pageList[pageList.Count - 1];

            if (last.isAsyncUI)
            {
                ShowPage(last.GetType().ToString(), last, () =>
                {
                    closePage.Hide();
                });
            }
            else
            {
                ShowPage(last.GetType().ToString(), last);

                closePage.Hide();
            }
        }
    }

    /// <summary>
    /// An inactive target is only removed from the list. If the target is the top, it behaves like
    /// ClosePage() and returns early only when a page remains beneath it. If it is not the top but
    /// CheckIfNeedBack is true, it is removed and hidden. Otherwise it is just hidden and stays
    /// listed.
    /// </summary>
    public void ClosePage(BaseUIPage target)
    {
        if (target == null)
        {
            return;
        }

        if (!target.isActive() && pageList != null)
        {
            for (int i = 0; i < pageList.Count; i++)
            {
                if (pageList[i] == target)
                {
                    pageList.RemoveAt(i);
                    break;
                }
            }

            return;
        }

        if (pageList != null && pageList.Count >= 1 && pageList[pageList.Count - 1] == target)
        {
            pageList.RemoveAt(pageList.Count - 1);

            if (pageList.Count > 0)
            {
                BaseUIPage last = pageList[pageList.Count - 1];

                bool isAsync = last.isAsyncUI;
                if (isAsync)
                {
                    ShowPage(last.GetType().ToString(), last, () =>
                    {
                        target.Hide();
                    });
                }
                else
                {
                    ShowPage(last.GetType().ToString(), last);
                    target.Hide();
                }

                return;
            }
        }
        else if (target.CheckIfNeedBack())
        {
            for (int i = 0; i < pageList.Count; i++)
            {
                if (pageList[i] == target)
                {
                    pageList.RemoveAt(i);
                    target.Hide();
                    break;
                }
            }
        }

        target.Hide();
    }

    /// <summary>
    /// Pages stay in pageDict after closing, so a second close of the same type reaches
    /// ClosePage(target) with an inactive page, which only drops it from the list.
    /// </summary>
    public void ClosePage<T>() where T : BaseUIPage
    {
        Type t = typeof(T);
        string pageName = t.ToString();

        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ClosePage(pageDict[pageName]);
        }
        else
        {
            Debug.LogError(pageName + "havnt show yet!");
        }
    }

    public void ClosePage(string pageName)
    {
        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ClosePage(pageDict[pageName]);
        }
        else
        {
            Debug.LogError(pageName + " havnt show yet!");
        }
    }
    #endregion

    /// <summary>
    /// Never constructs a page; returns null if none is cached. If a different type was registered
    /// under T's name through a string overload, the cast throws InvalidCastException.
    /// </summary>
    public T GetPage<T>() where T : BaseUIPage, new()
    {
        if (pageDict == null)
        {
            return null;
        }

        string pageName = typeof(T).ToString();

        if (pageDict.ContainsKey(pageName))
        {
            return (T)pageDict[pageName];
        }

        return null;
    }

    public BaseUIPage GetTopPage()
    {
        if (pageList == null||pageList.Count==0)
        {
            return null;
        }
        return pageList[pageList.Count-1];
    }

    /// <summary>
    /// Only active pages in pageList get Update from here. A page that was shown but never pushed
    /// through PopNode is not updated here.
    /// </summary>
    private void Update()
    {
        if (pageList != null)
        {
            for (int i = 0; i < pageList.Count; i++)
            {
                if (pageList[i].isActive())
                {
                    pageList[i].Update();
                }
            }
        }
    }
}
