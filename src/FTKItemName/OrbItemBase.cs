using GridEditor;

namespace FTKItemName {
	/// <summary>
	/// An orb: using it strikes the current enemy with its proficiency.
	/// </summary>
	public class OrbItemBase : FTKItem {
		public FTK_proficiencyTable.ID ProficiencyToUse { get; set; }

		public override void OnUse(CharacterOverworld _cow, int _containerID) {
			GameLogic.Instance.m_DamageCalculator.StartEngageAttack(_cow.m_CurrentDummy, EncounterSession.Instance.GetCurrentEnemy(), 1f, 0, ProficiencyToUse);
			base.OnUse(_cow, _containerID);
		}
	}
}
