// Stand-in for the Unity engine (Input, GUI): no screen and no touch; the player presses keys through the
// stand-in extras Input.SetKeyDown and Input.SetMouseButtonDown and sets Input.acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Input
    {
        // Each pressed key with the frame (Time.frameCount) it counts for.
        static readonly Dictionary<KeyCode, int> down = new Dictionary<KeyCode, int>();

        /// <summary>Stand-in extra: the key counts as pressed (down and held) in the next frame only.</summary>
        public static void SetKeyDown(KeyCode key) => down[key] = Time.frameCount + 1;
        /// <summary>Stand-in extra: the left button is pressed with the pointer at <paramref name="position"/> (screen
        /// pixels) in the next frame only.</summary>
        public static void SetMouseButtonDown(Vector3 position) { mousePosition = position; mouseFrame = Time.frameCount + 1; }
        static int mouseFrame = -1;
        /// <summary>Stand-in extra: forgets the pressed keys and button (they also lapse by themselves after their frame).</summary>
        public static void EndFrame() { down.Clear(); mouseFrame = -1; }

        public static bool GetKeyDown(KeyCode key) => down.TryGetValue(key, out int frame) && frame == Time.frameCount;
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
        public static Vector3 mousePosition;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => default;
        /// <summary>Settable by the player (the phone's tilt).</summary>
        public static Vector3 acceleration;
        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
    }
}
