/*
 * Shows the level system's difficulty as text with one decimal, so 2.46 shows as 2.5. The
 * surrounding group is shown only when dynamic difficulty is on, and UpdateDifficulty rewrites the
 * text after the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/DifficultyTextComponent")]
    public class DifficultyTextComponent : MonoBehaviour
    {
        public GameObject Group = null;
        public Text DifficultyText = null;

        void Start()
        {
            bool is_dynamic_difficulty = LevelSystem.Instance.IsDynamicDifficultyLevel;

            if (null != Group)
            {
                Group.SetActive(is_dynamic_difficulty);
            }

            SetDifficultyText();
        }

        protected void SetDifficultyText()
        {
            if (null != DifficultyText)
            {
                DifficultyText.text = string.Format("{0:0.0}", LevelSystem.Instance.Difficulty);
            }
        }

        public void UpdateDifficulty()
        {
            SetDifficultyText();
        }
    }
}
