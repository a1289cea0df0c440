/*
 * A pointer host with no handlers, so each event it receives is dispatched to an empty list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class LongPressDrag : CustomPointerEvent
    {
    }
}
