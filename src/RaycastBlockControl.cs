/*
 * A raycast filter that lets this UI element be hit only while Blocked is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastBlockControl : MonoBehaviour , ICanvasRaycastFilter
{
    public bool Blocked = false;

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return Blocked;
    }
}
