using System;

/// <summary>
/// What to do when a step is done: run an action, or send an event to an owner FSM.
/// </summary>
public class ContinueFSM {
	public enum WaitClients { Self, All }

	Action m_Action;
	Action<object> m_ActionValue;
	ContinueFSM m_Owner;
	string m_Event;
	public WaitClients m_WaitClients;

	public ContinueFSM(Action _action, WaitClients _wait = WaitClients.Self) {
		m_Action = _action;
		m_WaitClients = _wait;
	}

	public ContinueFSM(Action<object> _action) {
		m_ActionValue = _action;
	}

	public ContinueFSM(ContinueFSM _owner, string _event, WaitClients _wait) {
		m_Owner = _owner;
		m_Event = _event;
		m_WaitClients = _wait;
	}

	public void Continue(object _value) {
		if (m_Action != null) m_Action();
		else if (m_ActionValue != null) m_ActionValue(_value);
		else if (m_Owner != null) m_Owner.Continue(m_Event);
	}
}
