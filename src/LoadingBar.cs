/*
 * Splits a 0..1 progress value across two fill images, where the left image fills over the first
 * half and the right image over the second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class LoadingBar : MonoBehaviour
    {
        public Image FillLeft;
        public Image FillRight;

        public void SetProgress(int progress, int total)
        {
            if (total > 0)
            {
                // For example, 3 of 4 gives 0.75, so the left image is full and the right is at
                // 0.5; 1 of 4 gives a left of 0.5. A total of 0 or less empties both.
                float percentage = Mathf.Clamp01((float)(progress) / (float)total);
                if (percentage > 0.5f)
                {
                    FillLeft.fillAmount = 1.0f;
                    FillRight.fillAmount = (percentage - 0.5f) / 0.5f;
                }
                else
                {
                    FillLeft.fillAmount = percentage / 0.5f;
                    FillRight.fillAmount = 0.0f;
                }
            }
            else
            {
                FillLeft.fillAmount = 0.0f;
                FillRight.fillAmount = 0.0f;
            }
        }
    }
}
