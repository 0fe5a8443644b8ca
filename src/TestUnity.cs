/*
 * Developer helpers built around asset manifests and scene editing. CreateServerFileList writes
 * files.txt, listing every streaming asset as relative/path|md5. GetCDNUrl reads such a manifest
 * back, cuts each line at the bar and prefixes a download address. The file walk collects into two
 * static lists that are cleared before each run. Other methods flip or scale meshes in place or
 * spread road point transforms along a line, and the rest only log test values.
 */
using CoreFramework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using LuaFramework;

public class TestUnity : MonoSingleton<TestUnity>
{

    public string input0;
    public string input1;

    public GameObject[] targetFlipModels;
    public GameObject resizeModel;

    public LineRenderer[] RoadTrans;
    private PushCache pushCache;

    private Transform[] TempRoadTrans;

    public Texture2D image;
    public List<Transform> goList0;
    public List<Transform> goList1;
    public List<Transform> goList2;
    public List<Transform> goList3;

    public List<List<Transform>> roadPointTrans;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Function()
    {
        ClearConsole();
        Debug.Log(DateTime.Now.ToLongTimeString());
        Debuger.Log(Application.dataPath + "/StreamingAssets/");
        Debuger.Log(Application.streamingAssetsPath);
        Debuger.Log(GameTool.CheckVerNeedUpdate("1.1.2", "1.3.0"));
        Debuger.Log(GameTool.CheckVerNeedUpdate("1.3.0", "1.1.2"));
        double speed = 2545.45;
        // Speeds above 1000 are divided by 1000 and shown as MB/s: 2545.45 gives 2.54545, printed
        // as "2.55 MB/s"; 1000 or less stays in KB/s.
        string formatSpeed = speed > 1000 ? string.Format("{0} MB/s", (speed / 1000).ToString("0.00")) : string.Format("{0} KB/s", speed.ToString("0.00"));
        Debug.Log(formatSpeed);

        Utils.PrintObject();

        new FriendPromoteModel(new KBEngine.FRIEND_INFO2());
        new FriendPromoteModel(new KBEngine.FRIEND_INFO2());
        new FriendPromoteModel(new KBEngine.FRIEND_INFO2());

        new FriendMessageModel(new KBEngine.FRIEND_INFO2());
        new FriendMessageModel(new KBEngine.FRIEND_INFO2());
        new FriendMessageModel(new KBEngine.FRIEND_INFO2());
        new FriendMessageModel(new KBEngine.FRIEND_INFO2());

        Debug.Log(Model.GetAll<FriendPromoteModel>().Count);   
        Debug.Log(Model.GetAll<FriendMessageModel>().Count);
        GameTool.rotateTexture(image, true);
    }

    public void Function1()
    {
        ClearConsole();
        // Stores empty strings rather than deleting the keys, so PlayerPrefs.HasKey still reports
        // both.
        PlayerPrefs.SetString("UUID",string.Empty);
        PlayerPrefs.SetString("access_token",string.Empty);

        GetCDNUrl();
    }

    private void TestSort()
    {
        List<RankModel> rankModelss = new List<RankModel>();
        Debug.Log(DateTime.Now);
        for (int i = 0; i < 100000; i++)
        {
            RankModel rankModel1 = new RankModel();
            rankModel1.score = i;
            rankModelss.Add(rankModel1);
        }

        // Adds scores 0 to 99 a second time, so 100100 models hold equal scores; List.Sort is not
        // stable, so equal models may change order.
        for (int i = 0; i < 100; i++)
        {
            RankModel rankModel1 = new RankModel();
            rankModel1.score = i;
            rankModelss.Add(rankModel1);
        }
        

        Debug.Log(DateTime.Now);
        rankModelss.Sort();
    }

    private void GetCDNUrl()//从files.txt生成新的url的txt文档
    {
        //读txt
        string fileContent = File.ReadAllText("files.txt");
        Debug.Log("original:" + fileContent);
        // Each newline character is a separate separator, so "\r\n" leaves empty entries between
        // lines. Those entries lack a bar and are skipped in the loop, and a last entry without a
        // bar, left by a final newline, is removed first.
        string[] lines = fileContent.Split(Environment.NewLine.ToCharArray());
        List<string> linesList = new List<string>(lines);
        if(linesList[linesList.Count-1].IndexOf('|')<0)
            linesList.RemoveAt(linesList.Count-1);
        
        List<string> output = new List<string>();
        foreach(var line in linesList)
        {
            Debug.Log(line);
            //insert
            string con = string.Empty;
            int Index = line.IndexOf('|');
            if (Index < 0)
                continue;
            // A line "GameData/a.png|<md5>" loses everything from the bar on, leaving
            // "GameData/a.png", and the download prefix is then put in front.
            con = line.Remove(Index);
            con = con.Insert(0,"http://assetsdownload.example/");
            Debug.Log(con);
            output.Add(con);
        }
        // The manifest itself is listed last, so it is downloaded along with the files it
        // describes.
        output.Add("http://assetsdownload.example/files.txt");
        
        //更改路径
        File.WriteAllLines("urlOutput.txt",output.ToArray());
    }

    /// <summary>
    /// Packs road and index into one number, so road 3 with index 7 gives 37. Splitting it back
    /// with /10 and %10 only holds while indexMaxExclusive stays at or below 10. Both Random.Range
    /// calls exclude their upper bound.
    /// </summary>
    private int GetRandomRoadPoint(int roadmin,int roadMaxExclusive,int indexMin,int indexMaxExclusive)
    {
        int i = UnityEngine.Random.Range(roadmin,roadMaxExclusive);
        int j = UnityEngine.Random.Range(indexMin,indexMaxExclusive);

        return i*10+j;
    }

    // 批量设置起始点
    void BatchSetAllPosition(){
        getRay(goList0);
        getRay(goList1);
        getRay(goList2);
        getRay(goList3);
        Debuger.Log("执行函数");
    }

    void getRay(List<Transform> golist){
        
        Ray ray = new Ray(golist[0].position, -golist[0].forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("roadplane")))
        {
        }
        
        Ray ray1 = new Ray(golist[golist.Count-1].position, -golist[golist.Count-1].forward);
        RaycastHit hit1;
        if (Physics.Raycast(ray1, out hit1, 1000, 1 << LayerMask.NameToLayer("roadplane")))
        {
        }

        Debug.LogFormat("pos0:{0} posLast:{1}", hit.point, hit1.point);
        setLerp(ref golist, hit.point, hit1.point );
    }

    /// <summary>
    /// Dividing by 6 fits seven points: index 0 lands on start and index 6 on end. Vector3.Lerp
    /// clamps t, so any further points also land on end.
    /// </summary>
    void setLerp(ref List<Transform> golist, Vector3 start, Vector3 end)
    {
        for (int i = 0; i < golist.Count; i++)
        {
            golist[i].position = Vector3.Lerp(start, end, i/6.0f);
        }
    }

    void BatchSetListPosition(List<Transform> list, float startZ, float endZ)
    {
        // The step divides by Count, so the last item stops one step short of endZ: startZ 0, endZ
        // 10 and five items give 0, 2, 4, 6, 8.
        float avg = (endZ - startZ) / list.Count;
        for (int i=0; i<list.Count; i++)
        {
            Transform g = list[i];
            SetZReserveXY(g, startZ + i * avg);
        }
    }

    // 传入  物体  和  要设置的z值
    void SetZReserveXY(Transform t, float z)
    {
        float x = t.position.x;
        float y = t.position.y;
        t.position = new Vector3(x, y, z);
    }

    void AA()
    {
    }

    public void FlipNormals()
    {
        ClearConsole();
        Array.ForEach(targetFlipModels, model =>
        {
            if (model == null)
            {
                return;
            }
            SkinnedMeshRenderer[] renderers = model.GetComponentsInChildren<SkinnedMeshRenderer>();
            Array.ForEach(renderers, sRenderer =>
            {
                Mesh mesh = sRenderer.sharedMesh;
                // The index array's length is a multiple of three, so reversing it keeps each
                // triangle's indices together and turns (a,b,c) into (c,b,a). This flips the
                // winding and so the side that renders. sharedMesh is edited, so every renderer
                // using the mesh changes.
                mesh.triangles = mesh.triangles.Reverse().ToArray();
            });
        });
    }

    public void CreateServerFileList()
    {
        string assetPath = Application.streamingAssetsPath;
        Directory.CreateDirectory(assetPath + "/GameData");
        Debuger.LogFormat("{0} -> {1}", Application.dataPath + "/GameData/", assetPath);
        Utils.CopyEntireDir(Application.dataPath + "/GameData/", assetPath + "/GameData/");
        string path = assetPath + "/files.txt";
        // The old manifest goes before the walk so it is not hashed into the new one, and because
        // FileMode.CreateNew below fails if the file exists.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        // Both lists are static and keep their contents between calls, so they are emptied here to
        // avoid listing files twice.
        TestUnity.paths.Clear();
        TestUnity.files.Clear();
        TestUnity.RecursiveAddToList(assetPath);
        FileStream stream = new FileStream(path, FileMode.CreateNew);
        StreamWriter sw = new StreamWriter(stream);
        for (int i = 0; i < TestUnity.files.Count; i++)
        {
            string file = TestUnity.files[i];
            string ext = Path.GetExtension(file);
            if (!file.EndsWith(".meta") && !file.Contains(".DS_Store"))
            {
                string md5 = Util.md5file(file);
                // Turns "<streamingAssetsPath>/GameData/a.png" into "/GameData/a.png" and then,
                // after dropping the leading slash, "GameData/a.png".
                string value = file.Replace(assetPath, string.Empty);
                if (value[0] == '/')
                {
                    value = value.Substring(1);
                }
                // One line per file as path|md5, the format GetCDNUrl reads back.
                sw.WriteLine(value + "|" + md5);
            }
        }
        sw.Close();
        stream.Close();
        //自动复制到 要上传Android的服务文件夹
        string path2 = "/Users/developer/Projs/unity/NorriRia_KB/Resources/";
        // After the manifest is closed, the whole streaming assets folder, manifest included, is
        // copied to a fixed local folder.
        Utils.CopyEntireDir(Application.streamingAssetsPath, path2);
    }

    /// <summary>
    /// Depth-first: a folder's files are added before its subfolders are walked. Backslashes become
    /// slashes, so every collected path uses one separator.
    /// </summary>
    private static void RecursiveAddToList(string path)
    {
        Debug.Log("recursive():" + path);
        string[] files = Directory.GetFiles(path);
        string[] directories = Directory.GetDirectories(path);
        string[] array = files;
        for (int i = 0; i < array.Length; i++)
        {
            string fileName = array[i];
            string ex = Path.GetExtension(fileName);
            if (!ex.Equals(".meta"))
            {
                TestUnity.files.Add(fileName.Replace('\\', '/'));
            }
        }
        string[] array2 = directories;
        for (int j = 0; j < array2.Length; j++)
        {
            string dir = array2[j];
            TestUnity.paths.Add(dir.Replace('\\', '/'));
            TestUnity.RecursiveAddToList(dir);
        }
    }

    public static void ClearConsole()
    {
        // Finds the editor-only LogEntries type by name through reflection, so this class can
        // clear the Console without referencing the editor assembly at compile time.
        var logEntries = Type.GetType("UnityEditor.LogEntries, UnityEditor.dll");
        var clearMethod = logEntries.GetMethod("Clear", BindingFlags.Static | BindingFlags.Public);
        clearMethod.Invoke(null, null);
    }

    private void ResizeMeshSize(MeshFilter meshFilter)
    {
        // Scales every vertex about the mesh's local origin; a uniform scale leaves normal
        // directions unchanged, so recalculating them is not needed.
        float scale = 1.5f;
        bool recalculateNormal = false;

        var mesh = meshFilter.sharedMesh;
        var vertices = mesh.vertices;

        var scaledVertices = new Vector3[vertices.Length];

        for (var i = 0; i < scaledVertices.Length; i++)
        {
            var vertex = vertices[i];
            vertex.x = vertex.x * scale;
            vertex.y = vertex.y * scale;
            vertex.z = vertex.z * scale;
            scaledVertices[i] = vertex;
        }

        mesh.vertices = scaledVertices;

        if (recalculateNormal)
        {
            mesh.RecalculateNormals();
        }

        // Bounds are recomputed so that culling uses the enlarged size; sharedMesh is edited, so
        // every user of the mesh is affected.
        mesh.RecalculateBounds();
    }

    private static List<string> paths = new List<string>();

    private static List<string> files = new List<string>();
}
