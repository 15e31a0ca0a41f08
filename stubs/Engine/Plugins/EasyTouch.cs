// Stand-in for the EasyTouch plug-in: its static touch events with a Gesture. TouchDown and
// TouchUp are this stand-in's own entry, through which the player (or a test) touches a screen
// point: the mouse moves there and the event is raised for finger 0.
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public Vector2 position;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchHandler(Gesture gesture);

    public static event TouchHandler On_TouchDown;
    public static event TouchHandler On_TouchUp;
    public static event TouchHandler On_UIElementTouchUp;

    public static void TouchDown(Vector2 screenPoint)
    {
        Input.mousePosition = screenPoint;
        if (On_TouchDown != null)
            On_TouchDown(new Gesture { fingerIndex = 0, position = screenPoint });
    }

    /// <summary>
    /// overUI: the finger leaves over a UI element, which the plug-in reports as its own event.
    /// </summary>
    public static void TouchUp(Vector2 screenPoint, bool overUI = false)
    {
        Input.mousePosition = screenPoint;
        var handler = overUI ? On_UIElementTouchUp : On_TouchUp;
        if (handler != null)
            handler(new Gesture { fingerIndex = 0, position = screenPoint });
    }
}
