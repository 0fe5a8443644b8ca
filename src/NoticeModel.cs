/*
 * A notice entry with a timestamp, type, title and content. It is listed through GetAll and
 * compares newest first.
 */
using System;
using System.Collections.Generic;
using CoreFramework;

public class NoticeModel : Model,IComparable<NoticeModel> {
    public int timestamp;
    public int type;
    public string title;
    public string content;
    /// <summary>
    /// Static flag shared by every notice; this class neither reads nor writes it.
    /// </summary>
    public static bool IsDif = false;

    public static  List<NoticeModel> All {
        get {
            return GetAll<NoticeModel>();
        }
    }	
    public static  List<NoticeModel> AllSort {
        get {
            return GetAll<NoticeModel>(true);
        }
    }

    public override string ToString()
    {
        return string.Format("timestamp{0},type{1},title{2},content{3}",timestamp,type,title,content);
            
    }

    /// <summary>
    /// Negates the timestamp comparison to get descending order: timestamps 200 and 100 put 200
    /// first. Equal timestamps return 0.
    /// </summary>
    public int CompareTo(NoticeModel target) {
        int result;
        int typeCompare = this.timestamp.CompareTo(target.timestamp);
        if (typeCompare != 0) {
            result = typeCompare * -1;
        }
        else  {
            result = 0;
        }

      
        return result;
    }
}
