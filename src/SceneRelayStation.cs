using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Hands work from one scene to the next: a scene that loads another (for example a level that
    /// ends and loads "MainMenu" to show its result) leaves actions on the target scene's relay
    /// object, and the target scene runs them when it is entered. A plain static singleton, so it
    /// outlives scene loads.
    /// </summary>
    public class SceneRelayStation
    {
        private static SceneRelayStation m_Instance = null;
        public static SceneRelayStation Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new SceneRelayStation();
                }
                return m_Instance;
            }
        }

        private readonly SceneRelayObject m_MainMenuObject = new SceneRelayObject();

        /// <summary>
        /// Entered by MainMenu.Start, after the page systems of the scene have registered.
        /// </summary>
        public SceneRelayObject MainMenuObject
        {
            get { return m_MainMenuObject; }
        }

        private SceneRelayStation()
        {
        }
    }

    /// <summary>
    /// The actions waiting for one scene, run once, in the order they were left, on the next
    /// OnEnterScene.
    /// </summary>
    public class SceneRelayObject
    {
        private readonly List<Action> m_EnterSceneActions = new List<Action>();

        /// <summary>
        /// Leaves an action for the next time this scene is entered.
        /// </summary>
        public void RelayOnEnterScene(Action action)
        {
            if (action != null)
            {
                m_EnterSceneActions.Add(action);
            }
        }

        /// <summary>
        /// Runs and clears the relayed actions; an action may relay another one for the next entry.
        /// </summary>
        public void OnEnterScene()
        {
            Action[] actions = m_EnterSceneActions.ToArray();
            m_EnterSceneActions.Clear();

            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
