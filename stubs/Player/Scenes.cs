// Stand-in for the project's two Unity scenes: builds their root objects, in wake order, as the scenes hold them.
// Scene objects are placeholders (DESIGN.md), so their serialized references are filled with blank children.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string Entry = "entry";
    public const string Game = "main";

    public static void Register()
    {
        LuaFramework.ResourceManager.PrefabSetup["LoginView"] = asset => asset.AddComponent<LoginController>();
        // the HUD's currency texts in the MainView prefab
        LuaFramework.ResourceManager.PrefabSetup["MainView"] = asset =>
        {
            foreach (var name in new[] { "coins", "eCoins", "eggs", "atms", "diamonds", "yuan" })
                asset.transform.Find(name).gameObject.AddComponent<EconomicText>().propertyName = name;
        };
        SceneManager.RegisterScene(Entry, BuildEntry);
        SceneManager.RegisterScene(Game, BuildGame);
    }

    /// <summary>The entry scene: the version check's canvas (its hotManager starts the hot update), the entry prompt
    /// and the announcement note.</summary>
    static void BuildEntry()
    {
        Place("VersionManager", asset =>
        {
            var hot = asset.GetComponent<VersionManager>().hotManager;
            hot.AddComponent<LuaFramework.GameManager>();
            hot.SetActive(false);
        }, typeof(VersionManager));
        Place("EntryPromptManager", null, typeof(EntryPromptManager));
        Place("TMPNoteVeiw", asset =>
        {
            // the note's text sits in a scroll view's content, as in the prefab
            var note = asset.GetComponent<TMPNoteVeiw>();
            note.announcementTxt.transform.SetParent(asset.transform.Find("Scroll View/Viewport/Content"));
            note.BtnUrl.transform.Find("Text");
            var area = asset.AddComponent<TestTextArea>(); // places the note's link button over the URL in its text
            UnityEngine.Object.DestroyImmediate(area.textComp.gameObject);
            area.textComp = note.announcementTxt;
        }, typeof(TMPNoteVeiw));
    }

    /// <summary>The game scene.</summary>
    static void BuildGame()
    {
        Place("MyKBEMain", null, typeof(MyKBEMain));
        Place("GameService", null, typeof(GameService));
        Place("AppMain", null, typeof(AppMain), typeof(cn.sharesdk.unity3d.ShareSDK));
        Place("Main Camera", asset => asset.tag = "MainCamera", typeof(Camera), typeof(CameraManager));
        Place("Perspective Camera", asset => asset.tag = "perspectCam", typeof(Camera));
        Place("fencePetRoot", asset => asset.tag = "fencePetRoot");
        Place("roadPetRoot", asset => asset.tag = "roadPetRoot");
        Place("LandManager", null, typeof(LandManager), typeof(SortingLayerManager));
        Place("CanvasManager", null, typeof(CanvasManager));
        Place("PromptManager", null, typeof(PromptManager));
        Place("ToastManager", null, typeof(ToastManager));
        Place("ARToastManager", null, typeof(ARToastManager));
        Place("EventSystem", null, typeof(EventSystem));
        Place("UI", asset =>
        {
            var views = asset.GetComponent<ViewManager>();
            UnityEngine.Object.DestroyImmediate(views.mainView.gameObject); // UiManager sets it
            views.mainView = null;
            foreach (var root in new[] { "specific", "GlobalView", "basicView", "Canvas_overlay" }) asset.transform.Find(root);
        }, typeof(ViewManager), typeof(UiManager));
    }

    /// <summary>A scene object: a placeholder carrying the components, set up by <paramref name="setup"/>, then woken.</summary>
    static GameObject Place(string name, Action<GameObject> setup, params Type[] components)
    {
        var asset = GameObject.CreatePlaceholder(name, components.Length > 0 ? components[0] : null);
        for (int i = 1; i < components.Length; i++) asset.AddComponent(components[i]);
        setup?.Invoke(asset);
        var go = UnityEngine.Object.Instantiate(asset);
        go.name = name;
        return go;
    }
}
