// Stand-in for EasyTouch's swipe event (HedgehogTeam.EasyTouch), written for this project from its callers: the host raises it.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 deltaPosition;
    }

    public class EasyTouch
    {
        public delegate void SwipeHandler(Gesture gesture);

        public static event SwipeHandler On_Swipe;

        static EasyTouch()
        {
            Host.OnReset(() => On_Swipe = null);
        }

        /// <summary>
        /// Raises On_Swipe with gesture (the host's call for a swipe on the screen).
        /// </summary>
        public static void Swipe(Gesture gesture)
        {
            SwipeHandler handler = On_Swipe;
            if (handler != null)
            {
                handler(gesture);
            }
        }
    }
}
