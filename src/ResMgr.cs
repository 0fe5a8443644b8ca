/*
 * Caches shared assets loaded from asset bundles: background sprites keyed by name, a grey
 * material, object pools of pets keyed by PetType, and a guardian pool. Most members build their
 * result on first access and return the cached value afterwards. Each background sprite is
 * composed from a source texture and a rotated copy into one 2731x1280 texture. InitBGSprites must
 * run before GetBGSprite, which indexes the dictionary directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaFramework;
using UnityEngine;
using static Utils;
using Random = System.Random;

public class ResMgr : MonoSingleton<ResMgr>
{
    /// <summary>
    /// Every PetType value, read once through Enum.GetValues and cached.
    /// </summary>
    private PetType[] _petTypeArray;
    private Material _greyMaterial;
    private Transform _fencePetRoot;
    private Transform _roadRoot;
    //存储场景中已经存在的动物
    private Dictionary<PetType, ObjPool<PetController>> _petPoolMap;
    /// <summary>
    /// Keyed by each art entry's first skinBgRes name; two entries sharing that name make Add
    /// throw.
    /// </summary>
    private Dictionary<string, Sprite> nameToBGSprite = new Dictionary<string, Sprite>();
    private ObjPool<GuardianController> _guardianPool;
    public string userIconSprite;
    public static Action OnBgSpritePrepared;

    public string[] SentiWords;

    private PetType[] petTypeArray
    {
        get
        {
            if (_petTypeArray == null)
            {
                _petTypeArray = (PetType[])Enum.GetValues(typeof(PetType));
            }
            return _petTypeArray;
        }
    }

    public Material greyMaterial
    {
        get
        {
            if (_greyMaterial == null)
            {
                _greyMaterial = new Material(Shader.Find("Custom/Default Grey"));
            }
            return _greyMaterial;
        }
    }

    public ResourceManager resourceManager
    {
        get { return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager"); }
    }

    /// <summary>
    /// Builds every sprite in one frame, skipping entries whose skinBgRes array is empty or whose
    /// first name is empty.
    /// </summary>
    public void InitBGSprites()
    {
        GameService.data.artResInfoList.ForEach(info =>
        {
            if (info.skinBgRes.Length != 0 && !info.skinBgRes[0].IsNullOrEmpty())
            {
                var spriteName = info.skinBgRes[0];

                nameToBGSprite.Add(spriteName, GenSingleBGSprite(spriteName));
            }
        });
    }

    /// <summary>
    /// 初始化背景Sprites 将所有背景贴图生成Sprites
    /// </summary>
    private IEnumerator InitBGSpriteInner()
    {
        // Does the same work as InitBGSprites but yields a frame after each sprite, spreading the
        // cost over frames.
        for (int i = 0; i < GameService.data.artResInfoList.Count; ++i)
        {
            var info = GameService.data.artResInfoList[i];
            if (info.skinBgRes.Length != 0 && !info.skinBgRes[0].IsNullOrEmpty())
            {
                var spriteName = info.skinBgRes[0];

                nameToBGSprite.Add(spriteName, GenSingleBGSprite(spriteName));
                yield return null;
            }
        }
    }

    /// <summary>
    /// 生成一个单一的背景Sprite
    /// </summary>
    Sprite GenSingleBGSprite(string spriteName)
    {
        // The bundle path keeps the name's case while the asset name is lowercased; "Spring" reads
        // asset "spring" from "game/atlas/bg/Spring.unity3d".
        string abName = string.Format("game/atlas/bg/{0}.unity3d", spriteName);
        spriteName = string.Format("{0}", spriteName.ToLower());
        //assetName
        AssetBundle ab = null;
        var srcTexture = resourceManager.LoadAsset<Texture2D>(abName, spriteName, out ab);

        Texture2D tempTexture = new Texture2D(2731, 1280, TextureFormat.ARGB32, false);
        // The source is blitted into a 2048x2048 render texture, and rows 768 to 2047 are copied
        // into the left 2048 columns of the result.
        RenderTexture rt = RenderTexture.GetTemporary(2048, 2048, 24);
        Graphics.Blit(srcTexture, rt);
        RenderTexture.active = rt;
        tempTexture.ReadPixels(new Rect(0, 768f, 2048, 1280), 0, 0);
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);

        var rotatedTexture = GameTool.rotateTexture(srcTexture, false);

        // The rotated copy supplies columns 1280 to 1962, 683 wide, written from x = 2048, so 2048
        // + 683 fills the 2731-pixel width.
        RenderTexture rt2 = RenderTexture.GetTemporary(2048, 2048, 24);
        Graphics.Blit(rotatedTexture, rt2);
        RenderTexture.active = rt2;
        tempTexture.ReadPixels(new Rect(1280f, 0f, 683f, 1280f), 2048, 0);
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt2);

        // Unloading with true also releases srcTexture, so this must follow both blits.
        ab.Unload(true);
        GameTool.ReleaseMemory();

        Destroy(rotatedTexture);

        // Apply uploads the pixels gathered by ReadPixels before the texture backs a sprite.
        tempTexture.Apply();

        // The pivot is the centre, at 100 pixels per world unit.
        var newSprite = Sprite.Create(tempTexture, new Rect(0f, 0f, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f), 100);

        Debug.LogFormat("GetBGSprite()  abname:{0}   assetname:{1} width:{2} height:{3}  time:{4}", abName, spriteName, tempTexture.width, tempTexture.height, Time.time);
        return newSprite;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name InitBGSprites did not prepare.
    /// </summary>
    public Sprite GetBGSprite(string spriteName)
    {
        Debug.LogFormat("GetBGSprite():{0} time:{1}", spriteName, Time.time);
        return nameToBGSprite[spriteName];
    }

    public Transform fencePetRoot
    {
        get
        {
            // Unity's null check also re-runs the lookup if the cached root was destroyed; an
            // active object with this tag must exist.
            if (!_fencePetRoot)
            {
                _fencePetRoot = GameObject.FindWithTag("fencePetRoot").transform;
            }
            return _fencePetRoot;
        }
    }

    public Transform roadRoot
    {
        get
        {
            // Uses the same lookup as fencePetRoot, with the roadPetRoot tag.
            if (!_roadRoot)
            {
                _roadRoot = GameObject.FindWithTag("roadPetRoot").transform;
            }
            return _roadRoot;
        }
    }

    /// <summary>
    /// On the Windows player the map stays empty. Elsewhere, each PetType loads a prefab named
    /// after the enum value from its own bundle, and GameTool.IsKYTB chooses whether that pool's
    /// objects go under the road root or the fence root.
    /// </summary>
    public Dictionary<PetType, ObjPool<PetController>> petPoolMap
    {
        get
        {
            if (_petPoolMap == null)
            {
                _petPoolMap = new Dictionary<PetType, ObjPool<PetController>>();
                if (Application.platform != RuntimePlatform.WindowsPlayer)
                {
                    Array.ForEach(petTypeArray, enumValue =>
                    {
                        string abName = string.Format("game/3dmodels/{0}.unity3d", enumValue);
                        GameObject prefab = resourceManager.LoadAsset<GameObject>(abName, enumValue.ToString());
                        if (GameTool.IsKYTB(enumValue))
                        {
                            _petPoolMap.Add(enumValue, new ObjPool<PetController>(prefab, roadRoot));
                        }
                        else
                        {
                            _petPoolMap.Add(enumValue, new ObjPool<PetController>(prefab, fencePetRoot));
                        }
                    });
                }
            }
            return _petPoolMap;
        }
    }

    public ObjPool<GuardianController> guardianPool
    {
        get
        {
            // The guardian pool loads its prefab once and parents its objects under the road root.
            if (_guardianPool == null)
            {
                string abName = string.Format("game/3dmodels/guardian.unity3d");
                GameObject prefab = resourceManager.LoadAsset<GameObject>(abName, "guardian");
                _guardianPool = new ObjPool<GuardianController>(prefab, roadRoot);
            }
            return _guardianPool;
        }
    }

    private void Awake()
    {
        Debuger.Log("ResourceManager init animalModel");
    }
}
