/*
 * Shows a paged popup of the player's skins that can be given to a selected friend. Rows come from
 * a lazily created pool, and each model is bound at most once. Each show re-sorts the list and
 * reinitialises the pages. While the popup is visible, a coroutine started from FixedUpdate
 * updates the page arrows every 0.2 seconds. A separate preview overlay displays a skin sprite
 * when ShowFriendSkinSpriteMsg arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class GiveFriendSkinView : UIViewController
{
	public Image Img_Jian;

	public Image SkinImag;

	public Button leftBtn;

	public Button rightBtn;

	public Button skinObj;

	public Button CloseBtn;

	public Text NothingSkin_txt;

	public GameObject SkinItemPafabe;

	public Transform SkinParent;

	public PageScrollView pageScrollView;

	private bool refreshLeftRightBtnRunning;

	private ObjPool<GiveSkinController> Skin_objPool;

	private List<ItemModel> itemModels
	{
		get
		{
			// Keeps skins the player holds at least one of, except item 7001. The current skin
			// sorts first, and other skins sort by ascending itemId, since negating y-to-x equals
			// x-to-y; with 1002 and 1001, 1001 comes first.
			List<ItemModel> list = ItemModel.All.FindAll((ItemModel x) => x.itemDesc.itemInfoType == ItemInfoType.skin && x.num > 0 && x.itemId != 7001);
			list.Sort(delegate(ItemModel x, ItemModel y)
			{
				bool flag = ItemModel.IsCurrentSkin(x.uuid);
				bool flag2 = ItemModel.IsCurrentSkin(y.uuid);
				if (!flag && !flag2)
				{
					return -y.itemId.CompareTo(x.itemId);
				}
				if (flag && flag2)
				{
					return 0;
				}
				if (flag)
				{
					return -1;
				}
				if (flag2)
				{
					return 1;
				}
				return 0;
			});
			return list;
		}
	}

	private bool showPageNavBtns
	{
		get
		{
			// Page buttons are needed only when there are more than five skins.
			return itemModels.Count > 5;
		}
	}

	public override void InitUi()
	{
		InitModel();
	}

	private void InitModel()
	{
		if (Skin_objPool == null)
		{
			Skin_objPool = new ObjPool<GiveSkinController>(SkinItemPafabe, SkinParent);
		}
		itemModels.ForEach(delegate(ItemModel model)
		{
			// hasBind stops an already bound model from taking a second pooled controller, so
			// repeated calls only re-sort.
			if (!model.hasBind)
			{
				GiveSkinController giveSkinController = Skin_objPool.GetElement(false);
				giveSkinController.BindModel(model);
				model.NotifyChange(NotifyViewType.show);
				pageScrollView.itemList.Add(giveSkinController.gameObject);
			}
			model.NotifyChange(NotifyViewType.sort);
		});
		pageScrollView.Init(false);
	}

    public void Show(ShowGiveFriendSkinMsg msg)
	{
		UICache.isShowGiveFriendSkin = true;
		Debuger.Log("ShowGiveFriendSkinMsgOpen");
		if (msg != null)
		{
			UICache.currSelectFriend = msg.info;
		}
		if (itemModels.Count == 0)
		{
			NothingSkin_txt.gameObject.SetActive(true);
		}
		else
		{
			NothingSkin_txt.gameObject.SetActive(false);
		}
		if (msg != null)
		{
			// Moves the arrow image to the tapped x position while keeping its own y and z.
			Img_Jian.transform.position = new Vector3(msg.worldPos.x, Img_Jian.transform.position.y, Img_Jian.transform.position.z);
		}
		Show();
		InitModel();
	}

	private void FixedUpdate()
	{
		// Starts the refresh coroutine once per shown period; the flag blocks new starts until
		// Hide clears it.
		if (!(base.isShow & !refreshLeftRightBtnRunning))
		{
			return;
		}
		StartCoroutine(RefreshLeftRightBtn());
	}

	private IEnumerator RefreshLeftRightBtn()
	{
		refreshLeftRightBtnRunning = true;
		while (true)
		{
			// Every 0.2 seconds: with paging, the left button hides on the first page and the
			// right on the last; without paging, both are hidden if either is active.
			yield return Yield.GetYieldForSeconds(0.2f);
			if (showPageNavBtns)
			{
				if (pageScrollView.currPage == 0)
				{
					leftBtn.gameObject.SetActive(false);
				}
				else
				{
					leftBtn.gameObject.SetActive(true);
				}
				if (pageScrollView.currPage == pageScrollView.pageCount - 1)
				{
					rightBtn.gameObject.SetActive(false);
				}
				else
				{
					rightBtn.gameObject.SetActive(true);
				}
			}
			else if (leftBtn.gameObject.activeSelf || rightBtn.gameObject.activeSelf)
			{
				leftBtn.gameObject.SetActive(false);
				rightBtn.gameObject.SetActive(false);
			}
		}
	}

	public override void Hide()
	{
		// Resets the scroll view to page 0 before hiding so the next show starts on the first
		// page.
		pageScrollView.Init(true);
		pageScrollView.currPage = 0;
		leftBtn.gameObject.SetActive(false);
		refreshLeftRightBtnRunning = false;
		base.Hide();
		Debuger.Log("Hide");
		UICache.isShowGiveFriendSkin = false;
	}

	private void Hide(HideGiveFriendSkinMsg msg)
	{
		Hide();
	}

	private void LeftBtnClick()
	{
	}

	private void RightBtnClick()
	{
	}

	private void skinObjClick()
	{
		skinObj.gameObject.SetActive(false);
	}

	private void ShowSkin(ShowFriendSkinSpriteMsg msg)
	{
		skinObj.gameObject.SetActive(true);
		SkinImag.sprite = ResMgr.Instance.GetBGSprite(msg.spriteName);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		AddButtonListener(leftBtn, pageScrollView.BtnLeftGo);
		AddButtonListener(rightBtn, pageScrollView.BtnRightGo);
		CloseBtn.onClick.AddListener(delegate
		{
			Hide();
		});
		skinObj.onClick.AddListener(skinObjClick);
		this.AddListener<ShowFriendSkinSpriteMsg>(ShowSkin);
		this.AddListener<ShowGiveFriendSkinMsg>(Show);
		this.AddListener<HideGiveFriendSkinMsg>(Hide);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RemoveButtonListener(leftBtn, pageScrollView.BtnLeftGo);
		RemoveButtonListener(rightBtn, pageScrollView.BtnRightGo);
		skinObj.onClick.RemoveListener(skinObjClick);
		this.RemoveListener<ShowFriendSkinSpriteMsg>(ShowSkin);
		// The close handler is an anonymous delegate, so RemoveAllListeners is how it gets
		// detached.
		CloseBtn.onClick.RemoveAllListeners();
		this.RemoveListener<ShowGiveFriendSkinMsg>(Show);
		this.RemoveListener<HideGiveFriendSkinMsg>(Hide);
	}
}
