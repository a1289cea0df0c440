/*
 * Shows one challenge level's difficulty and point reward. Of the Difficulty images, only the one
 * matching the level's tag stays active. LevelPoints shows the points with a plus sign, so 40
 * points reads "+40".
 */
using System;

namespace GalriVo.Inverse
{
    using UnityEngine;
    using UnityEngine.UI;

    public class WorldChallengeLevelItem : MonoBehaviour
    {
        public Image[] Difficulty;
        public Text LevelPoints;

        public void UpdateUI(LevelFlowContent.LevelDetail data)
        {
            if (data != null)
            {
                // Needs at least three images; with fewer, the images are left as they were.
                if (Difficulty != null && Difficulty.Length > 2)
                {
                    for (int i = 0; i < Difficulty.Length; i++)
                    {
                        if (Difficulty[i] != null)
                        {
                            // The tag is clamped to 1..3, so tag 0 activates index 0 and tag 7
                            // activates index 2. Images past index 2 always stay hidden.
                            Difficulty[i].gameObject.SetActive(i + 1 == Mathf.Clamp(data.tag, 1, 3));
                        }
                    }
                }

                if (LevelPoints != null)
                {
                    LevelPoints.text = String.Format("+{0}", data.point.ToString());
                }
            }
        }
    }
}
