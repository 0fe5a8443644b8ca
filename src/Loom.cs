/*
 * Runs actions on the main thread: QueueOnMainThread queues an action, from any thread, and the
 * Loom object runs it from its Update in a later frame, once time seconds of game time have passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoSingleton<Loom>
{
    class Queued { public Action action; public float due; public int frame; }

    readonly List<Queued> queue = new List<Queued>();

    public static void QueueOnMainThread(Action action, float time = 0)
    {
        var loom = Instance;
        lock (loom.queue) loom.queue.Add(new Queued { action = action, due = Time.time + time, frame = Time.frameCount });
    }

    void Update()
    {
        List<Queued> ready;
        lock (queue)
        {
            ready = queue.FindAll(q => q.frame < Time.frameCount && q.due <= Time.time);
            queue.RemoveAll(ready.Contains);
        }
        ready.ForEach(q => q.action());
    }
}
