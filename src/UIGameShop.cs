/*
 * Shop page listing purchasable token packs. RefreshGoods builds one item per shop data entry by
 * cloning a template child named by ProductIcon into the scroll content. shopDic maps each entry's
 * Index to its item's coin image, so SetToken can fly coin sprites from that item to the gold
 * panel. Update steps the token counter through the same GameManager fields the game HUD uses.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameShop : BaseUIPage {

	private Button backBtn;

	private Text tokenText;

	private Transform contentTrans;

	private Transform goldPos;

	/// <summary>
	/// Keyed by shop entry Index; Dictionary.Add throws if two listed entries share an Index.
	/// </summary>
	private Dictionary <int, Transform> shopDic = new Dictionary<int, Transform>();

	
	public UIGameShop() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None){
	
	}
	protected override string PrefabPathName ()
	{
		return "Prefabs/UI/UIGameShop";
	}

	protected override void Awake ()
	{
		backBtn = transform.Find ("Button_Black").GetComponent<Button> ();
		backBtn.onClick.AddListener (() => {
			TestExtend.PlayAudio (this.transform);
			UIManager.Instance.ClosePage ();
		});
		contentTrans = transform.Find ("ShopScroll/Viewport/Content");
		tokenText = transform.Find ("GoldPanel/Text_Money").GetComponent<Text> ();
		goldPos = transform.Find ("GoldPanel/Image_Gold");

		RefreshGoods ();
		
	}
	protected override void Start (){

		tokenText.text = GameData.GameToken.ToString();
	}

	void CreateComm(GameShopData _shopData){
		// The template is looked up under this page by the ProductIcon path, cloned under the
		// scroll content and then activated.
		GameObject tempObj = GameObject.Instantiate (transform.Find (_shopData.ProductIcon).gameObject, contentTrans);
		tempObj.SetActive (true);
		Text tempCommDesc = tempObj.transform.Find ("Text_CommodityNum").GetComponent<Text> ();
		Text tempPriceText = tempObj.transform.Find ("Button_Buy/Text_MoneyNum").GetComponent<Text> ();
		Button buyBtn = tempObj.transform.Find ("Button_Buy").GetComponent<Button> ();
		shopDic.Add (_shopData.Index, tempObj.transform.Find("Image_CommodityCoin"));
		tempCommDesc.text = _shopData.ProductDescription;

		tempPriceText.text = "$" + _shopData.ProductPrice.ToString ();
		buyBtn.onClick.AddListener (() => {

			// Debug mode grants 100 tokens and saves them, then passes the old total to
			// SetCurToken so the counter animates up from it. The purchase request below still
			// runs in debug.
			if (GameLogic.isDebug) {
				int temp = GameData.GameToken;
				GameData.GameToken += 100;
				Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);

				Singletion <GameManager>.Instance.SetCurToken (temp);

			}
			string tempPrice = _shopData.ProductPrice.ToString ();
			// Type 1 sends the first Product value with the request and type 2 sends 0; any other
			// type sends no request. The price goes through its string form and is parsed back
			// into a double.
			if (_shopData.ProductType == 1) {
				
				PlatformUtil.Instance().OnBuyGoogs(_shopData.GoodsId.ToString(), System.Double.Parse(tempPrice), _shopData.Product[0]);
			} else if (_shopData.ProductType == 2) {
				PlatformUtil.Instance().OnBuyGoogs(_shopData.GoodsId.ToString(), System.Double.Parse(tempPrice), 0);
			}


		});
	}
    public override void Update() {
        base.Update();
        UpdateToken();
    }
    /// <summary>
    /// After 0.2 s the counter target is set through SetCurToken, and the coin sound plays right
    /// away. Ten pooled coins then spawn 0.05 s apart at the item's coin image. Each coin is zeroed
    /// locally before SetParent keeps its world position, so it starts at the item and tweens to
    /// the gold icon's centre in 0.2 s before returning to the pool.
    /// </summary>
    public void SetToken(int _index,int _curToken){
		TimeReckon tr = Singletion <TimeReckonManager> .Instance.CreateTimeReckon (this.gameobject);
		tr.StartTimerForSecond (0.2f, () => {
			Singletion <GameManager>.Instance.SetCurToken (_curToken);
		});
		Singleton <SoundManage> .Instance.PlayMusic (Singleton <SoundManage> .Instance.GetAudioClipBaseIndex (SoundManage.GoldCoins)); //播放捡起金币音效  

        TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject);
        timeReckon.StartTimerForPreMoment(10, 0.05f, () => {
			Transform temp = GamePoolManager.CreateUIGold (shopDic [_index]).transform;
			temp.localScale = Vector3.one;
			temp.localPosition = Vector3.zero;
			temp.SetParent (goldPos);
			var _tweener = temp.DOLocalMove (Vector3.zero, 0.2f);
			_tweener.onComplete = () => {
				GamePoolManager.RecoverUIGold (temp.gameObject);
			};
		},()=>{
		});

	}

	/// <summary>
	/// Children are destroyed from last to first, then the map is cleared and rebuilt. An entry
	/// with Count above 0 is skipped once its saved purchase count reaches Count; an entry with
	/// Count 0 or less is always listed.
	/// </summary>
	public void RefreshGoods(){
		int childCont = contentTrans.childCount;
		for (int i = childCont - 1; i >= 0; i--) {
			GameObject.Destroy (contentTrans.GetChild (i).gameObject);
		}
		shopDic.Clear ();
		foreach (GameShopData data in GameStaticDataManager.shopDataDic.Values) {
			if (data.Count > 0) {
				if (Singleton<GamePlayerPrefsManager>.Instance.GetShopGoodsData (data.Index.ToString()) >= data.Count) {
					continue;
				}

			}
			CreateComm (data);
		}
	}


    /// <summary>
    /// Steps the same shared GameManager counter as the game HUD, adding interval each frame and
    /// clamping at GameData.GameToken.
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
