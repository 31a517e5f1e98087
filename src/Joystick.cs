using UnityEngine;

/// <summary>
/// Sits beside the EasyJoystick on "EasyTouch/EasyJoystick_L" and hands its tilt to the player
/// through joystickValue_L each frame.
/// </summary>
public class Joystick : MonoBehaviour
{
    public static Vector2 joystickValue_L;

    EasyJoystick joystick_l;

    void Start()
    {
        joystick_l = GetComponent<EasyJoystick>();
    }

    void Update()
    {
        joystickValue_L = joystick_l.JoystickAxis;
    }
}
