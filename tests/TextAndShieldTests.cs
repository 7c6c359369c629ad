/*
 * Checks text table lookups by key, by row id and by numeric string, and that a detached shield is
 * handed to physics with a scaled throw velocity.
 */
using Google2u;
using UnityEngine;
using Xunit;

public class TextAndShieldTests {
	[Fact]
	public void TextRowsAreFoundByNameAndById() {
		TextInfo t = TextInfo.Instance;
		Assert.Equal(640, t.Rows.Count);
		Assert.Equal("STR_Haunt11Effect", t.GetRow(TextInfo.rowIds.STR_Haunt11Effect)._Key);
		Assert.Same(t.Rows[639], t.GetGenRow("STR_Haunt11Effect"));
	}

	[Fact]
	public void UnknownNameGivesNullAndNumericTextResolves() {
		Assert.Null(TextInfo.Instance.GetRow("NoSuchRow"));
		Assert.Null(TextInfo.Instance.GetGenRow("9999"));
		// GetRow resolves a numeric string as a row index, while GetGenRow returns null for 9999.
		Assert.Same(TextInfo.Instance.Rows[5], TextInfo.Instance.GetRow("5"));
	}

	[Fact]
	public void DetachedShieldIsThrownWithItsFrameVelocityScaled() {
		Scene.Build();
		Shield shield = TextCommands.MakeMovingShield(new Vector3(0.1f, 0f, 0f), 4);
		shield.Detach();
		Assert.Null(shield.transform.parent);
		Assert.False(shield.m_Rigidbody.isKinematic);
		// 0.1 per frame at 30 frames a second is 3 per second, scaled by 2.
		Assert.Equal(6f, shield.m_Rigidbody.velocity.x, 3);
		// The freed shield is registered for diorama cleanup.
		Assert.Contains(shield.gameObject, FTKHub.Instance.m_ActiveDiorama.m_DioramaCleanup);
	}
}
