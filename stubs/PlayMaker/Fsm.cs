// Stand-in for PlayMaker's runtime: FsmStateAction, Fsm (it keeps the events that reach it, and
// the active FsmState the host puts it in), the variables, FsmEvent, FsmOwnerDefault and
// PlayMakerFSM. FSM graphs are engine assets and none exists here: the host sets an action's Fsm
// and calls its OnEnter/OnUpdate as a state would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmStateAction
    {
        private Fsm m_Fsm;
        public Fsm Fsm { get { return m_Fsm; } set { m_Fsm = value; if (value != null && Owner == null) Owner = value.GameObject; } }
        public GameObject Owner { get; set; }
        public bool Finished { get; private set; }
        public bool Enabled { get; set; } = true;

        public virtual void Reset() { }
        public virtual void Awake() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }
        public void Finish() { Finished = true; }
    }

    [Serializable]
    public class Fsm
    {
        public Fsm() { Variables = new FsmVariables(); }
        public string Name { get; set; } = "FSM";
        public MonoBehaviour Owner { get; set; }
        public GameObject GameObject { get { return Owner != null ? Owner.gameObject : null; } }
        public FsmVariables Variables { get; set; }
        /// <summary>The state the host has the FSM in, with the actions it runs.</summary>
        public FsmState ActiveState { get; set; }
        public string ActiveStateName
        {
            get { return ActiveState != null ? ActiveState.Name : ""; }
            set { ActiveState = new FsmState { Name = value }; }
        }
        /// <summary>The names of the events sent to this FSM, oldest first.</summary>
        public List<string> ReceivedEvents { get; } = new List<string>();

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) Event(fsmEvent.Name);
        }
        public void Event(string fsmEventName)
        {
            if (!string.IsNullOrEmpty(fsmEventName)) ReceivedEvents.Add(fsmEventName);
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
        }
    }

    public class FsmState
    {
        public string Name { get; set; } = "";
        public FsmStateAction[] Actions { get; set; } = new FsmStateAction[0];
    }

    public class FsmEvent
    {
        public FsmEvent(string name) { Name = name; }
        public string Name { get; private set; }
        public static FsmEvent Finished { get; } = new FsmEvent("FINISHED");
        public static FsmEvent GetFsmEvent(string name) { return new FsmEvent(name); }
        public override string ToString() { return Name; }
    }

    public enum OwnerDefaultOption { UseOwner = 0, SpecifyGameObject = 1 }

    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; } = new FsmGameObject();
    }
}

/// <summary>The PlayMaker component: an FSM on a GameObject, found by FsmName.</summary>
public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField] private HutongGames.PlayMaker.Fsm fsm;

    public HutongGames.PlayMaker.Fsm Fsm
    {
        get
        {
            if (fsm == null) fsm = new HutongGames.PlayMaker.Fsm();
            fsm.Owner = this;
            return fsm;
        }
    }
    public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
    public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return Fsm.Variables; } }
    public string ActiveStateName { get { return Fsm.ActiveStateName; } }
    public void SendEvent(string eventName) { Fsm.Event(eventName); }
}
