// Stand-in for the Upsight SDK: a content request is kept in memory (Upsight.ContentRequests) and
// logged; nothing is fetched and no content is shown.
using System.Collections.Generic;
using UnityEngine;

public static class Upsight
{
    private static readonly List<string> s_Requests = new List<string>();

    /// <summary>The placements requested, oldest first.</summary>
    public static IReadOnlyList<string> ContentRequests { get { return s_Requests; } }

    public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate = true)
    {
        s_Requests.Add(placementID);
        Debug.Log("Upsight stand-in: content request " + placementID);
    }
}
