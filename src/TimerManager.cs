/*
 * One-shot timers: AddTimer calls back with arg after delay seconds of game time.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimerManager : MonoSingleton<TimerManager>
{
    public void AddTimer<T>(float delay, Action<T> callback, T arg = default) => StartCoroutine(Run(delay, () => callback(arg)));

    IEnumerator Run(float delay, Action call)
    {
        yield return new WaitForSeconds(delay);
        call();
    }
}
