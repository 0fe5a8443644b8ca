/*
 * Drives two clickable sprite buttons, a looping highlight animation and two status animations.
 * OnEnable subscribes the buttons' click, down and up events and four messages, and OnDisable
 * removes the same set. A ChangedSceneBgMsg swaps the buttons' sprites, positions and collider
 * shapes, moves the highlight, and restarts its frame loop; offline and login messages stop that
 * loop. A ShowFeetAnimMsg shows at most one of the two status objects, depending on farm state.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class RoomBtnView : UIView
{
    #region//公共变量──────────────────────────
    public SpriteClickListener FeetPetRoomBtn, RoomBtn;
    public SpriteRenderer FeetpetRde, RoomRde, feetLight;
    public GameObject FeetSiliao, FeetDhj;
    #endregion

    #region//私有变量──────────────────────────
    /// <summary>
    /// The buttons' sprite colors, captured in Start.
    /// </summary>
    private Color FeetPet_color;
    private Color Room_color;
    /// <summary>
    /// Extra pause after each full pass through the highlight frames. Each scene change resets it.
    /// </summary>
    private float AgainWaitTime;
    /// <summary>
    /// False after Start, true once a scene change has been handled.
    /// </summary>
    private bool isInit;
    #endregion



    #region//初始化──────────────────────────
    // 初始化
    protected override void Start()
    {
        // Both status animations start hidden until ShowAmin decides.
        isInit = false;
        FeetDhj.SetActive(false);
        FeetSiliao.SetActive(false);
        FeetPet_color = FeetPetRoomBtn.GetComponent<SpriteRenderer>().color;
        Room_color = RoomBtn.GetComponent<SpriteRenderer>().color;
    }
    #endregion

    #region//客户端自己写的方法──────────────────────────
    void Update()
    {
    }

    void ShowAmin(ShowFeetAnimMsg msg)
    {
        // Ripe takes priority over hungry. Each branch acts only if its target object is inactive,
        // so repeated messages do not restart an animation already playing. Ripe with FeetDhj
        // already active changes nothing, because the later branches require not ripe. The message
        // argument is unused, which lets ChangeSenceBg pass null.
        if (FeedPetModel.isRipeFarm() && FeetDhj.activeSelf == false)//成熟
        {
            FeetSiliao.SetActive(false);
            FeetDhj.SetActive(true);
            FeetDhj.GetComponent<SpriteAnimation>().play();
        }
        else if (FeedPetModel.isHungryFarm() && FeedPetModel.isRipeFarm() == false && FeetSiliao.activeSelf == false)//饥饿
        {
            FeetDhj.SetActive(false);
            FeetSiliao.SetActive(true);
            FeetSiliao.GetComponent<SpriteAnimation>().play();
        }
        else if (FeedPetModel.isRipeFarm() == false && FeedPetModel.isHungryFarm() == false)
        {
            if (FeetSiliao.activeSelf || FeetDhj.activeSelf)
            {
                FeetDhj.SetActive(false);
                FeetSiliao.SetActive(false);
            }
        }
    }

    private void FeetPetRoomBtnClick(PointerEventData data)
    {
        Debuger.Log("FeetPetRoomBtnClick");
        // Acts only in FarmState.Farm. An open friend list is hidden first, then the feed-pet view
        // is requested.
        if (GameService.state.farmState == FarmState.Farm)
        {
            if (UICache.IsFriendToggle) TMessage.Notify<HideFriendListViewMsg>(null, true);
            TMessage.Notify<ShowFeedPetViewMsg>(null, true);
        }

    }
    private void FeetPetRoomBtnDown(PointerEventData data)
    {
        // Pressing makes the sprite opaque white; releasing drops alpha to 0.1.
        FeetPetRoomBtn.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }
    private void FeetPetRoomBtnUp(PointerEventData data)
    {
        FeetPetRoomBtn.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.1f); ;
    }

    private void RoomBtnClick(PointerEventData data)
    {
    }

    private void RoomBtnDown(PointerEventData data)
    {
        RoomBtn.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }
    private void RoomBtnUp(PointerEventData data)
    {
        RoomBtn.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.1f); ;
    }
    #endregion

    #region//场景切换   
    private void ChangeSenceBg(ChangedSceneBgMsg msg)
    {
        // Data layout from the message: spriteName uses indices 1 and 2. tranPos needs 7 entries:
        // feet button x,y, room button x,y, highlight x,y, and the per-frame wait. tranBtnPos
        // needs 16 entries, four corner points for each collider.
        ShowAmin(null);
        isInit = true;
        Debuger.Log("spritename=" + msg.spriteName[1]);
        // Stops the previous highlight loop so only one ChangeIcon runs. Otherwise each scene
        // change would add another.
        StopAllCoroutines();
        // Item 7007 gets a 1.5 second pause after each cycle; every other item gets none.
        if (msg.itemInfo.ID == 7007)
        {
            AgainWaitTime = 1.5f;
        }
        else
        {
            AgainWaitTime = 0;
        }
        SetSprite(FeetpetRde, msg.spriteName[1]);
        SetSprite(RoomRde, msg.spriteName[2]);
        FeetPetRoomBtn.transform.localPosition = new Vector3(msg.tranPos[0].ToFloat(), msg.tranPos[1].ToFloat(), -0.1f);
        RoomBtn.transform.localPosition = new Vector3(msg.tranPos[2].ToFloat(), msg.tranPos[3].ToFloat(), -0.1f);
        FeetPetRoomBtn.GetComponent<PolygonCollider2D>().points = new Vector2[] {
                                                     new Vector2(msg.tranBtnPos[0].ToFloat(), msg.tranBtnPos[1].ToFloat()),
                                                     new Vector2(msg.tranBtnPos[2].ToFloat(), msg.tranBtnPos[3].ToFloat()),
                                                     new Vector2(msg.tranBtnPos[4].ToFloat(), msg.tranBtnPos[5].ToFloat()),
                                                     new Vector2(msg.tranBtnPos[6].ToFloat(), msg.tranBtnPos[7].ToFloat())};
        RoomBtn.GetComponent<PolygonCollider2D>().points = new Vector2[]{
                                                     new Vector2(msg.tranBtnPos[8].ToFloat(), msg.tranBtnPos[9].ToFloat()),
                                                     new Vector2(msg.tranBtnPos[10].ToFloat(), msg.tranBtnPos[11].ToFloat()),
                                                     new Vector2(msg.tranBtnPos[12].ToFloat(), msg.tranBtnPos[13].ToFloat()),
                                                     new Vector2(msg.tranBtnPos[14].ToFloat(), msg.tranBtnPos[15].ToFloat()),
                                    };
        feetLight.transform.localPosition = new Vector3(msg.tranPos[4].ToFloat(), msg.tranPos[5].ToFloat(), -0.2f);
        StartCoroutine(ChangeIcon(msg.spriteBtnAni, msg.tranPos[6].ToFloat()));
    }
    // 不断重复执行一组图片




    IEnumerator ChangeIcon(string[] spriteName, float waitTime)
    {
        // Loops until stopped. Three frames with a 0.2 second wait and AgainWaitTime 1.5 take 0.6
        // + 1.5 = 2.1 seconds per cycle. An empty array only yields the pause, and
        // WaitForSeconds(0) still waits a frame, so the loop does not spin.
        while (true)
        {
            for (int i = 0; i < spriteName.Length; i++)
            {
                SetSprite(feetLight, spriteName[i]);
                yield return new WaitForSeconds(waitTime);
            }
            yield return new WaitForSeconds(AgainWaitTime);
        }
    }


    // 停止播放动画
    public void OffineStopChangIcon(ShowOfflineMsg msg)
    {
        // StopAllCoroutines ends the highlight loop here; the next ChangedSceneBgMsg restarts it.
        StopAllCoroutines();
        Debuger.Log("停止所有协成");
    }
    public void LoginStopChangIcon(ShowLoginViewMsg msg)
    {
        StopAllCoroutines();
        Debuger.Log("停止所有协成");
    }


    #endregion





    #region //监听消息重写方法──────────────────────────
    /// <summary>
    /// Each subscription is paired with a removal in OnDisable. Deactivating the GameObject also
    /// stops Unity coroutines, so the highlight resumes only after the next scene message.
    /// </summary>
    protected override void OnEnable()
    {
        FeetPetRoomBtn.OnSpriteClick += FeetPetRoomBtnClick;
        FeetPetRoomBtn.OnSpriteDown += FeetPetRoomBtnDown;
        FeetPetRoomBtn.OnSpriteUp += FeetPetRoomBtnUp;
        RoomBtn.OnSpriteClick += RoomBtnClick;
        RoomBtn.OnSpriteDown += RoomBtnDown;
        RoomBtn.OnSpriteUp += RoomBtnUp;
        this.AddListener<ChangedSceneBgMsg>(ChangeSenceBg);
        this.AddListener<ShowOfflineMsg>(OffineStopChangIcon);
        this.AddListener<ShowLoginViewMsg>(LoginStopChangIcon);
        this.AddListener<ShowFeetAnimMsg>(ShowAmin);
    }
    protected override void OnDisable()
    {
        FeetPetRoomBtn.OnSpriteClick -= FeetPetRoomBtnClick;
        FeetPetRoomBtn.OnSpriteDown -= FeetPetRoomBtnDown;
        FeetPetRoomBtn.OnSpriteUp -= FeetPetRoomBtnUp;
        RoomBtn.OnSpriteClick -= RoomBtnClick;
        RoomBtn.OnSpriteDown -= RoomBtnDown;
        RoomBtn.OnSpriteUp -= RoomBtnUp;
        this.RemoveListener<ChangedSceneBgMsg>(ChangeSenceBg);
        this.RemoveListener<ShowOfflineMsg>(OffineStopChangIcon);
        this.RemoveListener<ShowLoginViewMsg>(LoginStopChangIcon);
        this.RemoveListener<ShowFeetAnimMsg>(ShowAmin);
    }
    #endregion

}
