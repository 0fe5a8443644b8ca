/*
 * Holds one activity's task state (type, completion count, reward flag, end time), filled by the
 * constructor or by Refresh from a KBEngine TASK_INFO. All instances are reached through the
 * shared Model registry, and ActivityType maps the numeric type to a name string.
 */
using System.Collections.Generic;
using CoreFramework;

public class ActivityModel : Model
{
    public int type;                //活动类型
    public int FinishNum;    //完成次数
    public int CanAward;//是否可领奖
    public int Endtime;     //结束时间

    public ActivityModel(int Type, int finishNum, int canAward, int endTime)
    {
        this.type = Type;
        this.FinishNum = finishNum;
        this.CanAward = canAward;
        this.Endtime = endTime;

        Debuger.LogFormat("type={0},finishnum={1},canaward={2},endtime={3}",Type ,finishNum,canAward, endTime);
    }

    /// <summary>
    /// Overwrites every field from the server record, casting each to int; nothing in this method
    /// calls NotifyChange.
    /// </summary>
    public void Refresh(KBEngine.TASK_INFO data)
    {
        this.type = (int)data.TaskType;
        this.FinishNum = (int)data.FinishNum;
        this.CanAward = (int)data.CanAward;
        this.Endtime = (int)data.Endtime;
        Debuger.LogFormat("type={0},finishnum={1},canaward={2},endtime={3}", data.TaskType, data.FinishNum, data.CanAward, data.Endtime);
    }

    public static List<ActivityModel> All
    {
        get
        {
            return Model.GetAll<ActivityModel>();
        }
    }

    public string ActivityType
    {
        get
        {
            // Only types 1 and 2 have names; any other value yields null, so callers must handle
            // null.
            if (type == 1)
                return "ShareActivity";
            else if (type == 2)
                return "GzhActivity";
            else
                return null;
        }
    }

}
