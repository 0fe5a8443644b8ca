// Stand-in for EasyTouch and EasyTouch Controls (namespace HedgehogTeam.EasyTouch; ETCInput is global): the gesture
// events and current gesture CameraManager reads, and ETCInput's axis registration. The console player's touch
// command raises a one-finger swipe (current for one frame, then the swipe's end) or a pinch and its end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type;
        public int touchCount;
        public float deltaPinch;
        public Vector2 deltaPosition;
    }

    public static class EasyTouch
    {
        public enum EvtType { None, On_Swipe }

        public static event Action<Gesture> On_PinchIn;
        public static event Action<Gesture> On_PinchOut;
        public static event Action<Gesture> On_SwipeEnd;
        public static event Action<Gesture> On_PinchEnd;

        /// <summary>The gesture of the current frame; null while nothing touches the screen.</summary>
        public static Gesture current;

        /// <summary>Stand-in extra: a one-finger swipe by delta (pixels) during one frame, run by <paramref name="frame"/>.</summary>
        public static void Swipe(Vector2 delta, Action frame)
        {
            current = new Gesture { type = EvtType.On_Swipe, touchCount = 1, deltaPosition = delta };
            try { frame(); } finally { current = null; }
            On_SwipeEnd?.Invoke(new Gesture { touchCount = 1 });
        }

        /// <summary>Stand-in extra: two fingers moving apart (delta &gt; 0) or together (delta &lt; 0), then lifted.</summary>
        public static void Pinch(float delta)
        {
            var g = new Gesture { touchCount = 2, deltaPinch = Math.Abs(delta) };
            if (delta > 0) On_PinchOut?.Invoke(g); else On_PinchIn?.Invoke(g);
            On_PinchEnd?.Invoke(g);
        }
    }
}

public static class ETCInput
{
    static readonly Dictionary<string, Transform> directTransforms = new Dictionary<string, Transform>();

    /// <summary>Registers the transform that the named axis drives directly.</summary>
    public static void SetAxisDirecTransform(string axisName, Transform transform) => directTransforms[axisName] = transform;
}
