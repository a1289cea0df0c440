/*
 * An empty singleton component: the first Instance access creates a "NewSystem" GameObject,
 * attaches this component, registers it with ManagerList and keeps it across scene loads. Later
 * accesses return that same component, which holds no data or behaviour of its own.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    // New System
    public class NewSystem : MonoBehaviour{

        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
        // 必要方法及數值
        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
        // 建構
        private NewSystem()
        {
            
        }
        // 實體
        private static NewSystem m_Instance;
        
        
        // 取得實體
        public static NewSystem Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    GameObject NewSystemGameObject = new GameObject("NewSystem");

                    m_Instance = NewSystemGameObject.AddComponent<NewSystem>();

                    ManagerList.Instance.AddInToList(NewSystemGameObject);

                    DontDestroyOnLoad(NewSystemGameObject);
                }

                return m_Instance;
            }
        }
        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
    }
}
