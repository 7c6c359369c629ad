using System;
using System.Collections.Generic;

/// <summary>
/// Named game events ("oncowinvadd", ...): handlers are registered by name and called when the
/// event is raised.
/// </summary>
public class FTKEventManager {
	public class EventPayload {
		public object m_Sender;
	}

	class Handler {
		public string m_Name;
		public Action<EventPayload> m_Callback;
	}

	int m_NextID;
	Dictionary<int, Handler> m_Handlers = new Dictionary<int, Handler>();

	public int RegisterEvent(string _name, Action<EventPayload> _callback) {
		m_Handlers[m_NextID] = new Handler { m_Name = _name, m_Callback = _callback };
		return m_NextID++;
	}

	public void UnregisterEventById(int _id) {
		m_Handlers.Remove(_id);
	}

	public void TriggerEvent(string _name, EventPayload _payload) {
		foreach (Handler h in new List<Handler>(m_Handlers.Values)) {
			if (h.m_Name == _name) h.m_Callback(_payload);
		}
	}
}
