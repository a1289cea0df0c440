using UnityEngine;

/*
 * 注意！ 当被添加至附加组件时一定要移除此组件！否则会影响下次释放的延迟！ 二者选其一用！
 * 注意！ 当被添加至附加组件时一定要移除此组件！否则会影响下次释放的延迟！ 二者选其一用！
 * 注意！ 当被添加至附加组件时一定要移除此组件！否则会影响下次释放的延迟！ 二者选其一用！
 * 
 */

namespace GalriVo.Inverse
{
    /// <summary>
    /// Fires its skill effect once, DelayedTime seconds after it starts counting, then removes
    /// itself. The Chinese note above warns to use either this or the add-on slot, not both, or the
    /// next cast's delay is affected.
    /// </summary>
    public class DelayedTriggerAddonComponent : AddonSkillComponent
    {
        /// <summary>
        /// 延时触发时间
        /// </summary>
        public float DelayedTime;

        /// <summary>
        /// 已经运行时间， 计时器用
        /// </summary>
        private float m_ElapsedTime = 0;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // The check runs before the increment, so a DelayedTime of zero or less fires on the
            // first Update.
            if (m_ElapsedTime >= DelayedTime)
            {
                this.Trigger();
                // Removing the component immediately stops a second Trigger on a later frame.
                GameObject.DestroyImmediate(this);
            }

            m_ElapsedTime += Time.deltaTime;
        }
    }
}
