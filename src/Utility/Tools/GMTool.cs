/*
 * Keeps a registry of debug commands, mapping lower-case names to bool(string[]) delegates found
 * by reflection. RegisterClass creates the single instance on first use and binds each method of a
 * type marked with GmMethodAttribute to a target object. UnRigisterClass removes those names
 * again. The static handle methods look a command up case-insensitively and call it, doing nothing
 * when no instance exists or the name is unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GalriVo.Inverse.Utility.Tools
{
    public class GMTool
    {
        public delegate bool HandleCommandDelegate(string[] Parameters);

        private List<string> m_AllCommands;
        static private GMTool m_Instance;

        /// <summary>
        /// Keys are always lower case. A later registration of the same name replaces the earlier
        /// delegate.
        /// </summary>
        private Dictionary<string, HandleCommandDelegate> m_HandleCommands = new Dictionary<string, HandleCommandDelegate>();

        private Texture2D m_RectTexture;
        private static readonly float ReferenceScreenWidth = 640.0f;
        /// <summary>
        /// Reference layout size that ResizeGUI scales from.
        /// </summary>
        private static readonly float ReferenceScreenHeight = 1136.0f;

        private GMTool()
        {
            CreateGUITextures();
        }

        private void CreateGUITextures()
        {
            m_RectTexture = new Texture2D(1, 1);
            // A single semi-transparent grey pixel. Apply uploads it so the texture can be drawn.
            m_RectTexture.SetPixel(0, 0, new Color(0.3f, 0.3f, 0.3f, 0.7f));
            m_RectTexture.Apply();
        }

        private void HandleCommand()
        {

        }

        public static void HandleSingleCommand(string Command, params string[] parameters)
        {
            // The delegate's result is discarded. HandleSingleCommandAndReturnResult returns it
            // instead.
            if (m_Instance != null && m_Instance.m_HandleCommands.ContainsKey(Command.ToLower()))
            {
                m_Instance.m_HandleCommands[Command.ToLower()](parameters);
            }
        }

        public static bool HandleSingleCommandAndReturnResult(string Command, params string[] parameters)
        {
            if (m_Instance != null && m_Instance.m_HandleCommands.ContainsKey(Command.ToLower()))
            {
                return m_Instance.m_HandleCommands[Command.ToLower()](parameters);
            }
            return false;
        }

        /// <summary>
        /// Requires RegisterClass to have run first, because m_Instance is read without a check.
        /// The search is a case-sensitive substring match against lower-case keys, so a search
        /// containing upper-case letters matches nothing.
        /// </summary>
        public static List<string> AvailableCommands(string search)
        {
            if (string.IsNullOrEmpty(search))
                return new List<string>(m_Instance.m_HandleCommands.Keys);
            return new List<string>(from key in m_Instance.m_HandleCommands.Keys where key.Contains(search) select key);
        }

        public static void GMCommandUI()
        {
        }

        /// <summary>
        /// Scales a rectangle given in 640x1136 reference units to the current screen. For example,
        /// a width of 320 on a screen 1080 pixels wide becomes 540.
        /// </summary>
        private static UnityEngine.Rect ResizeGUI(int x, int y, int width, int height)
        {
            float w = (width / ReferenceScreenWidth);
            float realWidth = w * Screen.width;

            float h = (height / ReferenceScreenHeight);
            float realHeight = h * Screen.height;

            float realX = ((x) / ReferenceScreenWidth) * Screen.width;
            float realY = ((y) / ReferenceScreenHeight) * Screen.height;

            return new Rect(realX, realY, realWidth, realHeight);
        }

        public static void RegisterClass(Type t, object target)
        {
            if (m_Instance == null)
            {
                m_Instance = new GMTool();
            }

            // GetMethods returns only public methods, so only public ones can be registered.
            MethodInfo[] methodArray = t.GetMethods();
            foreach (MethodInfo method in methodArray)
            {
                object[] obj = method.GetCustomAttributes(true);
                foreach (var o in obj)
                {
                    if (o.GetType() == typeof(Attribute.GmMethodAttribute))
                    {
                        // CreateDelegate by name binds an instance method on target. A marked
                        // method must therefore be a public instance method that returns bool and
                        // takes string[]; otherwise this call throws.
                        m_Instance.m_HandleCommands[(o as Attribute.GmMethodAttribute).Name.ToLower()] = (HandleCommandDelegate)Delegate.CreateDelegate(typeof(HandleCommandDelegate), target, method.Name);
                    }
                }                
            }
        }

        public static void UnRigisterClass(Type t, object target)
        {
            if (m_Instance == null)
                return;

            MethodInfo[] methodArray = t.GetMethods();
            foreach (MethodInfo method in methodArray)
            {
                object[] obj = method.GetCustomAttributes(true);
                foreach (var o in obj)
                {
                    if (o.GetType() == typeof(Attribute.GmMethodAttribute))
                    {
                        // Removal goes by name only, so it drops the command even if a different
                        // target registered that name later.
                        m_Instance.m_HandleCommands[(o as Attribute.GmMethodAttribute).Name.ToLower()] = null;
                        m_Instance.m_HandleCommands.Remove((o as Attribute.GmMethodAttribute).Name.ToLower());
                    }
                }
            }
        }
    }
}
