// Stand-in for LuaFramework (the ToLua/LuaFramework managers and hot-update step): AppFacade, ResourceManager
// (asset bundles of placeholder assets), Util, AppConst and GameManager, the hot-update component that hands over to
// the game scene. LuaInterface is named by a using only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LuaInterface { }

namespace LuaFramework
{
    public static class AppConst
    {
        public static string gameServerUrl;
        public static string resServerUrl;
    }

    public static class Util
    {
        /// <summary>Where the design tables are read from: GameData/ under the project's src folder.</summary>
        public static string DataPath => StandInSettings.SrcFolder + "/";

        public static string md5file(string file) => Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant();
    }

    /// <summary>Holds the managers, as components of one "GameManager" object that survives scene loads.</summary>
    public class AppFacade
    {
        static AppFacade instance;
        public static AppFacade Instance => instance ??= new AppFacade();

        GameObject root;
        readonly Dictionary<string, Component> managers = new Dictionary<string, Component>();

        public T AddManager<T>(string typeName) where T : Component
        {
            if (root == null) { root = new GameObject("GameManager"); UnityEngine.Object.DontDestroyOnLoad(root); }
            var manager = root.AddComponent<T>();
            managers[typeName] = manager;
            return manager;
        }

        public T GetManager<T>(string typeName) where T : class => managers.TryGetValue(typeName, out var m) ? m as T : null;
    }

    /// <summary>Every bundle holds every asset asked for, as a placeholder: a GameObject prefab placeholder carrying the
    /// MonoBehaviour the asset is named after, or a blank Texture2D/Sprite named after the asset. Each asset is made
    /// once and handed out again.</summary>
    public class ResourceManager : MonoBehaviour
    {
        public Data _data;

        /// <summary>Prefab names that differ from the name of the component they carry.</summary>
        static readonly Dictionary<string, string> componentNames = new Dictionary<string, string>
        {
            ["Warehouse"] = "WarehouseView", ["FeedPetWarehouseView"] = "FeedPet_WarehouseView", ["FeedPetShopView"] = "FeedPet_shopView",
            ["FeedPetMyPetView"] = "FeedPet_myPetView", ["ComposeView"] = "ComposePetView", ["BuyGuardian"] = "BuyGuardianView",
            ["RegisterView"] = "RegisiterView", ["FirstLoginConfig"] = "FirstLoginConfigView", ["ModifyUserInfo"] = "ModifyUserInfoView",
            ["BindAccountTipView"] = "BindAccountView", ["FeetFriendLIstView"] = "FeetFriendListView", ["worldbg"] = "WorldBgView",
            ["PromptView_portrait"] = "PromptView", ["guardian"] = "GuardianController",
        };
        static Dictionary<string, Type> behaviours;
        /// <summary>Stand-in extra: what a prefab holds beyond its view (widgets placed in the prefab), by asset name.</summary>
        public static readonly Dictionary<string, Action<GameObject>> PrefabSetup = new Dictionary<string, Action<GameObject>>();

        readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
        readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        public AssetBundle LoadAssetBundle(string abName)
        {
            if (!bundles.TryGetValue(abName, out var ab) || ab == null) bundles[abName] = ab = new AssetBundle { name = abName };
            return ab;
        }

        public bool CheckContainAsset(string abName, string assetName) => LoadAssetBundle(abName).Contains(assetName);

        public T LoadAsset<T>(string abName, string assetName) where T : UnityEngine.Object => LoadAsset<T>(abName, assetName, out _);

        public T LoadAsset<T>(string abName, string assetName, out AssetBundle ab) where T : UnityEngine.Object
        {
            ab = LoadAssetBundle(abName);
            var key = abName + "/" + assetName + ":" + typeof(T).Name;
            if (!assets.TryGetValue(key, out var asset) || asset == null) assets[key] = asset = Create(typeof(T), abName, assetName);
            return (T)asset;
        }

        static UnityEngine.Object Create(Type type, string abName, string assetName)
        {
            if (type == typeof(GameObject))
            {
                var go = GameObject.CreatePlaceholder(assetName, ComponentType(abName, assetName));
                if (PrefabSetup.TryGetValue(assetName, out var setup)) setup(go);
                return go;
            }
            var texture = new Texture2D(1, 1) { name = assetName };
            if (type == typeof(Texture2D)) return texture;
            var sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = assetName;
            return sprite;
        }

        /// <summary>The MonoBehaviour (global namespace first) named after the asset; pet models carry PetController.</summary>
        static Type ComponentType(string abName, string assetName)
        {
            if (behaviours == null)
            {
                behaviours = new Dictionary<string, Type>();
                foreach (var t in typeof(ResourceManager).Assembly.GetTypes())
                    if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && (t.Namespace == null || !behaviours.ContainsKey(t.Name)))
                        behaviours[t.Name] = t;
            }
            if (abName.StartsWith("game/3dmodels/") && assetName != "guardian") return typeof(PetController);
            behaviours.TryGetValue(componentNames.TryGetValue(assetName, out var name) ? name : assetName, out var type);
            return type;
        }
    }

    /// <summary>The hot-update step. The entry scene's inactive hotManager object carries it; VersionManager activates it
    /// when the version check passes. There is nothing to download (the bundles are placeholders), so it builds the
    /// ResourceManager, creates and loads the design data, prepares the background sprites and loads the game scene "main".</summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>The bundles SpriteFactory searches for a sprite by name.</summary>
        public static List<string> UIABNames = new List<string> { "uiprefab.unity3d" };

        void Start()
        {
            var resourceManager = AppFacade.Instance.AddManager<ResourceManager>("ResourceManager");
            resourceManager._data = new Data();
            resourceManager._data.Init();
            DontDestroyOnLoad(ResMgr.Instance.gameObject);
            ResMgr.Instance.InitBGSprites();
            SceneManager.LoadScene("main");
        }
    }
}
