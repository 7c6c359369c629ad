// The party and its fight: two heroes with stats, items and combat dummies, an enemy
// party in the encounter session, the slot legend, the overlay camera, and on the map a dungeon,
// a mini encounter and the airship as the heroes' boat.
using System.Collections.Generic;
using GridEditor;
using UnityEngine;

public partial class Scene {
	/// <summary>
	/// Built by MakeHero with player IDs 1 and 2, the same IDs GameFlowMC lists as in-game players.
	/// </summary>
	public CharacterOverworld m_Hero1, m_Hero2;
	/// <summary>A goblin (the current enemy), a bat, a spider (immune to distraction) and a dead bat, by diorama index.</summary>
	public List<EnemyDummy> m_Enemies = new List<EnemyDummy>();
	/// <summary>
	/// These three stay null when BuildParty stops early because there is no land at (-3,0);
	/// EnterDungeon and the outcome setup words need them set.
	/// </summary>
	public MiniHexDungeon m_Dungeon;
	public MiniHexBoat m_Boat;
	public MiniEncounter m_Encounter;
	public SubPanelBaseBase m_Panel;
	/// <summary>Events the panel's owner flow received.</summary>
	public List<string> m_PanelEvents = new List<string>();

	public static HexLand Land(int _x, int _y) {
		return FTKHub.Instance.GetHexLand(new HexLandID(_x, _y));
	}

	/// <summary>
	/// EncounterSession is made before the heroes and enemies because MakeHero and MakeEnemy file
	/// their dummies in its dictionaries; everything after the land check runs only when land
	/// (-3,0) exists.
	/// </summary>
	void BuildParty() {
		// Starts off; the droll command switches it with its haunt word.
		HauntManager.gRoyalDrollActive = false;
		Make<FTKHex>("FTKHex").gameObject.SetActive(true);
		uiSlotLegend legend = Make<uiSlotLegend>("uiSlotLegend");
		legend.m_LegendOn = true;
		legend.gameObject.SetActive(true);
		OverlayCamera oc = Make<OverlayCamera>("OverlayCamera");
		oc.m_Camera = oc.gameObject.AddComponent<Camera>();
		oc.gameObject.SetActive(true);
		EncounterSession es = Make<EncounterSession>("EncounterSession");
		es.m_IsInCombat = true;
		es.gameObject.SetActive(true);
		Make<EncounterSessionMC>("EncounterSessionMC").gameObject.SetActive(true);

		m_Hero1 = MakeHero("Hero1", 1, FTK_itembase.ID.swordA, 0.7f);
		m_Hero1.m_CharacterStats.m_BeltItems.AddRange(new[] { FTK_itembase.ID.herbRed, FTK_itembase.ID.godsbeard });
		m_Hero1.m_CharacterStats.m_PackItems.AddRange(new[] { FTK_itembase.ID.staffA, FTK_itembase.ID.herbRed, FTK_itembase.ID.orbFire });
		m_Hero1.m_CharacterStats.m_EquippedItems.AddRange(new[] { FTK_itembase.ID.shieldA, FTK_itembase.ID.helmetA });
		m_Hero1.m_CharacterStats.m_CharacterClass = FTK_playerGameStart.ID.Blacksmith;
		m_Hero2 = MakeHero("Hero2", 2, FTK_itembase.ID.gunA, 0.6f);
		m_Hero2.m_CharacterStats.m_CharacterClass = FTK_playerGameStart.ID.Hunter;
		m_Hero2.m_CharacterStats.m_CharacterSkills.m_Encourage = true;
		m_Hero2.m_CharacterStats.m_CharacterSkills.m_Distract = true;
		m_Hero2.m_CharacterStats.m_BeltItems.Add(FTK_itembase.ID.herbRed);
		// Hero2's gun holds one round and starts with none loaded.
		m_Hero2.m_CurrentDummy.m_EventListener.m_Weapon.m_AmmoCapacity = 1;
		m_Hero2.m_CurrentDummy.m_CurrentAmmo = 0;

		FTK_enemyCombat.ID[] enemies = { FTK_enemyCombat.ID.goblinA, FTK_enemyCombat.ID.batA, FTK_enemyCombat.ID.spiderA, FTK_enemyCombat.ID.batA };
		// i < 3 is false only for the last entry, so the second bat, at index 3, is the one made
		// dead; its FID is 101 + 3 = 104.
		for (int i = 0; i < enemies.Length; i++) m_Enemies.Add(MakeEnemy(enemies[i], i, i < 3));
		es.m_CurrentEnemy = m_Enemies[0].FID;
		GameLogic.Instance.m_CurrentCombatCOW = m_Hero1;

		m_Panel = Make<SubPanelBaseBase>("EncounterPanel");
		// Each event the owner's flow receives is stored as a string, which the event command
		// prints as the panel flow.
		m_Panel.m_Owner = new SubPanelOwner { m_ContinueFSM = new ContinueFSM((object _event) => m_PanelEvents.Add((string)_event)) };
		m_Panel.gameObject.SetActive(true);
		if (Land(-3, 0) == null) return;

		m_Hero1.SnapTo(Land(-3, 0));
		m_Hero2.SnapTo(Land(-3, 0));
		// The airship mini hex placed on land (10,10) is reached through that land's POI; the cast
		// needs that POI to be a MiniHexBoat.
		m_Boat = (MiniHexBoat)Land(10, 10).m_POI;
		m_Dungeon = Make<MiniHexDungeon>("Dungeon");
		m_Dungeon.m_Type = MiniHexInfo.MiniHexType.Dungeon;
		m_Dungeon.m_DisplayValue = 1;
		m_Dungeon.m_EncounterType = MiniHexDungeon.EncounterType.DungeonMiniEncounter;
		m_Dungeon.m_Rooms.AddRange(new[] { FTK_miniEncounter.ID.emptyHall, FTK_miniEncounter.ID.TreasureChest, FTK_miniEncounter.ID.goblinDen, FTK_miniEncounter.ID.emptyHall, FTK_miniEncounter.ID.TreasureChest });
		m_Dungeon.m_CurrentRoom = 2;
		m_Dungeon.m_HexLand = Land(7, 0);
		// The dungeon becomes the POI of land (7,0) and takes that land's position.
		m_Dungeon.m_HexLand.m_POI = m_Dungeon;
		m_Dungeon.transform.position = m_Dungeon.m_HexLand.m_Position;
		m_Dungeon.gameObject.SetActive(true);
		m_Encounter = Make<MiniEncounter>("MiniEncounter");
		m_Encounter.m_Type = FTK_miniEncounter.ID.goblinDen;
		m_Encounter.m_HexLand = Land(0, 10);
		m_Encounter.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds a hero and its combat dummy, linked both ways through m_CurrentDummy and
	/// m_CharacterOverworld and sharing one FTKPlayerID; the dummy is filed in EncounterSession by
	/// that ID and the hero added to FTKHub's list.
	/// </summary>
	CharacterOverworld MakeHero(string _name, int _id, FTK_itembase.ID _weapon, float _skill) {
		CharacterOverworld cow = Make<CharacterOverworld>(_name);
		CharacterStats cs = cow.m_CharacterStats = cow.gameObject.AddComponent<CharacterStats>();
		cs.m_CharacterName = _name;
		cs.m_Gold = 10;
		cs.m_XP = 30;
		cs.m_FocusPoints = 2;
		cs.m_Movement = 3;
		cs.m_IsInCombat = true;
		// The loop starts at 1, so skill entry 0 keeps its value and every other entry gets
		// _skill.
		for (int i = 1; i < cs.m_Skills.Length; i++) cs.m_Skills[i] = _skill;
		// The weapon is equipped before BuildParty adds more, so Hero1's equipped list reads
		// sword, shield, helmet.
		cs.m_EquippedItems.Add(_weapon);
		cow.m_FTKPlayerID = new FTKPlayerID(_id);
		cow.m_RewiredPlayer = new Rewired.Player(_id);
		cow.m_WeaponID = _weapon;
		CharacterDummy d = Make<CharacterDummy>(_name + "Dummy");
		d.m_CharacterOverworld = cow;
		d.FID = cow.m_FTKPlayerID;
		d.m_EventListener = Make<CharacterEventListener>("Body", d.transform);
		d.m_EventListener.m_Weapon = new Weapon { m_ID = _weapon };
		d.m_EventListener.gameObject.SetActive(true);
		d.gameObject.SetActive(true);
		cow.m_CurrentDummy = d;
		EncounterSession.Instance.m_PlayerDummies[cow.m_FTKPlayerID] = d;
		cow.gameObject.SetActive(true);
		FTKHub.Instance.m_CharacterOverworlds.Add(cow);
		return cow;
	}

	/// <summary>Enemies stand in a row in front of the overlay camera, each over a capsule the mouse can hit.</summary>
	EnemyDummy MakeEnemy(FTK_enemyCombat.ID _id, int _index, bool _alive) {
		// Names join the enemy id and index, such as goblinA_0, so the two bats get distinct
		// names.
		EnemyDummy e = Make<EnemyDummy>(_id + "_" + _index);
		e.m_EnemyCombat = FTK_enemyCombatDB.Get(_id);
		// FIDs start at 101 so they stay apart from the heroes' 1 and 2.
		e.FID = new FTKPlayerID(101 + _index);
		e.m_DioramaTargetIndex = _index;
		e.m_IsAlive = _alive;
		// x = -3 + 2 × index puts the four enemies at -3, -1, 1 and 3.
		e.transform.position = new Vector3(-3f + 2f * _index, 0f, 10f);
		Collider capsule = Make<Collider>("Capsule", e.transform);
		capsule.gameObject.layer = LayerMask.NameToLayer("DummyCapsule");
		capsule.gameObject.SetActive(true);
		e.gameObject.SetActive(true);
		EncounterSession.Instance.m_EnemyDummies[e.FID] = e;
		return e;
	}

	/// <summary>Both heroes go into the dungeon and take part in its encounter.</summary>
	public void EnterDungeon() {
		// Needs the map part of BuildParty, which alone sets m_Dungeon; each hero is snapped onto
		// the dungeon's land and queued for the vote in turn.
		foreach (CharacterOverworld cow in new[] { m_Hero1, m_Hero2 }) {
			cow.SnapTo(m_Dungeon.m_HexLand);
			EncounterSessionMC.Instance.m_VoteQueue.Add(cow.m_FTKPlayerID);
		}
	}
}
