/*
 * Handles the slot-roll side of checks. It shows and resets the row of slot images, decides
 * whether an ally's encourage or distract ability steps into an attack roll, and turns a finished
 * roll's output meaning into game effects. There are three appliers: one for quick overworld
 * rolls, one for overworld event rolls that steer the encounter state machine, and one for dungeon
 * rolls that also advance the mini-encounter through the encounter session. Each applier branches
 * on the output's meaning, acts mostly on the owning client, and resets the character's spent
 * focus. SetPreSlotRoll activates the slot row before a roll, and ResetSlots blanks and hides it
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using GridEditor;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

/// <summary>
/// Networked base for slot systems. Subclasses can override the reset, per-slot-rolled and pre-roll
/// methods, while the ally checks and outcome appliers are shared as they stand.
/// </summary>
public class SlotSystemBase : FTKNetworkNonMC
{
	public static string RoyalDrollSlotValue = "scourgeCslot";

	public enum SlotType
    {
		none,
		action,
		flee,
		shieldtaunt,
		attack,
		doorbash,
		trapproceed,
		trapdisarm,
		dungeonminiencounter
	}

	public GameObject m_SlotParent;
	public Sprite m_SlotBlank;
	/// <summary>
	/// The default array holds nine slots. SetPreSlotRoll walks this array, so no more slots can be
	/// shown than its length, whatever amount is requested.
	/// </summary>
	public SlotProperty[] m_Slots = new SlotProperty[9];
	public AkEventID m_SlotSuccessSoundID;
	public AkEventID m_SlotFailSoundID;
	/// <summary>
	/// Runtime-only flag, excluded from Unity serialization so it never keeps a value saved in the
	/// inspector.
	/// </summary>
	[System.NonSerialized]
	public bool m_Skip;

	public virtual void ResetSlots()
	{
		// Blanking every result image first means the next SetPreSlotRoll starts from empty faces
		// instead of the previous roll's results.
		foreach (SlotProperty slot in m_Slots)
		{
			slot.m_result.sprite = m_SlotBlank;
		}
		m_SlotParent.SetActive(false);

		// The legend is a shared singleton and is disengaged only while it is on, so a reset with
		// the legend already off leaves it alone.
		if (uiSlotLegend.Instance.m_LegendOn)
        {
			uiSlotLegend.Instance.DisengageSlotLegend();
		}
	}

	/// <summary>
	/// Empty hook that takes the running success count and spent focus; the base class ignores
	/// both.
	/// </summary>
	public virtual void OnEachSlotRolledEvent(int _currentSuccess, int _spentFocus)
	{
		//overrideable
	}

	public virtual void SetPreSlotRoll(int _amount, int _spentFocus, string _goodSlot, bool _deadSlotPreview, bool _allowSound = true)
	{
		m_SlotParent.SetActive(true);

		// Slots below _amount are shown and the rest are hidden. For example, _amount 5 and
		// _spentFocus 2 with no dead preview shows slots 0 to 4, flags slots 0 and 1 as skipped,
		// plays the success sound on slot 0 only, and hides slots 5 to 8.
		for (int i = 0; i < m_Slots.Length; i++)
		{
			string goodSlot = _goodSlot;
			// The first _spentFocus slots get the skip flag, except in a dead-slot preview, where
			// every shown slot is passed false.
			bool skipSlot = i < _spentFocus && !_deadSlotPreview;
			// At most one success sound plays per roll, on the first slot, and only when focus was
			// spent; _allowSound can silence it.
			bool successSound = i == 0 && _spentFocus > 0;
			if (!_allowSound) successSound = false;

			if (i < _amount)
			{
				m_Slots[i].Show(this, goodSlot, false, true, _deadSlotPreview, skipSlot, false, successSound);
			}
			else m_Slots[i].gameObject.SetActive(false);
		}

		// Slots were just toggled on and off, so the layout is rebuilt at once; this lets the row
		// size and position be correct in the same frame.
		LayoutRebuilder.ForceRebuildLayoutImmediate(m_SlotParent.GetComponent<RectTransform>());
	}

	public bool DidAttackerGetEncouragedSlot(CharacterDummy _attacker)
	{
		List<CharacterDummy> allies = new List<CharacterDummy>();
		
		// Encouragement comes from the attacker's own side. Enemy attackers look among the other
		// combat enemies, and anyone else looks among the other combat players.
		if (_attacker is EnemyDummy)
			allies = EncounterSession.Instance.GetOtherCombatEnemyMembers((EnemyDummy)_attacker);
		else allies = EncounterSession.Instance.GetOtherCombatPlayerMembers(_attacker);

		foreach (CharacterDummy a in allies)
		{
			// Allies are checked in list order, and each ally who can encourage gets its own 35%
			// roll. The first success plays the ability and stops the loop. With two eligible
			// allies the chance is 1 - 0.65 × 0.65 = 57.75%; with no allies the result is false.
			if (a.CanEncourage() && UnityEngine.Random.value < 0.35f) //35%
			{
				a.PlayCharacterAbilityEvent(CharacterEventListener.CombatAnimTrigger.ItemUse, false, FTKHub.Localized<TextMisc>("STR_HudEncourage"), "Play_com_abi_encourage");
				return true;
			}
		}

		return false;
	}

	public bool DidRoyalDrollTakeSlot()
    {
		// Delegates entirely to the haunt manager's check, passing true.
		return HauntManager.IsRoyalDrollActive(true);
	}

	public bool DidAttackerGetDistractedSlot(CharacterDummy _attacker, CharacterDummy _victim, int _slotTotal)
	{
		//enemies use power so ignore this
		if (_attacker is EnemyDummy)
		{
			if (((EnemyDummy)_attacker).m_EnemyCombat.m_ImmuneDistract)
				return false;
		}
		else if (_attacker.m_CharacterOverworld.m_CharacterStats.SpentFocus > 0) return false;

		// Distraction comes from the victim's side, so the victim's teammates are the ones who can
		// put off the attacker.
		List<CharacterDummy> allies = new List<CharacterDummy>();

		if (_victim is EnemyDummy)
			allies = EncounterSession.Instance.GetOtherCombatEnemyMembers((EnemyDummy)_victim);
		else allies = EncounterSession.Instance.GetOtherCombatPlayerMembers(_victim);

		// Shuffling stops the first listed ally from always getting the first and best chance.
		FTKUtil.Shuffle(allies);

		// The chance falls by 20% for each slot. A slotTotal of 0 gives 15%, 3 gives 0.15 × 0.512
		// = 7.68%, and 5 gives about 4.9%. Every eligible ally rolls against the same chance.
		float chance = 0.15f * Mathf.Pow(0.8f, _slotTotal);

		foreach (CharacterDummy a in allies)
		{
			if (a.CanDistract() && UnityEngine.Random.value < chance)
			{
				a.PlayCharacterAbilityEvent(CharacterEventListener.CombatAnimTrigger.ItemUse, false, FTKHub.Localized<TextMisc>("STR_HudDistract"), "Play_com_abi_distraction");
				return true;
			}
		}

		return false;
	}

	public void ApplyQuickSlotOutputMeaning(CharacterOverworld _cow, uiSlotLegend.SlotOutput _output)
    {
		bool good = true;

		// Only the owning client applies a quick outcome. Effects on other characters or shared
		// state reach the other clients through the RPC and sync calls inside each case.
		if (_cow.IsOwner)
		{
			// Spent focus is cleared before the switch, so it is reset even when the meaning is
			// unhandled and no HUD text follows.
			_cow.m_CharacterStats.ResetSpentFocus();

			switch (_output.m_Meaning)
			{
				case (FTK_slotOutputMeaning.ID.ChaosUp):
					// Once chaos is full, no further increment is sent; a chaos event is queued
					// instead.
					if (GameFlow.Instance.FullChaos)
					{
                        GameLogic.Instance.QueueEvent(GameLogic.EventType.Chaos, 1, null);
                    }
					else GameFlow.Instance.RPCAllSelf("SetChaos", GameFlow.Instance.m_Chaos + 1);
					break;
				case (FTK_slotOutputMeaning.ID.ChaosDown):
					int breakChaos = _output.m_Value;
					// Abs makes the sign of the stored value irrelevant, so a value of -2 or 2
					// both reduce chaos by 2.
					GameFlow.Instance.RPCAllSelf("ReduceChaos", Mathf.Abs(breakChaos));
					break;
				case (FTK_slotOutputMeaning.ID.ResetChaos):
					GameFlow.Instance.RPCAllSelf("SetChaos", 0);
					break;
				case (FTK_slotOutputMeaning.ID.MaxChaos):
					// One chaos event is queued per missing point. With a max of 10 and chaos at
					// 7, three events are queued; at or above the max the loop does not run.
					int amount = GameFlow.Instance.MaxChaosCounter - GameFlow.Instance.m_Chaos;
					for (int i = 0; i < amount; i++)
					{
                        GameLogic.Instance.QueueEvent(GameLogic.EventType.Chaos, 1, null);
                    }
					break;
				case (FTK_slotOutputMeaning.ID.LifePoolUp):
				case (FTK_slotOutputMeaning.ID.LifePoolDown):
					// Both directions share one path, so the sign comes from the output value. A
					// pool of 5 with a value of -2 is set to 3 on all clients.
					int lifePool = GameFlow.Instance.m_LifePool + _output.m_Value;
					GameFlow.Instance.RPCAllSelf("SetLifePool", lifePool);
					break;
				case (FTK_slotOutputMeaning.ID.Unlucky):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Unlucky, false);
					break;
				case (FTK_slotOutputMeaning.ID.Feeble):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Feeble, false);
					break;
				case (FTK_slotOutputMeaning.ID.Blind):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Blind, false);
					break;
				case (FTK_slotOutputMeaning.ID.Foolish):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Foolish, false);
					break;
				case (FTK_slotOutputMeaning.ID.Clumsy):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Clumsy, false);
					break;
				case (FTK_slotOutputMeaning.ID.Unwell):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Unwell, false);
					break;
				case (FTK_slotOutputMeaning.ID.Lethargic):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.CurseType.Lethargic, false);
					break;
				case (FTK_slotOutputMeaning.ID.RandomCurse):
					_cow.m_CharacterStats.SetNewCurse(CharacterStats.GetRandomCurse(), false);
					break;
				case (FTK_slotOutputMeaning.ID.Damage):
					_cow.m_CharacterStats.TakeSecondaryDamageNonCombat(_output.m_Value, CharacterStats.SecondayDamageType.Default);
					break;
				// Death is dealt as non-combat damage equal to current health, unless the
				// character has a death immunity, in which case only an immune HUD message is
				// shown.
				case (FTK_slotOutputMeaning.ID.Death):
                    if (_cow.m_CharacterStats.HasImmunity(ProficiencyBase.Category.Death))
                    {
                        _cow.SpawnHudText(FTKHub.Localized<TextMisc>("STR_ImmuneHud"), string.Empty, false);
                    }
                    else _cow.m_CharacterStats.TakeSecondaryDamageNonCombat(_cow.m_CharacterStats.m_HealthCurrent, CharacterStats.SecondayDamageType.Default);
                    break;
				case (FTK_slotOutputMeaning.ID.GainHP):
					_cow.m_CharacterStats.GainSpecificHealth(_output.m_Value);
					break;
				case (FTK_slotOutputMeaning.ID.FullHeal):
					_cow.m_CharacterStats.PlayerFullHeal4();
					break;
				case (FTK_slotOutputMeaning.ID.FullPartyHeal):
                    EncounterSession.Instance.RPCAllSelf("OverworldFullPartyHeal", null);
                    break;
				case (FTK_slotOutputMeaning.ID.GainXP):
				case (FTK_slotOutputMeaning.ID.LoseXP):
                    // Gain and loss share this call, so the output value carries the sign.
                    _cow.m_CharacterStats.UpdateXP(_output.m_Value);
                    break;
				case (FTK_slotOutputMeaning.ID.NextLevel):
					// Grants exactly the XP still missing for the next level.
					_cow.m_CharacterStats.UpdateXP(_cow.m_CharacterStats.GetXpTillNextPlayerLevel());
					break;
				case (FTK_slotOutputMeaning.ID.Poison):
					_cow.m_CharacterStats.SetPoison(1);
					break;
				case (FTK_slotOutputMeaning.ID.GainAllFocus):
					// Passing the full MaxFocus up or down makes the change cover the whole focus
					// range in one call.
					_cow.m_CharacterStats.UpdateFocusPoints(_cow.m_CharacterStats.MaxFocus);
					break;
				case (FTK_slotOutputMeaning.ID.LoseAllFocus):
					_cow.m_CharacterStats.UpdateFocusPoints(-_cow.m_CharacterStats.MaxFocus);
					break;
				case (FTK_slotOutputMeaning.ID.DoubleGold):
					// Adding the current gold doubles it, so 40 becomes 80. Zero or negative gold
					// is skipped.
					if (_cow.m_CharacterStats.m_Gold > 0)
					{
                        _cow.m_CharacterStats.ChangeGold(_cow.m_CharacterStats.m_Gold, false, true, true);
                    }
					break;
				case (FTK_slotOutputMeaning.ID.LoseAllGold):
					_cow.m_CharacterStats.ChangeGold(-_cow.m_CharacterStats.m_Gold, false, true, false);
					break;
				case (FTK_slotOutputMeaning.ID.SkipTurn):
					_cow.ResetPlayerAction();
					// The pending action is reset first. Skip turns are added m_Value times, but
					// only when the character stands on a point of interest whose display value
					// they take.
					if (_cow.GetPOI())
					{
						for (int i = 0; i < _output.m_Value; i++)
						{ 
							_cow.AddSkipTurnsSync(_cow.GetPOI().GetPOIDisplayValue());
                        }
					}
					break;
				case (FTK_slotOutputMeaning.ID.MaxFocus):
                    _cow.m_CharacterStats.AugmentCharacterOther(FTK_miniEncounter.TrainerType.MaxFocus, _output.m_Value);
                    break;
				case (FTK_slotOutputMeaning.ID.LoseAllXP):
					_cow.m_CharacterStats.ResetXP();
					break;
				case (FTK_slotOutputMeaning.ID.LoseBeltItem):
					// GetRandomBeltItem returns None when there is nothing to take. In that case
					// no HUD text is shown and nothing is removed. The pack and equipped cases
					// below follow the same pattern.
					FTK_itembase.ID itemBelt = _cow.m_CharacterStats.GetRandomBeltItem();

					if (itemBelt != FTK_itembase.ID.None)
					{
						string itemString = "-" + FTKHub.Instance.GetItemDisplayName(itemBelt);
						_cow.SpawnHudText(itemString, string.Empty, false);

						_cow.m_CharacterStats.StealBeltItem(itemBelt, true);
					}
					break;
				case (FTK_slotOutputMeaning.ID.LosePackItem):
					FTK_itembase.ID itemPack = _cow.m_CharacterStats.GetRandomPackItem(new FTKRandom(), true);
					if (itemPack != FTK_itembase.ID.None)
					{
						string itemString = "-" + FTKHub.Instance.GetItemDisplayName(itemPack);
						_cow.SpawnHudText(itemString, string.Empty, false);

						_cow.m_CharacterStats.StealPackItem(itemPack, true);
					}
					break;
				case (FTK_slotOutputMeaning.ID.LoseEquippedItem):
					FTK_itembase.ID itemEquip = _cow.m_CharacterStats.GetRandomEquippedItem();
					if (itemEquip != FTK_itembase.ID.None)
					{
						string itemString = "-" + FTKHub.Instance.GetItemDisplayName(itemEquip);
						_cow.SpawnHudText(itemString, string.Empty, false);

						_cow.m_CharacterStats.StealEquippedItem(itemEquip, true);
					}
					break;
				case (FTK_slotOutputMeaning.ID.LoseGold):
					// Both gold cases pass m_Value unchanged and differ only in the last flag.
					_cow.m_CharacterStats.ChangeGold(_output.m_Value, false, true, false);
					break;
				case (FTK_slotOutputMeaning.ID.GainGold):
					_cow.m_CharacterStats.ChangeGold(_output.m_Value, false, true, true);
					break;
				case (FTK_slotOutputMeaning.ID.ShipDamage):
				case (FTK_slotOutputMeaning.ID.ShipRepair):
					// Damage and repair share the subtraction, so the sign of the value decides
					// which one happens. The boat is found through the last land hex's point of
					// interest.
					if (_cow.m_LastHexLand.m_POI is MiniHexBoat)
					{
						MiniHexBoat boat = (MiniHexBoat)_cow.m_LastHexLand.m_POI;
						boat.m_Health -= _output.m_Value;
						boat.SyncMember("m_Health");

						// Health is synced before this check, and the ship breaks only when health
						// goes below zero. For example, health 3 with damage 4 gives -1 and breaks
						// the ship, while damage 3 leaves it at 0 and intact.
						if (boat.m_Health < 0)
						{
							boat.RPCAllSelf("BreakShip", null);
						}
					}
					else Debug.LogError("Boat error");
					break;
				case (FTK_slotOutputMeaning.ID.AddMovement):
				case (FTK_slotOutputMeaning.ID.LoseMovement):
					_cow.UpdatePlayerAction(_output.m_Value);
					break;
				case (FTK_slotOutputMeaning.ID.PartyCurse):
					// Party outcomes reach every overworld character except those waiting to
					// respawn, even though only the owner of _cow runs this code.
					foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds)
					{
						if (!cow.m_WaitForRespawn)
						{
							cow.m_CharacterStats.SetNewCurse(CharacterStats.GetRandomCurse(), false);
						}
					}
					break;
				case (FTK_slotOutputMeaning.ID.PartyDeath):
					foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds)
					{
                        if (!cow.m_WaitForRespawn)
                        {
                            if (cow.m_CharacterStats.HasImmunity(ProficiencyBase.Category.Death))
                            {
                                cow.SpawnHudText(FTKHub.Localized<TextMisc>("STR_ImmuneHud"), string.Empty, false);
                            }
                            else cow.m_CharacterStats.TakeSecondaryDamageNonCombat(cow.m_CharacterStats.m_HealthCurrent, CharacterStats.SecondayDamageType.Default);
                        }
					}
					break;
				case (FTK_slotOutputMeaning.ID.PartyDamage):
					foreach (CharacterOverworld cow in FTKHub.Instance.m_CharacterOverworlds)
					{
						if (!cow.m_WaitForRespawn)
						{
							cow.m_CharacterStats.TakeSecondaryDamageNonCombat(_output.m_Value, CharacterStats.SecondayDamageType.Default);
                        }
                    }
                    break;
				default:
					// Unhandled meanings clear the flag so that no outcome text is shown for them.
					good = false;
					break;
			}

            if (good)
            {
                // The meaning's database entry can turn off the outcome text. Otherwise the text
                // goes on the combat dummy when one exists and the overlay camera is active, and
                // on the overworld character in every other case.
                if (!GridEditor.FTK_slotOutputMeaningDB.Get(_output.m_Meaning).m_BypassOnlineHud)
                {
                    if (_cow.m_CurrentDummy && OverlayCamera.Instance.gameObject.activeSelf)
                    {
                        _cow.m_CurrentDummy.SpawnHudText(_output.GetDisplayName(true), string.Empty, HudTextManager.HudTextID.CombatCommentary);
                    }
                    else _cow.SpawnHudText(_output.GetDisplayName(true), string.Empty, false);
                }
            }
        }
	}

	/// <summary>
	/// Applies outcomes of overworld event rolls that move the encounter along, such as loot,
	/// fights, teleporting and shipwrecks. Unlike the quick applier it shows no outcome text, and
	/// meanings not listed fall through with no effect.
	/// </summary>
	public void ApplyOverWorldEventSlotOutputMeaning(SubPanelBaseBase _subpanel, MiniEncounter _mhe, uiSlotLegend.SlotOutput _output, CharacterOverworld _cow, ContinueFSM _localCallBack = null)
    {
		if (_cow.IsOwner)
		{
			_cow.m_CharacterStats.ResetSpentFocus();

			switch (_output.m_Meaning)
			{
				case (FTK_slotOutputMeaning.ID.TreasureChest):
				case (FTK_slotOutputMeaning.ID.RoyalChest):
                    // Both chest meanings deliver treasure-chest loot. The continuation resumes
                    // the owner's state machine with "continueMove" and waits only on this client.
                    MiniHexInfo.DeliverLootToPlayer(_cow, MiniHexDungeon.EncounterType.TreasureChest,
                        GridEditor.FTK_miniEncounter.ID.TreasureChest.ToString(),
                            FTKHub.Localized<TextMisc>(FTK.TextMisc.STR_TreasureChest), FTKHub.Localized<TextMisc>(FTK.TextMisc.STR_TreasureChestMsg),
                            new ContinueFSM(_subpanel.m_Owner.m_ContinueFSM, "continueMove", ContinueFSM.WaitClients.Self)
                        );
					break;
				case (FTK_slotOutputMeaning.ID.GainItem):
					// The loot table is picked by the mini-encounter's type name, and delivery
					// resumes movement in the same way as the chest case.
					MiniHexInfo.DeliverLootToPlayer(_cow, MiniHexDungeon.EncounterType.MiniEncounter,
						_mhe.m_Type.ToString(),
							FTKHub.Localized<TextMisc>(FTK.TextMisc.STR_ItemReceived), FTKHub.Localized<TextMisc>(FTK.TextMisc.STR_ItemReceivedMsg),
							new ContinueFSM(_subpanel.m_Owner.m_ContinueFSM, "continueMove", ContinueFSM.WaitClients.Self)
						);
					break;
				case (FTK_slotOutputMeaning.ID.Fight):
					// Resumes the panel owner's state machine on its fight transition.
					_subpanel.m_Owner.m_ContinueFSM.Continue("fight");
					break;
				case (FTK_slotOutputMeaning.ID.RandomHex):
					//move the character to a random hex in the realm
					HexLand randomHex = FTKHex.Instance.GetRandomRealmHex(_mhe.m_HexLand.m_HexInfo.m_Realm, false);

					_cow.SnapTo(randomHex);
					break;
				case (FTK_slotOutputMeaning.ID.ShipWreck):
					if (_cow.m_LastHexLand.m_POI is MiniHexBoat)
					{
						MiniHexBoat boat = (MiniHexBoat)_cow.m_LastHexLand.m_POI;
						// Health is set straight to 0 and synced. No break RPC is sent here,
						// unlike the ship damage path of the quick applier, which breaks the ship
						// only below zero.
						boat.m_Health = 0;
						boat.SyncMember("m_Health");
					}
					else Debug.LogError("Boat error");
					break;
			}

			// The optional local callback runs after any outcome, handled or not, but only on the
			// owning client.
			if (_localCallBack != null)
				_localCallBack.Continue(null);
		}
	}

	public void FinishedDungeonEncounter(uiSlotLegend.SlotOutput _output, CharacterOverworld _cow)
    {
		// Only a passed roll turns on the focus effect of the character's combat dummy.
		if (_output.m_Passed)
		{
			_cow.m_CurrentDummy.m_DummyFX.FocusFXOn();
		}
	}

	public void ApplyDungeonEventSlotOutputMeaning(uiSlotLegend.SlotOutput _output, CharacterOverworld _cow)
    {
        // Requires the character's hex to hold a dungeon point of interest or none at all. A null
        // point of interest leaves dungeon null and is logged below, but any other point of
        // interest type makes this cast throw.
        MiniHexDungeon dungeon = (MiniHexDungeon)_cow.m_HexLand.m_POI;
        // Meanings left to the master block, such as GainItem and Fight, land in the default case
        // here. That clears the flag, so no outcome text is shown for them.
        bool good = true;

		if (dungeon)
		{
			switch (_output.m_Meaning)
			{
				// Per-player outcomes are applied only by the owner, and party outcomes by each
				// member's owner, so every client that runs this sends its own players' RPCs.
				case (FTK_slotOutputMeaning.ID.GainGold):
					if (_cow.IsOwner)
					{
						_cow.m_CharacterStats.ChangeGold(_output.m_Value, false, true, true);
					}
					break;
				case (FTK_slotOutputMeaning.ID.RandomCurse):
					if (_cow.IsOwner)
					{
						_cow.m_CharacterStats.SetNewCurse(CharacterStats.GetRandomCurse(), true);
					}
					break;
				case (FTK_slotOutputMeaning.ID.PartyDamage):
					// Trap damage type is used only for the player who triggered the roll;
					// everyone else inside is hit with default damage.
					bool isTrap = dungeon.m_EncounterType == MiniHexDungeon.EncounterType.Trap1 ||
						dungeon.m_EncounterType == MiniHexDungeon.EncounterType.Trap2 ||
						dungeon.m_EncounterType == MiniHexDungeon.EncounterType.Trap3;

					foreach (CharacterOverworld cow in dungeon.GetAlivePlayersInside())
					{
						CharacterStats.SecondayDamageType sdt = CharacterStats.SecondayDamageType.Default;
						
						if (isTrap && _cow == cow)
							sdt = CharacterStats.SecondayDamageType.Trap;

						// Only characters in the session's vote queue are hit, and each one only
						// by its own owner.
						if (cow.IsOwner && EncounterSessionMC.Instance.m_VoteQueue.Contains(cow.m_FTKPlayerID))
						{
							cow.m_CharacterStats.TakeSecondaryDamageNonCombatRPC(_output.m_Value, sdt);
						}
					}
					break;
				case (FTK_slotOutputMeaning.ID.PartyDeath):
					foreach (CharacterOverworld cow in dungeon.GetAlivePlayersInside())
					{
						if (cow.IsOwner && EncounterSessionMC.Instance.m_VoteQueue.Contains(cow.m_FTKPlayerID))
						{
                            if (cow.m_CharacterStats.HasImmunity(ProficiencyBase.Category.Death))
                            {
                                cow.m_CurrentDummy.SpawnHudTextRPC(FTKHub.Localized<TextMisc>("STR_ImmuneHud"), string.Empty, HudTextManager.HudTextID.CombatCommentary);
                            }
                            else cow.m_CharacterStats.TakeSecondaryDamageNonCombatRPC(cow.m_CharacterStats.m_HealthCurrent, CharacterStats.SecondayDamageType.Default);
                        }
					}
					break;
				case (FTK_slotOutputMeaning.ID.LoseBeltItem):
					if (_cow.IsOwner)
					{
						FTK_itembase.ID itemBelt = _cow.m_CharacterStats.GetRandomBeltItem();

						if (itemBelt != FTK_itembase.ID.None)
						{
							string itemString = "-" + FTKHub.Instance.GetItemDisplayName(itemBelt);
							_cow.GetCombatDummy().SpawnHudText(itemString, string.Empty, HudTextManager.HudTextID.CombatCommentary);

							_cow.m_CharacterStats.StealBeltItem(itemBelt);
						}
					}
					break;
				case (FTK_slotOutputMeaning.ID.LosePackItem):
					if (_cow.IsOwner)
					{
						FTK_itembase.ID itemPack = _cow.m_CharacterStats.GetRandomPackItem(new FTKRandom(), true);
						if (itemPack != FTK_itembase.ID.None)
						{
							string itemString = "-" + FTKHub.Instance.GetItemDisplayName(itemPack);
							_cow.GetCombatDummy().SpawnHudText(itemString, string.Empty, HudTextManager.HudTextID.CombatCommentary);

							_cow.m_CharacterStats.StealPackItem(itemPack);
						}
					}
					break;
				case (FTK_slotOutputMeaning.ID.LoseEquippedItem):
					if (_cow.IsOwner)
					{
						FTK_itembase.ID itemEquip = _cow.m_CharacterStats.GetRandomEquippedItem();
						if (itemEquip != FTK_itembase.ID.None)
						{
							string itemString = "-" + FTKHub.Instance.GetItemDisplayName(itemEquip);
							_cow.GetCombatDummy().SpawnHudText(itemString, string.Empty, HudTextManager.HudTextID.CombatCommentary);

							_cow.m_CharacterStats.StealEquippedItem(itemEquip);
						}
					}
					break;
				case (FTK_slotOutputMeaning.ID.LoseGold):
					if (_cow.IsOwner)
					{
						_cow.m_CharacterStats.ChangeGold(_output.m_Value, false, true, false);
					}
					break;
				case (FTK_slotOutputMeaning.ID.Poison):
					if (_cow.IsOwner)
					{
						_cow.m_CharacterStats.SetPoison(1);
					}
					break;
				case (FTK_slotOutputMeaning.ID.PartyCurse):
					foreach (CharacterOverworld cow in dungeon.GetAlivePlayersInside())
					{
						if (cow.IsOwner)
						{
							if (EncounterSessionMC.Instance.m_VoteQueue.Contains(cow.m_FTKPlayerID))
							{
								cow.m_CharacterStats.SetNewCurse(CharacterStats.GetRandomCurse(), true);
							}
						}
					}
					break;
				case (FTK_slotOutputMeaning.ID.Damage):
					// A damage value of 0 means a kill, so it is replaced by the character's
					// current health.
					if (_output.m_Value == 0)
					{
						//kill
						_output.m_Value = _cow.m_CharacterStats.m_HealthCurrent;
					}

					bool trap = dungeon.m_EncounterType == MiniHexDungeon.EncounterType.Trap1 ||
							dungeon.m_EncounterType == MiniHexDungeon.EncounterType.Trap2 ||
							dungeon.m_EncounterType == MiniHexDungeon.EncounterType.Trap3;

					CharacterStats.SecondayDamageType type =
						CharacterStats.SecondayDamageType.Default;

					if (trap)
						type = CharacterStats.SecondayDamageType.Trap;

					if (_cow.IsOwner)
						_cow.m_CharacterStats.TakeSecondaryDamageNonCombatRPC(_output.m_Value, type);
					break;
				case (FTK_slotOutputMeaning.ID.Death):
					if (_cow.IsOwner)
					{
						if (_cow.m_CharacterStats.HasImmunity(ProficiencyBase.Category.Death))
						{
							_cow.m_CurrentDummy.SpawnHudTextRPC(FTKHub.Localized<TextMisc>("STR_ImmuneHud"), string.Empty, HudTextManager.HudTextID.CombatCommentary);
						}
						else _cow.m_CharacterStats.TakeSecondaryDamageNonCombatRPC(_cow.m_CharacterStats.m_HealthCurrent, CharacterStats.SecondayDamageType.Default);
					}
                    break;
				case (FTK_slotOutputMeaning.ID.LoseAllFocus):
					if (_cow.IsOwner)
					{
						_cow.m_CharacterStats.UpdateFocusPoints(-_cow.m_CharacterStats.MaxFocus);
					}
					break;
				case (FTK_slotOutputMeaning.ID.DungeonBack): //causes a shuffle
					// Going back negates the value, so a value of 2 skips rooms by -2. Both
					// directions reshuffle the dungeon and finish the mini-encounter on every
					// client that runs this, owner or not.
					dungeon.SkipRoomsAndShuffleDungeon(-_output.m_Value);
					EncounterSessionMC.Instance.CommenceMiniEncounterFinished(_cow.m_FTKPlayerID);
					break;
				case (FTK_slotOutputMeaning.ID.DungeonForward): //causes a shuffle
					dungeon.SkipRoomsAndShuffleDungeon(_output.m_Value);
					EncounterSessionMC.Instance.CommenceMiniEncounterFinished(_cow.m_FTKPlayerID);
					break;
				default:
					good = false;
					break;
			}
		}
		else Debug.LogError("No dungeon");

		// Dungeon flow is advanced only on the master client, and only for dungeon
		// mini-encounters. GainItem and the default outcome finish the encounter, and Fight starts
		// a battle. DungeonBack and DungeonForward already called CommenceMiniEncounterFinished
		// above, so they are not finished again here.
		if (PhotonNetwork.isMasterClient)
		{
			if (dungeon)
			{
				if (dungeon.m_EncounterType == MiniHexDungeon.EncounterType.DungeonMiniEncounter)
				{
                    switch (_output.m_Meaning)
                    {
                        case (FTK_slotOutputMeaning.ID.GainItem):
                            EncounterSessionMC.Instance.CommenceMiniEncounterFinished(_cow.m_FTKPlayerID);
                            break;
                        case (FTK_slotOutputMeaning.ID.DungeonBack):
                        case (FTK_slotOutputMeaning.ID.DungeonForward):
                            break;
                        case (FTK_slotOutputMeaning.ID.Fight):
                            GridEditor.FTK_enemyCombat.ID encounter = dungeon.GetDBEntry().m_FeaturedEnemy;

                            // A featured enemy left at None is logged, and the battle falls back
                            // to a fixed enemy id so it can still start.
                            if (encounter == FTK_enemyCombat.ID.None)
                            {
                                Debug.LogError("NO FEATURED ENEMY SET");
                                encounter = FTK_enemyCombat.ID.batA;
                            }

                            EncounterSessionMC.Instance.CommenceMiniEncounterBattle(_cow.m_FTKPlayerID, encounter);
                            break;
                        default:
                            EncounterSessionMC.Instance.CommenceMiniEncounterFinished(_cow.m_FTKPlayerID);
                            break;
                    }
                }
			}
        }

		// Outcome text is shown only for handled meanings whose database entry doesn't bypass it.
		// Spent focus is reset after the master-client flow, whereas the other appliers reset it
		// before their switch.
		if (_cow.IsOwner)
		{
			if (good && !GridEditor.FTK_slotOutputMeaningDB.Get(_output.m_Meaning).m_BypassOnlineHud)
			{
				_cow.m_CurrentDummy.SpawnHudText(_output.GetDisplayName(true), string.Empty, HudTextManager.HudTextID.CombatCommentary);
			}

			_cow.m_CharacterStats.ResetSpentFocus();
		}
	}
}
