/*
 * Fills one reward row of a ranking screen from a RankDesc. UpdateInfo sets the title sprites,
 * then, for the ranking tab shown, the tab icon, threshold text and rank text, reading
 * neighbouring tiers from that tab's description list. It then shows one or two rewards, taking
 * the second reward arrays when isDouleW is true. A reward slot holding a skin gets an enabled
 * button; a click sends a message to show that skin's first background sprite. OnEnable and
 * OnDisable attach and detach those handlers.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RankManAwardView : UIView
{
    public Image img_Logo;
    public Image img_garde;
    public Image icon;
    public Image item1_icon;
    public Image item2_icon;
    public Image img_skin1;
    public Image img_skin2;
    public Text txt_get;
    public Text txt_rank;
    public Text txt_item1Num;
    public Text txt_item2Num;
    public RankDesc rankDesc;
    public GameObject Item1, Item2;
    /// <summary>
    /// Item IDs of the skins in each slot. Set only when the slot holds a skin and read by the
    /// click handlers.
    /// </summary>
    int Item1SkinId, Item2SkinId;
    /// <summary>
    /// 由主界面传递数据信息
    /// </summary>
    /// <param name="info"></param>
    public void UpdateInfo(RankDesc info,RankDefaultTab defaultTab,bool isDouleW)
    {
        rankDesc = info;
        SpriteTitleName titleName = RankModel.GetTitleInfo(info.title);
        SetSprite(img_Logo, titleName.SpriteLoginName);
        SetSprite(img_garde, titleName.SpriteGradeName);
       
        switch (defaultTab)
        {
            case RankDefaultTab.dim:
                SetSprite(icon,RankModel.DimIcon);
                txt_get.text = string.Format("{0}以上", info.Get);
                if (info.ID == 1)
                {
                    txt_rank.text = string.Format("排名：{0}", info.rank);
                }
                else if (info.ID == GameService.data.rankDimDescsList[GameService.data.rankDimDescsList.Count - 1].ID)
                {
                    txt_rank.text = string.Format("排名：{0}后", GameService.data.rankDimDescsList[info.ID - 2].rank);
                    txt_get.text = string.Format("{0}以下", GameService.data.rankDimDescsList[info.ID - 2].Get);
                }
                else
                {
                    txt_rank.text = string.Format("排名：{0}内", GameService.data.rankDimDescsList[info.ID - 1].rank);
                }
                break;
            case RankDefaultTab.pet:
                SetSprite(icon, RankModel.PetIcon);
                txt_get.text = string.Format("{0}以上",info.Get);
                if (info.ID == 1)
                {
                    txt_rank.text = string.Format("排名：{0}", info.rank);
                }
                else if (info.ID == GameService.data.rankPetDescsList[GameService.data.rankPetDescsList.Count - 1].ID)
                {
                    txt_rank.text = string.Format("排名：{0}后", GameService.data.rankPetDescsList[info.ID - 2].rank);
                    txt_get.text = string.Format("{0}以下", GameService.data.rankPetDescsList[info.ID - 2].Get);
                }
                else
                {
                    txt_rank.text = string.Format("排名：{0}内", GameService.data.rankPetDescsList[info.ID - 1].rank);
                }
                break;
            case RankDefaultTab.coin:
                SetSprite(icon, RankModel.CoinIcon);
                txt_get.text = string.Format("{0}以上", info.Get);
                if (info.ID == 1)
                {
                    txt_rank.text = string.Format("排名：{0}", info.rank);
                }
                else if (info.ID == GameService.data.rankCoinDescsList[GameService.data.rankCoinDescsList.Count - 1].ID)
                {
                    txt_rank.text = string.Format("排名：{0}后", GameService.data.rankCoinDescsList[info.ID - 2].rank);
                    txt_get.text = string.Format("{0}以下", GameService.data.rankCoinDescsList[info.ID - 2].Get);
                }
                else
                {
                    txt_rank.text = string.Format("排名：{0}内", GameService.data.rankCoinDescsList[info.ID - 1].rank);
                }
                break;
            case RankDefaultTab.ecoin:
                SetSprite(icon, RankModel.EcoinIcon);
                // The ecoin threshold is shown divided by 100, here and for the last tier.
                txt_get.text = string.Format("{0}以上", info.Get / 100);
                if (info.ID == 1)
                {
                    txt_rank.text = string.Format("排名：{0}", info.rank);
                }
                else if (info.ID == GameService.data.rankEcoinDescsList[GameService.data.rankEcoinDescsList.Count - 1].ID)
                {
                    txt_rank.text = string.Format("排名：{0}后", GameService.data.rankEcoinDescsList[info.ID - 2].rank);
                    txt_get.text = string.Format("{0}以下", GameService.data.rankEcoinDescsList[info.ID - 2].Get / 100);
                }
                else
                {
                    txt_rank.text = string.Format("排名：{0}内", GameService.data.rankEcoinDescsList[info.ID - 1].rank);
                }
                break;
            default:
                break;
        }


       


        // The first reward fills the Item2 slot and the second fills Item1. With a single reward
        // value, Item1 is hidden and the method returns. The type array is read at the same
        // positions as the value array, so it must be at least as long.
        if(!isDouleW)
        {
            txt_item2Num.text = string.Format("x{0}",info.awardValue[0]);
            SetSprite(item2_icon, RankModel.GetAwardSpriteInfo(info.awardType[0]));
            // A skin reward shows the skin frame, scales the icon to 0.6, enables the slot button
            // and saves its item ID. Any other reward is scaled to 1.2 with the button disabled.
            if (ItemDesc.GetItemDescByItemId(info.awardType[0]).ItemType == "皮肤")
            {
                img_skin2.gameObject.SetActive(true);
                item2_icon.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                Item2.GetComponent<Button>().enabled = true;
                Item2SkinId = info.awardType[0];
            }
            else
            {
                img_skin2.gameObject.SetActive(false);
                item2_icon.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                Item2.GetComponent<Button>().enabled = false;
            }

            if (info.awardValue.Length == 1)
            {
                Item1.SetActive(false);
                return;
            }
            else
            {
                Item1.SetActive(true);
                txt_item1Num.text = string.Format("x{0}", info.awardValue[1]);
                SetSprite(item1_icon, RankModel.GetAwardSpriteInfo( info.awardType[1]));
                if (ItemDesc.GetItemDescByItemId(info.awardType[1]).ItemType == "皮肤")
                {
                    img_skin1.gameObject.SetActive(true);
                    item1_icon.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    Item1.GetComponent<Button>().enabled = true;
                    Item1SkinId = info.awardType[1];
                }
                else
                {
                    img_skin1.gameObject.SetActive(false);
                    item1_icon.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                    Item1.GetComponent<Button>().enabled = false;
                }

            }
        }
        else
        {
            // Same layout as the branch above, taken from awardValue2 and awardType2.
            txt_item2Num.text = string.Format("x{0}", info.awardValue2[0]);
            SetSprite(item2_icon, RankModel.GetAwardSpriteInfo(info.awardType2[0]));
            if (ItemDesc.GetItemDescByItemId(info.awardType2[0]).ItemType == "皮肤")
            {
                img_skin2.gameObject.SetActive(true);
                item2_icon.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                Item2.GetComponent<Button>().enabled = true;
                Item2SkinId = info.awardType2[0];
            }
            else
            {
                img_skin2.gameObject.SetActive(false);
                item2_icon.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                Item2.GetComponent<Button>().enabled = false;
            }


            if (info.awardValue2.Length == 1)
            {
                Item1.SetActive(false);

                return;
            }
            else
            {
                Item1.SetActive(true);
                txt_item1Num.text = string.Format("x{0}", info.awardValue2[1]);
                SetSprite(item1_icon, RankModel.GetAwardSpriteInfo(info.awardType2[1]));
                if (ItemDesc.GetItemDescByItemId(info.awardType2[1]).ItemType == "皮肤")
                {
                    img_skin1.gameObject.SetActive(true);
                    item1_icon.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    Item1.GetComponent<Button>().enabled = true;
                    Item1SkinId = info.awardType2[1];
                }
                else
                {
                    img_skin1.gameObject.SetActive(false);
                    item1_icon.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                    Item1.GetComponent<Button>().enabled = false;
                }

            }
        }
    }

    /// <summary>
    /// Looks up the saved skin ID and sends its first background sprite. The handler can only run
    /// while Item1's button is enabled, which happens only for a skin reward.
    /// </summary>
    void Item1BtnClick()
    {
        string skinres = ItemDesc.GetItemDescByItemId(Item1SkinId).SkinBgRes[0];
        TMessage.Notify(new ShowRankSkinSpriteMsg() { spriteName = skinres });

    }
    void Item2BtnClick()
    {
        string skinres = ItemDesc.GetItemDescByItemId(Item2SkinId).SkinBgRes[0];

        TMessage.Notify(new ShowRankSkinSpriteMsg() { spriteName = skinres });

    }

    #region 界面
    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers are found through each slot's Button component, so both slots need one.
        AddButtonListener(Item1.GetComponent<Button>(), Item1BtnClick);
        AddButtonListener(Item2.GetComponent<Button>(), Item2BtnClick);

    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveButtonListener(Item1.GetComponent<Button>(), Item1BtnClick);
        RemoveButtonListener(Item2.GetComponent<Button>(), Item2BtnClick);

    }
    #endregion
}
