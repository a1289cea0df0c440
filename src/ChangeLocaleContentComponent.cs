/*
 * Builds a locale picker. On Start it clears the group container, instantiates one toggle item per
 * configured locale, places every item in one toggle group, and switches on the item whose locale
 * matches the current one. The selection is read back later by scanning the container's children
 * for the first item that is on, returning either its locale code or its label. It also sets a
 * content label from a localization key, falling back to the key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace GalriVo.Inverse
{
    public class ChangeLocaleContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected Text m_ContentText;
        [SerializeField]
        protected GameObject m_LocaleGroupObject;
        [SerializeField]
        protected ToggleGroup m_ToggleGroup;
        [SerializeField]
        protected GameObject m_LocaleItemPrefab;

        void Start()
        {
            string currentLocale = SSLocalization.Instance.GetLocale();
            var localeConfigList = SSLocalization.Instance.LocaleConfigList;
            // Nothing is built unless the config list, container, prefab and toggle group are all
            // assigned, and in that case the existing children stay in place.
            if (localeConfigList != null &&  m_LocaleGroupObject != null && m_LocaleItemPrefab != null && m_ToggleGroup != null)
            {
                foreach (Transform child in m_LocaleGroupObject.transform) 
                {
                    // Unity destroys these objects at the end of the frame, so for the rest of
                    // this frame the old children still come before the new ones.
                    GameObject.Destroy(child.gameObject);
                }

                for (int i = 0; i < localeConfigList.Count; ++i)
                {
                    var itemObj = GameObject.Instantiate(m_LocaleItemPrefab);
                    if (itemObj != null)
                    {
                        LocaleItemComponent itemComponent = itemObj.GetComponent<LocaleItemComponent>();

                        if (itemComponent != null)
                        {
                            itemComponent.SetToggleGroup(m_ToggleGroup);
                            itemComponent.SetLabel(localeConfigList[i].Description);
                            itemComponent.Locale = localeConfigList[i].Locale;
                            // Null or empty locale codes never match, so when no entry matches the
                            // current locale, every toggle starts off.
                            if (!String.IsNullOrEmpty(localeConfigList[i].Locale) && localeConfigList[i].Locale.Equals(currentLocale))
                            {
                                itemComponent.Toggle(true);
                            }
                            else
                            {
                                itemComponent.Toggle(false);
                            }
                        }

                        itemObj.transform.SetParent(m_LocaleGroupObject.transform);
                        // Scale is reset after reparenting because SetParent keeps world scale by
                        // default and would otherwise rescale the item under a scaled canvas.
                        itemObj.transform.localScale = Vector3.one;

                    }
                }
            }
        }

        public void SetContentText(string text)
        {
            if (null != m_ContentText)
            {
                string str;
                if (!SSLocalization.Instance.TryGetString(text, out str))
                {
                    str = text;
                }
                m_ContentText.text = str;
            }
        }

        /// <summary>
        /// Returns the locale of the first child whose toggle is on, or an empty string when none
        /// is on or the container is unassigned.
        /// </summary>
        public string GetLocale()
        {
            if (m_LocaleGroupObject != null)
            {
                foreach (Transform child in m_LocaleGroupObject.transform) 
                {
                    LocaleItemComponent localeItem = child.transform.GetComponent<LocaleItemComponent>();
                    if (localeItem != null && localeItem.GetToggle())
                    {
                        return localeItem.Locale;
                    }
                }
            }

            return String.Empty;
        }

        public string GetLocaleDescription()
        {
            if (m_LocaleGroupObject != null)
            {
                foreach (Transform child in m_LocaleGroupObject.transform) 
                {
                    LocaleItemComponent localeItem = child.transform.GetComponent<LocaleItemComponent>();
                    if (localeItem != null && localeItem.GetToggle())
                    {
                        return localeItem.GetLabel();
                    }
                }
            }

            return String.Empty;
        }
    }
}
