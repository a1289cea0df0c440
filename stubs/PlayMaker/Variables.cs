// Stand-in for PlayMaker's variables: named values with implicit conversions, FsmVar (a variable
// or a value of a given type) and FsmVariables (found or made by name).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable
    {
        public string Name { get; set; } = "";
        /// <summary>
        /// IsNone below is a flag of its own that nothing here sets from UseVariable or Name, while
        /// PlayMaker works it out as UseVariable being set with an empty Name.
        /// </summary>
        public bool UseVariable { get; set; }
        /// <summary>A variable slot set to "None" in the editor.</summary>
        public bool IsNone { get; set; }
        public abstract object RawValue { get; set; }
        public override string ToString() { return RawValue == null ? "None" : RawValue.ToString(); }
    }

    public abstract class FsmValue<T> : NamedVariable
    {
        protected FsmValue() { }
        protected FsmValue(string name) { Name = name; }
        public virtual T Value { get; set; }
        public override object RawValue { get { return Value; } set { Value = (T)value; } }
    }

    public class FsmFloat : FsmValue<float>
    {
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }
    public class FsmInt : FsmValue<int>
    {
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }
    public class FsmBool : FsmValue<bool>
    {
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }
    public class FsmString : FsmValue<string>
    {
        public FsmString() { Value = ""; }
        public FsmString(string name) : base(name) { Value = ""; }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }
    public class FsmVector2 : FsmValue<Vector2>
    {
        public FsmVector2() { }
        public FsmVector2(string name) : base(name) { }
        public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
    }
    public class FsmVector3 : FsmValue<Vector3>
    {
        public FsmVector3() { }
        public FsmVector3(string name) : base(name) { }
        public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
    }
    public class FsmColor : FsmValue<Color>
    {
        public FsmColor() { }
        public FsmColor(string name) : base(name) { }
        public static implicit operator FsmColor(Color value) { return new FsmColor { Value = value }; }
    }
    public class FsmGameObject : FsmValue<GameObject>
    {
        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }
        public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
    }
    public class FsmObject : FsmValue<UnityEngine.Object>
    {
        public FsmObject() { }
        public FsmObject(string name) : base(name) { }
        /// <summary>The type the editor sets on the variable; values are of it.</summary>
        public Type ObjectType { get; set; } = typeof(UnityEngine.Object);
        public static implicit operator FsmObject(UnityEngine.Object value) { return new FsmObject { Value = value }; }
    }

    public enum VariableType { Unknown = -1, Float = 0, Int = 1, Bool = 2, GameObject = 3, String = 4, Vector2 = 5, Vector3 = 6, Color = 7, Object = 11 }

    /// <summary>A parameter slot: either a named variable (read by UpdateValue) or a plain value.</summary>
    public class FsmVar
    {
        private object m_Value;
        public FsmVar() { }
        public FsmVar(NamedVariable variable) { NamedVar = variable; }
        public NamedVariable NamedVar { get; set; }
        public VariableType Type { get; set; } = VariableType.Unknown;
        public bool IsNone { get { return NamedVar == null || NamedVar.IsNone; } }

        public void UpdateValue() { if (NamedVar != null) m_Value = NamedVar.RawValue; }
        public object GetValue() { return m_Value; }
        public void SetValue(object value)
        {
            m_Value = value;
            if (NamedVar != null) NamedVar.RawValue = value;
        }
    }

    public class FsmVariables
    {
        private readonly Dictionary<string, NamedVariable> m_Variables = new Dictionary<string, NamedVariable>();

        public NamedVariable GetVariable(string name)
        {
            m_Variables.TryGetValue(name, out NamedVariable v);
            return v;
        }
        public void Add(NamedVariable variable) { m_Variables[variable.Name] = variable; }

        private T Get<T>(string name) where T : NamedVariable, new()
        {
            // A name holds one variable of any type, so asking for another type under a used name
            // replaces the old variable in the table; PlayMaker keeps each type's variables in
            // lists of their own.
            if (m_Variables.TryGetValue(name, out NamedVariable v) && v is T found) return found;
            T made = new T { Name = name };
            m_Variables[name] = made;
            return made;
        }
        public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
        public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
        public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
        public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
        public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
        /// <summary>
        /// Finds or makes the variable just as GetFsmGameObject does, so it never gives null,
        /// unlike PlayMaker, whose FindFsmGameObject gives null when no variable has that name.
        /// </summary>
        public FsmGameObject FindFsmGameObject(string name) { return Get<FsmGameObject>(name); }
    }
}
