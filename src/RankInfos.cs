/*
 * Serializable holder classes that group UI Text and Image references for rank toggles and rank
 * rows, plus a pair of sprite names.
 */
using UnityEngine.UI;

[System.Serializable]
public class ToggleRank
{
    public Text title;
    public Image icon;
    public UnityEngine.GameObject[] UIRoot;
}


[System.Serializable]
public class RankNumMan
{

    public Text num;
    public Text name;
    public Image icon;
}

public class SpriteTitleName
{
    public string SpriteLoginName;
    public string SpriteGradeName;
    
         
}
