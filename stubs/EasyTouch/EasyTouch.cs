// Stand-in for EasyTouch and EasyTouch Controls (namespace HedgehogTeam.EasyTouch; ETCInput is global): the gesture
// events and current gesture CameraManager reads, and ETCInput's axis registration. The console player has no touch
// screen, so no gesture is ever raised and current stays null.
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

        /// <summary>The gesture of the current frame; null while nothing touches the screen.</summary>
        public static Gesture current;
    }
}

public static class ETCInput
{
    static readonly Dictionary<string, Transform> directTransforms = new Dictionary<string, Transform>();

    /// <summary>Registers the transform that the named axis drives directly.</summary>
    public static void SetAxisDirecTransform(string axisName, Transform transform) => directTransforms[axisName] = transform;
}
