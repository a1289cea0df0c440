/*
 * Shows one act in a chapter list: its name, a progress badge, a background and, while a timed
 * trigger applies, a countdown. Setting ProgessState swaps the badge sprite at once through the
 * image's ImageSpriteLoader. Each frame, Update asks LevelSystem whether the current time falls in
 * the trigger's range for its mode and writes the remaining time. When no check succeeds, the
 * TimeLimit object is hidden. ConditionTrigger is read in Start and in every Update, so it needs
 * to be set when the item is created.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GalriVo.Inverse
{
    public class ChapterItem : MonoBehaviour
    {
        public Text ChapterName;
        public Image ProgressStateImage;
        public Image BGImage;
        public GameObject TimeLimit;
        public Text TimeLeft;
        private LevelTitleInfo.LEVEL_STATUS m_ProgessState;

        /// <summary>
        /// The setter refreshes the badge right away, so assigning the same value again reloads the
        /// sprite.
        /// </summary>
        public LevelTitleInfo.LEVEL_STATUS ProgessState
        {
            set
            {
                m_ProgessState = value;
                SetProgressImage();
            }
            get
            {
                return m_ProgessState;
            }
        }
        public LevelFlowContent.LevelActTrigger ConditionTrigger { get; set; }

        void Start()
        {
            if (null != TimeLimit)
            {
                // Active only when there is no trigger; Update then hides it whenever no range
                // check succeeds.
                TimeLimit.SetActive(null == ConditionTrigger);
            }
        }

        /// <summary>
        /// Does nothing without ProgressStateImage or an ImageSpriteLoader on it. Status values
        /// other than the three handled leave the badge as it was.
        /// </summary>
        void SetProgressImage()
        {
            if (ProgressStateImage != null)
            {
                var imageSpriteLoader = ProgressStateImage.GetComponent<ImageSpriteLoader>();
                if (imageSpriteLoader != null)
                {
                    switch (ProgessState)
                    {
                        case LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW:
                            ProgressStateImage.gameObject.SetActive(true);
                            imageSpriteLoader.SpriteName = "UI_New";
                            imageSpriteLoader.LoadImage();
                            break;
                        case LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_CLEAR:
                            ProgressStateImage.gameObject.SetActive(true);
                            imageSpriteLoader.SpriteName = "UI_Clear";
                            imageSpriteLoader.LoadImage();
                            break;
                        case LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NONE:
                            ProgressStateImage.gameObject.SetActive(false);
                            break;
                    }
                }
            }
        }

        void Update()
        {
            // Each mode value picks one LevelSystem range check, and any other value counts as out
            // of range.
            if (null != ConditionTrigger)
            {
                switch (ConditionTrigger.mode)
                {
                    case 1:
                        {
                            TimeSpan remainingTimeSpan = new TimeSpan();
                            // remainingTimeSpan is filled by ref when the check succeeds.
                            if (LevelSystem.IsWithinGivenTimeRange(ConditionTrigger, ref remainingTimeSpan))
                            {
                                SetRemainingTime(remainingTimeSpan);
                                // The return skips the hide step below, so the countdown stays
                                // visible while in range.
                                return;
                            }
                        }
                        break;

                    case 2:
                        {
                            TimeSpan remainingTimeSpan = new TimeSpan();
                            if (LevelSystem.IsWithinGivenEveryDayTimeRange(ConditionTrigger, ref remainingTimeSpan))
                            {
                                SetRemainingTime(remainingTimeSpan);
                                return;
                            }
                        }
                        break;

                    case 3:
                        {
                            TimeSpan remainingTimeSpan = new TimeSpan();
                            if (LevelSystem.IsWithinGivenWeekTimeRange(ConditionTrigger, ref remainingTimeSpan))
                            {
                                SetRemainingTime(remainingTimeSpan);
                                return;
                            }
                        }
                        break;

                    case 4:
                        {
                            TimeSpan remainingTimeSpan = new TimeSpan();
                            if (LevelSystem.IsWithinGivenDayTimeRange(ConditionTrigger, ref remainingTimeSpan))
                            {
                                SetRemainingTime(remainingTimeSpan);
                                return;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            if (null != TimeLimit
                && TimeLimit.activeInHierarchy)
            {
                TimeLimit.SetActive(false);
            }

        }

        private void SetRemainingTime(TimeSpan timeSpan)
        {
            if (null != TimeLeft)
            {
                string format;
                string result;
                // The localized "id_time_left" string is used as a format, with the time string
                // placed at {0}. If it is missing, the bare time string is shown.
                if (SSLocalization.Instance.TryGetString("id_time_left", out format))
                {
                    result = string.Format(format, UIUtility.GetLocalizedTimeString(timeSpan));
                }
                else
                {
                    result = UIUtility.GetLocalizedTimeString(timeSpan);
                }
                TimeLeft.text = result;

                // TimeLimit is only shown again when TimeLeft is assigned, because this whole
                // block needs it.
                if (null != TimeLimit && !TimeLimit.activeInHierarchy)
                {
                    TimeLimit.SetActive(true);
                }
            }
        }

        private TimeSpan GetRemainingTimeOfDay()
        {
            // Time left until the next midnight of the server time's date; for example, 21:30:00
            // gives 02:30:00.
            var current = ServerTimeSystem.CurrentServerTime;
            var dayEnd = current.Date.AddDays(1);

            return dayEnd - current;
        }
    }

}
