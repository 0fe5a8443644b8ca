/*
 * Game constants: the user data file, the network error prompt, and how many entries a list page
 * shows before its page buttons appear.
 */
using UnityEngine;

public static class CONST
{
    public static string USER_FILE_PATH => Application.persistentDataPath + "/UserData.json";
    public const string TIP_NETWORKERROR = "网络连接失败，请检查网络后重试";
    public const int FRIENDLIST_PAGEITEMS_THRESHOLD = 6;
    public const int WAREHOUSELIST_NUM = 8;
}
