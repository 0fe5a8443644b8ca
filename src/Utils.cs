/*
 * Gathers static helpers used across the game, plus small nested containers that depend on Unity's
 * runtime. Most helpers are independent calls. The shared state is the static timer set by
 * StartTime and read by LogTimeElapsed, the lazily created Android helper object, and the Yield
 * cache of wait objects. CoroutineQueue polls using that cache, and DicRes prints through
 * PrintDicKVs. The two pools keep lists of every instance they create and reuse inactive or hidden
 * ones before instantiating the prefab again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using LitJson;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Linq;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;
using TESTTOOLS;

public static class Utils
{
    public static bool ISDEBUG = true;
    /// <summary>
    /// Static initializer that runs once, when the class is first used, and reads the current
    /// activity from the UnityPlayer Java class.
    /// </summary>
    public static AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    private static AndroidJavaObject _androidUtil;
    public static AndroidJavaObject androidUtil
    {
        get 
        {
            // Created on first access and kept for later calls; the constructor receives a null
            // first argument and the application identifier.
            if (_androidUtil == null)
                _androidUtil = new UnityEngine.AndroidJavaObject("com.pi.androidutils.AndroidUtils", new object[] { null, UnityEngine.Application.identifier });
            return _androidUtil;
        }
    }

    public static bool IsNumberic(string message)
    {
        // The pattern accepts one or more digits and nothing else, so signs, decimal points,
        // spaces and an empty string all return false.
        System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"^\d+$");
        if (rex.IsMatch(message))
            return true;
        return false;
    }

    /// <summary>
    /// Shared by StartTime and LogTimeElapsed. Only the time of day is stored, so StartTime must
    /// run before logging, or the elapsed value counts from midnight.
    /// </summary>
    static TimeSpan startTime;

    public static void StartTime()
    {
        startTime = DateTime.Now.TimeOfDay;
    }

    public static void LogTimeElapsed(string tag = "")
    {
        Debuger.LogFormat("{0} elapse: {1}", tag, timeElapsed);
    }

    static string timeElapsed
    {
        get { return (DateTime.Now.TimeOfDay - startTime).ToString(); }
    }

    public static void PrintAllPorperties(System.Object o)
    {
        // Reads public instance properties only and calls each getter through reflection.
        PropertyInfo[] properties = o.GetType().GetProperties();
        Debuger.LogFormat("prop count:{0} type:{1}", properties.Length, o.GetType());
        foreach (PropertyInfo p in properties)
        {
            Debuger.LogFormat("{0} : {1}" , p.Name,p.GetValue(o, null));
        }
    }

    public static void PrintDicKVs<T, V>(Dictionary<T, V> dic)
    {
        Debuger.Log("Print out Dic");
        foreach (KeyValuePair<T, V> ele in dic)
        {
            Debuger.LogFormat("key:{0} value:{1}", ele.Key, ele.Value);
        }
    }

    public static string getMD5Hash(string pathName)
    {
        string sFileHashInfo = string.Empty;
        string strHashData = string.Empty;

        byte[] arrbytHashValue;
        System.IO.FileStream oFileStream = null;

        System.Security.Cryptography.MD5CryptoServiceProvider oMD5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
        try
        {
            // FileShare.ReadWrite lets the file be hashed while another handle has it open for
            // writing.
            oFileStream = new System.IO.FileStream(pathName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);

            arrbytHashValue = oMD5Hasher.ComputeHash(oFileStream);
            oFileStream.Close();

            // BitConverter yields uppercase hex pairs joined by dashes; removing the dashes leaves
            // a plain 32-character hex string.
            strHashData = System.BitConverter.ToString(arrbytHashValue);
            strHashData = strHashData.Replace("-", "");

            sFileHashInfo = strHashData;
        }
        catch (System.Exception ex)
        {
            // Any failure, such as a missing file, is only logged, and the method then returns an
            // empty string.
            Debuger.Log(ex.Message);
        }
        return sFileHashInfo;
    }

    public static bool Get3DColliderByScreenTouch(string layerMask = "")
    {
        RaycastHit hit;
        // Casts a ray from the main camera through the current pointer position, up to 10000
        // units, against the layer with the given name; true means some collider was hit.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 10000, LayerMask.GetMask(layerMask)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得节点中可用的最后一个孩子
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static Transform GetLastChild(Transform parent)
    {
        // Walks backwards from the last child and stops at the first one that is active in the
        // hierarchy; null is returned when every child is inactive.
        int id = parent.childCount - 1;
        while (id >= 0 && !parent.GetChild(id).gameObject.activeInHierarchy)
        {
            id--;
        }
        if (id >= 0)
        {
            return parent.GetChild(id);
        }
        else
        {
            Debuger.Log("all unactive");
            return null;
        }
    }

    /// <summary>
    /// Picks an index with probability equal to its weight by building running sums and finding the
    /// bucket that Random.value falls in. Example: rates 0.2, 0.5, 0.3 give sums 0, 0.2, 0.7, 1.0;
    /// a value of 0.5 lies between 0.2 and 0.7 and returns 1.
    /// </summary>
    public static int GetRandomIndexByDifferentWeight(List<float> rates)
    {
        Debuger.Log("GetRandomIndexByDifferentWeight() rates:" + ListExtension.ListToString(rates, ","));
        List<float> array = new List<float>();
        array.Add(0.0f);
        for (int i = 0; i < rates.Count; i++)
        {
            array.Add(rates[i] + array[i]);
        }
        Debuger.Log("GetRandomIndexByDifferentWeight() fields:" + ListExtension.ListToString(array, ","));
        float value = UnityEngine.Random.value;
        // Both comparisons are strict. A value landing exactly on a sum, or past the last sum when
        // the weights total less than 1, matches nothing and falls through to return 0.
        for (int i = 0; i < array.Count - 1; i++)
        {
            if (value > array[i] && value < array[i + 1])
            {
                return i;
            }
        }
        Debuger.Log("error");
        return 0;
    }

    /// <summary>
    /// Applies the action to the target first and then to each descendant depth first, so a parent
    /// is always visited before its children.
    /// </summary>
    public static void RecursiveForAllChildren(Transform target, Action<Transform> action)
    {
        if (!target)
        {
            Debuger.Log("ForAllChild() error:  target is null");
            return;
        }
        action(target);
        foreach (Transform item in target)
        {
            RecursiveForAllChildren(item, (Transform t) => { action(t); });
        }
    }

    public static void TestWhichKeyDown()
    {
        // Checks every KeyCode value from 0 to 509 and logs only the first one pressed this frame.
        for (int i = 0; i < 510; i++)
        {
            if (Input.GetKeyDown((KeyCode)i))
            {
                Debuger.Log("Keydown !!!!!!!!!   --> " + (int)i);
                break;
            }
        }
    }

    public static void SetRTAnchoredOffset(RectTransform rt,Vector2 delta)
    {
        float x = rt.anchoredPosition.x;
        float y = rt.anchoredPosition.y;
        rt.anchoredPosition = new Vector2(x + delta.x, y + delta.y);
    }


    /// <summary>
    /// With isFade true, every active Image on target and its children gets the grey material;
    /// false sets the material to null, which makes Unity UI fall back to its default material.
    /// </summary>
    public static void SetFadeEffect(bool isFade, GameObject target, Material greyMaterial = null)
    {
        Array.ForEach(target.GetComponentsInChildren<Image>(), (img) =>
        {
            img.material = isFade ? greyMaterial : null;
        });
    }

    public static Vector2 GetCanvasPosByWorld(Vector3 worldPos,Canvas canvas,Vector2 UIoffset)
    {
        // The offset is divided by the canvas scale ratio held by CanvasManager before it is added
        // to the screen point.
        UIoffset /= MonoSingleton<CanvasManager>.Instance.canvasScaleRatio;
        Vector2 pos = (Vector2)UnityEngine.Camera.main.WorldToScreenPoint(worldPos) + UIoffset;
        Vector2 res;
        // Converts the shifted screen point into the canvas's local space through the canvas
        // camera; a failed conversion is only logged, and res is still returned.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, pos, canvas.worldCamera, out res)) 
        {
            Debuger.Log("getlandPos in cavas error!!!!");
        }
        return res;
    }

    /// <summary>
    /// 在unitymainthread中打印信息
    /// </summary>
    /// <param name="message"></param>
    public static void UnityLog(System.Object message)
    {
        // Loom queues the log onto the Unity main thread with no delay, so this can be called from
        // other threads.
        Loom.QueueOnMainThread(() =>
        {
            Debuger.LogWarning(message);
        }, 0f);
    }

    /// <summary>
    /// Must be driven by StartCoroutine. It yields one frame at a time until loading completes,
    /// then invokes onDone if one was given.
    /// </summary>
    public static IEnumerator LoadAsyncScene(string sceneName,Action onDone=null)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        if(onDone!=null)
            onDone();
    }

    public static void ReverseIterateList<T>(List<T> list, Action<T> action)
    {
        // Iterating from the end lets the action remove the current item from the list without
        // shifting the items still to be visited.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            action(list[i]);
        }
    }

    public static void PrintObject()
    {
        // Builds a sample record with fixed values and logs each public property's name and value.
        KBEngine.PET_INFO info = new KBEngine.PET_INFO { UUID = 12, PetType = 5001, Endtime = 10 };

        foreach (PropertyInfo obj in info.GetType().GetProperties())
        {
            Debuger.Log(string.Format("Name:{0} Value:{1}", obj.Name, obj.GetValue(info, null)));
        }
    }

    public static void CopyEntireDir(string sourcePath, string destPath)
    {
        //先创建文件夹目录
        foreach (string dirpath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
        {
            // Directories are created first so that every File.Copy below has an existing target
            // folder; each destination path is made by replacing the source path text inside the
            // full path.
            Directory.CreateDirectory(dirpath.Replace(sourcePath, destPath));
        }

        //copy文件
        foreach (string filpath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
        {
            // Any path containing ".meta" is skipped, and existing files at the destination are
            // overwritten.
            if (!filpath.Contains(".meta"))
                File.Copy(filpath, filpath.Replace(sourcePath, destPath), true);
        }
    }

    public static List<FileInfo> GetAllFilesInDirectory(string strDirectory)
    {
        // Collects the files directly in strDirectory, then the files inside each of its
        // subdirectories at every depth.
        List<FileInfo> totalFiles = new List<FileInfo>();
        DirectoryInfo diName = new DirectoryInfo(strDirectory);
        DirectoryInfo[] arrDirectory = diName.GetDirectories();
        FileInfo[] arrFile = diName.GetFiles();

        int length = arrFile.Length;
        if (length > 0)
        {
            totalFiles.AddRange(arrFile);
        }
        foreach (DirectoryInfo dirItem in arrDirectory)
        {
            DirectoryInfo diNameChild = new DirectoryInfo(dirItem.FullName);
            DirectoryInfo[] arrDirectoryChild = diNameChild.GetDirectories();
            FileInfo[] arrFileChild = diNameChild.GetFiles();

            int length2 = arrFileChild.Length;
            if (length2 > 0)
            {
                totalFiles.AddRange(arrFileChild);
            }
            foreach (DirectoryInfo subDirItem in arrDirectoryChild)
            {
                totalFiles.AddRange(GetAllFilesInDirectory(subDirItem.FullName));
            }
        }
        return totalFiles;
    }

    public static string GetFileSize(long size)
    {
        // Units step by 1024, and dividing by the double base keeps the fraction. Example: 1536 is
        // at least 1024 and below 1024 squared, so it becomes 1536 / 1024 = 1.5 and prints
        // "1.5KB"; "f1" rounds to one decimal.
        double createsize = 1024;
        if (size < createsize)
        {
            return (size) + "B";
        }
        else if (size < Math.Pow(createsize, 2))
        {
            return (size / createsize).ToString("f1") + "KB";
        }
        else if (size < Math.Pow(createsize, 3))
        {
            return (size / Math.Pow(createsize, 2)).ToString("f1") + "MB";
        }
        else if (size < Math.Pow(createsize, 4))
        {
            return (size / Math.Pow(createsize, 3)).ToString("f1") + "GB";
        }
        else
        {
            return (size / Math.Pow(createsize, 4)).ToString("f1") + "TB";
        }
    }

    #region

    public static int getSundayTimeSape()
    {
        DateTime day = DateTime.Now;
        // Truncates the current time to local midnight so the added days land on a date boundary.
        DateTime dtime = new DateTime(day.Year, day.Month, day.Day);
        // DayOfWeek counts Sunday as 0, so the offset is 0 on Sunday and 7 minus the day
        // otherwise. Example: Wednesday is 3, which gives 4 days to add.
        int dway = (int)day.DayOfWeek;
        if (dway != 0)
        {
            dway = 7 - dway;
        }
        DateTime suntime = dtime.AddDays(dway);
        int Time = DateTimeToTimestamp(suntime) + 75600; //每周日21:00:00
        return Time;
    }

    public static int getNightTimeSape(int datatime)
    {
        DateTime day = DateTime.Now;
        DateTime dtime = new DateTime(day.Year, day.Month, day.Day);
        Debuger.Log("day=" + dtime + "时间戳=" + Utils.DateTimeToTimestamp(dtime));
        // Adds datatime hours to the timestamp of today's local midnight; for example, datatime 21
        // adds 75600 seconds.
        int Time = DateTimeToTimestamp(dtime) + datatime * 60 * 60;
        return Time;
    }

    #endregion

    public static DateTime TimestampToDateTime(long timestamp)
    {
        // The epoch is passed through local conversion, so timestamps map to local DateTime
        // values.
        DateTime unixEpoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        // A TimeSpan tick is 100 ns, so one second is 10,000,000 ticks.
        long ticks = timestamp * 10000000;
        TimeSpan toNow = new TimeSpan(ticks);
        return unixEpoch.Add(toNow);
    }

    public static int DateTimeToTimestamp(DateTime dt)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Counts seconds from the same locally converted epoch, so this and TimestampToDateTime
        // round-trip; the cast to int drops fractional seconds.
        int timeStame = (int)(dt - startTime).TotalSeconds;
        return timeStame;
    }

    public static bool CheckInBitEnums(AR_STATE target, AR_STATE compare)
    {
        // True only when every flag set in target is also set in compare. Example: target A|B with
        // compare A|B|C gives A|B, which equals target, so true; compare A alone gives A, so
        // false.
        var result = target & compare;
        if (result == target)
            return true;
        return false;
    }

    public static string FindUrlInString(string targetStr)
    {
        String pattern = @"((http|ftp|https):\/\/[\w\-_]+(\.[\w\-_]+)+([\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?)";
        // Returns the first match only, or an empty string when the text holds no URL.
        return Regex.Match(targetStr, pattern).Value;

    }

    /// <summary>
    /// leftSign 左标签 rightSign 右标签 只允许第一个位于左标签右侧的 右标签为答案
    /// </summary>
    /// <param name="str"></param>
    /// <param name="leftSign"></param>
    /// <param name="rightSign"></param>
    /// <returns></returns>
    public static float ParseNumBetween(string str, string leftSign, string rightSign)
    {
        // Returns -1 when either sign is missing from the string.
        if (str.Contains(leftSign) && str.Contains(rightSign))
        {
            int leftId = str.IndexOf(leftSign);
            int start = leftId + leftSign.Length;
            // Searches for the right sign only after the end of the first left sign, so a right
            // sign that appears earlier is ignored. Example: "hp[12.5]" with "[" and "]" takes
            // "12.5" and returns 12.5.
            int rhtId = str.IndexOf(rightSign, start);
            if (rhtId < 0)
                return -1;
            string res = str.Substring(start, rhtId - start);
            // float.Parse throws when the text between the signs is not a number, so the -1
            // results cover only missing signs.
            return float.Parse(res);
        }
        else
        {
            return -1;
        }
    }
    #region 数组处理

    public static AndroidJavaObject GetJavaArrayFromCSharp(AndroidJavaObject[] values, string typeName = "java.lang.String")
    {
        AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");
        // Creates a Java array of the class named by typeName with the same length, then fills it
        // one element at a time through Array.set.
        AndroidJavaObject arrayObject = arrayClass.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass(typeName), values.Length);
        for (int i = 0; i < values.Length; ++i)
        {
            arrayClass.CallStatic("set", arrayObject, i, values[i]);
        }
        return arrayObject;
    }

    #endregion
    /// <summary>
    /// Unity does not serialize Dictionary, so the entries are mirrored into two parallel lists
    /// that Unity can serialize.
    /// </summary>
    [Serializable]
    public class  SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> _keys = new List<TKey>();
        [SerializeField]
        private List<TValue> _values = new List<TValue>();

        // save the dictionary to lists
        public void OnBeforeSerialize()
        {
            _keys.Clear();
            _values.Clear();

            // Setting capacity to the entry count stops the lists from growing repeatedly during
            // the copy.
            _keys.Capacity = Count;
            _values.Capacity = Count;

            foreach (var kvp in this)
            {
                _keys.Add(kvp.Key);
                _values.Add(kvp.Value);
            }
        }

        // load dictionary from lists
        public void OnAfterDeserialize()
        {
            Clear();

            // Pairs are restored by index up to the length of the shorter list; Add throws if the
            // stored keys contain a duplicate.
            var count = Mathf.Min(_keys.Count, _values.Count);
            for (var i = 0; i < count; ++i)
            {
                Add(_keys[i], _values[i]);
            }
        }
    }


    /// <summary>
    /// Runs queued tasks one at a time. A coroutine on the given MonoBehaviour runs the head
    /// element's pre, payload and after steps, then holds until ClearHoldState runs its post step
    /// and removes it. If ClearHoldState is not called after a task, the queue stays on that task.
    /// </summary>
    public class CoroutineQueue
    {
        private MonoBehaviour mono;
        private LinkedList<Element> queue;
        private bool breakflag;
        private bool processing;

        public CoroutineQueue(MonoBehaviour mono)
        {
            this.mono = mono;
            queue = new LinkedList<Element>();
            mono.StartCoroutine(Start());
        }

        private IEnumerator Start()
        {
            Debuger.Log("CoroutineQueue start");
            while (!breakflag)
            {
                // The head element runs synchronously, and then processing is set, so later passes
                // take the wait branch until ClearHoldState clears it; the element stays at the
                // head while it is held.
                if (!processing && queue.Count > 0)
                {
                    var celement = queue.First.Value;
                    if (celement.pre != null)
                    {
                        celement.pre();
                    }
                    celement.payload();
                    if (celement.afterPayload != null)
                    {
                        celement.afterPayload();
                    }
                    processing = true;
                }
                else
                {
                    // Whether idle or held, the loop rechecks every 0.15 seconds using the cached
                    // wait object.
                    yield return Utils.Yield.GetYieldForSeconds(0.15f);
                }
            }
        }

        public void Enqueue(string tag, Action pl, Action pre = null, Action after = null, Action post = null)
        {
            var c = new Element(tag, pl, pre, after, post);
            queue.AddLast(c);
        }

        /// <summary>
        /// Ends the current task: runs its post step, removes it from the head, and lets the loop
        /// start the next one.
        /// </summary>
        public void ClearHoldState()
        {
            if (queue.Count <= 0)
            {
                Debuger.Log("queue empty");
                return;
            }
            var c = queue.First.Value;
            if (c.post != null)
                c.post();
            queue.RemoveFirst();
            processing = false;
        }

        public int GetCount()
        {
            return queue.Count;
        }

        public void Stop()
        {
            // The loop exits the next time it checks the flag, after its current wait.
            breakflag = true;
        }

        /// <summary>
        /// A value type, so each copy read from the queue carries the same delegate references.
        /// </summary>
        public struct Element
        {
            public Action pre;
            public Action payload;
            public Action afterPayload;
            public Action post;
            public string tag;
            /// <summary>
            ///常规的构造函数
            /// </summary>
            /// <param name="tag"></param>
            /// <param name="pl">task payload</param>
            /// <param name="pre">开始之前</param>
            /// <param name="after">完成之后，清除资源之前 </param>
            /// <param name="post">最后对资源什么的进行清理</param>
            public Element(string tag, Action pl, Action pre = null, Action after = null, Action post = null)
            {
                this.payload = pl;
                this.pre = pre;
                this.post = post;
                this.afterPayload = after;
                this.tag = tag;
            }
        }

        public void PrintQueue()
        {
            // Nothing is logged when more than six elements are queued.
            if (queue.Count > 6)
                return;
            string allEleTags = string.Empty;
            foreach (var ele in queue)
            {
                allEleTags += ele.tag;
                allEleTags += ';';
            }
            Debuger.LogFormat("Queue Count:{0} content:{1}", queue.Count, allEleTags);
        }

        private bool Contains(string name)
        {
            foreach(var ele in queue)
            {
                if (ele.tag.Equals(name))
                    return true;
            }
            return false;
        }
    }


    /// <summary>
    /// Wraps a dictionary that is created on first use. Reading a missing key through Get inserts
    /// default(U), so Get can also change GetCount.
    /// </summary>
    public class DicRes<T, U>
    {
        private Dictionary<T, U> _content;
        public DicRes()
        {
        }

        public Dictionary<T, U> content
        {
            get
            {
                if (_content == null)
                {
                    _content = new Dictionary<T, U>();
                }
                return _content;
            }
        }

        public U Get(T t)
        {
            if (!content.ContainsKey(t))
            {
                content.Add(t, default(U));
            }
            return content[t];
        }

        public void Set(T t, U u)//把u赋到t里面
        {
            // Get makes sure the key exists before the indexer overwrites its value.
            Get(t);
            content[t] = u;
        }

        public int GetCount()
        {
            return content.Count;
        }

        public void Clear()
        {
            content.Clear();
        }

        public void Print()
        {
            PrintDicKVs(content);
        }
    }

    public class Yield
    {
        /// <summary>
        /// One WaitForSeconds per distinct duration is created and then reused, so yields don't
        /// allocate each time; keys match by exact float value, and the cache only grows.
        /// </summary>
        static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(100);
        static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();
        static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();

        public static WaitForEndOfFrame GetYieldEndOfFrame
        {
            get { return _endOfFrame; }
        }

        public static WaitForFixedUpdate GetYieldFixedUpdate
        {
            get { return _fixedUpdate; }
        }

        public static WaitForSeconds GetYieldForSeconds(float seconds)
        {
            if (!_timeInterval.ContainsKey(seconds))
            {
                _timeInterval.Add(seconds, new WaitForSeconds(seconds));
            }
            return _timeInterval[seconds];
        }
    }

    /// <summary>
    /// Keeps every instance created from the prefab. Inactive ones sit under a cache object made
    /// inside parent and are reused before new copies are instantiated.
    /// </summary>
    public class ObjPool<T> where T : MonoBehaviour
    {
        public List<T> pool;
        public GameObject objPrefab;
        private Transform parent;
        private Transform cacheParent;

        public ObjPool(GameObject prefab, Transform parent)
        {
            this.pool = new List<T>();
            this.objPrefab = prefab;
            this.parent = parent;
            this.cacheParent = new GameObject("poolCacheRoot").transform;
            this.cacheParent.SetParent(parent);
        }

        public T GetElement(bool forceCreate = false)
        {
            // forceCreate skips reuse and always instantiates a new copy.
            if (forceCreate) { }
            else
            {
                // Scans from the end so that RemoveAt doesn't skip entries. Destroyed objects
                // compare equal to null in Unity and are dropped, and the first inactive one found
                // is reactivated and moved back under parent.
                for (int i = pool.Count - 1; i >= 0; i--)
                {
                    var elemnet = pool[i];
                    if (elemnet == null)
                    {
                        pool.RemoveAt(i);
                    }
                    else if (elemnet.gameObject == null)
                    {
                        pool.RemoveAt(i);
                    }
                    else if (!elemnet.gameObject.activeSelf)
                    {
                        elemnet.gameObject.SetActive(true);
                        elemnet.transform.SetParent(parent);
                        return elemnet;
                    }
                }
            }
            T newElement = null;
            try
            {
                var newGObj = GameObject.Instantiate(objPrefab, parent);
                newElement = newGObj.GetComponent<T>();
            }
            catch (Exception e)
            {
                Debug.Log("PoolGenException:" + e.Message);
                Debuger.LogFormat("MissingReferenceException:{0} \n{1}", e.Message, this.parent.name);
            }
            // The result is added even when instantiation failed and it is null; such an entry is
            // removed on a later scan.
            pool.Add(newElement);
            return newElement;
        }


        /// <summary>
        /// Looks the element up in the pool, moves it under the cache object and deactivates it, so
        /// GetElement can hand it out again.
        /// </summary>
        public void CacheToBackEnd(T element)
        {
            var t = pool.Find(item => item == element);
            t.transform.SetParent(this.cacheParent);
            t.gameObject.SetActive(false);
        }

        public void CacheAllToBackEnd()
        {
            // Deactivates and parks every pooled element, including ones currently in use.
            pool.ForEach(evs);
        }

        void evs(T e)
        {
            e.gameObject.SetActive(false);
            e.transform.SetParent(this.cacheParent);
        }
    }

    /// <summary>
    /// Uses the same reuse scheme as ObjPool, but tracks views by their isShow flag and calls Show
    /// and Hide instead of activating and reparenting.
    /// </summary>
    public class UIViewControllerPool<T> where T : UIViewController
    {
        public List<UIViewController> pool;
        private GameObject objPrefab;
        private Transform parent;
        private static Action<UIViewController> evt;

        public UIViewControllerPool(GameObject prefab, Transform parent)
        {
            this.pool = new List<UIViewController>();
            this.objPrefab = prefab;
            this.parent = parent;
        }

        public UIViewController GetElement(bool forceCreate = false)
        {
            if (forceCreate) { }
            else
            {
                for (int i = pool.Count - 1; i >= 0; i--)
                {
                    var elemnet = pool[i];
                    if (elemnet == null)
                    {
                        pool.RemoveAt(i);
                    }
                    else if (!elemnet.isShow)
                    {
                        elemnet.Show();
                        return elemnet;
                    }
                }
            }
            UIViewController newElement = null;
            try
            {
                var newGObj = GameObject.Instantiate(objPrefab, parent);
                newElement = newGObj.GetComponent<UIViewController>();
            }
            catch (MissingReferenceException e)
            {
                // Only MissingReferenceException is caught here; other exceptions propagate to the
                // caller.
                Debuger.LogFormat("MissingReferenceException:{0} \n{1}", e.Message, this.parent.name);
            }
            pool.Add(newElement);
            return newElement;
        }


        public void CacheToBackEnd(UIViewController element)
        {
            // Hides the matching pooled view; the view stays in the list, so GetElement can show
            // it again.
            var t = pool.Find(item => { if (item == element) return true; else return false; });
            t.Hide();
        }

        public void CacheAllToBakEnd()
        {
            // Hides every pooled view, whether or not it is currently shown.
            pool.ForEach(e => { e.Hide(); }
            );
        }
    }
}
