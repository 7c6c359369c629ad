/*
 * Serialize reads each listed GameFlow field by reflection into a name-to-value dictionary, turns
 * it into text with FullInspector's FullSerializer and records whose turn it is. Deserialize
 * writes each saved value back to its field.
 */
using System.Collections.Generic;

/// <summary>
/// Game-flow state of a save: GameFlow's members by name, serialized into m_GameFlowStates.
/// </summary>
public class GameStatesSerialize {
	/// <summary>
	/// Each name must be a public instance field of GameFlow, or GetField returns null and the
	/// reflection call fails.
	/// </summary>
	static readonly string[] gGameFlowMembers = { "m_Rules", "m_GameDifficultyType", "m_GameDay", "m_Chaos", "m_LifePool" };

	public string m_GameFlowStates;
	public FTKPlayerID m_PlayerCurrentTurn;
	public bool m_IsAutoSave;

	public void Serialize(bool _isAutoSave) {
		m_IsAutoSave = _isAutoSave;
		Dictionary<string, object> states = new Dictionary<string, object>();
		foreach (string m in gGameFlowMembers)
			states[m] = typeof(GameFlow).GetField(m).GetValue(GameFlow.Instance);
		m_GameFlowStates = FullInspector.SerializationHelpers.SerializeToContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(states);
		m_PlayerCurrentTurn = GameFlowMC.Instance.m_PlayerCurrentTurn;
	}

	public void Deserialize() {
		// Only keys present in the saved text are written, so a field absent from an older save
		// keeps its current value.
		var states = FullInspector.SerializationHelpers.DeserializeFromContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(m_GameFlowStates);
		foreach (KeyValuePair<string, object> kv in states)
			typeof(GameFlow).GetField(kv.Key).SetValue(GameFlow.Instance, kv.Value);
	}
}
