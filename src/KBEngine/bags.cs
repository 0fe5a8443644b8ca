/*
 * Keeps ItemModel records and the views in step with the server's inventory replies. Full syncs,
 * single updates, additions and deletions all go through RefreshItemModel. It matches records by
 * item type, then by unique ID, depending on whether GameService.state.farmState says the player
 * is in their own farm or a friend's. Results reach the views as TMessage notifications or as
 * toasts queued through Loom. The current scene skin lives in UserInfo.instance.skin and
 * UserOtherData, and onBags and onUseItem both save UserOtherData as JSON to PlayerPrefs under the
 * account name.
 */
using System;
using System.Linq;
using CoreFramework;
using LitJson;
using UnityEngine;
using KBEngine;
using System.Collections.Generic;

namespace KBEngine
{
    public class bags : bagsBase
    {
        private int index;

        public bags()
        {

        }

        public override void onBags(UInt64 arg1, List<ITEM_INFO> arg2, byte arg3)
        {
            Debuger.LogFormat("onBags:arg2.count={0},arg3={1}", arg2.Count, arg3);

            arg2.ForEach(info => Debuger.Log(info.ToLongStr()));

            arg2.ForEach(data => { RefreshItemModel(data); });

            // In a friend's farm, each record whose ItemUID is not yet in ItemFriendModel.All gets
            // a new friend model, so repeated syncs do not duplicate entries by unique ID.
            if (GameService.state.farmState == FarmState.friend)
            {
                arg2.ForEach(data =>
                {
                    if (!ItemFriendModel.All.Exists(item => item.uuid == (long)data.ItemUID))
                    {
                        var friendModel = new ItemFriendModel();
                        friendModel.Refresh(data);
                    }
                });
            }

            // With flag 1 in the player's own farm, leftover friend models are removed. The
            // background then switches to the item type derived from UserInfo.instance.skin.
            if (arg3 == 1 && GameService.state.farmState == FarmState.mine)
            {
                if (ItemFriendModel.All.Count > 0)
                {
                    Model.DeleteAll<ItemFriendModel>();
                }

                Debuger.Log("UserInfo.instance.skin=" + UserInfo.instance.skin);
                Debuger.Log("userSkin=" + ItemModel.UUIdToItemId(UserInfo.instance.skin));
                TMessage.Notify(
                    new ChangedSceneBgMsg()
                    {
                        itemInfo =
                            ItemDesc.GetItemDescByItemId(ItemModel.UUIdToItemId(UserInfo.instance.skin))
                    });
                // That skin item id is stored in UserOtherData, and the whole object is saved as
                // JSON under the account key that onUseItem also writes.
                UserOtherData.Instands.SkinItemId = ItemModel.UUIdToItemId(UserInfo.instance.skin);
                string otherDataString = JsonUtility.ToJson(UserOtherData.Instands);
                PlayerPrefs.SetString($"{GameService.data.userAccount}", otherDataString);
            }
        }

        public override void onGivingItem(string arg1, int arg2)
        {
            Debuger.LogFormat("onGivingItem:arg1={0},arg2={1}", arg1, arg2);

            if (arg1 == "成功")
            {
                // The gifted item's type picks the toast, and a skin gift also hides the give-skin
                // view. On failure a fixed message is shown instead of arg1.
                if (GameService.data.itemDescList.Find(x => x.ID == arg2).itemInfoType == ItemInfoType.skin)
                {
                    TMessage.Notify<HideGiveFriendSkinMsg>();


                    Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show("皮肤赠送成功", TOAST_TYPE.landscape); });
                }
                else
                {
                    Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show("赠送成功", TOAST_TYPE.landscape); });

                }
            }
            else
            {
                Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show("赠送失败", TOAST_TYPE.landscape); });
            }
        }

        /// <summary>
        /// Returns every ItemDesc of the given type from the loaded description list, or an empty
        /// list if none match.
        /// </summary>
        private List<ItemDesc> GetItemInfoByType(ItemInfoType type)
        {
            return GameService.data.itemDescList.FindAll(item => item.itemInfoType == type);
        }

        public override void onBuyItem(string arg1, ITEM_INFO arg2)
        {
            Debuger.LogFormat("onBuyItem:{0} {1}", arg1, arg2.ToLongStr());
            // Sent for every reply, whatever arg1 says; the result text travels in ret, next to
            // the item type and the new count.
            TMessage.Notify(new BuyProductSuccessRespMsg()
            {
                ret = arg1,
                buyType = arg2.ItemType,
                updatedProductNumber = (int)arg2.ItemNum
            });

            // A guardian purchase also asks the guardian purchase view to update.
            if (GetItemInfoByType(ItemInfoType.guardian).Exists(x => x.ID == arg2.ItemType))
            {
                TMessage.Notify(new ShowBuyGuardianViewMsg()
                {
                    notifyView = NotifyViewType.update
                });
            }
        }

        public override void onRecharge(string arg1, int arg2, int arg3)
        {
            Debuger.LogFormat("onRecharge==> {0} {1} {2}",
                arg1, arg2, arg3);
            // Unlike the other handlers, success here is the literal success, and the prompt is
            // shown directly rather than through Loom.
            if (arg1 == "success"){

                MonoSingleton<PromptManager>.Instance.Show(
                "充值成功！获得" + arg3 + "个钻石", () => { }, null, -1,PROMPT_TYPE.landscape);
                // The extra buy-view update is sent only while BuyEggModel.IsfristBuy is true.
                // Every BuyEggModel is then told to update, and the pay panel is hidden.
                if (BuyEggModel.IsfristBuy)
                {
                    TMessage.Notify<UpdateBuyViewMsg>();
                }
                BuyEggModel.All.ForEach(model =>
                {
                    model.NotifyChange(NotifyViewType.update);
                });
                TMessage.Notify<HidePayPanelMsg>();
			}
            else
            {
                Loom.QueueOnMainThread(()=> {
                    UIViewSingleton<ToastManager>.Instance.Show("充值失败", TOAST_TYPE.landscape);
                });
            }

        }

        public override void onRechargeOrder(string arg1)
        {
            Debuger.Log("onRechargeOrder==>arg1=" + arg1);
            // The order string is passed on unchanged in GetOrderInfo.str.
            TMessage.Notify(new GetOrderInfo()
            {
                str = arg1
            });
        }

        private void UpdateIteminfoDate(ITEM_INFO data)
        {
            if (ItemModel.All.Find(x=>x.itemId==data.ItemType)!=null)
            {
                var model = ItemModel.All.Find(x => x.itemId == data.ItemType);
                model.num = (int)data.ItemNum;
            }

        }

        public override void onItemInfo(ITEM_INFO arg1)
        {
            Debuger.Log("onItemInfo:" + arg1.ToLongStr());

            RefreshItemModel(arg1);
        }

        public override void onAddItem(ITEM_INFO arg1)
        {
            Debuger.Log("onAddItem:" + arg1.ToLongStr());

            // The result is null when no ItemModel of this type exists and the player is in a
            // friend's farm. Only certificate and skin items raise views; other types are just
            // refreshed.
            var item = RefreshItemModel(arg1);

            if (ItemDesc.GetItemDescByItemId(arg1.ItemType).itemInfoType == ItemInfoType.certificate)
            {

                // Certificates open the award view with Property1 as the share count and also
                // announce the new item; skins only announce it.
                TMessage.Notify(new ShowAwardViewMsg
                {
                    ActivictType = 0,
                    ItemId = arg1.ItemType,
                    ShareNum = (int)arg1.Property1
                });
                TMessage.Notify(new AddItemViewMsg
                {
                    model = item
                });
            }
            else if (ItemDesc.GetItemDescByItemId(arg1.ItemType).itemInfoType == ItemInfoType.skin)
            {
                TMessage.Notify(new AddItemViewMsg
                {
                    model = item
                });
            }
        }

        public override void onDelItem(ITEM_INFO arg1)
        {
            Debuger.Log("onDelItem:" + arg1.ToLongStr());

            // The deleted record still goes through RefreshItemModel. A null result, as with no
            // model of this type in a friend's farm, ends the handler.
            var model = RefreshItemModel(arg1);
            if (model == null)
            {
                return;
            }

            int id = arg1.ItemType;
            ItemDesc itemDesc = ItemDesc.GetItemDescByItemId(id);
            // Item types 1001 to 1003, 2001 and 2002 send a land effect for LandModel.currSelect
            // and leave the model list as it is.
            if (id == 1001 || id == 1002 || id == 1003 || id == 2001 || id == 2002)
            {
                var msg = new ShowLandEffectMsg();

                msg.landindex = LandModel.currSelect.landIndex;
                if (id == 1001)
                {
                    msg.type = LandEffectType.smSeed;
                    msg.count = -1;
                }
                else if (id == 1002)
                {
                    msg.type = LandEffectType.eSeed;
                    msg.count = -1;
                }
                else if (id == 1003)
                {
                    msg.type = LandEffectType.liulSeed;
                    msg.count = -1;
                }
                else if (id == 2001)
                {
                    msg.type = LandEffectType.fer_grow;
                    // Fertilizer effects carry the negated use count, so a useFertilizerCount of 3
                    // gives -3; each seed type counts -1.
                    msg.count = LandModel.currSelect.useFertilizerCount * -1;
                }
                else if (id == 2002)
                {
                    msg.type = LandEffectType.fer_mature;
                    msg.count = LandModel.currSelect.useFertilizerCount * -1;
                }

                TMessage.Notify(msg);
            }
            else if (id == 6001)
            {
                // Type 6001 refreshes the static ItemModel.PhoenixModel with the deletion data.
                ItemModel.PhoenixModel.Refresh(arg1);
            }
            else
            {
                // For a certificate, the last remaining model of an item type is reset and redrawn
                // rather than deleted; any further copies are deleted.
                if (itemDesc.itemInfoType == ItemInfoType.certificate)
                {
                    var num = ItemModel.All.FindAll(x => x.itemId == model.itemId).Count;
                    if (num == 1)
                    {
                        model.ModelReset();
                        model.NotifyChange();
                        Debuger.Log("reset");
                    }
                    else
                    {
                        model.Delete();
                    }
                }
                else if (itemDesc.itemInfoType == ItemInfoType.skin)
                {
                    var num = ItemModel.All.FindAll(x => x.itemId == model.itemId).Count;
                    if (num == 1)
                    {
                        // Skins follow the same last-copy rule, but the SkinItemModel with the
                        // same uuid is deleted in both cases.
                        var skinItemModel = SkinItemModel.All.Find(x => x.uuid == model.uuid);
                        skinItemModel.Delete();
                        model.ModelReset();
                        model.NotifyChange();
                        Debuger.Log("reset");
                    }
                    else
                    {
                        var skinItemModel = SkinItemModel.All.Find(x => x.uuid == model.uuid);
                        skinItemModel.Delete();
                        model.Delete();
                        Debuger.Log("delete");
                    }
                }
                else if (itemDesc.itemInfoType == ItemInfoType.present)
                {
                    // property[i] maps to property2[i], so {101,102} with {5,1} gives
                    // {101:5,102:1}. Dictionary.Add throws on a repeated key, so each value in
                    // property must appear only once.
                    var prs = new Dictionary<int, int>();
                    for (var i = 0; i < itemDesc.property.Length; i++)
                    {
                        prs.Add(itemDesc.property[i], itemDesc.property2[i]);
                    }

                    TMessage.Notify(new ShowAwardViewMsg()
                    {
                        ActivictType = 9101,
                        itemMap = prs
                    });
                }
            }
        }

        public override void onUseItem(string arg1, Int64 arg2)
        {
            UnityEngine.Debug.Log("onUseItem=" + arg1 + "arg2=" + arg2);
            if (arg1 == "成功")
            {
                // A skin use switches the background, records the uuid as the current skin, saves
                // the derived item id to PlayerPrefs and hides the warehouse before re-sorting the
                // skins.
                if (ItemModel.IsSkin(arg2))
                {
                    Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show("场景使用成功", TOAST_TYPE.landscape); });
                    TMessage.Notify(new ChangedSceneBgMsg()
                    {
                        itemInfo = ItemDesc.GetItemDescByItemId(ItemModel.UUIdToItemId(arg2))
                    });
                    UserInfo.instance.skin = arg2;
                    UserOtherData.Instands.SkinItemId = ItemModel.UUIdToItemId(arg2);
                    string otherDataString = JsonUtility.ToJson(UserOtherData.Instands);
                    PlayerPrefs.SetString($"{GameService.data.userAccount}", otherDataString);
                    TMessage.Notify<HideWarehouseViewMsg>();
                    var list = ItemModel.All.FindAll(
                    pInfo => pInfo.itemDesc.itemInfoType == ItemInfoType.skin);
                    // The current skin sorts first and the rest by itemId, highest first; for ids
                    // 3, 7 and 5 with 5 current, the order is 5, 7, 3.
                    list.Sort((x, y) =>
                    {
                        var xb = ItemModel.IsCurrentSkin(x.uuid);
                        var yb = ItemModel.IsCurrentSkin(y.uuid);
                        if (!xb && !yb)
                        {
                            return y.itemId.CompareTo(x.itemId);
                        }

                        if (xb && yb)
                        {
                            return 0;
                        }

                        if (xb)
                        {
                            return -1;
                        }

                        if (yb)
                        {
                            return 1;
                        }

                        return 0;
                    });
                    // Notifications go out in sorted order: for each model, a plain change, then a
                    // sort notice.
                    list.ForEach(x =>
                    {
                        x.NotifyChange();
                        x.NotifyChange(NotifyViewType.sort);
                    });
                }
                else if (ItemDesc.GetItemDescByItemId(ItemModel.UUIdToItemId(arg2)).itemInfoType == ItemInfoType.certificate)
                {
                    // A certificate use redraws that model and opens the award view with item id 4
                    // and the model's Property as the share count.
                    ItemModel.UUIdToItemModle(arg2).NotifyChange();
                    Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show("兑换成功", TOAST_TYPE.landscape); });
                    TMessage.Notify(new ShowAwardViewMsg
                    {
                        ActivictType = 0,
                        ItemId = 4,
                        ShareNum = ItemModel.All.Find(x => x.uuid == arg2).Property
                    });

                }
                else if (ItemDesc.GetItemDescByItemId(ItemModel.UUIdToItemId(arg2)).itemInfoType ==
                         ItemInfoType.fruit)
                {
                    Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show("兑换成功", TOAST_TYPE.landscape); });
                }
            }
            else
            {
                // A failed use shows the server's reply text; success with any other item type
                // shows nothing.
                Loom.QueueOnMainThread(() => { UIViewSingleton<ToastManager>.Instance.Show(arg1, TOAST_TYPE.landscape); });

            }
        }

        public override void onReadTtem(UInt32 arg1)
        {
            Debuger.Log("onReadTtem: arg1=" + arg1);
            // The count is cached in UICache.WareHouseNewAwardNum and also broadcast in
            // UpdateHouseProMsg.
            UICache.WareHouseNewAwardNum = (int)arg1;
            TMessage.Notify(new UpdateHouseProMsg
            {
                num = (int)arg1
            });
        }

        /// <summary>
        /// Finds or makes the ItemModel for a server record. It first matches by item type. In the
        /// player's own farm, ItemUID then picks among the matches, and a new model is made when
        /// none fits; in a friend's farm, existing models come back without a refresh.
        /// </summary>
        private ItemModel RefreshItemModel(ITEM_INFO data)
        {
            var allFindInfo = FindAllInfoByData(data);
            if (allFindInfo == null)
            {
                return null;
            }

            if (allFindInfo.Count == 1)
            {
                // A single match flagged isKYTB is refreshed and announced in any farm state,
                // before the state checks.
                if (allFindInfo[0].isKYTB)
                {
                    allFindInfo[0].Refresh(data);
                    TMessage.Notify(new CreateFarmKYTBMsg()
                    {
                        model = allFindInfo[0]
                    });
                }
                if (GameService.state.farmState == FarmState.mine)
                {
                    // A uuid of 0, or one equal to ItemUID, means the record belongs to this
                    // model; otherwise a second model of the same type is made. For example,
                    // existing uuid 12 and record UID 30 give a new model.
                    if (allFindInfo[0].uuid == 0 || (long)data.ItemUID == allFindInfo[0].uuid)
                    {
                        allFindInfo[0].Refresh(data);

                        return allFindInfo[0];
                    }

                    var itemModel = new ItemModel();
                    itemModel.Refresh(data);
                    return itemModel;
                }

                // Outside the player's own farm, a single match is returned unchanged.
                return allFindInfo[0];
            }

            // Reached with zero or several matches. With none, Exists is false, so the player's
            // own farm gets a new model, while a friend's farm returns null.
            if (GameService.state.farmState == FarmState.mine)
            {
                if (allFindInfo.Exists(modle => modle.uuid == (long)data.ItemUID))
                {
                    var itemModel = allFindInfo.Find(modle => modle.uuid == (long)data.ItemUID);
                    itemModel.Refresh(data);
                    return itemModel;
                }
                else
                {
                    var itemModel = new ItemModel();
                    itemModel.Refresh(data);
                    return itemModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Lists every ItemModel whose itemId equals the record's ItemType; the list may be empty.
        /// </summary>
        private List<ItemModel> FindAllInfoByData(ITEM_INFO data)
        {
            return ItemModel.All.FindAll(model => model.itemId == data.ItemType);
        }
    }
}
