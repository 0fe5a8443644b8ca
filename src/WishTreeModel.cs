/*
 * A wish-tree entry filled from a WishTreeInfo record, with static lottery counts and award data
 * shared by all instances. RandSortModel shuffles All into a random order and saves the ordered
 * ids as JSON in PlayerPrefs under a key per user dbid. GetSortModel reads that JSON shape back
 * into models by id.
 */
using System.Collections.Generic;
using System.Linq;
using CoreFramework;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class WishTreeModel :Model{

    public int id;
    public string name;
    public int[] FreeNum;
    public int[] PayNum;
    public int[] ItemIDList;
    public bool isLight;
    public bool isScal;
    //wish
    public static int payLottoNum;
    public static int FreeLottoNum;
    /// <summary>
    /// Static values shared by every wish tree; this class neither reads nor writes them.
    /// </summary>
    public static List<AWARD_INFO> aWARD_INFOs;
    public static int AwardId;

    public static List<WishTreeModel> All
    {
        get
        {
            return GetAll<WishTreeModel>();
        }
    }    
    
    public WishTreeModel() { }

    public  void InitModel(WishTreeInfo data)
    {
        this.id = data.ID;
        this.name = data.title;
        this.FreeNum = data.FreeNum;
        this.PayNum = data.PayNum;
        this.ItemIDList = data.ItemIDList;
        // Both flags are reset on every InitModel.
        this.isScal = false;
        this.isLight = false;
        // Logs through the private ToString below, which reads the lengths of FreeNum, PayNum and
        // ItemIDList, so all three must be non-null.
        ToString();
    }

    void ToString()
    {
        Debuger.LogFormat("id={0},name={1},FreeNum={2},PayNum={3},Itemdi={4}",id,name,FreeNum.Length,PayNum.Length,ItemIDList.Length);
    }

    public static List<WishTreeModel> RandSortModel()
    {
        List<WishTreeModel> sortModel = new List<WishTreeModel>();
        System.Random random = new System.Random();
        int num = WishTreeModel.All.Count;
        foreach (var item in WishTreeModel.All)
        {
            int rand = random.Next(num);

            // Each model draws rand in [0, count). If rand exceeds the current list size the model
            // is appended, otherwise it is inserted at rand, so Insert stays in range. With three
            // models, draws of 2 then 0 give [first], then [second, first].
            if (sortModel.Count < rand)
            {
                sortModel.Add(item);
            }
            else
            {
                sortModel.Insert(rand, item);
            }

        }

        // Ids are keyed "0", "1", ... in list order, the same keys GetSortModel reads back.
        JsonData jd = new JsonData();
        for (int i = 0; i < num ; i++)
        {
            jd[i.ToString()] = sortModel[i].id;
        }

        string json =jd.ToJson();
        // Saved under a key that includes the current user's dbid, so each user keeps a separate
        // order.
        PlayerPrefs.SetString("wishIds" +UserInfo.instance.dbid,json);
        return sortModel;
    }

    public static List<WishTreeModel> GetSortModel(JsonData data)
    {

            int GetId;
            List<WishTreeModel> sortModel = new List<WishTreeModel>();
            List<WishTreeModel> models = WishTreeModel.All;
            for (int i = 0; i < data.Count; i++)
            {
                GetId = int.Parse(data[i.ToString()].ToString());
                Debuger.Log("index=" + GetId);
                // An id with no matching model adds a null entry, which keeps positions aligned
                // with the saved order.
                sortModel.Add(models.Find(x => x.id == GetId));
            }
            return sortModel;
        
    }


}
