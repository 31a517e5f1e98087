/*
 * Declares JumpDelegate, a delegate type for methods taking no arguments and returning nothing.
 */
using UnityEngine;
using AnimationOrTween;


public delegate void JumpDelegate ();
