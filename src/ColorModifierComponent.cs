/*
 * Base for components that apply a stored ColorValue: SetColor replaces the value and then calls
 * the subclass hook, while ResetColor applies the current value again through the same hook.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Color modifier component
    /// </summary>
    public abstract class ColorModifierComponent : MonoBehaviour
    {
        public Color ColorValue;

        protected abstract void OnSetColor();

        /// <summary>
        /// Set color only
        /// </summary>
        public void SetColor(Color colorValue)
        {
            ColorValue = colorValue;

            OnSetColor();
        }

        public void ResetColor()
        {
            OnSetColor();
        }
    }
}
