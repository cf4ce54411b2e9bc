// Stand-in for TouchControlsKit's joystick and touchpad: while held each raises its axis event every frame, and once more on release.
using System;
using UnityEngine;

namespace TouchControlsKit
{
    public enum ETouchPhase { Began, Moved, Stationary, Ended, NoTouch }

    public class TCKAxis : MonoBehaviour
    {
        public event Action<float, float, ETouchPhase> axisEvent;
        float x, y, until;
        bool held;

        /// <summary>Holds the control at (x, y) for that many seconds of game time.</summary>
        public void Hold(float x, float y, float seconds)
        {
            this.x = x; this.y = y;
            until = Time.time + seconds;
            held = true;
        }

        private void Update()
        {
            if (!held || axisEvent == null) return;
            if (Time.time <= until + 1e-4f) axisEvent(x, y, ETouchPhase.Moved);
            else { held = false; axisEvent(0, 0, ETouchPhase.Ended); }
        }
    }

    public class TCKJoystick : TCKAxis { }
    public class TCKTouchpad : TCKAxis { }
}
