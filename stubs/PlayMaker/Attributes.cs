// Stand-in for PlayMaker's action attributes and the enums they take.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// PlayMaker's enum has more categories than this one, such as Animator and Tween, so naming
    /// one of those fails to compile against this stub.
    /// </summary>
    public enum ActionCategory
    {
        Animation, Application, Array, Audio, Camera, Character, Color, Convert, Debug, Device, Effects, GameObject,
        GUI, GUIElement, GUILayout, Input, Level, Lights, Logic, Material, Math, Movie, Network, Physics,
        Physics2D, PlayerPrefs, Quaternion, Rect, RenderSettings, ScriptControl, StateMachine, String, Time,
        Transform, Trigonometry, UI, UnityObject, Vector2, Vector3
    }

    public enum UIHint { None, TextArea, Behaviour, Script, Method, Coroutine, Variable, Layer, Tag, Description, ScriptComponent, Comment, FsmName, FsmEvent }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { Text = text; }
        public string Text { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { Category = category; }
        public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
        public string Category { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { Hint = hint; }
        public UIHint Hint { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public ObjectTypeAttribute(Type objectType) { ObjectType = objectType; }
        public Type ObjectType { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionSectionAttribute : Attribute
    {
        public ActionSectionAttribute(string section) { Section = section; }
        public string Section { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }
        public float MinValue { get; }
        public float MaxValue { get; }
    }
}
