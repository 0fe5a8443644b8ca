/*
 * Maps sprite names to sprites from a serialized list, building the map lazily on the first
 * lookup. When a name is not in the map, it falls back to searching every UI asset bundle. The
 * remaining public methods are helpers that work on the list itself and log what they find.
 */
using System.Collections.Generic;
using System;
using LuaFramework;
using UnityEngine;

public class SpriteFactory : MonoBehaviour
{
    
    /// <summary>
    /// Destroyed or empty entries are skipped through Unity's bool conversion, and the first sprite
    /// of a repeated name is kept, so later duplicates never replace it. From the first lookup on,
    /// the object survives scene loads.
    /// </summary>
    private void Init()
    {
        foreach (Sprite sprite in spriteList)
        {
            if (!sprite) continue;
            try
            {
                if (!nameSpriteMap.ContainsKey(sprite.name))
                {
                    this.nameSpriteMap.Add(sprite.name, sprite);
                }
            }
            catch (System.Exception)
            {
                Debuger.Log(string.Format("same key {0}  1stIndex {1} 2ndIndex {2}", sprite.name, spriteList.IndexOf(sprite), spriteList.LastIndexOf(sprite)));
                //重复key 打印一下
            }

        }
        DontDestroyOnLoad(this.gameObject);
        pngPath = string.Empty;
        searchTarget = string.Empty;
        removeSuffix = string.Empty;
        removePrefix = string.Empty;
    }

    public Sprite GetSpriteByName(string fileName)
    {
        // An empty map means Init has not run yet; if the list yields no sprites, the map stays
        // empty and Init is tried again on the next call.
        if (nameSpriteMap.Count == 0)
        {
            Init();
        }
        try
        {
            Sprite sprite;
            if (nameSpriteMap.TryGetValue(fileName,out sprite))
            {
                return sprite;
            }
            else
            {
                Debuger.LogWarning("Invalid Sprite Name:" + fileName);
                // Fallback results are not stored in the map, so each lookup of the same missing
                // name repeats the bundle search.
                Sprite findSprite = GetFindSpriteByName(fileName);
                return findSprite;
            }
            
        }
        catch (System.Exception e)
        {
            // A null fileName makes TryGetValue throw ArgumentNullException, which ends here as a
            // log line and a null result.
            Debuger.Log(string.Format("{0} : {1}", e.Message ,fileName));
            return null;
        }
    }

    private static ResourceManager resourceManager => ResMgr.Instance.resourceManager;

    public Sprite GetFindSpriteByName(string fileName)
    {
        Sprite sprite = null;
        // The loop does not stop at a match, so when several bundles hold the name, the last one
        // in UIABNames wins; no match leaves sprite null.
        GameManager.UIABNames.ForEach(uiABName =>
        {
            if (resourceManager.LoadAssetBundle(uiABName).Contains(fileName))
            {
                sprite = resourceManager.LoadAsset<Sprite>(uiABName, fileName);
            }
        });
        return sprite;
    }

    public void ClearNull()
    {
        spriteList.ClearNull<Sprite>();
    }

    public void Unique()
    {
        spriteList.Distinct<Sprite>();
    }

    public void Search()
    {
        // FindAll returns an empty list rather than null, so Count decides; a count above one
        // marks a name that Init keeps only once.
        List<Sprite> sprites = spriteList.FindAll((Sprite sprite) => sprite != null && sprite.name == searchTarget);
        bool flag = sprites != null && sprites.Count > 0;
        Debuger.Log("Exist:" + flag);
        if (flag)
        {
            Debuger.Log("count:" + sprites.Count);
        }
    }

    public Dictionary<string, Sprite> nameSpriteMap = new Dictionary<string, Sprite>();

    public List<Sprite> spriteList;

    public string pngPath;

    public string searchTarget;

    public string removeSuffix;

    public string removePrefix;
}
