using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using GridEditor;

/// <summary>
/// A point of interest sitting on one hex land: town, enemy, hazard, ship...
/// </summary>
public class MiniHexInfo : FTKNetworkNonMC {
	public enum MiniHexType { Town, Enemy, EnemyCamp, Poison, Fire, Volcano, Chaos, MiniEncounter, Ship, Dungeon }

	/// <summary>The item each encounter's loot gives, by encounter id.</summary>
	static readonly Dictionary<string, FTK_itembase.ID> gLoot = new Dictionary<string, FTK_itembase.ID> {
		{ FTK_miniEncounter.ID.TreasureChest.ToString(), FTK_itembase.ID.herbRed },
		{ FTK_miniEncounter.ID.goblinDen.ToString(), FTK_itembase.ID.swordA },
	};

	public MiniHexType m_Type;
	/// <summary>The POI's visual object; a character listener on it marks the head.</summary>
	public GameObject m_AttachedObject;
	/// <summary>Value shown on the map, e.g. turns lost there.</summary>
	public int m_DisplayValue;
	[NonSerialized]
	public HexLand m_HexLand;

	/// <summary>
	/// Reads the instantiation data {resume, hex land x, hex land y}, sits on that hex land and
	/// registers in GameLogic.m_MiniHexList.
	/// </summary>
	public void PostAwake() {
		object[] data = GetComponent<PhotonView>().instantiationData;
		m_HexLand = FTKHub.Instance.GetHexLand(new HexLandID((int)data[1], (int)data[2]));
		m_HexLand.m_POI = this;
		transform.position = m_HexLand.m_Position;
		List<MiniHexInfo> list = GameLogic.Instance.GetPOIList(m_Type);
		if (list == null) {
			list = new List<MiniHexInfo>();
			GameLogic.Instance.m_MiniHexList[m_Type] = list;
		}
		list.Add(this);
	}

	public object[] GetInstantiationData() {
		return new object[] { false, m_HexLand.m_ID.m_X, m_HexLand.m_ID.m_Y };
	}

	/// <summary>The POI's state: m_DisplayValue and the public fields a subclass adds (a boat's health...).</summary>
	public string StateDataSerialize(bool _isSave) {
		Dictionary<string, object> state = new Dictionary<string, object> { { "m_DisplayValue", m_DisplayValue } };
		for (Type t = GetType(); t != typeof(MiniHexInfo); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				state[f.Name] = f.GetValue(this);
		}
		return FullInspector.SerializationHelpers.SerializeToContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(state);
	}

	/// <summary>Restores StateDataSerialize output; an empty state keeps the defaults.</summary>
	public void StateDataDeserialize(string _state) {
		if (string.IsNullOrEmpty(_state)) return;
		var state = FullInspector.SerializationHelpers.DeserializeFromContent<Dictionary<string, object>, FullInspector.FullSerializerSerializer>(_state);
		foreach (KeyValuePair<string, object> kv in state)
			GetType().GetField(kv.Key).SetValue(this, kv.Value);
	}

	public int GetPOIDisplayValue() {
		return m_DisplayValue;
	}

	/// <summary>
	/// Gives the loot of encounter _lootID to the hero (none when it has no loot), shows the title
	/// and message, then continues.
	/// </summary>
	public static void DeliverLootToPlayer(CharacterOverworld _cow, MiniHexDungeon.EncounterType _type, string _lootID, string _title, string _msg, ContinueFSM _continue) {
		FTK_itembase.ID item;
		if (gLoot.TryGetValue(_lootID, out item)) _cow.m_CharacterStats.AddItem(item);
		_cow.SpawnHudText(_title, _msg, false);
		_continue.Continue(null);
	}
}
