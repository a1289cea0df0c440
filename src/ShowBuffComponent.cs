/*
 * AddBuff and RemoveBuff keep m_Icons in step with the unit's buffs, and both end with
 * RefreshIcons, which turns list order into sibling order and shows only the leading entries.
 * Removing an icon lets the next hidden one move up and appear. Buffs are matched by reference, so
 * a buff added twice keeps one icon, and a buff without an icon name gets no entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The row of buff and debuff icons on a unit. Each buff with an icon gets one icon object,
    /// made from the icon template under the icon root, in the order the buffs arrive; only the
    /// first m_MaxIconCount are shown. When the icon carries an IndicatorBarComponent, the buff runs
    /// its timer on it.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ShowBuffComponent")]
    public class ShowBuffComponent : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_IconTemplate;

        [SerializeField]
        protected Transform m_IconRoot;

        [SerializeField]
        protected int m_MaxIconCount = 5;

        protected class BuffIcon
        {
            public BuffDebuffComponent Buff;
            public GameObject IconObject;
        }

        protected List<BuffIcon> m_Icons = new List<BuffIcon>();

        public void AddBuff(BuffDebuffComponent buff)
        {
            if (null == buff || string.IsNullOrEmpty(buff.BuffIconName) || null != FindIcon(buff))
            {
                return;
            }

            GameObject iconObject = CreateIconObject();
            Image image = iconObject.GetComponentInChildren<Image>();
            if (null != image)
            {
                ContentResLoadManager.Instance.LoadImage(buff.BuffIconName, image);
            }

            IndicatorBarComponent bar = iconObject.GetComponentInChildren<IndicatorBarComponent>();
            // A bar the buff already holds is kept; only a buff without one takes this icon's bar.
            if (null != bar && null == buff.IndicatorBarObject)
            {
                buff.IndicatorBarObject = bar;
            }

            BuffIcon icon = new BuffIcon();
            icon.Buff = buff;
            icon.IconObject = iconObject;
            m_Icons.Add(icon);
            RefreshIcons();
        }

        public void RemoveBuff(BuffDebuffComponent buff)
        {
            BuffIcon icon = FindIcon(buff);
            if (null != icon)
            {
                m_Icons.Remove(icon);
                if (null != icon.IconObject)
                {
                    // The entry has already left m_Icons, so RefreshIcons below no longer touches
                    // this object, even before Destroy takes effect.
                    Destroy(icon.IconObject);
                }
                RefreshIcons();
            }
        }

        protected BuffIcon FindIcon(BuffDebuffComponent buff)
        {
            for (int i = 0; i < m_Icons.Count; i++)
            {
                if (m_Icons[i].Buff == buff)
                {
                    return m_Icons[i];
                }
            }
            return null;
        }

        protected GameObject CreateIconObject()
        {
            // Without an icon root, icons are parented to this object itself.
            Transform root = null != m_IconRoot ? m_IconRoot : transform;
            GameObject iconObject;
            if (null != m_IconTemplate)
            {
                iconObject = (GameObject)Instantiate(m_IconTemplate);
            }
            else
            {
                // Without a template the icon holds only an Image, so it has no
                // IndicatorBarComponent for the buff.
                iconObject = new GameObject("BuffIcon");
                iconObject.AddComponent<Image>();
            }
            iconObject.transform.SetParent(root, false);
            iconObject.transform.localScale = Vector3.one;
            return iconObject;
        }

        protected void RefreshIcons()
        {
            for (int i = 0; i < m_Icons.Count; i++)
            {
                if (null != m_Icons[i].IconObject)
                {
                    // With m_MaxIconCount 5 and seven icons, indices 0 to 4 show and 5 and 6 hide;
                    // removing index 2 moves the old index 5 to 4, which then shows.
                    m_Icons[i].IconObject.SetActive(i < m_MaxIconCount);
                    m_Icons[i].IconObject.transform.SetSiblingIndex(i);
                }
            }
        }
    }
}
