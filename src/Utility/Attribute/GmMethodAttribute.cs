/*
 * Marks a method as a GM command and carries the name that GMTool registers it under, matched
 * case-insensitively.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse.Utility.Attribute
{
    [AttributeUsage(AttributeTargets.Method)]
    public class GmMethodAttribute : System.Attribute
    {
        private string m_Name;

        public GmMethodAttribute(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }
    }
}
