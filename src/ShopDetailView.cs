/*
 * Purchase-quantity dialog for one shop product. UpdateShow stores the ProductModel from the
 * message and lays out the panel for its product type. ShowToatalNumCondition then picks the
 * player's balance in the price currency and the stock already held, and CanBuyMaxCount turns them
 * into the purchase cap kept in canBuyMaxCount. The input field and the plus and minus buttons
 * keep the quantity between 1 and that cap. The cost text always equals quantity times unit value
 * and turns red when it exceeds the balance. Confirming sends the product ID and quantity to the
 * server and closes the dialog. Because info and canBuyMaxCount are set by UpdateShow, every
 * handler assumes UpdateShow has already run.
 */
using UnityEngine;
using UnityEngine.UI;
using KBEngine;
using System.Collections.Generic;
using System;
using CoreFramework;
using DG.Tweening;

public class ShopDetailView : UIViewControllerWithCloseBtn
{
    public GameObject bg;
    public GameObject Danjia;
    public RectTransform inputTrans;
    public RectTransform consumeTrans;
		// 产品图片
	public Image RelPrdouctImg;

	//单价
	public Image unitIcon;
	public Text seedRelProductName;
	public Text productInfoText1;
	public Text productInfoText2;
    public Text productInfoText3;
    public Text productInfoText4;

    // 价格
    public Text seedRelProductUnitPrice;
	//最大总值
	public Text canBuyMaxTotalCount;
	//标记价钱
	public Image totalCostIcon;
	//消耗总价
	public Text buyNeedTotalCost;
	//购买总数
	public InputField buySeedTotalNum;
	//加按钮
	public Button addBuyNumber;
	//减按钮
	public Button cutBackBuyNumber;
	public Button buySeedConfirmBtn;
	public Button cutBackMask;
	public Button addMask;
	//购买数
	public string buySeedNumber;
	/// <summary>
	/// Lower and upper bounds for the quantity; maxCount also caps held stock plus the amount
	/// bought.
	/// </summary>
	public const int minCount = 1;
	public const int maxCount = 9999;

	/// <summary>
	/// Balance of the currency the product is priced in, chosen in ShowToatalNumCondition.
	/// </summary>
	private double moneyNum;
	/// <summary>
	/// Cost of buying maxCount units at the current unit value.
	/// </summary>
	private float maxCountNeedCoin;
	/// <summary>
	/// How many of this item the player already holds, read from the ItemModel with the same
	/// itemId.
	/// </summary>
	private int  wireHouseSeedCount;
	/// <summary>
	/// Purchase cap written by CanBuyMaxCount and read by the input and button handlers.
	/// </summary>
	private int canBuyMaxCount;
	private float color = 255f;// 用于改变字体颜色的值
	private ProductModel info;

	/// <summary>
	///种子信息列表
	/// </summary>
	private List<ItemModel> _itemInfos { get { return Model.GetAll<ItemModel>(); } }

	/// <summary>
	/// Enum.GetName on this enum turns a pay-type index into a sprite name.
	/// </summary>
	public enum SpriteNameToPayType
	{
		icon_coin = 1,
		icon_egg = 2,
		icon_rmb = 5,
	}


	//图片名字
	string SpriteIcon = "Shop_Frame_jinbi";

	// Sprite Name
	public enum SpriteNameToProductIconIndex
	{
		icon_coins01 = 1,
		icon_coins02 = 2,
		icon_coins03 = 3,
		icon_coins04 = 4,
		icon_coins05 = 5,
		icon_coins06 = 6,
		icon_tree07 = 7,
		icon_chemical_fertilizer02 = 8,
		icon_chemical_fertilizer01 = 9,
		Frame_fhl = 11,
	}

	//处理输入框结束后
	/// <summary>
	/// 处理输入后数据
	/// </summary>
	/// <param name="str">String.</param>
	private void OnInputFieldValueChange (string str)
	{

		// An empty field is reset to "1"; setting the text raises onValueChanged, so
		// InputFieldChange refreshes the cost.
		if (string.IsNullOrEmpty (str)) {
			Debuger.Log ("[没有输入购买数量]");
			SetbuySeedTotalNum ("1");
			return;
		}

		// Both masks are cleared first, and the clamping branches below cover the ends of the
		// range again.
		AddButtonHide();
		CutBackButtonHide();

		buyNeedTotalCost.text = StringToInt(str) * info.Value+"";
		 ChangeNeedCostColor ();
		int num = StringToInt (str);

		int count = canBuyMaxCount;
		// At or below 1, the quantity becomes 1 and only the minus mask is shown.
		if (num <= 1) {
			SetbuySeedTotalNum ("1");
			buyNeedTotalCost.text = 1 * info.Value + "";
			ChangeNeedCostColor ();
			AddButtonHide ();
			CutBackButtonShow ();
		}

		// Above the cap, the quantity is clamped. For example, with a cap of 50 and 80 typed, the
		// text becomes "50" and the plus mask is shown. If the cap is 0 or 1, the text becomes "1"
		// and both masks are shown.
		if ( num >= count ) {
			if (count <= minCount) {
				SetbuySeedTotalNum ("1");
				AddButtonShow ();
				CutBackButtonShow ();
			} else {
				SetbuySeedTotalNum (count.ToString());
				AddButtonShow ();
				CutBackButtonHide ();
			}
			return;
		}
	}

	// 改变输入框实时动态变化消耗文本数据
	private void InputFieldChange(string str)
	{
		// Runs on every keystroke and whenever code sets the text, so the cost always matches the
		// field; an empty field shows a cost of 0.
		if(string.IsNullOrEmpty(str)) { 
			buyNeedTotalCost.text = "0";
		} else {
			buyNeedTotalCost.text = StringToInt(str) * info.Value + "";
		}
		ChangeNeedCostColor ();
	}



	private void SetbuySeedTotalNum(string str)
	{
		buySeedTotalNum.text = str;
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		AddListener<ShowBuySeedTankViewMsg> (UpdateShow);
		AddListener<BuyProductSuccessRespMsg> (OnBuyProductSuccessRespMsg);

		buySeedTotalNum.onEndEdit.AddListener (OnInputFieldValueChange);
		buySeedTotalNum.onValueChanged.AddListener (InputFieldChange);
		EventTriggerListener.Get (buySeedTotalNum.gameObject).onClick += GameTool.playBttonMus;

		AddButtonListener (buySeedConfirmBtn, () => {SendBuyProductMsgToServer();});
		addBuyNumber.onClick.AddListener (() => { 
            int totalCountTest;
            totalCountTest = StringToInt(buySeedTotalNum.text);

			// Props step up by one until the quantity reaches both the cap and 9999, and the plus
			// mask is shown on the step that lands on either limit.
			if(info.productType == ProductType.props){
				if (totalCountTest < maxCount && totalCountTest < canBuyMaxCount) {
					SetbuySeedTotalNum ((totalCountTest + 1) + "");
					CutBackButtonHide ();
					AddButtonHide ();

					if (totalCountTest + 1 == canBuyMaxCount || totalCountTest + 1 == maxCount) {
						AddButtonShow ();
					}
				}
			}else{
				// Other product types jump straight to the cap in one press; a cap of 0 leaves the
				// quantity unchanged.
				if (totalCountTest < maxCount && canBuyMaxCount != 0) {
					SetbuySeedTotalNum (canBuyMaxCount+"");
						AddButtonShow ();
						CutBackButtonHide ();
				}
			}
        });

		cutBackBuyNumber.onClick.AddListener (() => { 
			int totalCountTest;
			totalCountTest = StringToInt(buySeedTotalNum.text);

			// Props step down by one and show the minus mask on reaching 1; other types drop
			// straight to 1.
			if(info.productType == ProductType.props){
				if (totalCountTest > minCount  ) {
					SetbuySeedTotalNum ((totalCountTest - 1) + "");
					CutBackButtonHide ();
					AddButtonHide ();

					if (totalCountTest - 1 == minCount) {
						CutBackButtonShow ();
					}
				}
			}else{
				if (totalCountTest > minCount) {
					SetbuySeedTotalNum ("1");
						AddButtonHide ();
						CutBackButtonShow ();
					
				}
			}
		});

	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		RemoveListener<BuyProductSuccessRespMsg> (OnBuyProductSuccessRespMsg);
		RemoveListener<ShowBuySeedTankViewMsg> (UpdateShow);
		// The plus, minus and confirm handlers are anonymous lambdas, so they can only be detached
		// by clearing all listeners on those buttons.
		buySeedConfirmBtn.onClick.RemoveAllListeners ();
		addBuyNumber.onClick.RemoveAllListeners ();
		cutBackBuyNumber.onClick.RemoveAllListeners ();
		buySeedTotalNum.onValueChanged.RemoveListener (InputFieldChange);
		buySeedTotalNum.onEndEdit.RemoveListener (OnInputFieldValueChange);
		EventTriggerListener.Get (buySeedTotalNum.gameObject).onClick -= GameTool.playBttonMus;

	}

	public void UpdateShow(ShowBuySeedTankViewMsg msg)
	{
        // info must be assigned first, because ShowToatalNumCondition, the cost display and every
        // handler read it.
        info = msg.info;

		Show ();
		// Fodder hides the background and unit-price row and moves the input and cost rows up;
		// every other type restores the default layout.
		if (info.productType == ProductType.fodder) {
			bg.SetActive (false);
			Danjia.SetActive (false);
			inputTrans.anchoredPosition = new Vector2 (-4.00f,101.00f);
			consumeTrans.anchoredPosition = new Vector2 (96.1f,-35.50f);
		} else {
			bg.SetActive (true);
			Danjia.SetActive (true);
			inputTrans.anchoredPosition = new Vector2 (-4.00f,-46.50f);
			consumeTrans.anchoredPosition = new Vector2 (96.1f,-109.7f);
		}
		ShowToatalNumCondition ();
		// The quantity starts at 1, so the minus mask is always shown, and the plus mask is also
		// shown when the cap is 0 or 1.
		if (canBuyMaxCount <= minCount) {
			AddButtonShow ();
			CutBackButtonShow ();
		} else {
			AddButtonHide ();
			CutBackButtonShow ();
		}

        
        //产品绑定
        seedRelProductName.text = info.Name;
		seedRelProductUnitPrice.text = info.Value+"";
        //默认设置为1
        SetbuySeedTotalNum("1");
		buySeedNumber = buySeedTotalNum.text;
        
		SetSprite(RelPrdouctImg,info.Icon);
		// The cost here is 1 times the unit value, since the field was just reset to "1".
		SetLabel (buyNeedTotalCost, (float.Parse (buySeedTotalNum.text) * info.Value).ToString ());
		ChangeNeedCostColor ();
	}

	public void UpdateData()
	{
		ShowToatalNumCondition ();

		Hide ();
	}

	/// <summary>
	/// 根据物品类型获得USER数据
	/// </summary>
	/// <value>The user type b.</value>
	private double UserTypeB
	{
		get{
			// Returns the balance matching priceType; any other price type gives 0, so any
			// positive cost is shown in red.
			if (info.priceType == (int)ItemType.金币)
			{
				return UserInfo.instance.coins;
			}else if (info.priceType ==(int)ItemType.钻石)
			{
                return UserInfo.instance.diamonds;
			}else if (info.priceType == (int)ItemType.人民币)
			{
				return UserInfo.instance.yuan;
			}else if (info.priceType == (int)ItemType.营养金币)
			{
				return UserInfo.instance.eCoins;
			}else if (info.priceType == (int)ItemType.蛋)
			{
				return UserInfo.instance.eggs;
			}
			return 0;
		}
	}

	private void ChangeNeedCostColor()
	{
		// A cost above the balance turns red and loses its outline; otherwise the text is white
		// and outlined.
		if (float.Parse (buyNeedTotalCost.text) > UserTypeB) {
			buyNeedTotalCost.color = new Color (1, 0, 0);
			buyNeedTotalCost.GetComponent<Outline> ().enabled = false;

		} else {
			buyNeedTotalCost.color = new Color (1, 1, 1);
			buyNeedTotalCost.GetComponent<Outline> ().enabled = true;
		}
	}

	private void ShowToatalNumCondition()
	{
		Vector3 test = productInfoText3.transform.parent.GetComponent<RectTransform> ().localPosition;
		// Coin and diamond prices use the icons of item descriptions 1 and 2. The switch below can
		// overwrite moneyNum, and the egg check after it runs last.
		if ( info.priceType == (int)ItemType.金币) {
		
			SetSprite (unitIcon, GameService.data.itemDescList.Find (x => x.ID == 1).ItemIconRes);
			SetSprite (totalCostIcon, GameService.data.itemDescList.Find (x => x.ID == 1).ItemIconRes);

			moneyNum = UserInfo.instance.coins;
		} else if (info.priceType == (int)ItemType.钻石) {
			SetSprite (unitIcon, GameService.data.itemDescList.Find (x => x.ID == 2).ItemIconRes);
			SetSprite (totalCostIcon, GameService.data.itemDescList.Find (x => x.ID == 2).ItemIconRes);
			 moneyNum = UserInfo.instance.diamonds;
		}

		switch (info.productType) {
		case ProductType.coinPackage:
			
			break;
		case ProductType.seed:
			// Item 1001 gets a slightly larger image box than other seeds.
			if (info.ItemID == 1001) {
				RelPrdouctImg.rectTransform.sizeDelta = new Vector2(141f,125f);
			} else {
				RelPrdouctImg.rectTransform.sizeDelta = new Vector2 (132, 118.5f);
			}
			
			if (info.priceType == (int)ItemType.金币) {
				moneyNum = UserInfo.instance.coins;
			} else {
				moneyNum = UserInfo.instance.diamonds;
			}
			wireHouseSeedCount = _itemInfos.Find (x => x.itemId == info.ItemID).num;

			ChangeTextColor (255 , 255  , 255 , 255);
			ChangeOutLineColor (27  , 105 , 92 , 128 ,4.58f,-2f);
			productInfoText1.text = "成熟时间:";
			productInfoText2.text = "预计收入:";
			productInfoText3.text = info.ShowTime;
			productInfoText4.text = info.ShowGet;
			productInfoText3.transform.parent.GetComponent<RectTransform> ().localPosition = new Vector3 (112.7f, test.y, test.z);
			productInfoText2.gameObject.SetActive (true);
			break;
		case ProductType.fertilizer:
			RelPrdouctImg.rectTransform.sizeDelta = new Vector2 (136, 134);
			 moneyNum = UserInfo.instance.coins;
			wireHouseSeedCount = _itemInfos.Find (x => x.itemId == info.ItemID).num;
			
			ChangeTextColor (255 , 255  , 255 , 255);
			ChangeOutLineColor (27  , 105 , 92 , 128 ,4.58f,-2f);
			productInfoText3.transform.parent.GetComponent<RectTransform> ().localPosition = new Vector3 (8.3f, test.y, test.z);

			productInfoText1.text = "作用:";
            // Fertilizer descriptions longer than ten characters are split, with the first ten on
            // text3 and the rest on text4.
            if (info.Desc.Length <= 10)
            {
                productInfoText3.text = info.Desc;
                productInfoText4.text = " ";
            }
            else
            {
                productInfoText3.text = info.Desc.Substring(0,10);
                productInfoText4.text = info.Desc.Substring(10);
            }
            
            productInfoText2.text = " ";

			break;
		case ProductType.fodder:
			RelPrdouctImg.rectTransform.sizeDelta = new Vector2 (120,134);
			wireHouseSeedCount = _itemInfos.Find (x => x.itemId == info.ItemID).num;

			ChangeTextColor (255 , 255  , 255 , 255);
			ChangeOutLineColor (27  , 105 , 92 , 128 ,4.58f,-2f);
			productInfoText1.text = " ";
			productInfoText2.text = " ";
			productInfoText3.text = " ";
			productInfoText4.text = " ";
			break;
		case ProductType.props:
			RelPrdouctImg.rectTransform.sizeDelta = new Vector2(136,151);
			 moneyNum	= UserInfo.instance.diamonds;
			wireHouseSeedCount = _itemInfos.Find (x => x.itemId == info.ItemID).num;

			ChangeTextColor (255 , 255  , 255 , 255);
			ChangeOutLineColor (27  , 105 , 92 , 128, 4.58f , -2f);
			productInfoText1.text = "作用:";
			productInfoText3.transform.parent.GetComponent<RectTransform> ().localPosition = new Vector3 (8.3f, test.y, test.z);
			// Props descriptions longer than ten characters are split after the eleventh character
			// instead.
			if (info.Desc.Length <= 10)
			{
				productInfoText3.text = info.Desc;
				productInfoText4.text = " ";
			}
			else
			{
				productInfoText3.text = info.Desc.Substring(0, 11);
				productInfoText4.text = info.Desc.Substring(11);
			}
			productInfoText2.text = " ";


			break;
		}
		if (info.priceType == (int)ItemType.蛋) {
			SetSprite (unitIcon, "JDZQ_Frame_jd");
			SetSprite (totalCostIcon, "JDZQ_Frame_jd");

			 moneyNum   = UserInfo.instance.eggs;
		} 
			
		Debuger.Log (UICache.coinsToEnlarge);
		Debuger.Log ("moneyNum" + moneyNum ) ;
		// For example, a unit value of 3 makes this 29997.
		maxCountNeedCoin = 9999 * (float)info.Value;
		int count = CanBuyMaxCount ( moneyNum,wireHouseSeedCount, maxCountNeedCoin, (float)info.Value);
        // The label shows the field that CanBuyMaxCount has just set.
        canBuyMaxTotalCount.text = canBuyMaxCount.ToString();

	}

	/// <summary>
	/// 修改字体颜色.传入数值为Color数值（除255得到最终结果）
	/// </summary>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	/// <param name="a">The alpha component.</param>
	public void ChangeTextColor(float r , float g , float b , float a)
	{
		// Dividing by the 255 in color maps byte-style inputs to Unity's 0–1 range; for example,
		// 27 becomes about 0.106.
		seedRelProductUnitPrice.color = new Color (r / color , g / color , b / color , a / color);
	}

	/// <summary>
	/// 修改字体描边颜色传入数值为Color数值（除255得到最终结果）.可以对偏移量x,y进行修改.
	/// </summary>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	/// <param name="a">The alpha component.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public void ChangeOutLineColor(float r , float g , float b , float a, float x , float y)
	{
		Outline _outline = seedRelProductUnitPrice.gameObject.GetComponent<Outline>();
		_outline.effectColor = new Color (r / color , g / color , b / color , a / color);
		// The outline offset is set along with its colour; the callers here pass (4.58, -2).
		_outline.effectDistance = new Vector2 (x, y);
	}


	/// <summary>
	/// 金币总量 , 当前库存 最大数量 传值. 价格(商品单价)
	/// </summary>
	/// <returns>最大可买数.</returns>
	/// <param name="coinTotalNum">总金币.</param>
	/// <param name="wireSeedNum">当前库存.</param>
	/// <param name="maxNeedCoin">最大消费营养金币(最大购买数量9999).</param>
	/// <param name="price">商品单价营养金币.</param>
	public int CanBuyMaxCount(double coinTotalNum ,int wireSeedNum , float maxNeedCoin  , float price)
	{
			// Stock already at 9999 leaves no room, so the cap is 0. Otherwise the cap is the
			// smaller of the remaining room (9999 minus stock) and the number of units the balance
			// can buy.
			if (wireSeedNum >= maxCount) {
				canBuyMaxCount = 0;
				return canBuyMaxCount;
			}

			// Example: with a balance of 1000, stock 10 and price 3, the balance is below 29997
			// and not above 29967, so the cap is (int)(1000/3) = 333. With a balance of 50000, the
			// cap is 9999 - 10 = 9989.
			if (coinTotalNum > maxNeedCoin) {
				canBuyMaxCount = maxCount - wireSeedNum;
				
			}
			else {
				if (coinTotalNum <  price) {
					canBuyMaxCount = 0;
					return canBuyMaxCount;
				}
				if (coinTotalNum > (maxCount - wireSeedNum) * price) {
					canBuyMaxCount = maxCount - wireSeedNum;
				}else {
					canBuyMaxCount = (int)(coinTotalNum / price);
				}
			}

			return canBuyMaxCount;
	}




	/// <summary>
	/// 传入字符.转换为数字
	/// </summary>
	/// <returns>The to int.</returns>
	/// <param name="str">输入的字符.</param>
	public int StringToInt(string str)
	{
		// int.Parse throws for text that is not a whole number within int range.
		return int.Parse (str);
	}

	/// <summary>
	/// 字符串拼接成熟时间
	/// </summary>
	/// <returns>The.</returns>
	/// <param name="str">String.</param>
	public string MatureString(string str)
	{
		return string.Format ("成熟时间：{0}" , str);
	}

	/// <summary>
	/// 字符串拼接预计时间
	/// </summary>
	/// <returns>The revene time.</returns>
	/// <param name="str">String.</param>
	public string ExpectedReveneTime(string str)
	{
		return string.Format ("预计收入:   {0}" , str);
	}

	public string PropsFunction(string str)
	{
		return string.Format ("作用:{0}" , str);
	}

	/// <summary>
	/// 显示加号
	/// </summary>
	public void AddButtonShow()
	{
		addMask.gameObject.SetActive (true);
	}

	/// <summary>
	/// 隐藏加号
	/// </summary>
	public void AddButtonHide()
	{
		addMask.gameObject.SetActive (false);
	}

	/// <summary>
	/// 显示减号
	/// </summary>
	public void CutBackButtonShow()
	{
		cutBackMask.gameObject.SetActive (true);
	}

	/// <summary>
	/// 隐藏减号
	/// </summary>
	public void CutBackButtonHide()
	{
		cutBackMask.gameObject.SetActive (false);
	}

	/// <summary>
	/// 转换提示字符串
	/// </summary>
	/// <returns>展示消息.</returns>
	/// <param name="eggNum">序鞥花费蛋数量.</param>
	/// <param name="buyCoinNum">购买的金币.</param>
	public string ConverSionCoin(float eggNum , int buyCoinNum)
	{
		return string.Format ("确定花费{0} 钻石, 购买 {1} 金币" , eggNum , buyCoinNum);
	}

	/// <summary>
	/// 得到产品商品类型名字.
	/// </summary>
	/// <returns>The product name.</returns>
	/// <param name="productID">Product I.</param>
	public string GetProductName(int productID)
	{
		// Returns a fixed display name for product IDs 301, 401, 402 and 601, and an empty string
		// for any other ID.
		string returnStr = "";

		if (productID == 301) {
			returnStr = "摇钱树种子";
		} else if (productID == 401) {
			returnStr = "营养化肥";
		}else if(productID == 402){
			returnStr = "成熟化肥";
		}else if (productID == 601) {
			returnStr = "凤凰链";
		}

		return returnStr;
	}

	public void SendBuyProductMsgToServer()
	{
		int buyCount = StringToInt (buySeedTotalNum.text);
		// The quantity is also stored in UICache.buyProductNumber before the request is sent.
		UICache.buyProductNumber = buyCount;
		// Sends the shop product's ID (info.ID, not its ItemID) with the quantity, then closes the
		// dialog without waiting for a reply.
		KBEngine.Account.baseCall.bags.reqBuyItem (info.ID , buyCount);
		Debuger.Log ("ID="+info.ID+"购买数目="+buyCount);
		Hide ();
	}

	public void OnBuyProductSuccessRespMsg(BuyProductSuccessRespMsg msg)
	{
	}




	//转换图片名字
	private string GetPayTypeSpriteNameByPayTypeIndex(int payType)
	{
		// Enum.GetName gives the member name for a defined value, such as 5 giving "icon_rmb", and
		// null for a value with no member.
		string stringName = Enum.GetName (typeof(SpriteNameToPayType) , payType);

		return stringName;
	}

	//转换图片名字
	private string GetIconSpriteNameByIconIndex(int iconIndex)
	{
		string stringName = Enum.GetName (typeof(SpriteNameToProductIconIndex) , iconIndex);

		return stringName;
	}
}
