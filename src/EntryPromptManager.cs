/*
 * Each Show call instantiates a new copy of prefab under this object and passes the text,
 * callbacks, font size and alignment to its PromptView.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class EntryPromptManager : MonoSingleton<EntryPromptManager>
{
    public GameObject prefab;
    public bool isShow = false;
    public void Show(string str, Action ok = null, Action cancel = null, int fontSize = 60, TextAnchor textAlignment = TextAnchor.MiddleCenter)
    {
        Debuger.LogFormat("EntryPromptManager:{0}",str);
        PromptView view = Instantiate<GameObject>(prefab, transform).GetComponent<PromptView>();
        // Nothing in this class sets isShow back to false.
        isShow = true;
        view.Show(str, ok,  cancel, fontSize: fontSize, textAlignment: textAlignment);
    }
}
