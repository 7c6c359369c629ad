using System.Collections.Generic;
using UnityEngine;
using GridEditor;

/// <summary>
/// A hero on the map: where it stands, its stats, items, input and HUD, and the dummy standing in
/// for it in a fight.
/// </summary>
public class CharacterOverworld : MonoBehaviour {
	/// <summary>Health each party member in the fight gains from a party heal.</summary>
	public static int gPartyHealAmount = 5;

	public CharacterStats m_CharacterStats;
	public CharacterDummy m_CurrentDummy;
	public FTKPlayerID m_FTKPlayerID;
	/// <summary>Id of the network player who controls this hero.</summary>
	public int m_OwnerID = 1;
	public HexLand m_HexLand;
	/// <summary>The hex land the hero last stood on.</summary>
	public HexLand m_LastHexLand;
	public bool m_IsUseMouse;
	public PlayerInventory m_PlayerInventory = new PlayerInventory();
	public Rewired.Player m_RewiredPlayer;
	public uiPlayMainHud m_UIPlayMainHud;
	public bool m_WaitForRespawn;
	public FTK_itembase.ID m_WeaponID;
	/// <summary>HUD texts shown over the hero, oldest first.</summary>
	public List<string> m_HudTexts = new List<string>();
	/// <summary>How often the hero's controller was made to vibrate.</summary>
	public int m_VibrateCount;

	public bool IsOwner { get { return m_OwnerID == PhotonNetwork.player.ID; } }

	/// <summary>A dungeon holds the party: no one flees from a fight inside.</summary>
	public bool CanFlee() {
		return !(GetPOI() is MiniHexDungeon);
	}

	/// <summary>A godsbeard on the belt heals the party.</summary>
	public bool CanPartyHeal() {
		return m_CharacterStats.m_BeltItems.Contains(FTK_itembase.ID.godsbeard);
	}

	/// <summary>A shield taunts.</summary>
	public bool CanTaunt() {
		foreach (FTK_itembase.ID id in m_CharacterStats.m_EquippedItems) {
			if (FTK_itembaseDB.Get(id).m_ObjectType == FTK_itembase.ObjectType.shield) return true;
		}
		return false;
	}

	/// <summary>Uses up a godsbeard; every party member in the fight gains gPartyHealAmount health.</summary>
	public void DoPartyHeal() {
		m_CharacterStats.StealBeltItem(FTK_itembase.ID.godsbeard, true);
		foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds) {
			if (cow.m_CharacterStats.m_IsInCombat) cow.m_CharacterStats.GainSpecificHealth(gPartyHealAmount);
		}
	}

	/// <summary>The hero's dummy in the encounter session, or null when it has none.</summary>
	public CharacterDummy GetCombatDummy() {
		CharacterDummy d;
		EncounterSession.Instance.m_PlayerDummies.TryGetValue(m_FTKPlayerID, out d);
		return d;
	}

	public CharacterDummy GetCurrentDummy() {
		return m_CurrentDummy;
	}

	public MiniHexInfo GetPOI() {
		return m_HexLand != null ? m_HexLand.GetPOI() : null;
	}

	/// <summary>The hero's turn ends: no moves are left.</summary>
	public void ResetPlayerAction() {
		m_CharacterStats.m_Movement = 0;
	}

	public void UpdatePlayerAction(int _moves) {
		m_CharacterStats.m_Movement = System.Math.Max(0, m_CharacterStats.m_Movement + _moves);
	}

	public void AddSkipTurnsSync(int _turns) {
		m_CharacterStats.m_SkipTurns += _turns;
		m_CharacterStats.SyncMember("m_SkipTurns");
	}

	public void SnapTo(HexLand _hex) {
		m_HexLand = m_LastHexLand = _hex;
		transform.position = _hex.m_Position;
	}

	public void SpawnHudText(string _text, string _icon, bool _big) {
		m_HudTexts.Add(_text);
	}

	public void Vibrate() {
		m_VibrateCount++;
	}
}
