/*
 * Drives the battle stance UI through a scene built fresh in each test. Turn makes a hero the
 * current combatant and re-initializes the stance buttons. Key presses an input action and then
 * advances one frame so the press gets handled. The assertions then read button visibility, input
 * focus, slot results, damage setup and the combat log. Every test starts with Scene.Build because
 * the engine singletons (GameLogic, FTKUI, EncounterSession, FTKInput) are shared, and tests run
 * one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using GridEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CombatTests {
	/// <summary>
	/// The combatant is set before Initialize so the buttons laid out match that character. The
	/// scene's single stance object is returned each time, so a later Turn updates the same
	/// buttons, which the reload test relies on.
	/// </summary>
	static uiBattleStanceButtons Turn(Scene _s, CharacterOverworld _cow) {
		GameLogic.Instance.m_CurrentCombatCOW = _cow;
		_s.m_Stance.Initialize();
		return _s.m_Stance;
	}

	/// <summary>
	/// One frame is run right after the press so that input handling sees it before the caller
	/// asserts anything.
	/// </summary>
	static void Key(string _action) {
		Host.PressButton(_action);
		Host.RunFrame();
	}

	[Fact]
	public void TurnShowsTheHerosButtonsAndAnInventoryChangeRebuildsThemNextFrame() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		Assert.True(sb.m_DisplayRoot.activeSelf);
		Assert.False(sb.m_ReloadButton.gameObject.activeSelf);
		Assert.Equal("sweep", CombatCommands.ProfButtons(s).Single().GetComponent<Image>().sprite.name);
		// Reload is hidden for this hero and is absent here, so the navigation list holds only the
		// shown buttons, in this order.
		Assert.Equal(new Selectable[] { sb.m_FleeButton.m_Selectable, sb.m_PartyHealButton.m_Selectable, sb.m_EquipWeaponButton.m_Selectable, sb.m_AttackButton.m_Selectable, sb.m_ShieldTauntButton.m_Selectable, CombatCommands.ProfButtons(s)[0].m_Selectable }, sb.m_InputFocus.m_Selectables);
		Assert.Same(sb.m_InputFocus, FTKInput.Instance.m_CurrentInputFocus);
		Assert.True(uiEndTurnButton.Instance.interactable);

		// Removing the staff does not hide the equip button at once. The button is still shown
		// until the next frame runs, and only then is it dropped from view and from the navigation
		// list.
		s.m_Hero1.m_CharacterStats.StealPackItem(FTK_itembase.ID.staffA);
		Assert.True(sb.m_EquipWeaponButton.gameObject.activeSelf);
		Host.RunFrame();
		Assert.False(sb.m_EquipWeaponButton.gameObject.activeSelf);
		Assert.DoesNotContain(sb.m_EquipWeaponButton.m_Selectable, sb.m_InputFocus.m_Selectables);
		Assert.Single(CombatCommands.ProfButtons(s));
	}

	[Fact]
	public void ActionInfoShowsDamageAccuracyPreviewAndWhetherFocusIsOffered() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		EncounterSession.Instance.GetCurrentEnemy().Frozen = true;
		sb.DisplayBattleActionInfo(sb.m_AttackButton, true);
		Assert.Equal("SLASH", sb.m_BattleActionDisplay.text);
		Assert.Equal("5", sb.m_InfoPanel.m_DamageValue.text);
		Assert.Equal("70%", sb.m_InfoPanel.m_ACCValue.text);
		// The attack preview shows three slots, and focus is still offered because no slot is
		// covered yet.
		Assert.Equal(3, FTKUI.Instance.m_PlayerSlots.m_Slots.Count(p => p.gameObject.activeSelf));
		Assert.True(uiToolTipFocusable.gCanFocus);

		// With the flee skill and one point of focus already spent, flee previews a single slot at
		// 100% with no damage row. Focus is no longer offered because that one slot is already
		// covered.
		s.m_Hero1.m_CharacterStats.m_CharacterSkills.m_Flee = true;
		s.m_Hero1.m_CharacterStats.SpentFocus = 1;
		sb.DisplayBattleActionInfo(sb.m_FleeButton, true);
		Assert.Equal("ELITE FLEE", sb.m_BattleActionDisplay.text);
		Assert.False(sb.m_InfoPanel.m_DMGRoot.activeSelf);
		Assert.Equal("100%", sb.m_InfoPanel.m_ACCValue.text);
		Assert.Equal(1, FTKUI.Instance.m_PlayerSlots.m_Slots.Count(p => p.gameObject.activeSelf));
		Assert.False(uiToolTipFocusable.gCanFocus);
	}

	[Fact]
	public void FocusIsSpentWhenTheAnimationFinishesAndNotWhenItWasInterrupted() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		CharacterStats cs = s.m_Hero1.m_CharacterStats;
		sb.DisplayBattleActionInfo(sb.m_AttackButton, true);
		// FocusSlot only starts the animation, so SpentFocus is still 0 here. RunUntil is given a
		// limit of 10 and must return true once m_Focusing drops.
		sb.FocusSlot(sb.m_AttackButton);
		Assert.Equal(0, cs.SpentFocus);
		Assert.True(Host.RunUntil(() => !sb.m_Focusing, 10));
		Assert.Equal(1, cs.SpentFocus);
		Assert.Equal(1, cs.m_FocusPoints);
		Assert.True(FTKUI.Instance.m_PlayerSlots.m_Slots[0].m_Skipped);

		// An interrupted animation still clears m_Focusing but spends nothing, so both counts stay
		// where the first focus left them.
		sb.FocusSlot(sb.m_AttackButton);
		s.m_Hero1.m_UIPlayMainHud.InterruptFocusAnim();
		Assert.True(Host.RunUntil(() => !sb.m_Focusing, 10));
		Assert.Equal(1, cs.SpentFocus);
		Assert.Equal(1, cs.m_FocusPoints);
	}

	[Fact]
	public void AttackRollsTheSlotsStartsTheDamageStepAndEndsTheTurn() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		// With strength at 0 and two focus points spent, the two focused slots pass and the third
		// fails. Two successes of three give the 2/3 damage multiplier, and Attack resets
		// SpentFocus to 0.
		s.m_Hero1.m_CharacterStats.m_Skills[(int)FTK_weaponStats2.SkillType.strength] = 0f;
		s.m_Hero1.m_CharacterStats.SpentFocus = 2;
		sb.Attack();
		SlotControl ss = FTKUI.Instance.m_PlayerSlots;
		Assert.Equal(new[] { true, true, false }, ss.m_Results);
		Assert.Equal("success", ss.m_Slots[1].m_result.sprite.name);
		Assert.Equal(0, s.m_Hero1.m_CharacterStats.SpentFocus);
		DamageCalculator dc = GameLogic.Instance.m_DamageCalculator;
		Assert.Same(s.m_Enemies[0], dc.m_Victim);
		Assert.Equal(2f / 3f, dc.m_DmgMultiplier, 3);
		Assert.EndsWith("is attempting normal attack", EncounterSession.Instance.m_CombatLog.Last());
		// The turn end is recorded against the hero's current dummy, and the stance panel is
		// hidden.
		Assert.Same(s.m_Hero1.m_CurrentDummy, ss.m_TurnEndedDummy);
		Assert.False(sb.m_DisplayRoot.activeSelf);
	}

	[Fact]
	public void KillSingleCheatPassesEverySlotAndKillsOnlyTheVictim() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		// At strength 0 an unfocused slot fails, so every slot passing shows the cheat forced the
		// results. Afterward the cheat flag is back to None, and only enemy 0, the victim, dies.
		s.m_Hero1.m_CharacterStats.m_Skills[(int)FTK_weaponStats2.SkillType.strength] = 0f;
		sb.CheatKillSingle();
		Assert.All(FTKUI.Instance.m_PlayerSlots.m_Results, Assert.True);
		Assert.False(s.m_Enemies[0].m_IsAlive);
		Assert.True(s.m_Enemies[1].m_IsAlive);
		Assert.Equal(SlotControl.AttackCheatType.None, FTKUI.Instance.m_PlayerSlots.m_CheatAttack);
	}

	[Fact]
	public void InventoryKeyGivesFocusToTheQuickUseBarAndAMouseClickPicksTheEnemy() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		Key("Inventory");
		Host.RunFrame();
		Assert.Same(s.m_Hero1.m_UIPlayMainHud.m_QuickUseInput, FTKInput.Instance.m_CurrentInputFocus);

		// Enemy 1's world position is projected to viewport coordinates from 0 to 1, then scaled
		// by the screen size to give the pixel where the mouse is placed with the button down.
		Vector3 screen = OverlayCamera.Instance.m_Camera.WorldToViewportPoint(s.m_Enemies[1].transform.position);
		Host.SetMouse(new Vector3(screen.x * Screen.width, screen.y * Screen.height, 0f), true);
		Host.RunFrame();
		Assert.Same(s.m_Enemies[1], EncounterSession.Instance.GetCurrentEnemy());
	}

	[Fact]
	public void QuickItemIsUsedFromTheBackpackAndItsCardShowsOnlyForTheInputPlayer() {
		Scene s = Scene.Build();
		Turn(s, s.m_Hero1);
		CharacterStats cs = s.m_Hero1.m_CharacterStats;
		// Health starts at 10 so the heal shows: one red herb brings it to 15, and the backpack
		// count falls from 2 to 1, after which the item card is closed.
		cs.m_HealthCurrent = 10;
		uiQuickItemUseButton q = s.m_QuickItems[s.m_Hero1];
		q.m_ItemId = FTK_itembase.ID.herbRed;
		s.m_Hero1.m_UIPlayMainHud.RefreshQuickItems();
		Assert.Equal("2", q.m_Quantity.text);
		q.OnPointerEnter(new PointerEventData());
		Assert.Equal(FTK_itembase.ID.herbRed, FTKUI.Instance.m_ItemCardDisplay.GetCurrentItemID());
		q.OnClick();
		Assert.Equal(15, cs.m_HealthCurrent);
		Assert.Equal(1, cs.GetItemCount(FTK_itembase.ID.herbRed));
		Assert.False(FTKUI.Instance.m_ItemCardDisplay.gameObject.activeSelf);

		// Hero2 is not the input player, so hovering its button lights the highlight but shows no
		// item card.
		uiQuickItemUseButton other = s.m_QuickItems[s.m_Hero2];
		other.m_ItemId = FTK_itembase.ID.herbRed;
		s.m_Hero2.m_UIPlayMainHud.RefreshQuickItems();
		other.OnPointerEnter(new PointerEventData());
		Assert.True(other.m_HightLight.enabled);
		Assert.False(FTKUI.Instance.m_ItemCardDisplay.gameObject.activeSelf);
	}

	[Fact]
	public void AnEmptyMagazineNeedsAReloadBeforeAttacksAndGunShots() {
		Scene s = Scene.Build();
		// Hero2 starts with an empty magazine, so Reload replaces Attack and the proficiency
		// button is disabled. After EngageReload the dummy holds 1 round, and a new Turn restores
		// the usual set.
		uiBattleStanceButtons sb = Turn(s, s.m_Hero2);
		Assert.True(sb.m_ReloadButton.gameObject.activeSelf);
		Assert.False(sb.m_AttackButton.gameObject.activeSelf);
		Assert.False(CombatCommands.ProfButtons(s).Single().m_Button.interactable);

		sb.EngageReload();
		Assert.Equal(1, s.m_Hero2.m_CurrentDummy.m_CurrentAmmo);
		Turn(s, s.m_Hero2);
		Assert.False(sb.m_ReloadButton.gameObject.activeSelf);
		Assert.True(sb.m_AttackButton.gameObject.activeSelf);
		Assert.True(CombatCommands.ProfButtons(s).Single().m_Button.interactable);
	}

	[Fact]
	public void PartyHealAndTauntNeedAnotherHeroInTheFight() {
		Scene s = Scene.Build();
		// With hero2 out of combat, hero1 has no other hero in the fight, so both party buttons
		// stay hidden.
		s.m_Hero2.m_CharacterStats.m_IsInCombat = false;
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		Assert.False(sb.m_PartyHealButton.gameObject.activeSelf);
		Assert.False(sb.m_ShieldTauntButton.gameObject.activeSelf);
	}

	[Fact]
	public void FirstSelectedIsReloadWhenNeededElseTheAttack() {
		Scene s = Scene.Build();
		// Hero2 is turned first, and the same stance is then re-initialized for hero1, so each
		// check sees the first selection for its own hero.
		Assert.Same(s.m_Stance.m_ReloadButton.m_Selectable, Turn(s, s.m_Hero2).m_InputFocus.m_FirstSelected);
		Assert.Same(s.m_Stance.m_AttackButton.m_Selectable, Turn(s, s.m_Hero1).m_InputFocus.m_FirstSelected);
	}

	[Fact]
	public void FocusStopsOnceEverySlotOfTheActionIsFocused() {
		Scene s = Scene.Build();
		uiBattleStanceButtons sb = Turn(s, s.m_Hero1);
		s.m_Hero1.m_CharacterStats.m_CharacterSkills.m_Flee = true;
		sb.DisplayBattleActionInfo(sb.m_FleeButton, true);
		sb.FocusSlot(sb.m_FleeButton);
		Host.RunUntil(() => !sb.m_Focusing, 10);
		Assert.False(uiToolTipFocusable.gCanFocus);
		// Once every slot of the action is covered, a further FocusSlot does not start focusing
		// and spends nothing more.
		sb.FocusSlot(sb.m_FleeButton);
		Assert.False(sb.m_Focusing);
		Assert.Equal(1, s.m_Hero1.m_CharacterStats.SpentFocus);
		Assert.Equal(1, s.m_Hero1.m_CharacterStats.m_FocusPoints);
	}

	[Fact]
	public void EnemyCyclingSkipsDeadEnemiesAndWrapsAround() {
		Scene s = Scene.Build();
		Turn(s, s.m_Hero1);
		// From enemy 0, Next lands on enemy 2 and Prev returns to enemy 0, passing over enemy 1 in
		// both directions.
		Key("EnemyNext");
		Assert.Same(s.m_Enemies[2], EncounterSession.Instance.GetCurrentEnemy());
		Key("EnemyPrev");
		Assert.Same(s.m_Enemies[0], EncounterSession.Instance.GetCurrentEnemy());
	}

	[Fact]
	public void QuantityBadgeIsHiddenForOneAndShownForZero() {
		Scene s = Scene.Build();
		uiQuickItemUseButton q = s.m_QuickItems[s.m_Hero1];
		// A count of 1 hides the badge's parent, while 0 is shown as "0" rather than hidden.
		q.SetQuantityDisplay(1);
		Assert.False(q.m_Quantity.transform.parent.gameObject.activeSelf);
		q.SetQuantityDisplay(0);
		Assert.True(q.m_Quantity.transform.parent.gameObject.activeSelf);
		Assert.Equal("0", q.m_Quantity.text);
	}
}
