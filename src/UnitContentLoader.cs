/*
 * Loads a unit's content and, for hero or enemy units, every skill the unit references, then calls
 * back once all of them have arrived. CreateLoader attaches a new loader component to a
 * "UnitContentLoader" child under the ManagerList object and starts the unit load.
 * UnitContentReady marks the unit as done and counts the outstanding skill loads. Update checks
 * each frame and, once nothing is pending, invokes the callback with null and removes the
 * component.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class UnitContentLoader : MonoBehaviour
    {
        private Action<object> m_LoadCompletedCallback;
        /// <summary>
        /// Number of skill loads that have started but not yet completed.
        /// </summary>
        private int m_Counter = 0;

        private bool m_IsUnitContentReady = false;

        private bool IsReady
        {
            get
            {
                return m_IsUnitContentReady && 0 == m_Counter;
            }
        }

        public static UnitContentLoader CreateLoader(int id, Action<object> callback)
        {
            // Id 0 means there is nothing to load: the callback runs at once with null and no
            // loader is created.
            if (0 == id)
            {
                if (callback != null)
                {
                    callback(null);
                }
                return null;
            }

            var managerList = GameObject.Find("ManagerList");
            // Without a ManagerList object, no loader is made and the callback is never invoked.
            if (null != managerList)
            {
                var loadTransform = managerList.transform.FindChild("UnitContentLoader");
                GameObject loadObject;
                if (null == loadTransform)
                {
                    loadObject = new GameObject("UnitContentLoader");
                    loadObject.transform.SetParent(managerList.transform);
                }
                else
                    loadObject = loadTransform.gameObject;

                if (null != loadObject)
                {
                    // A new component is added on every call, so several loaders can share the one
                    // child object.
                    UnitContentLoader loader = loadObject.AddComponent<UnitContentLoader>();
                    if (null != loader)
                    {
                        loader.Init(id, callback);
                    }

                    return loader;
                }                
            }
            return null;
        }

        private void Init(int id, Action<object> callback)
        {
            m_LoadCompletedCallback = callback;
            try
            {            
                ContentManager.Instance.LoadContent(id, ContentType.CONTENT_UNIT, UnitContentReady);
            }
            catch (Exception)
            {
                Debug.Log("Exception Occurred!!! id: " + id);
                // If the request throws, the unit is treated as ready, so Update still fires the
                // callback and the caller does not wait forever.
                m_IsUnitContentReady = true;
            }
        }

        private void UnitContentReady(object content)
        {
            m_IsUnitContentReady = true;

            if (content is UnitContent)
            {
                UnitContent unit = content as UnitContent;
                if (UnitInfo.GetUnitType(unit.unitTypeID) == "Hero / Enemy")
                {
                    // The counter is raised before each request, so a load that completes
                    // immediately brings it back to its previous value and never below zero.
                    ++m_Counter;
                    ContentManager.Instance.LoadContent(unit.teamSkill.id, ContentType.CONTENT_SKILL, delegate(object resource) { --m_Counter; });

                    if (unit.skillMatchData != null)
                    {
                        for (int i = 0; i < unit.skillMatchData.Count; ++i)
                        {
                            ++m_Counter;
                            ContentManager.Instance.LoadContent(unit.skillMatchData[i].id, ContentType.CONTENT_SKILL, delegate(object resource) { --m_Counter; });
                        }
                    }                   
                }
            }
        }

        private void Update()
        {
            // Ready requires both the unit callback and every skill callback. Destroy removes only
            // this component and leaves the shared child object in place.
            if (IsReady)
            {
                if (m_LoadCompletedCallback != null)
                {
                    m_LoadCompletedCallback(null);
                }
                Destroy(this);
            }
        }
    }
}
