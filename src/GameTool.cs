/*
 * Static helpers that the rest of the game calls directly. They cover nickname validation with
 * in-place masking of configured words, push-message typing and payload rewriting, countdown
 * strings, version and screen-ratio decisions, pixel rotation, UI touch hit tests, and web request
 * coroutines. Several methods read shared game state, such as GameService.data tables, ResMgr's
 * word list, UICache flags and Model stores. The reset routines tear that state down or rebuild it
 * in a fixed order and then announce the change through TMessage notifications. The coroutine
 * helpers do nothing by themselves and must be started from a MonoBehaviour.
 */
using System.Collections;
using UnityEngine;
using CoreFramework;
using UnityEngine.Networking;
using static Utils;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.IO;
using KBEngine;

public static class GameTool
{
    public static bool IsInitMessage = false;
    /// <summary>
    /// Returns true only for the four listed PetType values and false for every other value.
    /// </summary>
    public static bool IsKYTB(PetType petType)
    {
        if (petType == PetType.kai || petType == PetType.yuan || petType == PetType.tong || petType == PetType.bao)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #region 检查昵称
    /// <summary>
    /// Checks run in a fixed order and the first failure wins: null or empty, then whitespace only,
    /// then emoji, then configured words, then display width. The masking done by
    /// SensitiveCharIncluded only changes this method's local copy, so the caller's string is never
    /// altered.
    /// </summary>
    public static NicknameError CheckNicknameError(string nickname)
    {
        Debuger.Log("nickname=" + nickname);
        if (nickname.IsNullOrEmpty())
        {
            Debug.Log("empty");
            return NicknameError.empty;
        }
        if (nickname.Trim() == string.Empty)
        {
            Debug.Log("space");
            return NicknameError.space;
        }
        if (CheckContainsEmoji(nickname))
        {
            Debug.Log("emoji");
            return NicknameError.emoji;
        }

        if (SensitiveCharIncluded(ref nickname))
        {
            Debug.Log("sensitivity");
            return NicknameError.sensitivity;
        }

        // Display width counts an ideograph in CheckChineseChar's range as 2 and every other
        // UTF-16 unit as 1. For example, "abc" plus five ideographs gives 3 + 10 = 13, which is
        // over the 12 limit, while six ideographs alone give exactly 12 and pass.
        int wordlen = 0;
        for (int i = 0; i < nickname.Length; ++i)
        {
            char ch = nickname[i];
            if (CheckChineseChar(ch))
            {
                wordlen += 2;
            }
            else
            {
                ++wordlen;
            }
        }

        if(wordlen > 12)
        {
            return NicknameError.overflow;
        }
        else
        {
            return NicknameError.none;
        }

    }
    public static bool CheckChineseChar(char c)
    {
        // Covers only the block from U+4E00 to U+9FBB. Full-width punctuation and ideographs
        // outside this block return false, so they count as width 1 in nickname checks.
        if (c >= 0x4E00 && c <= 0x9FBB)
        {
            return true;
        }

        return false;
    }
    public static bool CheckContainsEmoji(string str)
    {
        // Matches surrogate pairs led by U+D83C or U+D83D, plus the replacement character U+FFFD.
        // Emoji outside those two high-surrogate ranges are not caught.
        Regex oReg = new Regex(@"\uD83D[\uDC00-\uDFFF]|\uD83C[\uDC00-\uDFFF]|\uFFFD");
        var oResult = oReg.Match(str);

        return oResult.Success;
    }

    /// <summary>
    /// Appends c len times. A len of zero or less returns an empty string, and a multi-character c
    /// is repeated whole.
    /// </summary>
    public static string GetRepeatCharStr(int len, string c)
    {
        string str = string.Empty; ;
        for (int i = 0; i < len; ++i)
        {
            str = str.Insert(str.Length, c);
        }

        return str;
    }
    /// <summary>
    /// Scans every configured word instead of stopping at the first hit, so all matches are masked.
    /// Each occurrence is replaced by as many asterisks as the word has chars. Words earlier in the
    /// list are masked first, which can stop a later overlapping word from matching. Null input
    /// returns false and leaves the argument as it is.
    /// </summary>
    public static bool SensitiveCharIncluded(ref string _SentiWords)
    {
        bool Admin = false;
        if (null == _SentiWords)
            return Admin;

        for (int i = 0; i < MonoSingleton<ResMgr>.Instance.SentiWords.Length; ++i)
        {
            // Empty entries in the word list are skipped, because Contains would report them as
            // present in any string.
            if (_SentiWords.Contains(MonoSingleton<ResMgr>.Instance.SentiWords[i]) && !MonoSingleton<ResMgr>.Instance.SentiWords[i].Equals(string.Empty))
            {
                Admin = true;
                int wordlen = MonoSingleton<ResMgr>.Instance.SentiWords[i].ToCharArray().Length;
                string temp = string.Empty;
                for (int j = 0; j < wordlen; j++)
                {
                    temp += "*";
                }
                _SentiWords = _SentiWords.Replace(MonoSingleton<ResMgr>.Instance.SentiWords[i], temp);
            }
        }
        Debug.Log("_SentiWords"+ _SentiWords);
        return Admin;
    }
    #endregion
    #region 速度
    public static string GetDownloadSpeedStr(ulong downloadBytes, float timeDelta, out float speed)
    {
        // Bytes divided by 1024 and by seconds gives KB/s. The float division never throws, so a
        // zero timeDelta yields an infinite or NaN speed instead of an exception.
        speed = (float)downloadBytes / 1024.0f / timeDelta;
        // Uses a threshold of 1000 rather than 1024. For example, 2,048,000 bytes over 1 second is
        // 2000 KB/s, which shows as "2.00 MB/s".
        if (speed > 1000)
        {
            return string.Format("{0} MB/s", (speed / 1000).ToString("0.00"));
        }
        return string.Format("{0} KB/s", speed.ToString("0.00"));
    }
    #endregion
    /// <summary>
    /// Coroutine that calls loopAction every interval seconds after an optional initial delay. With
    /// LoopCount at 0 or below it never exits, so onDone only runs for a positive count or never.
    /// </summary>
    public static IEnumerator DeadLoop(float interval, Action loopAction, Action onDone = null, float delay = 0.0f, int LoopCount = -1)
    {
        if (delay > 0.0f)
            yield return Yield.GetYieldForSeconds(delay);

        int count = 0;
        while (true)
        {
            // The counter is raised before the check, so the action runs exactly LoopCount times.
            // For LoopCount 3 it runs at delay, delay+interval and delay+2·interval, then the loop
            // breaks after one more wait and onDone runs.
            if (LoopCount > 0)
            {
                ++count;
                if (count > LoopCount)
                    break;
            }
            if (loopAction != null)
            {
                loopAction();
            }
            yield return Yield.GetYieldForSeconds(interval);
        }

        if (onDone != null)
        {
            onDone();
        }
    }
    #region 区分推送消息类型
    /// <summary>
    /// Maps a message ID to a push category through its Type text in smsMessageDescList. An unknown
    /// ID falls to the default and returns common. isactive is only ever set to true, and only for
    /// IDs 3005 and 3006, so in all other cases the caller's value stays as it was.
    /// </summary>
    public static PushType TargetType(int Id, ref bool isactive)
    {
        string type;
        if (GameService.data.smsMessageDescList.Find(x => x.ID == Id) != null)
        {
            type = GameService.data.smsMessageDescList.Find(x => x.ID == Id).Type;
        }
        else
        {
            type = " ";
        }
        switch (type)
        {
            case "普通消息":
                if (Id == 3005)
                {
                    isactive = true;
                    return PushType.shake;
                }
                else if (Id == 3006)
                {
                    isactive = true;
                    return PushType.stole;
                }
                return PushType.common;
            case "消费记录": return PushType.consume;
            case "管家日志": return PushType.guardian;
            case "邮箱奖励": return PushType.gift;
            default:
                return PushType.common;
        }

    }
    #endregion
    #region 初始化商店数据源
public static List<ItemDesc> GetItemDescsByType()
    {
        // Keeps item descriptions of the nine listed ItemInfoType values and drops all other
        // types.
        return GameService.data.itemDescList.FindAll(item => item.itemInfoType == ItemInfoType.seed
        || item.itemInfoType == ItemInfoType.fertilizer || item.itemInfoType == ItemInfoType.props
        || item.itemInfoType == ItemInfoType.skin || item.itemInfoType == ItemInfoType.baby ||
        item.itemInfoType == ItemInfoType.fodder || item.itemInfoType == ItemInfoType.feedProps
        || item.itemInfoType == ItemInfoType.fruit ||  item.itemInfoType == ItemInfoType.present);

    }
    /// <summary>
    /// Builds a zeroed ItemModel for each filtered description whose ID has no entry in
    /// ItemModel.All yet. It then sends CreateItemViewMsg once, after the loop.
    /// </summary>
    public static void CreateItemModelFromItemDesc(FarmState state)
    {
        var items = GetItemDescsByType();
        for (int i = 0; i < items.Count; i++)
        {
            if (!ItemModel.All.Exists(model => model.itemId == items[i].ID))
            {
                ItemModel itemModel = new ItemModel();
                itemModel.itemId = items[i].ID;
                itemModel.num = 0;
                itemModel.uuid = 0;
                itemModel.state = 0;
                itemModel.endTime = 0;
                Debuger.Log("_itemInfos的ID=" + itemModel.itemId);
            }
        }
        TMessage.Notify<CreateItemViewMsg>(null);
    }
    #endregion
    /// <summary>
    /// 将payload中的引号里的玩家数据ID转换为昵称
    /// </summary>
    /// <param name="payload"></param>
    /// <returns></returns>
    public static List<long> ReplaceAccountToNickname(ref string payload)
    {
        // Works on a copy and writes it back only at the end. A null ID list returns null before
        // the write-back, so the payload is then left unchanged.
        string payload_new = payload;
        List<long> dbids = PushMessage.GetAccountInMsg(payload_new);
        if (dbids == null)
        {
            return null;
        }
        // Reads dbids[0], so the list returned by GetAccountInMsg is assumed to be non-empty
        // whenever it is not null.
        Debuger.Log(
            string.Concat("ReplaceAccountToNickname.payload : ", payload, "ReplaceAccountToNickname.dbid:",
            dbids[0])
            );
        dbids.ForEach((dbid) =>
        {
            Debuger.Log(string.Concat("ReplaceAccountToNickname.count:", dbids.Count, "dbid:", dbid));
            string nickname = FriendModel.GetNicknameByAccount(dbid);
            // With a single ID, the text from the first '(' up to the first ')' after it is
            // swapped for the nickname, and the brackets go too. For example, "A(123)B" becomes
            // "A" + nickname + "B". The payload must contain such a pair, or the index access
            // fails.
            if (dbids.Count == 1)
            {
                string[] temp = payload_new.Split(new[] { '(' }, 2);
                string[] temp1 = temp[1].Split(new[] { ')' }, 2);
                payload_new = temp[0] + nickname + temp1[1];
               
                Debuger.Log("nickname:" +nickname + "str" + payload_new);
            }
            else
            {
                // With several IDs, each ID's digits are replaced everywhere in the text, and any
                // brackets around them stay.
                payload_new = payload_new.Replace(dbid.ToString(), nickname);
            }
        });
        payload = payload_new;
        
        return dbids;
    }
    /// <summary>
    /// Only extracts the IDs. The payload is written back exactly as it was.
    /// </summary>
    public static List<long> ReplaceAccountToNickname1(ref string payload)
    {
        string payload_new = payload;
        List<long> dbids = PushMessage.GetAccountInMsg(payload_new);
        payload = payload_new;

        return dbids;
    }
    public static string DecorateMessage(string payload)
    {
        string payload_new = payload;

        string tempStr1 = string.Empty;
        string tempStr2 = string.Empty;
        // Each bracket kind goes through the same two steps. If only one side is present, padding
        // is inserted at the front when the opening bracket is missing or at the end when the
        // closing one is missing. Then both bracket chars are replaced.
        if (payload_new.Contains("{") || payload_new.Contains("}"))
        {
            if (!payload_new.Contains("{") || !payload_new.Contains("}"))
            {
                if (!payload_new.Contains("{"))
                {
                    payload_new = payload_new.Insert(0, tempStr1);
                }
                else
                {
                    payload_new = payload_new.Insert(payload_new.Length, tempStr2);
                }
            }
            payload_new = payload_new.Replace("{", tempStr1);
            payload_new = payload_new.Replace("}", tempStr2);
        }

        // Square brackets become spaces. For example, "a]b" first gains a leading space and then
        // becomes " a b".
        if (payload_new.Contains("[") || payload_new.Contains("]"))
        {
            if (!payload_new.Contains("[") || !payload_new.Contains("]"))
            {
                if (!payload_new.Contains("["))
                {
                    payload_new = payload_new.Insert(0, " ");
                }
                else
                {
                    payload_new = payload_new.Insert(payload_new.Length, " ");
                }
            }
            payload_new = payload_new.Replace("[", " ");
            payload_new = payload_new.Replace("]", " ");
        }

        if (payload_new.Contains("(") || payload_new.Contains(")"))
        {
            if (!payload_new.Contains("(") || !payload_new.Contains(")"))
            {
                if (!payload_new.Contains("("))
                {
                    payload_new = payload_new.Insert(0, tempStr1);
                }
                else
                {
                    payload_new = payload_new.Insert(payload_new.Length, tempStr2);
                }
            }
            payload_new = payload_new.Replace("(", tempStr1);
            payload_new = payload_new.Replace(")", tempStr2);
        }

        return payload_new;
    }
    /// <summary>
    /// 根据性别和索引正对头像精灵名字
    /// </summary>
    /// <param name="gi"></param>
    /// <returns></returns>
    public static string GetSpriteNameByGenderAndIndex(GenderAndIcon gi)
    {
        string genderStr = "a"; //宠物性别
        string str = string.Empty; //头像名字
        // Animal icons return before the gender and zero-index handling, so an animal with
        // iconIndex 0 still gets "head_charac_a0".
        if (gi.IsAnimal())
        {
            str = string.Format("head_charac_{0}{1}", genderStr, gi.iconIndex);
            return str;
        }

        genderStr = "m";
        if (gi.gender == Gender.female)
        {
            genderStr = "f";
        }

        // The '0' is a literal, not padding. A female with index 3 gives "head_charac_f03", but
        // index 12 gives "head_charac_m012" for a male.
        str = string.Format("head_charac_{0}0{1}", genderStr, gi.iconIndex);
        //头像图片icon为0时显示head_charac_who
        if (gi.iconIndex == 0)
        {
            str = "head_charac_who";
        }
        return str;
    }
    #region 客户端版本号更新
    /// <summary>
    /// Returns true when the server version is newer. For example, local "1.2.3" against server
    /// "1.3.0" is equal in the first part and lower in the second, so it returns true. Different
    /// part counts force true. Otherwise both strings need at least three numeric parts, since
    /// int.Parse throws on non-digits and index 2 is read when the first two parts match. Parts
    /// after the third are ignored.
    /// </summary>
    public static bool CheckVerNeedUpdate(string local, string server)
    {
        Debuger.LogFormat("local:{0} server:{1}", local, server);
        string[] localVerArray = local.Split('.');
        string[] serverVerArray = server.Split('.');
        if (localVerArray.Length != serverVerArray.Length)
        {
            Debuger.Log("localVer len not match server!");
            return true;
        }

        if (int.Parse(localVerArray[0]) < int.Parse(serverVerArray[0]))
        {
            return true;
        }
        else if (int.Parse(localVerArray[0]) > int.Parse(serverVerArray[0]))
        {
            return false;
        }
        else
        {
            if (int.Parse(localVerArray[1]) < int.Parse(serverVerArray[1]))
            {
                return true;
            }
            else if (int.Parse(localVerArray[1]) > int.Parse(serverVerArray[1]))
            {
                return false;
            }
            else
            {
                if (int.Parse(localVerArray[2]) < int.Parse(serverVerArray[2]))
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region 倒计时
    public static string GetRemainTimeAndProgress(int timeStampNow, int timeStampTarget, bool isChiniese = false)
    {
        string remainTimeStr;
        // Inputs are in seconds. Multiplying by 10,000,000 converts them to TimeSpan ticks, and a
        // long is used so the product cannot overflow int.
        long currentstampNow = timeStampTarget - timeStampNow;
        if (currentstampNow > 0)
        {
            currentstampNow = currentstampNow * 10000000;
            TimeSpan timeSpan = new TimeSpan(currentstampNow);
            // One day or more shows only whole days. For example, 90,061 seconds gives "1天" and
            // drops the extra hour, minute and second.
            if (timeSpan.Days >= 1)
            {
                remainTimeStr = string.Format("{0}天", timeSpan.Days);
            }
            else
            {
                if (isChiniese)
                {
                    // The Chinese form pads hours to two digits only from 10 upward, so 9 hours
                    // shows as "9小时…" while 10 hours shows as "10小时…".
                    if (timeSpan.Hours >= 10)
                        remainTimeStr = string.Format("{0:D2}小时{1:D2}分{2:D2}秒", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    else
                        remainTimeStr = string.Format("{0:D1}小时{1:D2}分{2:D2}秒", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                else
                {
                    remainTimeStr = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
            }
        }
        else
        {
            remainTimeStr = string.Empty;
        }

        return remainTimeStr;
    }

    /// <summary>
    /// The text uses the coarsest useful units and drops zero parts, such as minutes when exactly
    /// on the hour or seconds when exactly on the minute. A target at or before now returns the
    /// fixed finished text and a progress of 1.
    /// </summary>
    public static void GetRemainTimeAndProgress(int timeStampNow, int timeStampTarget, int duration, out string remainTimeStr, out float progress)
    {
        long currentstampNow = timeStampTarget - timeStampNow;
        if (currentstampNow > 0)
        {
            currentstampNow = currentstampNow * 10000000;
            TimeSpan timeSpan = new TimeSpan(currentstampNow);
            if (timeSpan.Days >= 1)
            {
                remainTimeStr = string.Format("{0}天{1}小时{2}分", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
            }
            else if (timeSpan.Hours >= 1)
            {
                remainTimeStr = timeSpan.Minutes >= 1 ? string.Format("{0}小时{1}分", timeSpan.Hours, timeSpan.Minutes) : string.Format("{0}小时", timeSpan.Hours);
            }
            else
            {
                remainTimeStr = timeSpan.Minutes <= 0 ? string.Format("{0}秒", timeSpan.Seconds) : (timeSpan.Seconds == 0 ? string.Format("{0}分", timeSpan.Minutes) : string.Format("{0}分{1}秒", timeSpan.Minutes, timeSpan.Seconds));
            }
            // duration is in minutes, since it is compared with TotalMinutes. For example, a
            // 60-minute duration with 15 minutes left gives a progress of 1 − 15/60 = 0.75.
            progress = 1f - (float)timeSpan.TotalMinutes / (float)duration;
        }
        else
        {
            remainTimeStr = "时间已到";
            progress = 1.0f;
        }
    }
    #endregion

    #region 英文数字,下划线的判断
    public static bool IsNumberAndWord(string value)
    {
        // Needs at least one char and allows only ASCII letters, digits and '_' from start to end.
        // An empty string fails, and a null value makes Regex.Match throw.
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z_0-9]+$");
        Debuger.Log("r.Match(value).Success" + r.Match(value).Success);
        return r.Match(value).Success;
    }
    #endregion
    #region UI矩阵控制
    ///矩阵旋转
    public static Color32[] RotateMatrix(Color32[] matrix, int n)
    {
        // Expects an n×n row-major array of at least n·n items. Each output row i takes column i
        // of the input, read from the bottom row up. For n=2, [a,b,c,d] becomes [c,a,d,b].
        Color32[] ret = new Color32[n * n];

        for (int i = 0; i < n; ++i)
        {
            for (int j = 0; j < n; ++j)
            {
                ret[i * n + j] = matrix[(n - j - 1) * n + i];
            }
        }

        return ret;
    }
    public static Texture2D rotateTexture(Texture2D originalTexture, bool clockwise)
    {
        Color32[] original = originalTexture.GetPixels32();
        Color32[] rotated = new Color32[original.Length];
        int w = originalTexture.width;
        int h = originalTexture.height;

        int iRotated, iOriginal;

        for (int j = 0; j < h; ++j)
        {
            for (int i = 0; i < w; ++i)
            {
                // The output is h wide and w tall. Source column i becomes output row i, and
                // source row j lands at output column h−1−j.
                iRotated = (i + 1) * h - j - 1;
                // For the clockwise case the source is read from the far end of the array. This
                // turns the same output mapping into the opposite quarter turn.
                iOriginal = clockwise ? original.Length - 1 - (j * w + i) : j * w + i;
                rotated[iRotated] = original[iOriginal];
            }
        }

        // Width and height are swapped for the rotated image. Apply uploads the pixels so the
        // texture can be drawn.
        Texture2D rotatedTexture = new Texture2D(h, w, TextureFormat.ARGB32, false);
        rotatedTexture.SetPixels32(rotated);
        rotatedTexture.Apply();
        return rotatedTexture;
    }
    #endregion
    #region 鼠标点击UI控制
    public static bool IsClickOnUI(ref string uiName)
    {
        bool result = false;
        //判断当前的触摸点
        result = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        // The selected object is preferred. The raycast fallback only runs when nothing is
        // selected, and it returns the first hit that has a GameObject, in RaycastAll's result
        // order. uiName is left unchanged whenever false is returned.
        GameObject temp = EventSystem.current.currentSelectedGameObject;

        if (result)
        {
            if (temp)
            {
                uiName = temp.name;
                return true;
            }
            else
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                if (results.Count > 0)
                {
                    foreach (var item in results)
                    {
                        if (item.gameObject)
                        {
                            uiName = item.gameObject.name;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    public static bool IsClickOnUI(out Transform uiTram)
    {
        bool result = false;
        //判断当前的触摸点
        result = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        GameObject temp = EventSystem.current.currentSelectedGameObject;
        // Cleared first so that every false return gives the caller null.
        uiTram = null;
        if (result)
        {
            if (temp)
            {
                uiTram = temp.transform;
                return true;
            }
            else
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                if (results.Count > 0)
                {
                    foreach (var item in results)
                    {
                        if (item.gameObject)
                        {
                            uiTram = item.gameObject.transform;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    #endregion
    #region 选取图片小于320*320亲求不缩放并截取
    public static Texture2D GetTextureFormName(string pathName)
    {
        Texture2D t;
        // The extension test is a case-insensitive substring match, so any path containing ".bmp"
        // takes this branch.
        if (pathName.ToLower().Contains(".bmp"))
        {
            using (FileStream fs = File.OpenRead(pathName))
            {
                // Files shorter than the 54-byte header return null. The header is read and
                // skipped, and the remaining bytes are loaded as raw RGB24 pixels into a fixed
                // 320×320 texture.
                if (fs.Length < 54)
                    return null;
                byte[] header = new byte[54];
                byte[] buffer = new byte[fs.Length - 54];
                fs.Read(header, 0, 54);
                fs.Read(buffer, 0, buffer.Length);
                // Bitmap pixels are stored blue-green-red, so the first and third byte of each
                // pixel are exchanged to get red-green-blue order.
                for (int i = 0; i + 2 < buffer.Length; i += 3)
                {
                    byte b = buffer[i];
                    buffer[i] = buffer[i + 2];
                    buffer[i + 2] = b;
                }
                int width = 0;
                int height = 0;
                try
                {
                    width = 320;
                    height = 320;
                    t = new Texture2D(width, height, TextureFormat.RGB24, false);
                    // LoadRawTextureData throws when the buffer is smaller than the texture needs.
                    // The catch turns that into a null return, which also skips Apply.
                    t.LoadRawTextureData(buffer);
                }
                catch (Exception e)
                {
                    Debuger.Log(e.ToString());
                    Debuger.LogFormat("wid:{0}, height:{1}", width, height);
                    return null;
                }
                t.Apply();
            }
        }
        else
        {
            // The 2×2 size is temporary. LoadImage resizes the texture to the decoded image.
            t = new Texture2D(2, 2);
            t.LoadImage(File.ReadAllBytes(pathName));
        }
        return t;
    }
    #endregion
    #region 获取IP
    //调用java接口方法获取IP
    public static string GetLocalIP()
    {
        // Gets the string by calling "GetDeviceIP" through androidUtil.
        string str = androidUtil.Call<string>("GetDeviceIP");
        return str;
    }
    #endregion
    #region 检测网址是否有效
    /// <summary>
    /// Coroutine that buffers the response body in memory and times out after 20 seconds. onStart
    /// receives the request before it is sent, for example to poll progress. onDone runs inside the
    /// using block, so the request and its data are disposed as soon as the callback returns, and
    /// results must be read inside it.
    /// </summary>
    public static IEnumerator SendWebRequest(string url, Action<UnityWebRequest> onStart, Action<bool, UnityWebRequest> onDone)
    {
        using (UnityWebRequest uwr = new UnityWebRequest(url))
        {
            uwr.timeout = 20; //20 seconds.
            uwr.downloadHandler = new DownloadHandlerBuffer();
            Debuger.LogFormat("begin to visit url:{0}", url);
            if (null != onStart)
            {
                onStart(uwr);
            }
            yield return uwr.SendWebRequest();
            // Network and HTTP errors both report false, so a 404 counts as a failure here.
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debuger.Log(uwr.error);
                if (onDone != null)
                {
                    onDone(false, uwr);
                }
            }
            else
            {
                Debuger.LogFormat("www.responseCode:{0}", uwr.responseCode);
                if (onDone != null)
                {
                    onDone(true, uwr);
                }
            }
        }
    }
    /// <summary>
    /// Streams the body straight to downloadFullPathName with no timeout. As in SendWebRequest, the
    /// request is disposed after onDone returns.
    /// </summary>
    public static IEnumerator SendDownloadRequest(string url, string downloadFullPathName, Action<UnityWebRequest> onStart, Action<bool, UnityWebRequest> onDone)
    {
        using (UnityWebRequest uwr = new UnityWebRequest(url))
        {
            uwr.timeout = 0; //will not timeout.
            uwr.chunkedTransfer = false;
            uwr.downloadHandler = new DownloadHandlerFile(downloadFullPathName);
            if (null != onStart)
            {
                onStart(uwr);
            }
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debuger.LogFormat("failed.   {0} responseCode:{1} isNetworkError:{2} isHttpError:{3}", uwr.error, uwr.responseCode, uwr.isNetworkError, uwr.isHttpError);
                if (onDone != null)
                {
                    onDone(false, uwr);
                }
            }
            else
            {
                Debuger.LogFormat("Success.  www.responseCode:{0}", uwr.responseCode);
                if (onDone != null)
                {
                    onDone(true, uwr);
                }
            }
        }
    }
    /// <summary>
    /// Only a network error counts as offline. Any HTTP status still reports true, since
    /// isHttpError is not checked. onDone is called without a null check, so it must be supplied.
    /// </summary>
    public static IEnumerator CheckInternetConnection(Action<bool> onDone)
    {
        using (UnityWebRequest www = UnityWebRequest.Get("http://baidu.com"))
        {
            Debuger.LogFormat("before send");
            yield return www.Send();
            if (www.isNetworkError)
            {
                Debuger.LogFormat("internet error:{0}", www.error);
                onDone(false);
            }
            else
            {
                onDone(true);
            }
        }
    }
    #endregion
    #region 屏幕旋转
    public static void SetScreenNeverSleep()
    {
        // Keeps the display on until SetScreenSleepSystemDefault restores the system timeout.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    public static void SetScreenSleepSystemDefault()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static void SetScreenPortrait()
    {
        Debuger.Log("SetOrient_Protrait");
        Screen.orientation = ScreenOrientation.Portrait;
    }

    public static void SetScreenLandScape()
    {
        Debuger.Log("SetOrient_LandScape");
        // Leaves the orientation alone when auto-rotation is active, so this call never overrides
        // an auto-rotating screen.
        if (Screen.orientation != ScreenOrientation.AutoRotation && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Debuger.Log("SetOrient_LandScape success");
        }
    }

    public static void SetScreenAutoRotation()
    {
        Debuger.Log("SetOrient_AutoRotation");
        if (Screen.orientation != ScreenOrientation.AutoRotation)
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Debuger.Log("SetOrient_AutoRotation success");
        }
    }
    #endregion
    /// <summary>
    /// 转换猴币
    /// </summary>
    /// <param name="priceType"></param>
    /// <param name="gameValue"></param>
    /// <returns></returns>
    public static double ChangeMonkeyValue(int priceType, ulong gameValue)
    {
        // Diamond, egold and recharge amounts are returned as they are. Every other price type is
        // divided by 100, so 1234 becomes 12.34.
        if (priceType == (int)PriceType.diamond || priceType == (int)PriceType.egold || priceType == (int)PriceType.recharge)
        {
            return (double)gameValue;
        }
        else
        {
            return ((double)gameValue) / 100;
        }
    }
    public static string GetPayTypeSpriteNameByPayTypeIndex(int payType)
    {
        // Enum.GetName returns null when no SpriteNameToPayType member has that value, so callers
        // get null for unknown pay types.
        var result = Enum.GetName(typeof(ShopDetailView.SpriteNameToPayType), payType);
        return result;
    }
    public static string InsertFormat(string input, int interval, string value)
    {
        // input: '12345645427363534'
        // interval: 3
        // value: ','
        for (int i = interval; i < input.Length; input = input.Insert(i, value), i += interval + 1) ;
        // output = 12,345,645,427,363,534
        return input;

    }
    /// <summary>
    /// 屏幕适配：
    /// 
    /// 比例 =  宽 / 高     
    /// 如果 比例与1.6相差小于0.01   就返回1920 1200
    /// 如果 比例与1.6相差大于0.38   就返回2160 1080
    /// 其余情况                     就返回1920 1080
    /// </summary>
    /// <returns></returns>
    public static Vector2 UIScreen()
    {
        // For example, 2560×1600 has a ratio of 1.6 and returns 1920×1200. 1920×1080 has a ratio
        // of about 1.78, a gap of 0.18, and returns 1920×1080. 2340×1080 has a ratio of about
        // 2.17, a gap of 0.57, and returns 2160×1080. A ratio below 1.22, such as a portrait
        // screen, also gets 2160×1080.
        float screenRatio1 = Screen.width * 1f / Screen.height;   //宽除以高

        Debuger.Log(screenRatio1 - 1.6f);

        if (Mathf.Abs(screenRatio1 - 1.6f) < 0.01f)    //等于1.6
        {
            return new Vector2(1920, 1200);
        }
        else if (Mathf.Abs(screenRatio1 - 1.6f) > 0.38f)   //与1.6相差大于0.38
        {
            return new Vector2(2160, 1080);
        }

        return new Vector2(1920, 1080);            //其余情况
    }

    public static bool IsShoujiHefa(string str)
    {
        // Accepts an optional leading 0, then 13 to 19 followed by one digit, then exactly
        // eight more digits. That is 11 digits, or 12 with the leading 0, and nothing else around
        // them.
        string regexStr = @"(^0{0,1}(13[0-9]|14[0-9]|15[0-9]|16[0-9]|17[0-9]|18[0-9]|19[0-9])[0-9]{8}$)";

        bool res = Regex.IsMatch(str, regexStr);

        return res;
    }

    /// <summary>
    /// 释放内存
    /// </summary>
    public static void ReleaseMemory() {
        // Frees assets that nothing references any more, then forces a managed collection. Both
        // are costly, so this belongs at transitions such as logout.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// 播放按钮声音
    /// </summary>
    public static void playBttonMus() {
        // A stored value of 0 or below turns the click sound off. When the key is missing, the
        // default of 1 means the sound plays.
        var voiceScale = PlayerPrefs.GetFloat("soundOn", 1);
        if (voiceScale <= 0f) {
            return;
        }
        Audio.PlayClickOk();
    }

    /// <summary>
    /// The GameObject is ignored. This overload only gives the method a signature that takes an
    /// object.
    /// </summary>
    public static void playBttonMus(GameObject go) {
        playBttonMus();
    }
    /// <summary>
    /// 退回登录页面初始化数据
    /// </summary>
    public static void GameQuitInitDateToLoginView() {
        // The friend list is hidden while its toggle flag is still set, before any models or UI
        // objects are deleted.
        if (UICache.IsFriendToggle) {
            TMessage.Notify<HideFriendListViewMsg>(null);
        }
        MonoSingleton<CameraManager>.Instance.ResetCamera();
        UICache.WareHouseNewAwardNum = 0;
        Model.DeleteAll<PetModel>();
        MonoSingleton<UiManager>.Instance.DeleteUIObj();
        GuardianManager.Clear();
        UICache.isLogin = true;
        TMessage.Notify<HideGuardianBubble>(null);
        TMessage.Notify<HideLoadingFriendFarmMsg>(null);
        UICache.isGuardianBubble = false;

        // Puts the camera back at its fixed start position after ResetCamera, before the login
        // view is shown again.
        Camera.main.transform.position = new Vector3(2.1f, 0f, -10f);
        // Deletes every remaining model after the pet models were removed on their own. The log
        // after this reports which user and guardian references are still set.
        Model.DeleteAll();
        Debuger.LogFormat("退出登录  userinfo.instance null:{0} selfmodel null:{1} selfModel.hasBoght:{2}", UserInfo.instance == null, GuardianManager.selfModel == null, GuardianManager.selfModel == null ? null : (object)GuardianManager.selfModel.hasBought);

        // The local login flag is cleared before the logout event is fired and the KBEngine app is
        // reset. Memory is released only after all models and UI objects have been dropped, so
        // they can be collected.
        GameService.state.isLogin = false;
        KBEngine.Event.fireIn ("logout");
        KBEngineApp.app.reset();
        GameTool.ReleaseMemory();
        TMessage.Notify<ShowLoginViewMsg>(null);
    }
    #region 获取当前的天数
    public static int getTimesWeekDay()
    {
        // Uses local time, with Sunday as 0 through Saturday as 6.
        return (int)DateTime.Now.DayOfWeek;
    }
    #endregion

    /// <summary>
    /// 请求信息
    /// </summary>
    /// <param name="isUpdate">区分是登录请求还是 手动刷新请求</param>
    public static void ReqRank(bool isUpdate = true)
    {
        Debuger.Log("开始时间="+DateTime.Now);
        // The player's own weekly and total entries are requested for all four categories on
        // every call, whatever isUpdate is.
        Account.baseCall.reqWeekself("Diamond");
        Account.baseCall.reqWeekself("Pet");
        Account.baseCall.reqWeekself("Eglod");
        Account.baseCall.reqWeekself("Money");
        Account.baseCall.reqTotalself("Diamond");
        Account.baseCall.reqTotalself("Pet");
        Account.baseCall.reqTotalself("Eglod");
        Account.baseCall.reqTotalself("Money");
        if (isUpdate)
        {
            // Cached rows with a rankMyWeek of 0 are dropped from all four rank stores before the
            // full weekly and total rankings are requested again, so they can be filled with fresh
            // data.
            RankModel.All<RankDimModel>().ForEach(x =>
            {
                if (x.rankMyWeek == 0) { x.Delete(); }
            });
            RankModel.All<RankPetModel>().ForEach(x =>
            {
                if (x.rankMyWeek == 0) { x.Delete(); }
            });
            RankModel.All<RankCoinModel>().ForEach(x =>
            {
                if (x.rankMyWeek == 0) { x.Delete(); }
            });
            RankModel.All<RankEcoinModel>().ForEach(x =>
            {
                if (x.rankMyWeek == 0) { x.Delete(); }
            });
            //这步查最新数据
            Account.baseCall.reqTotalRank("Diamond");
            Account.baseCall.reqTotalRank("Pet");
            Account.baseCall.reqTotalRank("Eglod");
            Account.baseCall.reqTotalRank("Money");
            Account.baseCall.reqWeekRank("Diamond");
            Account.baseCall.reqWeekRank("Pet");
            Account.baseCall.reqWeekRank("Eglod");
            Account.baseCall.reqWeekRank("Money");
        }
    }
    /// <summary>
    /// 初始化喂食器
    /// </summary>
    public static void InitFeet() {
        Debug.Log(11111);
        // Clears existing feeder models and builds six new ones with indices 1 to 6. A single
        // GreatFeedPlaceMsg is then sent once all of them exist.
        Model.DeleteAll<FeedPetModel>();
        for (int i = 1; i < 7; i++)
        {
            FeedPetModel feetModel = new FeedPetModel(i, false);
        }
        Debug.Log(FeedPetModel.All.Count);
        TMessage.Notify<GreatFeedPlaceMsg>(null);
    }
    /// <summary>
    /// 初始化土地
    /// </summary>
    public static void InitLand() {
        // The sorting layers are cleared before the land models are deleted. Then 36 blank lands
        // with indices 0 to 35 are announced one by one through CreateLandModelMsg.
        MonoSingleton<LandManager>.Instance.SortLayerClear();
        Model.DeleteAll<LandModel>();
        for (int i = 0; i < 36; ++i)
        {
            LandModel model = new LandModel()
            {
                landIndex = i,
                landType = (int)LandType.blank,
                order = 0,
            };
            TMessage.Notify<CreateLandModelMsg>(new CreateLandModelMsg {
                model = model
            }, false);
        }

        // The static class cannot run coroutines itself, so the delayed sorting-order update is
        // hosted on MonoHelper. It starts after every land message has been sent.
        MonoSingleton<MonoHelper>.Instance.StartCoroutine(MonoSingleton<LandManager>.Instance.DelayUpdateSortingOrder());
    }
}
