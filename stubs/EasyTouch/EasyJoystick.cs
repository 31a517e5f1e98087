// Stand-in for EasyTouch's on-screen joystick: the host's touch sets its axis.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    /// <summary>The stick's tilt, -1..1 each way.</summary>
    public Vector2 JoystickAxis;
    public float StabSpeedY;
}
