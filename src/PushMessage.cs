/*
 * A push or mail message whose payload is a '$'-separated string. The message getter splits and
 * caches the fields, trimming trailing fields for gift messages. Other accessors read ids, counts,
 * dbids and names from fixed positions in that list, depending on MessageID. payload builds
 * display text by filling the SMS template that matches MessageID. Static helpers filter All by
 * push type and pull numbers out of bracketed or parenthesised text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreFramework;
using LitJson;
public class PushMessage : Model{
    public long Id;
    public int MessageID;
    public bool unread;
    public bool active;
    public PushType pushType;
    public int serverTimeStamp;
    public int EndAwardTime;
    public string messageStr;
    /// <summary>
    /// Cached split of messageStr, built once by message and not rebuilt if messageStr changes.
    /// </summary>
    private List<string> _message;
    /// <summary>
    /// Caches for the even and odd positions of message.
    /// </summary>
    private List<string> _ItemIdList;
    private List<string> _ItemNumList;
    public bool isOutdated;
    public bool isCanSteal=true;

    public PushMessage(long id, string payload,int serverTimeStamp, PushType type,int messageID,int endTime,bool unread = true, bool active = true)
    {
        this.Id = id;
        this.messageStr = payload;
        this.serverTimeStamp = serverTimeStamp;
        this.pushType = type;
        this.MessageID = messageID;
        this.unread = unread;
        this.active = active;
        this.EndAwardTime = endTime;
    }


    public List<string> message
    {
        get
        {
            if (_message == null)
            {
                // Non-gift messages keep every '$' field.
                if (pushType != PushType.gift)
                {
                    _message = new List <string>(messageStr.Split('$'));
                }
                else
                {
                    // MessageID 6010 keeps only the fields before the last three: "a$b$c$d$e" has
                    // 5 fields, so only indices 0 and 1 pass i < 2, giving [a, b].
                    if(MessageID == 6010)
                    {
                        Debuger.Log("messageStr="+messageStr);
                        var Strs = messageStr.Split('$');
                        _message = new List<string>();
                        for (int i = 0; i < Strs.Length-1; i++)
                        {
                            Debuger.Log("splte["+i+"]="+ Strs[i]);
                            if (i < Strs.Length - 3)
                            {
                                _message.Add(Strs[i]);
                            }
                        }
                        Debuger.Log("_message.count="+ _message.Count);
                        // Returns here so the generic gift trimming below does not also run.
                        return _message;
                    }
                    // Other gifts drop only the last field: "1$5$x" gives [1, 5]. Split always
                    // returns at least one element, so RemoveAt has something to remove.
                    _message = new List<string>(messageStr.Split('$'));
                    _message.RemoveAt(_message.Count - 1);          
                }
                   
            }
            return _message;
        }
    }

    public List<string> ItemIdList
    {
        get
        {
            if (_ItemIdList == null)
            {
                _ItemIdList = new List<string>();
                // Ids sit at even positions: [1, 5, 4, 250] gives [1, 4].
                for (int i = 0; i < message.Count; i += 2)
                {
                    _ItemIdList.Add(message[i]);
                }
            }
            return _ItemIdList;
        }
    }

    public  List<string> ItemNumList
    {
        get
        {
            if (_ItemNumList == null)
            {
                _ItemNumList = new List<string>();
                for (int i = 1; i < message.Count; i += 2)
                {
                    // Each count follows its id. When that id parses to 4 the count is divided by
                    // 100, so 4 followed by 250 yields "2.5"; a non-numeric id makes int.Parse
                    // throw.
                    if (int.Parse(message[i - 1]) == 4)
                    {
                        string Formatted = (double.Parse(message[i]) / 100).ToString();
                        _ItemNumList.Add(Formatted);
                    }
                    else
                    {
                        _ItemNumList.Add(message[i]);
                    }
                }
            }
            return _ItemNumList;
        }
    }

    public string payload
    {
        get
        {
            // Without a template row for MessageID, the text is a single space.
            if (GameService.data.smsMessageDescList.Find(x => x.ID == MessageID) != null)
            {
                foreach (var item in message)
                {
                    Debuger.Log("数字==>" + item);
                }

                Debuger.Log("payload==>" + GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message + message.Count);
                var Msg = message.ToArray();
                // Mail reward templates: 1001 shows the last raw field, 6010 fills the template
                // from raw fields 2 and 3, and other ids return the template text unformatted.
                if (GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).Type == "邮箱奖励")
                {          
                    if(MessageID == 1001)
                    {
                        var GiftName = messageStr.Split('$');
                        return GiftName[GiftName.Length - 1];
                    }
                    if(MessageID == 6010)
                    {
                        var str = messageStr.Split('$');
                        // When the item named by raw field 0 has ItemType 兑换券, a suffix is
                        // appended whose {2} is the last raw field divided by 100; for example 500
                        // gives 5.
                        if(GameService.data.itemDescList.Find(x => x.ID == int.Parse(str[0])).ItemType == "兑换券")
                        {
                            return string.Format(GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message+"(内含{2}个E币)",str[2],str[3],double.Parse(str[str.Length-1])/100);
                        }
                        

                        return string.Format(GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message, str[2], str[3]);
                    }
                    return GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message;
                }
                if (MessageID == 3006)
                {
                    // Template slots 0 and 3 are filled with empty strings, so only message fields
                    // 1 and 2 appear.
                    return string.Format(GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message, string.Empty, Msg[1], Msg[2], string.Empty);
                }
                if(MessageID == 3005)
                {
                    // Slot 0 is blank; message fields 1 and 2 fill slots 1 and 2.
                    return string.Format(GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message, string.Empty,Msg[1],Msg[2]);
                }


                // The string array binds to string.Format's params object[] argument, so field i
                // fills placeholder {i}.
                return string.Format(GameService.data.smsMessageDescList.Find(x => x.ID == MessageID).message, Msg);
            }
            return " ";
        }
    }

    public string rankTitle
    {
        get
        {
            // Ids 6001 to 6004 inclusive read the title from the last raw field of messageStr, not
            // from the trimmed message list.
            if(MessageID >=6001 && MessageID <= 6004)
            {
                var str = messageStr.Split('$');
                return str[str.Length - 1];
            }
            return string.Empty;
        }
    }

    public int agreen
    {
        get
        {
            if (MessageID == 3005 || MessageID == 3006)
            {
                // For 3005 and 3006 the last message field is parsed as an integer; other ids give
                // -1.
                return int.Parse(message[message.Count - 1]);
            }
            return -1;
        }
    }

    public long DBid
    {
        get
        {
            if (message != null)
            {
                // Parses the first message field as a dbid; a non-numeric field makes long.Parse
                // throw.
                return long.Parse(message[0]);
            }
            return -1;
        }
    }

    public long StealDbid
    {
        get
        {
            // 3006 messages carry the stealer's dbid at position 3 and name at position 2; other
            // ids give -1 or "no one".
            if (MessageID == 3006)
            {
                return long.Parse(message[3]);
            }
            return -1;
        }
    }

    public string StealName
    {
        get
        {
            if (MessageID == 3006)
            {
                return message[2];
            }
            return "no one";
        }
    }

    /// <summary>
    /// Static flag that is only stored and read through isSortGifts in this class.
    /// </summary>
    private static bool _isSortGifts = false;

    public static bool isSortGifts
    {
        set
        {
            _isSortGifts = value;
        }
        get
        {
            return _isSortGifts;
        }
    }


    /// <summary>
    /// Applies the same pushType filter as AllType.
    /// </summary>
    public static List<PushMessage> GetPushInfosByType(PushType type)
    {

        return PushMessage.All.FindAll
                (
                    (PushMessage pInfo) =>
                    {
                        if (pInfo.pushType == type)
                        {
                            return true;
                        }
                        return false;
                    }
               );

    }
    
    #region members
    public static List<PushMessage> All
    {
        get
        {
            return GetAll<PushMessage>();
        }
    }

    public static List<PushMessage> AllSort {
        get {
            return GetAll<PushMessage>(true);
        }
    }

    /// <summary>
    /// 根据类型获取LIST
    /// </summary>
    /// <param name="Type"></param>
    /// <returns></returns>
    public static List<PushMessage> AllType(PushType Type)
    {
        return All.FindAll(

                (PushMessage model) =>
                {
                    if (model.pushType == Type)
                    {
                        return true;
                    }
                    return false;
                }

            );
    }


    public string ToJson()
    {
        // Serializes the public fields with Unity's JsonUtility; the private cached lists are left
        // out.
        return UnityEngine.JsonUtility.ToJson(this);
    }
    #endregion


    /// <summary>
    /// Returns the integer between the first '[' and the next ']'. "abc[30]def" splits into [abc,
    /// 30]def], and segment 1 gives 30. No '[' returns 0, and non-numeric content makes int.Parse
    /// throw.
    /// </summary>
    public static int GetTimeInMsg(string msg)
    {
        int time = 0;
        if (msg.Contains("["))
        {
            string[] parse = msg.Split('[');
            int index = 1;
            // Only i == 1 acts, since index never advances.
            for (int i = 0; i < parse.Length; i++)
            {
                if (i == index)
                {
                    string[] tim = parse[index].Split(']');
                    time = int.Parse(tim[0]);
                }
            }

        }
        return time;
    }


    /// <summary>
    /// 获取账户信息
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static List<long> GetAccountInMsg(string msg)
    {
        // Stays null when msg has no '(', so callers get null rather than an empty list.
        List<long> acc = null;
        if (msg.Contains("("))
        {
            string[] parse = msg.Split('(');
            acc = new List<long>();
            int index = 1;
            for (int i = 0; i < parse.Length; i++)
            {
                if (i == index)
                {
                    string[] tim = parse[index].Split(')');
                    acc.Add(long.Parse(tim[0]));
                    // Advancing index lets each later segment match too, so "a(12)b(34)" gives
                    // [12, 34].
                    index++;
                   
                }
            }

        }
        return acc;
    }

    public override string ToString() {
        // Uses payload, so logging a message also runs the template lookup.
        return string.Format("[PushCache: payload:{0} serverTimeStamp:{1} pushType:{2} unread:{3}]", payload, serverTimeStamp, pushType, unread);
    }
}
