/*
 * Drives the player slot control through a freshly built scene in each test: build the scene,
 * optionally change it, call one SlotControl entry point, then check stats, HUD texts, shared
 * singletons and recorded flow strings. Quick and Dungeon fix that build, setup, apply order, and
 * Dungeon enters the dungeon before setup runs. The asserted numbers assume the scene starts with
 * 10 gold, 20 health, chaos 2 of a cap of 5, a life pool of 5 and a ship at 3 health.
 */
using System;
using System.Linq;
using GridEditor;
using UnityEngine;
using Xunit;
using M = GridEditor.FTK_slotOutputMeaning.ID;

public class SlotTests {
	/// <summary>
	/// The getter reads the singleton on every access, so each test reaches the slot control of the
	/// scene it just built instead of a reference kept from an earlier scene.
	/// </summary>
	static SlotControl Slots { get { return FTKUI.Instance.m_PlayerSlots; } }

	/// <summary>
	/// _value defaults to 0, which is not always neutral: in the dungeon Damage case a 0 is
	/// expected to kill the hero and be overwritten.
	/// </summary>
	static uiSlotLegend.SlotOutput Out(M _meaning, int _value = 0) {
		return new uiSlotLegend.SlotOutput { m_Meaning = _meaning, m_Value = _value };
	}

	static CharacterStats Stats(CharacterOverworld _cow) {
		return _cow.m_CharacterStats;
	}

	/// <summary>A fresh scene, _setup applied, then the quick outcome for the first hero.</summary>
	static Scene Quick(M _meaning, int _value = 0, Action<Scene> _setup = null) {
		Scene s = Scene.Build();
		// Setup runs before the apply call because the outcome reads owner, position and stats at
		// the moment it is applied.
		if (_setup != null) _setup(s);
		Slots.ApplyQuickSlotOutputMeaning(s.m_Hero1, Out(_meaning, _value));
		return s;
	}

	/// <summary>Both heroes in the dungeon and its vote queue, _setup applied, then the dungeon outcome.</summary>
	static Scene Dungeon(uiSlotLegend.SlotOutput _output, Action<Scene> _setup = null) {
		Scene s = Scene.Build();
		// Entering first puts both heroes in the dungeon and its vote queue. Setup can then still
		// change the room, the encounter type or the owners before the outcome reads them.
		s.EnterDungeon();
		if (_setup != null) _setup(s);
		Slots.ApplyDungeonEventSlotOutputMeaning(_output, s.m_Hero1);
		return s;
	}

	[Fact]
	public void PreviewShowsTheAmountWithFocusedSlotsSkippedAndResetBlanksTheRow() {
		Scene.Build();
		SlotControl ss = Slots;
		// Amount 4 with 2 focus shows four of the nine slots, and the first two are the skipped
		// ones. Only slot 0 is expected to carry the success sound.
		ss.SetPreSlotRoll(4, 2, "strength", false, true);
		Assert.True(ss.m_SlotParent.activeSelf);
		Assert.Equal(new[] { true, true, true, true, false, false, false, false, false }, ss.m_Slots.Select(p => p.gameObject.activeSelf));
		Assert.Equal(new[] { true, true, false, false }, ss.m_Slots.Take(4).Select(p => p.m_Skipped));
		Assert.Same(ss.m_SlotSuccessSoundID, ss.m_Slots[0].m_SoundPlayed);
		Assert.Null(ss.m_Slots[1].m_SoundPlayed);
		// Dirtying one slot first shows that ResetSlots rewrote the sprite, rather than the slot
		// simply never having changed.
		ss.m_Slots[0].m_result.sprite = ss.m_SlotSuccess;
		ss.ResetSlots();
		Assert.False(ss.m_SlotParent.activeSelf);
		Assert.All(ss.m_Slots, p => Assert.Same(ss.m_SlotBlank, p.m_result.sprite));
		Assert.False(uiSlotLegend.Instance.m_LegendOn);
	}

	[Fact]
	public void SlotsPastTheAmountHideAndADeadSlotPreviewSkipsNone() {
		Scene.Build();
		SlotControl ss = Slots;
		// Amount 2 with 3 focus shows only two slots. The second call flips both trailing flags,
		// which marks the first three slots dead, skips none despite the focus and plays no sound.
		ss.SetPreSlotRoll(2, 3, "strength", false, true);
		Assert.Equal(new[] { true, true, false }, ss.m_Slots.Take(3).Select(p => p.gameObject.activeSelf));
		ss.SetPreSlotRoll(3, 2, "strength", true, false);
		Assert.All(ss.m_Slots.Take(3), p => Assert.False(p.m_Skipped));
		Assert.All(ss.m_Slots.Take(3), p => Assert.True(p.m_DeadSlot));
		Assert.Null(ss.m_Slots[0].m_SoundPlayed);
	}

	[Fact]
	public void AnAllyWhoCanEncourageSometimesGivesTheSlotAndPlaysItsEvent() {
		Scene s = Scene.Build();
		// With 200 trials, the range 40..100 accepts a hit rate of 20% to 50%. The second hero's
		// event count must equal the hits, so each encouragement is recorded on the ally exactly
		// once.
		int hits = Enumerable.Range(0, 200).Count(i => Slots.DidAttackerGetEncouragedSlot(s.m_Hero1.m_CurrentDummy));
		Assert.InRange(hits, 40, 100);
		Assert.Equal(hits, s.m_Hero2.m_CurrentDummy.m_AbilityEvents.Count);
		Assert.Equal("ItemUse: Encouraged! (Play_com_abi_encourage)", s.m_Hero2.m_CurrentDummy.m_AbilityEvents[0]);
	}

	[Fact]
	public void DistractionNeverHitsAnAttackerWithSpentFocusOrAnEnemyImmuneToIt() {
		Scene s = Scene.Build();
		CharacterDummy hero = s.m_Hero1.m_CurrentDummy;
		// With 300 trials, the range 20..75 accepts a rate of about 7% to 25%. The third argument
		// stays 0 throughout.
		Func<CharacterDummy, CharacterDummy, int> count = (a, v) => Enumerable.Range(0, 300).Count(i => Slots.DidAttackerGetDistractedSlot(a, v, 0));
		Assert.InRange(count(hero, s.m_Enemies[0]), 20, 75);
		Assert.Equal("ItemUse: Distracted! (Play_com_abi_distraction)", s.m_Enemies[1].m_AbilityEvents[0]);
		// Enemies[2] attacking the hero is expected never to be distracted.
		Assert.Equal(0, count(s.m_Enemies[2], hero));
		// A single spent focus point drops the rate to zero.
		Stats(s.m_Hero1).SpentFocus = 1;
		Assert.Equal(0, count(hero, s.m_Enemies[0]));
	}

	[Fact]
	public void TheRoyalDrollTakesASlotOnlyWhileItHauntsAFight() {
		Scene.Build();
		Assert.False(Slots.DidRoyalDrollTakeSlot());
		// The flag is static, so the test clears it at the end. The middle check shows that
		// leaving combat also stops the slot from being taken.
		HauntManager.gRoyalDrollActive = true;
		Assert.True(Slots.DidRoyalDrollTakeSlot());
		EncounterSession.Instance.m_IsInCombat = false;
		Assert.False(Slots.DidRoyalDrollTakeSlot());
		HauntManager.gRoyalDrollActive = false;
	}

	[Fact]
	public void QuickOutcomeResetsFocusAppliesAndShowsItsNameOnTheDummyInAFightElseOnTheHero() {
		// From 10 gold and 2 spent focus, +5 gives 15 gold and resets focus to 0, and the text
		// lands on the combat dummy.
		Scene s = Quick(M.GainGold, 5, _s => Stats(_s.m_Hero1).SpentFocus = 2);
		Assert.Equal(15, Stats(s.m_Hero1).m_Gold);
		Assert.Equal(0, Stats(s.m_Hero1).SpentFocus);
		Assert.Equal(new[] { "Gain Gold +5" }, s.m_Hero1.m_CurrentDummy.m_HudTexts);
		// With the overlay camera inactive, the same path shows its text on the hero instead, and
		// -3 takes 15 down to 12.
		OverlayCamera.Instance.gameObject.SetActive(false);
		Slots.ApplyQuickSlotOutputMeaning(s.m_Hero1, Out(M.LoseGold, -3));
		Assert.Equal(12, Stats(s.m_Hero1).m_Gold);
		Assert.Equal(new[] { "Lose Gold -3" }, s.m_Hero1.m_HudTexts);
	}

	[Fact]
	public void AnUnhandledMeaningOrAnotherOwnersHeroChangesNothing() {
		// Fight has no quick-outcome handling here, so no text appears.
		Scene s = Quick(M.Fight);
		Assert.Empty(s.m_Hero1.m_CurrentDummy.m_HudTexts);
		// Owner 2 is another client, so gold stays at its starting 10 and no text is shown.
		s = Quick(M.GainGold, 5, _s => _s.m_Hero1.m_OwnerID = 2);
		Assert.Equal(10, Stats(s.m_Hero1).m_Gold);
		Assert.Empty(s.m_Hero1.m_CurrentDummy.m_HudTexts);
	}

	[Fact]
	public void MaxChaosQueuesOneEventPerMissingStepAndNoneAtTheCounter() {
		// From chaos 2 to the cap of 5 three steps are missing, so three events are queued. At 5,
		// none are queued.
		Quick(M.MaxChaos);
		Assert.Equal(3, GameLogic.Instance.m_EventQueue.Count);
		Quick(M.MaxChaos, 0, _s => GameFlow.Instance.m_Chaos = 5);
		Assert.Empty(GameLogic.Instance.m_EventQueue);
	}

	[Fact]
	public void ChaosUpRaisesTheCounterButAtFullChaosQueuesAnEvent() {
		// The counter goes from 2 to 3. At the cap of 5 it stays put and exactly one event is
		// queued instead.
		Quick(M.ChaosUp);
		Assert.Equal(3, GameFlow.Instance.m_Chaos);
		Quick(M.ChaosUp, 0, _s => GameFlow.Instance.m_Chaos = 5);
		Assert.Equal(5, GameFlow.Instance.m_Chaos);
		Assert.Single(GameLogic.Instance.m_EventQueue);
	}

	[Fact]
	public void LifePoolOutcomeAddsTheSignedValue() {
		// The value is added with its sign, so 5 + (-2) = 3.
		Quick(M.LifePoolDown, -2);
		Assert.Equal(3, GameFlow.Instance.m_LifePool);
	}

	[Fact]
	public void DoubleGoldAddsTheGoldAgainAndLeavesZeroGold() {
		// 10 gold doubles to 20, while 0 gold doubles to 0.
		Assert.Equal(20, Stats(Quick(M.DoubleGold).m_Hero1).m_Gold);
		Assert.Equal(0, Stats(Quick(M.DoubleGold, 0, _s => Stats(_s.m_Hero1).m_Gold = 0).m_Hero1).m_Gold);
	}

	[Fact]
	public void SkipTurnEndsTheMovesAndAddsTurnsOnlyOnAPOI() {
		// Away from a POI the moves drop to 0 and no skip turns are added. On the dungeon's hex,
		// value 2 becomes 2 skip turns.
		Scene s = Quick(M.SkipTurn, 2);
		Assert.Equal(0, Stats(s.m_Hero1).m_Movement);
		Assert.Equal(0, Stats(s.m_Hero1).m_SkipTurns);
		s = Quick(M.SkipTurn, 2, _s => _s.m_Hero1.SnapTo(_s.m_Dungeon.m_HexLand));
		Assert.Equal(2, Stats(s.m_Hero1).m_SkipTurns);
	}

	[Fact]
	public void TheShipBreaksOnlyBelowZeroHealth() {
		// From 3 health, 3 damage leaves the ship at 0 and unbroken, while 4 damage takes it to -1
		// and breaks it, so the break needs health strictly below zero.
		Action<Scene> aboard = _s => _s.m_Hero1.SnapTo(_s.m_Boat.m_HexLand);
		Scene s = Quick(M.ShipDamage, 3, aboard);
		Assert.Equal(0, s.m_Boat.m_Health);
		Assert.False(s.m_Boat.m_Broken);
		s = Quick(M.ShipDamage, 4, aboard);
		Assert.Equal(-1, s.m_Boat.m_Health);
		Assert.True(s.m_Boat.m_Broken);
	}

	[Fact]
	public void DeathSparesAHeroImmuneToItWithAnImmuneText() {
		// The immune hero keeps all 20 health and shows Immune! on the hero itself. The second
		// run, without immunity, drops to 0 and waits to respawn.
		Scene s = Quick(M.Death, 0, _s => Stats(_s.m_Hero1).m_Immunities.Add(ProficiencyBase.Category.Death));
		Assert.Equal(20, Stats(s.m_Hero1).m_HealthCurrent);
		Assert.Equal(new[] { "Immune!" }, s.m_Hero1.m_HudTexts);
		s = Quick(M.Death);
		Assert.Equal(0, Stats(s.m_Hero1).m_HealthCurrent);
		Assert.True(s.m_Hero1.m_WaitForRespawn);
	}

	[Fact]
	public void PartyOutcomesSkipHeroesWaitingToRespawn() {
		// Only the first hero takes the 5 damage (20 to 15), while the respawning second hero
		// stays at 20.
		Scene s = Quick(M.PartyDamage, 5, _s => _s.m_Hero2.m_WaitForRespawn = true);
		Assert.Equal(15, Stats(s.m_Hero1).m_HealthCurrent);
		Assert.Equal(20, Stats(s.m_Hero2).m_HealthCurrent);
	}

	[Fact]
	public void OverworldEventsGoOnInTheOwnersFlowThenRunTheLocalCallbackOnlyForTheOwner() {
		Scene s = Scene.Build();
		bool ran = false;
		// The first call passes a callback and the second passes null. The panel should record
		// fight then continueMove, and the treasure chest should leave four pack items.
		Slots.ApplyOverWorldEventSlotOutputMeaning(s.m_Panel, s.m_Encounter, Out(M.Fight), s.m_Hero1, new ContinueFSM(() => ran = true));
		Slots.ApplyOverWorldEventSlotOutputMeaning(s.m_Panel, s.m_Encounter, Out(M.TreasureChest), s.m_Hero1, null);
		Assert.Equal(new[] { "fight", "continueMove" }, s.m_PanelEvents);
		Assert.True(ran);
		Assert.Equal(4, Stats(s.m_Hero1).m_PackItems.Count);
		ran = false;
		// Once the hero belongs to owner 2, a third call neither runs the callback nor adds a
		// panel event.
		s.m_Hero1.m_OwnerID = 2;
		Slots.ApplyOverWorldEventSlotOutputMeaning(s.m_Panel, s.m_Encounter, Out(M.Fight), s.m_Hero1, new ContinueFSM(() => ran = true));
		Assert.False(ran);
		Assert.Equal(2, s.m_PanelEvents.Count);
	}

	[Fact]
	public void RandomHexStaysInTheEncountersRealmAndAShipwreckEmptiesTheShip() {
		Scene s = Scene.Build();
		// The hero should land on a grassland hex, with its transform snapped to that hex's
		// position.
		Slots.ApplyOverWorldEventSlotOutputMeaning(s.m_Panel, s.m_Encounter, Out(M.RandomHex), s.m_Hero1);
		Assert.Equal(FTK_realm.ID.Grassland, s.m_Hero1.m_HexLand.m_HexInfo.m_Realm);
		Assert.Equal(s.m_Hero1.m_HexLand.m_Position, s.m_Hero1.transform.position);
		s.m_Hero1.SnapTo(s.m_Boat.m_HexLand);
		// A shipwreck while aboard takes the ship from 3 health to 0.
		Slots.ApplyOverWorldEventSlotOutputMeaning(s.m_Panel, s.m_Encounter, Out(M.ShipWreck), s.m_Hero1);
		Assert.Equal(0, s.m_Boat.m_Health);
	}

	[Fact]
	public void DungeonBackMovesTheRoomsBackAndTheMasterFinishesTheEncounterOnce() {
		// Value 1 moves the room back once to room 1, and the master flow records one finish.
		Scene s = Dungeon(Out(M.DungeonBack, 1));
		Assert.Equal(1, s.m_Dungeon.m_CurrentRoom);
		Assert.Equal(new[] { "finished 1" }, EncounterSessionMC.Instance.m_Flow);
		Assert.Equal(new[] { "Dungeon Back +1" }, s.m_Hero1.m_CurrentDummy.m_HudTexts);
	}

	[Fact]
	public void DungeonDamageZeroKillsAndRewritesTheValue() {
		// The same instance is kept so the test can see that Damage 0 overwrote its value with the
		// 20 health taken.
		uiSlotLegend.SlotOutput o = Out(M.Damage);
		Scene s = Dungeon(o);
		Assert.Equal(0, Stats(s.m_Hero1).m_HealthCurrent);
		Assert.Equal(20, o.m_Value);
		// A roller that another client owns takes no damage here.
		s = Dungeon(Out(M.Damage, 5), _s => _s.m_Hero1.m_OwnerID = 2);
		Assert.Equal(20, Stats(s.m_Hero1).m_HealthCurrent);
	}

	[Fact]
	public void TrapPartyDamageHitsTheQueueButGivesTheTrapTypeOnlyToTheRoller() {
		// In a Trap1 encounter, 4 damage takes the second hero from 20 to 16. Only the roller's
		// last damage type becomes Trap, and no master flow entry is written.
		Scene s = Dungeon(Out(M.PartyDamage, 4), _s => _s.m_Dungeon.m_EncounterType = MiniHexDungeon.EncounterType.Trap1);
		Assert.Equal(16, Stats(s.m_Hero2).m_HealthCurrent);
		Assert.Equal(CharacterStats.SecondayDamageType.Trap, Stats(s.m_Hero1).m_LastDamageType);
		Assert.Equal(CharacterStats.SecondayDamageType.Default, Stats(s.m_Hero2).m_LastDamageType);
		Assert.Empty(EncounterSessionMC.Instance.m_Flow);
		// A member another client owns takes the damage from that client alone.
		s = Dungeon(Out(M.PartyDamage, 4), _s => _s.m_Hero2.m_OwnerID = 2);
		Assert.Equal(20, Stats(s.m_Hero2).m_HealthCurrent);
		// The roller, owned by this client, still takes its 4 damage.
		Assert.Equal(16, Stats(s.m_Hero1).m_HealthCurrent);
	}

	[Fact]
	public void ADungeonFightStartsWithTheFeaturedEnemyOrBatsWithoutOne() {
		// The default room expects a battle with goblinA. Room 0 falls back to batA.
		Dungeon(Out(M.Fight));
		Assert.Equal(new[] { "battle 1 goblinA" }, EncounterSessionMC.Instance.m_Flow);
		Dungeon(Out(M.Fight), _s => _s.m_Dungeon.m_CurrentRoom = 0);
		Assert.Equal(new[] { "battle 1 batA" }, EncounterSessionMC.Instance.m_Flow);
	}

	[Fact]
	public void AFinishedDungeonRollShowsTheFocusEffectOnlyWhenPassed() {
		Scene s = Scene.Build();
		// Only m_Passed is set: a failed roll leaves the focus effect off, and a passed roll turns
		// it on.
		Slots.FinishedDungeonEncounter(new uiSlotLegend.SlotOutput { m_Passed = false }, s.m_Hero1);
		Assert.False(s.m_Hero1.m_CurrentDummy.m_DummyFX.m_FocusFXOn);
		Slots.FinishedDungeonEncounter(new uiSlotLegend.SlotOutput { m_Passed = true }, s.m_Hero1);
		Assert.True(s.m_Hero1.m_CurrentDummy.m_DummyFX.m_FocusFXOn);
	}
}
