/*
 * The game's sounds. There is no audio here: the background music that would play is kept in bgm
 * (null when stopped) and logged; the click sound is nothing.
 */
using UnityEngine;

public static class Audio
{
    public static string bgm;

    public static void PlayBGM(string name)
    {
        bgm = name;
        Debug.Log("BGM: " + name);
    }

    public static void StopBMGMusic() => bgm = null;

    public static void PlayClickOk()
    {
    }
}
