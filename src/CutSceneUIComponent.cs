/*
 * Sets up and fills a skill caption in a cut scene. Awake moves the text object under a separate
 * layer object, and SetSkillText later writes into its Text component, doing nothing if the object
 * or the component is missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/CutSceneUIComponent")]
    public class CutSceneUIComponent : MonoBehaviour
    {
        public GameObject SkillTextBg = null;
        public GameObject SkillText = null;
        public GameObject SkillTextLayer = null;

        void Awake()
        {
            if (null != SkillText && null != SkillTextLayer)
            {
                // Change parent
                SkillText.transform.SetParent(SkillTextLayer.transform, true);
                // The reparenting above keeps the world transform, which can leave an odd local
                // scale; this sets it back to one under the new parent.
                SkillText.transform.localScale = Vector3.one;
            }
        }

        public void SetSkillText(string text)
        {
            if (null != SkillText)
            {
                Text skill_text = SkillText.GetComponent<Text>();
                if (null != skill_text)
                {
                    skill_text.text = text;
                }
            }
        }
    }
}
