/*
 * Drives one farm slot in the pet-feeding screen, for either the player's own farm or a visited
 * friend's farm (farmState). UpdateView stores the FeedPetModel and rebuilds the widgets through
 * showModel, which picks one of several layouts (unbought, empty, eating, ripe or hungry) and
 * places the speech and thought bubbles by stage. The button handlers branch on the same model
 * states. They open other views through TMessage, send farm requests through KBEngine, or run
 * coroutines for the stroke animation and the pet's speech lines. OnEnable and OnDisable pair
 * every listener registration, and OnDisable cancels coroutines and finishes an interrupted stroke
 * so its request is still sent.
 */
using System;
using System.Collections;
using CoreFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FeedPlaceView : UIViewController
{
    public Image title;
    public Image siliao;

    public Text progressTxt;
    public Text stageTxt;
    public Text hungryTxt;
    public GameObject eatingObj;
    public GameObject thingBubbleObj;
    public GameObject hungryObj;
    public GameObject RipeDHJ;
    public Button buyBtn;
    public Button petBtn;
    public Button siliaoBtn;
    public Button jiwoBtn;
    public Button FeetBut;

    public Slider progressBar;
    public SpriteAnimation spriteAnimation;
    public GameObject siliaoAni; //饲料动效

    public FeedPetModel feedPetModel;
    /// <summary>
    /// Stage seen at the previous showModel. It is 0 until the first occupied display, and
    /// SetPetAni compares it with currentState to detect growth.
    /// </summary>
    private int stateNow;
    /// <summary>
    /// Handle to the running SetHungryAbout loop, so a restart can stop the old one first. It is
    /// cleared in OnDisable after StopAllCoroutines.
    /// </summary>
    private Coroutine hungryCo;

    Vector2[] imgsayPos;

    //饲料位置list
    private Vector2[] _siliaoPos;

    private string saySprite1 = "YZC_Icon_sl03"; //冒泡卡1
    private string saySprit3 = "YZC_Frame_fumo"; //冒泡2
    private string saySprite2 = "YZC_Frame_ebdhq"; //冒泡卡3
    /// <summary>
    /// Read on every use, so switching GameService.state.farmState between own and friend changes
    /// the layouts without rebuilding this view.
    /// </summary>
    FarmState farmState => GameService.state.farmState;

    /// <summary>
    /// Built on first read. Index 0 is the resting local position of the feed image and also where
    /// PlayFumo returns it; indices 1 and 2 are the two points it moves between during the stroke
    /// animation.
    /// </summary>
    public Vector2[] siliaoPos
    {
        get
        {
            if (_siliaoPos == null)
            {
                _siliaoPos = new Vector2[3];
                _siliaoPos[0] = new Vector2(-1.61f, 33.6f);
                _siliaoPos[1] = new Vector2(-84.3f, -262.7f);
                _siliaoPos[2] = new Vector2(8, -337.6f);
            }

            return _siliaoPos;
        }
    }


    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 冒泡
    /// </summary>
    Image _bgfumo;

    /// <summary>
    /// Background Image of the thought bubble, fetched once. PlayFumo hides it while the feed image
    /// moves and restores it afterwards.
    /// </summary>
    Image bgfumo
    {
        get
        {
            if (_bgfumo == null)
            {
                _bgfumo = thingBubbleObj.GetComponent<Image>();
            }

            return _bgfumo;
        }
    }


    /// <summary>
    /// The isPlayingfumo flag lives on the model and makes a second start a no-op while one run is
    /// active. The timing is 1 s to point 1, then 1 s to point 2 with the effect shown, then three
    /// 0.5 s moves ending on point 1, about 3.5 s in all. reqStroke is sent only in the last
    /// tween's OnComplete, so an interrupted run depends on OnDisable to send it.
    /// </summary>
    IEnumerator PlayFumo()
    {
        if (!feedPetModel.isPlayingfumo)
        {
            feedPetModel.isPlayingfumo = true;
            bgfumo.enabled = false;
            siliao.transform.DOLocalMove(siliaoPos[1], 1);
            yield return new WaitForSeconds(1);
            siliaoAni.SetActive(true);
            siliao.transform.DOLocalMove(siliaoPos[2], 1);

            yield return new WaitForSeconds(1f);
            siliao.transform.DOLocalMove(siliaoPos[1], 0.5f);
            yield return new WaitForSeconds(0.5f);
            siliao.transform.DOLocalMove(siliaoPos[2], 0.5f);
            yield return new WaitForSeconds(0.5f);
            siliao.transform.DOLocalMove(siliaoPos[1], 0.5f).OnComplete(
                () =>
                {
                    feedPetModel.isPlayingfumo = false;
                    bgfumo.enabled = true;
                    siliao.transform.localPosition = siliaoPos[0];
                    siliaoAni.SetActive(false);

                    // placeIndex and UICache.FriendDbid identify whose slot was stroked. The
                    // request goes out only after the view has been reset to rest.
                    KBEngine.Account.baseCall.Farm.reqStroke((uint) feedPetModel.placeIndex,
                        (ulong) UICache.FriendDbid);
                });
        }
    }


    /// <summary>
    /// 说话UI的位置 list
    /// </summary>
    public Vector2[] ImgsayPos
    {
        // Seven entries, indexed by stage minus one after showModel clamps it to 0..6. y rises
        // with index from -70.5 to 110.6, so the bubble moves up as the pet's scale grows with
        // stage.
        get
        {
            if (null == imgsayPos)
            {
                imgsayPos = new Vector2[7];
                imgsayPos[6] = new Vector2(216.4f, 110.6f);
                imgsayPos[0] = new Vector2(216.4f, -70.5f);
                imgsayPos[1] = new Vector2(216.4f, -24.7f);
                imgsayPos[2] = new Vector2(216.4f, 0);
                imgsayPos[3] = new Vector2(216.4F, 30f);
                imgsayPos[4] = new Vector2(216.4f, 45.5f);
                imgsayPos[5] = new Vector2(216.4f, 80f);
            }

            return imgsayPos;
        }
    }

    /// <summary>
    /// 想要的东西的UI位置
    /// </summary>
    public Vector2[] ImgThinkPos
    {
        // Same seven-stage indexing as ImgsayPos, but for the thought bubble; y rises from 72 to
        // 226.8.
        get
        {
            if (null == imgThinkPos)
            {
                imgThinkPos = new Vector2[7];
                imgThinkPos[6] = new Vector2(65.3f, 226.8f);
                imgThinkPos[0] = new Vector2(65.3f, 72f);
                imgThinkPos[1] = new Vector2(65.3f, 119.3f);
                imgThinkPos[2] = new Vector2(65.3f, 154.7f);
                imgThinkPos[3] = new Vector2(65.3f, 175.6f);
                imgThinkPos[4] = new Vector2(65.3f, 193f);
                imgThinkPos[5] = new Vector2(65.3f, 210f);
            }

            return imgThinkPos;
        }
    }

    Vector2[] imgThinkPos;

    /// <summary>
    /// 动物是否处于饥饿状态（可抚摸，喂食）价值可用
    /// </summary>
    public bool IsHungry
    {
        // True once a pet occupies the slot (itemId non-zero) and no eating end time is set.
        get { return feedPetModel.eatingEndTimeStamp == 0 && feedPetModel.itemId != 0; }
    }

    /// <summary>
    /// 动物是否处于成熟状态（可领取奖励）
    /// </summary>
    public bool IsRipe
    {
        // Stage 8 with an occupied slot counts as ripe; GetTime also stops updating at stage 8.
        get { return feedPetModel.currentState == 8 && feedPetModel.itemId != 0; }
    }

    /// <summary>
    /// 动物是否处于进食状态（可铲除，抚摸）
    /// </summary>
    public bool IsEatIng
    {
        get { return feedPetModel.eatingEndTimeStamp != 0 && feedPetModel.itemId != 0; }
    }

    DateTime _deadStageTimeLine;

    DateTime deadStageTimeLine
    {
        get
        {
            // Recomputed from stageEndTime on every read, so the field only holds the last
            // converted value and always follows the current model.
            _deadStageTimeLine = Utils.TimestampToDateTime(feedPetModel.stageEndTime);
            return _deadStageTimeLine;
        }
    }

    /// <summary>
    /// 当前动物目前进度状态
    /// </summary>
    IEnumerator StageChange(bool isLoop)
    {
        // With isLoop false the loop exits at once. With true it refreshes the countdown every 0.8
        // s and measures in minutes: a duration of 60 with 15 minutes left gives 1 - 15/60 = 0.75.
        bool IsLoop = true;
        while (IsLoop)
        {
            if (isLoop)
            {
                TimeSpan gapDate = deadStageTimeLine - MonoSingleton<GameTimeManager>.Instance.simServerTime;
                progressTxt.text = string.Format("剩余 {0:D2}:{1:D2}:{2:D2}", gapDate.Hours, gapDate.Minutes,
                    gapDate.Seconds);
                progressBar.value = 1f - (float) gapDate.TotalMinutes / (float) feedPetModel.duration;
            }
            else
            {
                IsLoop = false;
                break;
            }

            yield return Utils.Yield.GetYieldForSeconds(0.8f);
        }

        yield break;
    }

    /// <summary>
    /// Runs for each SimServerTimePerSecMsg while enabled, and only while the model reports eating.
    /// duration is in minutes, so it is multiplied by 60: a duration of 60 with 900 s left puts the
    /// bar at 1 - 900/3600 = 0.75.
    /// </summary>
    private void OnServerTimeResp(SimServerTimePerSecMsg msg)
    {
        if (feedPetModel.IsEatIng)
        {
            //计算剩余时间多少小时多少分
            TimeSpan gapDate = deadStageTimeLine - MonoSingleton<GameTimeManager>.Instance.simServerTime;
            progressTxt.text = string.Format("剩余 {0:D2}:{1:D2}:{2:D2}", gapDate.Hours, gapDate.Minutes,
                gapDate.Seconds);
            progressBar.value = 1f - (float) gapDate.TotalSeconds / (float) (feedPetModel.duration * 60);
        }
    }

    /// <summary>
    /// 目前动物到下一阶段所需时间
    /// </summary>
    /// <param name="otherTime">秒数（》0的整数）</param>
    void GetTime(int otherTime)
    {
        // Formats a second count as hours, minutes and seconds. For 3725: 3725 % 60 = 5, 3725 / 60
        // % 60 = 2, 3725 / 3600 = 1, shown as 01:02:05. At stage 8 the text and bar are left as
        // they were.
        if (feedPetModel.currentState == 8)
        {
            return;
        }

        int h, m, s;
        s = otherTime % 60;
        m = otherTime / 60 % 60;
        h = otherTime / 60 / 60;
        progressTxt.text = $"剩余 {h:D2}:{m:D2}:{s:D2}";
        Debug.LogFormat("TolMin={0}duration={1}", otherTime / 60, feedPetModel.duration);
        // Same minutes-to-seconds rule as OnServerTimeResp: remainSec 1800 with duration 60 fills
        // the bar to 0.5.
        progressBar.value = 1f - (float) otherTime / (feedPetModel.duration * 60);
    }

    public override void UpdateView(Model pInfo, NotifyViewType type)
    {
        // Each call replaces the model. Reset and update both end in showModel, since updateModel
        // only forwards to it; any other notification type only swaps the model.
        feedPetModel = (FeedPetModel) pInfo;
        if (type == NotifyViewType.reset)
        {
            showModel();
        }
        else if (type == NotifyViewType.update)
        {
            Debuger.Log("刷新栏位");
            updateModel();
        }
    }

    /// <summary>
    /// stateNow 0 means nothing has been shown yet, so the scale is set directly. A currentState
    /// higher than last time means the pet grew: the sprite animation plays, and CloseAni, called
    /// by name through Invoke, applies the new scale 1.2 s later. The same or a lower stage just
    /// sets the scale.
    /// </summary>
    void SetPetAni(float size)
    {
        if (stateNow == 0)
        {
            petBtn.transform.localScale = new Vector3(size, size, 1);
        }
        else if (stateNow < feedPetModel.currentState)
        {
            spriteAnimation.gameObject.SetActive(true);
            spriteAnimation.play();
            Invoke("CloseAni", 1.2f);
        }
        else
        {
            petBtn.transform.localScale = new Vector3(size, size, 1);
        }

        // Stored after the comparison, so the next refresh compares against this stage.
        stateNow = feedPetModel.currentState;
    }

    void CloseAni()
    {
        spriteAnimation.gameObject.SetActive(false);
        // Scale is (stage + 3) / 10, so stage 1 gives 0.4 and stage 7 gives 1.0. It reads
        // currentState when the Invoke fires, not when it was scheduled.
        float bigSize = ((float) (feedPetModel.currentState) + 3) / 10;
        petBtn.transform.localScale = new Vector3(bigSize, bigSize, 1);
    }

    /// <summary>
    /// Three layouts. An unbought slot shows the buy button on the own farm only. A bought but
    /// empty slot (itemId 0) shows FeetBut on the own farm only. For an occupied slot, the model's
    /// eating, ripe and hungry checks pick the bubbles.
    /// </summary>
    void showModel()
    {
        // The slider only displays progress, so taps on it are blocked.
        progressBar.interactable = false; //禁止进度条交互
        siliaoAni.SetActive(false);
        SetSprite(title, "YZC_Frame_syw" + feedPetModel.placeIndex);
        RipeDHJ.gameObject.SetActive(false);
        if (feedPetModel.isBuy)
        {
            buyBtn.gameObject.SetActive(false);
            if (feedPetModel.itemId != 0)
            {
                FeetBut.gameObject.SetActive(false);
                petBtn.gameObject.SetActive(true);


                // Stage minus one is clamped into the seven position slots, so stage 8 maps to 6
                // and stage 0 maps to 0.
                int Findex = feedPetModel.currentState - 1;
                Debug.Log("index=" + Findex);
                Findex = Mathf.Clamp(Findex, 0, 6);
                hungryObj.transform.localPosition = ImgsayPos[Findex];
                thingBubbleObj.transform.localPosition = ImgThinkPos[Findex];

                // Same formula as CloseAni; stage 3 gives 0.6.
                float bigSize = ((float) (feedPetModel.currentState) + 3) / 10;

                //大小动态设置
                SetPetAni(bigSize);

                //根据状态改字的颜色
                stageTxt.gameObject.SetActive(true);
                progressBar.gameObject.SetActive(true);
                stageTxt.text = $"第{feedPetModel.CurrentState}阶段";
                stageTxt.color = GetTextColor();
                SetSprite(progressBar.fillRect.gameObject.GetComponent<Image>(),
                    "YZC_Frame_jdtbg0" + feedPetModel.currentState.ToString());

                // Draws the countdown from remainSec once; while eating, OnServerTimeResp then
                // keeps it moving.
                GetTime(feedPetModel.remainSec);

                //进食状态
                if (feedPetModel.IsEatIng)
                {
                    Debuger.Log("进食状态");
                    hungryObj.SetActive(false);
                    // On the own farm an eating pet shows eatingObj. On a friend's farm the
                    // thought bubble with the stroke sprite appears only when IsStrok() allows a
                    // stroke.
                    if (farmState == FarmState.mine)
                    {
                        eatingObj.SetActive(true);
                        thingBubbleObj.SetActive(false);
                    }
                    else
                    {
                        if (feedPetModel.IsStrok())
                        {
                            thingBubbleObj.SetActive(true);
                            SetSprite(siliao, saySprit3);
                            siliao.transform.localScale = new Vector3(1, 1, 1);
                        }
                        else
                        {
                            thingBubbleObj.SetActive(false);
                        }
                    }
                }
                else if (feedPetModel.IsRipe)
                {
                    // A ripe pet on the own farm shows the reward bubble and hides the progress
                    // widgets; on a friend's farm RipeDHJ is shown instead.
                    if (farmState == FarmState.mine)
                    {
                        thingBubbleObj.SetActive(true);
                        SetSprite(siliao, saySprite2);
                        siliao.transform.localScale = new Vector3(0.35f, 0.35f, 1);
                        eatingObj.SetActive(false);
                        hungryObj.SetActive(false);
                        stageTxt.gameObject.SetActive(false);
                        progressBar.gameObject.SetActive(false);
                        RipeDHJ.gameObject.SetActive(false);
                    }
                    else
                    {
                        thingBubbleObj.SetActive(false);
                        RipeDHJ.gameObject.SetActive(true);
                        eatingObj.SetActive(false);
                        hungryObj.SetActive(false);
                        stageTxt.gameObject.SetActive(false);
                        progressBar.gameObject.SetActive(false);
                    }

                    Debuger.Log("成熟状态");
                }
                else if (feedPetModel.IsHungry)
                {
                    Debuger.Log("饥饿状态");
                    eatingObj.SetActive(false);
                    if (farmState == FarmState.mine)
                    {
                        thingBubbleObj.SetActive(true);
                        SetSprite(siliao, saySprite1);
                        siliao.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        // Unity cannot start a coroutine on an inactive GameObject, so the speech
                        // loop is restarted here only when the view is active; otherwise OnEnable
                        // starts it.
                        if (gameObject.activeInHierarchy)
                        {
                            // Stopping the previous handle keeps a single speech loop running.
                            if (hungryCo != null) StopCoroutine(hungryCo);
                            hungryCo = StartCoroutine(SetHungryAbout());
                        }
                    }
                    else
                    {
                        hungryObj.SetActive(false);
                        thingBubbleObj.SetActive(false);
                    }
                }
            }
            else
            {
                // In an empty bought slot only the owner gets FeetBut, which opens the own-pet
                // view for this slot.
                if (farmState == FarmState.mine)
                {
                    FeetBut.gameObject.SetActive(true);
                }
                else
                {
                    FeetBut.gameObject.SetActive(false);
                }

                petBtn.gameObject.SetActive(false);
                stageTxt.gameObject.SetActive(false);
                progressBar.gameObject.SetActive(false);
                hungryObj.gameObject.SetActive(false);
                thingBubbleObj.SetActive(false);
            }
        }
        else
        {
            if (farmState == FarmState.mine)
            {
                buyBtn.gameObject.SetActive(true);
            }
            else
            {
                buyBtn.gameObject.SetActive(false);
            }

            FeetBut.gameObject.SetActive(false);
            petBtn.gameObject.SetActive(false);
            stageTxt.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
            hungryObj.gameObject.SetActive(false);
            thingBubbleObj.SetActive(false);
        }
    }

    void updateModel()
    {
        showModel();
    }

    /// <summary>
    /// 点击购买栏位按钮
    /// </summary>
    void buyBtnClick()
    {
        // The price comes from the farmInfoList entry whose ID equals placeIndex. Coins are
        // checked only when the player confirms. If coins are short, a toast appears and the shop
        // opens on its coins tab, and no request is sent. Cancel does nothing.
        int needMoney =
            GameService.data.farmInfoList.Find(info => { return info.ID == feedPetModel.placeIndex; }).Value;
        MonoSingleton<PromptManager>.Instance.Show(
            string.Format("确定花费<color=#FF4B14>{0}游戏币</color> 购买一\r\n个{1}吗(永久使用)", needMoney, "饲养位"), () =>
            {
                if (UserInfo.instance.coins < needMoney)
                {
                    ToastManager.Instance.ShowFormat("游戏币不足,请及时兑换");
                    //游戏币不足弹转盘商店
                    TMessage.Notify(new ShowShopViewMsg() {shopDefaultTab = ShopDefaultTab.coins});
                    return;
                }

                Debuger.Log("购买栏位ID=" + feedPetModel.placeIndex);

                // Only the request is sent here; this method does not change the slot's widgets.
                KBEngine.Account.baseCall.Farm.reqBuyFarm((uint) feedPetModel.placeIndex);
            }, () => { });
    }

    void petBtnClick()
    {
        // IsRipe is tested first, so a ripe pet never takes the hungry or eating path. Own ripe
        // pets speak a line from index 5 to 7, and own eating pets from 2 to 4, because
        // Random.Range excludes the upper bounds 8 and 5. A friend's pet can be stroked only while
        // eating and only when IsStrok() allows it; a tap on a ripe friend pet does nothing.
        if (feedPetModel.IsRipe)
        {
            if (farmState == FarmState.mine)
            {
                StartCoroutine(SetEatingRipeAbuot(feedPetModel.itemId, 5, 8));
            }
        }
        else if (feedPetModel.IsHungry)
        {
            if (farmState == FarmState.mine)
            {
                TMessage.Notify(new ShowFeedPetWarehouseViewMsg() {index = feedPetModel.placeIndex});
            }
            else
            {
                ToastManager.Instance.Show("好友动物当前不可抚摸");
            }
        }
        else if (feedPetModel.IsEatIng)
        {
            if (farmState == FarmState.mine)
            {
                StartCoroutine(SetEatingRipeAbuot(feedPetModel.itemId, 2, 5));
            }
            else
            {
                Debuger.LogFormat("请求抚摸dbid={0},栏位为{1}=", UICache.FriendDbid, feedPetModel.placeIndex);
                if (feedPetModel.IsStrok())
                {
                    Debuger.Log("开始抚摸");
                    StartCoroutine(PlayFumo());
                }
                else
                {
                    ToastManager.Instance.Show("已经抚摸过了");
                }
            }
        }
    }

    //去我的宠物界面
    void FeetBtnClick()
    {
        //关闭好友列表
        TMessage.Notify<HideFeedPetFriendListViewMsg>();
        //关闭按钮切换成我的界面
        UICache.IsFriendToggle = false;
        //通知宠物界面显示我的宠物界面
        TMessage.Notify(new ShowFeedMyPetViewMsg() {feetIndex = feedPetModel.placeIndex});
    }

    void jiwoBtnClick()
    {
        // Acts only on the own farm. An empty bought slot opens the own-pet view without a slot
        // index, and an unbought slot runs the buy flow.
        if (feedPetModel.isBuy && feedPetModel.itemId == 0 && farmState == FarmState.mine)
        {
            TMessage.Notify<ShowFeedMyPetViewMsg>();
        }
        else if (!feedPetModel.isBuy && farmState == FarmState.mine)
        {
            buyBtnClick();
        }
    }

    void siliaoBtnClick()
    {
        Debuger.Log("点击饲料按钮");
        // Unlike petBtnClick, this handler has no farmState check. A ripe pet's reward is claimed
        // with reqGetAward, and a hungry pet opens the warehouse for this slot.
        if (feedPetModel.IsRipe)
        {
            Debuger.Log("feedPetModel.placeIndex=" + feedPetModel.placeIndex);
            KBEngine.Account.baseCall.Farm.reqGetAward((uint) feedPetModel.placeIndex);
        }
        else if (feedPetModel.IsHungry)
        {
            TMessage.Notify(new ShowFeedPetWarehouseViewMsg() {index = feedPetModel.placeIndex});
        }
        else if (feedPetModel.IsEatIng)
        {
            Debuger.LogFormat("请求抚摸dbid={0},栏位为{1}=", UICache.FriendDbid, feedPetModel.placeIndex);
            //饲料按钮和好友列表不一样 饲料按钮直接请求抚摸
            StartCoroutine(PlayFumo());
        }
    }

    //成熟状态 进食状态 转并且lable时间显示
    IEnumerator SetEatingRipeAbuot(int ItemId, int min, int max)
    {
        // Shows one line from the item's SkinBtnAniSprites list for 3 s. If the bubble is already
        // visible, a new tap starts a coroutine that ends at once, so lines never overlap.
        if (!hungryObj.activeSelf)
        {
            hungryObj.SetActive(true);
            hungryTxt.text = ItemDesc.GetItemDescByItemId(ItemId).SkinBtnAniSprites[UnityEngine.Random.Range(min, max)];
            yield return Utils.Yield.GetYieldForSeconds(3);
            hungryObj.SetActive(false);
        }
    }

    //饥饿说的话
    IEnumerator SetHungryAbout()
    {
        // The condition is checked each cycle: a random line at index 0 to 2 of item 4050's list
        // for 5 s, then 3 s hidden. Once the model stops reporting hungry, the loop ends at the
        // next check, but a line already visible stays for its 5 s.
        while (feedPetModel.IsHungry && !feedPetModel.IsRipe)
        {
            hungryObj.SetActive(true);
            hungryTxt.text = ItemDesc.GetItemDescByItemId(4050).SkinBtnAniSprites[UnityEngine.Random.Range(0, 3)];
            yield return Utils.Yield.GetYieldForSeconds(5);
            hungryObj.SetActive(false);
            yield return Utils.Yield.GetYieldForSeconds(3);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // On the own farm the speech loop restarts every time the view is enabled, and it exits at
        // once when the pet is not hungry.
        if (farmState == FarmState.mine)
        {
            if (hungryCo != null) StopCoroutine(hungryCo);
            hungryCo = StartCoroutine(SetHungryAbout());
        }
        AddButtonListener(buyBtn, buyBtnClick);
        petBtn.onClick.AddListener(petBtnClick);
        AddButtonListener(FeetBut, FeetBtnClick);
        jiwoBtn.onClick.AddListener(jiwoBtnClick);

        AddButtonListener(siliaoBtn, siliaoBtnClick);
        // The per-second time messages reach OnServerTimeResp only while the view is enabled.
        AddListener<SimServerTimePerSecMsg>(OnServerTimeResp);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // StopAllCoroutines also ends PlayFumo and any speech coroutine.
        hungryObj.SetActive(false);
        StopAllCoroutines();
        hungryCo = null;
        // DOKill stops the feed tweens without running their OnComplete, so the same reset and the
        // reqStroke request are done here. A stroke cut short by closing the view is therefore
        // still sent.
        if (feedPetModel != null && feedPetModel.isPlayingfumo)
        {
            siliao.transform.DOKill();
            feedPetModel.isPlayingfumo = false;
            bgfumo.enabled = true;
            siliao.transform.localPosition = siliaoPos[0];
            siliaoAni.SetActive(false);
            KBEngine.Account.baseCall.Farm.reqStroke((uint) feedPetModel.placeIndex, (ulong) UICache.FriendDbid);
        }
        // Each removal mirrors a registration in OnEnable made with the same helper, so enabling
        // the view again does not stack handlers.
        RemoveButtonListener(buyBtn, buyBtnClick);
        petBtn.onClick.RemoveListener(petBtnClick);
        RemoveButtonListener(FeetBut, FeetBtnClick);
        jiwoBtn.onClick.RemoveListener(jiwoBtnClick);
        RemoveButtonListener(siliaoBtn, siliaoBtnClick);

        RemoveListener<SimServerTimePerSecMsg>(OnServerTimeResp);
    }


    /// <summary>
    /// One color per stage from 1 to 7; any other stage, including 0 and 8, falls back to the stage
    /// 1 color.
    /// </summary>
    Color GetTextColor()
    {
        Color resColor;
        switch (feedPetModel.currentState)
        {
            case 1:
                resColor = new Color(0.9843137f, 0.38039216f, 0.49019608f);
                break;
            case 2:
                resColor = new Color(0.9647059f, 0.52156866f, 0.09411765f);
                break;
            case 3:
                resColor = new Color(0.98039216f, 0.8627451f, 0.25490198f);
                break;
            case 4:
                resColor = new Color(0.5686275f, 0.83137256f, 0.10980392f);
                break;
            case 5:
                resColor = new Color(0.30980393f, 0.84313726f, 0.6509804f);
                break;
            case 6:
                resColor = new Color(0.5764706f, 0.6862745f, 0.9764706f);
                break;
            case 7:
                resColor = new Color(0.8745098f, 0.44705883f, 0.9490196f);
                break;
            default:
                resColor = new Color(0.9843137f, 0.38039216f, 0.49019608f);
                break;
        }

        return resColor;
    }
}
