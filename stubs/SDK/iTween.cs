// Stand-in for iTween (global class): FadeTo fades the alpha of the renderers' materials on the
// target (and its children unless "includechildren" is false) to "alpha" over "time" seconds (1 by
// default), linearly, as the frames pass; "name" names the tween.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private readonly List<Material> m_Materials = new List<Material>();
    private readonly List<float> m_From = new List<float>();
    private float m_To, m_Time, m_Elapsed;
    public string tweenName { get; private set; }

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.tweenName = args["name"] as string;
        tween.m_To = args.ContainsKey("alpha") ? System.Convert.ToSingle(args["alpha"]) : 0f;
        tween.m_Time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        bool children = !args.ContainsKey("includechildren") || (bool)args["includechildren"];
        foreach (Renderer r in children ? target.GetComponentsInChildren<Renderer>() : target.GetComponents<Renderer>())
        {
            tween.m_Materials.Add(r.material);
            tween.m_From.Add(r.material.color.a);
        }
    }

    private void Update()
    {
        m_Elapsed += Time.deltaTime;
        float t = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        for (int i = 0; i < m_Materials.Count; i++)
        {
            Color c = m_Materials[i].color;
            c.a = Mathf.Lerp(m_From[i], m_To, t);
            m_Materials[i].color = c;
        }
        if (t >= 1f) Destroy(this);
    }
}
