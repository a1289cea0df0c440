/*
 * Runs a loading sequence through TaskManager. It instantiates the active team's spine prefabs at
 * a fixed small scale and position, and destroys them once every load callback has returned. It
 * then tells the loading screen and the level scene FSMs that loading is finished. A static list
 * passes the spawned objects from the loading task to the clearing task, and WaitForTask chains
 * built in Start fix the order of the steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	[AddComponentMenu ("Inverse/GamePlay/PreloaderComponent")]
	public class PreloaderComponent : MonoBehaviour
	{
	    class LoadCharacterSpineTask : Task
	    {
	        /// <summary>
	        /// Counts the loads still waiting for their callback, and IsDone holds only once it is
	        /// back to zero.
	        /// </summary>
	        private int Counter;
	        public override void Start()
	        {
	            TeamInfo ti = TeamSystem.Instance.GetActiveTeam();
	            if(null != ti)
	            {
	                for (int i = 0; i < ti.MemberCount; ++i)
	                {
	                    HeroInfo hi = ti.GetHeroBySlotIndex(i);
	                    // Slots with no hero, an id of zero or no existing resource are skipped
	                    // and never counted.
	                    if (null == hi) { continue; }
	                    int charId = ContentManager.Instance.GetIDFromSpineName(hi.SkeletonData);
	                    if (0 == charId) { continue; }
	                    string charSpineResName = ContentManager.Instance.GetSpineResourceName(charId); 
	                    if (ContentManager.Instance.IsResourceExists(charSpineResName))
	                    {                        
	                        // The counter is raised before Load, so a callback that fires during
	                        // the call cannot take it below zero.
	                        Counter++;
	                        ContentResLoadManager.Instance.Load(charSpineResName, 
	                            delegate(ContentResource resource)
	                            {
	                                // A null resource or null data still reaches the decrement, so
	                                // a failed load does not stall the task.
	                                GameObject prefab = (resource != null) ? resource.GetData<GameObject>(String.Empty) : null;
	                                if (null != prefab)
	                                {
	                                    GameObject go = (GameObject)GameObject.Instantiate(prefab);                                
	                                    if (null != go)
	                                    {
	                                        go.transform.localScale = new Vector3(0.02f, 0.02f);
	                                        go.transform.localPosition = new Vector3(0f, 10f);
	                                        // The instance is kept so that ClearPreloadSpineTask
	                                        // can destroy it later.
	                                        m_PreloadGameObjectList.Add(go);                                 
	                                    }
	                                }   
	                                Counter--;
	                            }
	                        );                     
	                    }
	                       
	                }
	            }                
	        }
	        public override void Update ()
	        {
	        }
	
	        public override void End ()
	        {
	        }
	
	        public override bool IsDone ()
	        {
	            // If no hero was loaded, the counter stays zero and the task is done at once.
	            return 0 == Counter;
	        }       

	    }

        /// <summary>
        /// The list is static so that the nested task instances can reach it without holding a
        /// reference to this component.
        /// </summary>
        static List<GameObject> m_PreloadGameObjectList = new List<GameObject>(16);

		[SerializeField]
		GameObject m_LoadingScreen;

		GameObject m_LevelFSM;

		void Awake ()
		{
			if (null != m_LoadingScreen) {
				m_LoadingScreen.SetActive (true);
			}
			// The object is found by name, and EnterTheGame uses it without a null check, so an
			// object with this name must be in the scene.
			m_LevelFSM = GameObject.Find ("LevelSceneFSM");
		}

		void EnterTheGame ()
		{	
			if (null != m_LoadingScreen) {
				PlayMakerFSM fsm = m_LoadingScreen.GetComponent<PlayMakerFSM>();
				if (null != fsm) {				
					fsm.SendEvent("Execute");
				}
			}
			// The field is cleared after Execute is sent, so a later call does not send it to the
			// screen again.
			m_LoadingScreen = null;

            PlayMakerFSM[] levelSceneFSMs = m_LevelFSM.GetComponents<PlayMakerFSM>();
            if (null != levelSceneFSMs)
            {
                foreach (PlayMakerFSM levelSceneFSM in levelSceneFSMs)
                {
                    // Every FSM on the level object receives LoadingFinished.
                    levelSceneFSM.SendEvent("LoadingFinished");
                }
            }
		}

        //load spine prefabs
		void Start ()
		{
            //warmup shaders
		    Shader.WarmupAllShaders();


		    Task loadCharacterTask = new LoadCharacterSpineTask(); 
	        TaskManager.Instance.AddTask(loadCharacterTask);


            // The clearing task is not queued here, only from the wait callback once loading is
            // done.
            Task clearPreloadedSpineTask = new ClearPreloadSpineTask();
            WaitForTask waitForClearPreloadSpineTask = new WaitForTask(delegate(object param)
            {
                TaskManager.Instance.AddTask(clearPreloadedSpineTask);
            }, null);
            TaskManager.Instance.AddTask(waitForClearPreloadSpineTask);
            waitForClearPreloadSpineTask.WaitFor(loadCharacterTask);


		    WaitForTask waitForEnterTheGame = new WaitForTask(delegate(object param)
		        {
		            EnterTheGame();
		        }, null);
            // This wait refers to a task that is not yet queued. Its IsDone stays false until its
            // Start runs, so EnterTheGame waits until clearing has finished.
            waitForEnterTheGame.WaitFor(clearPreloadedSpineTask);

		    TaskManager.Instance.AddTask(waitForEnterTheGame);

		}     

        /// <summary>
        /// Does nothing and reports done at once, and Start never queues it.
        /// </summary>
        class LoadEffectSpineTask : Task
        {
            public override void Start()
            {
                
            }

            public override void Update()
            {
                
            }

            public override void End()
            {
                
            }

            public override bool IsDone()
            {
                return true;
            }
        }

        class ClearPreloadSpineTask : Task
        {
            private bool m_IsCleared = false;

            public override void Start()
            {
                for (int i = 0; i < m_PreloadGameObjectList.Count; ++i)
                {
                    GameObject.Destroy(m_PreloadGameObjectList[i]);
                }
                // The list is emptied after destroying its objects, so it holds no destroyed
                // objects for a later load.
                m_PreloadGameObjectList.Clear();
                m_IsCleared = true;
            }

            public override void Update()
            {
                
            }

            public override void End()
            {
                
            }

            public override bool IsDone()
            {
                // Done only once Start has run, so a wait on it holds until the task was queued.
                return m_IsCleared;
            }
        }
	}
}
