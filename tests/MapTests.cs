/*
 * Save and load of the scene Scene.Build makes, checked against the values BuildManagers, BuildMap
 * and BuildParty put in: Save writes a gzip that GetGameSerialize and GetGameInfo read back, and
 * LoadGame or HexMapSerialize.Deserialize rebuild the map into a scene made by Scene.Build(false),
 * which starts with no hexes. Each test builds its own scene first, and files go to the system
 * temp folder under a maptests_ prefix, overwritten on every run. The marker and bug form tests
 * drive MapCommands against the same scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class MapTests {
	static string Tmp(string _name) {
		return Path.Combine(Path.GetTempPath(), "maptests_" + _name);
	}

	/// <summary>
	/// Saves with the third argument false; the first test passes true and expects m_IsAutoSave in
	/// the info.
	/// </summary>
	static string SaveScene(string _name) {
		Scene.Build();
		string f = Tmp(_name);
		GameSerialize.Save(f, MapCommands.PlayerData(), false);
		return f;
	}

	[Fact]
	public void SaveReplacesTheFileWithAGzipOfInfoMapStatesAndPlayers() {
		string f = Tmp("save.sav");
		// The file holds text first so the test shows Save replaces it.
		File.WriteAllText(f, "old");
		Scene.Build();
		Host.RunFrames(30);
		GameSerialize.Save(f, MapCommands.PlayerData(), true);
		byte[] b = File.ReadAllBytes(f);
		// 0x1f 0x8b are the gzip magic bytes that start every gzip stream.
		Assert.Equal(new byte[] { 0x1f, 0x8b }, b.Take(2));
		GameSerialize gs = GameSerialize.GetGameSerialize(f);
		Assert.Equal(new[] { "HexTown", "HexGrass", "HexSwamp", "HexOcean" }, gs.m_Map.m_BigHexArray);
		Assert.Single(gs.m_Map.m_TownInstArray);
		Assert.Equal(new[] { "MMenemy", "MMpoison", "MMchaos", "MMairship" }, gs.m_Map.m_MiniHexArray);
		Assert.Equal(2, gs.m_PlayerSerialize.Length);
		Assert.True(gs.m_GameInfo.m_IsAutoSave);
		// Precision 3 compares to three decimal places.
		Assert.Equal(600f + FTKGameStats.Inst.m_GameDuration, gs.m_Duration, 3);
		Assert.Contains("m_Chaos", gs.m_GameStates.m_GameFlowStates);
	}

	[Fact]
	public void CompressRoundTripsAndDataThatIsNoGzipGivesAnError() {
		string s = "{ \"save\": \"é ✓\" }" + new string('x', 300);
		int res = 0;
		Assert.Equal(s, GameSerialize.Decompress(GameSerialize.Compress(s), ref res));
		// On success res is twice the string's length; data that isn't gzip gives an empty string
		// and a negative res.
		Assert.Equal(s.Length * 2, res);
		Assert.Equal(string.Empty, GameSerialize.Decompress(Encoding.ASCII.GetBytes("no gzip here, only text"), ref res));
		Assert.True(res < 0);
	}

	[Fact]
	public void InfoReadsTheSlotAndAFileThatIsNoSaveGivesNone() {
		string f = SaveScene("info.sav");
		GameSerialize.GameInfo gi = GameSerialize.GetGameInfo(f);
		Assert.Equal("1.4", gi.m_Version);
		Assert.Equal("Map room", gi.m_GameRoomName);
		Assert.Equal(GameDifficulty.DifficultyType.Hard, gi.m_DiffType);
		Assert.Equal(3, gi.m_GameDay);
		Assert.Equal(4, gi.m_Rules2.m_Lives);
		Assert.Equal(1234, gi.m_MapGenSeed);
		Assert.Equal(2, gi.m_PlayedWith.Length);
		string bad = Tmp("bad.sav");
		File.WriteAllText(bad, "not a save");
		Assert.Null(GameSerialize.GetGameInfo(bad));
		// The failed read also records a loadError stat.
		Assert.Equal("loadError", FTKGameStats.Inst.m_SentStats.Last().Key);
	}

	[Fact]
	public void GameInfoCopyBuildsRules2FromLegacyRulesAndCopiesCurrentOnes() {
		GameSerialize.GameInfo legacy = new GameSerialize.GameInfo {
			m_Diff = GridEditor.FTK_gameDifficulty.ID.Hardcore,
			m_Rules = new GameFlow.Rules { m_Lives = 7, m_PermaDeath = true },
			m_Rules2 = new GameFlow.Rules2 { m_Lives = 1 },
		};
		GameSerialize.GameInfo c = new GameSerialize.GameInfo(legacy);
		// With legacy m_Rules present, the copy takes lives 7 and perma-death from it, not the
		// Rules2 lives of 1, and Hardcore becomes Hard.
		Assert.Equal(7, c.m_Rules2.m_Lives);
		Assert.True(c.m_Rules2.m_PermaDeath);
		Assert.Equal(GameDifficulty.DifficultyType.Hard, c.m_DiffType);
		GameSerialize.GameInfo current = new GameSerialize.GameInfo { m_Rules2 = new GameFlow.Rules2 { m_Lives = 2 }, m_DiffType = GameDifficulty.DifficultyType.Easy };
		c = new GameSerialize.GameInfo(current);
		Assert.Equal(2, c.m_Rules2.m_Lives);
		// Current Rules2 is copied, not shared.
		Assert.NotSame(current.m_Rules2, c.m_Rules2);
		Assert.Equal(GameDifficulty.DifficultyType.Easy, c.m_DiffType);
	}

	[Fact]
	public void LoadFromTheMenuRebuildsTheMapAndRestoresTheGameFlowAndHeroes() {
		Scene.Build();
		// A distinct gold value shows the hero's stats come back from the save.
		FTKHub.Instance.m_CharacterOverworlds[0].m_CharacterStats.m_Gold = 77;
		string f = Tmp("load.sav");
		GameSerialize.Save(f, MapCommands.PlayerData(), false);
		// Build(false) leaves the map empty, as the next assert checks, so everything after
		// LoadGame comes from the file.
		Scene.Build(false);
		Assert.Empty(GameFlowMC.Instance.m_HexInfos);
		MapCommands.LoadGame(f);
		Assert.Equal(77, FTKHub.Instance.m_CharacterOverworlds[0].m_CharacterStats.m_Gold);
		GameFlowMC mc = GameFlowMC.Instance;
		Assert.Equal(4, mc.m_HexInfos.Count);
		Assert.Equal(2, mc.m_BorderHexInfos.Count);
		Assert.True(mc.m_IsMapReady);
		Assert.Equal(new FTKPlayerID(2), mc.m_PlayerCurrentTurn);
		HexInfo town = mc.m_HexInfos[0];
		Assert.IsType<MiniHexTown>(town.m_TownHexLand.GetPOI());
		Assert.Equal(new[] { 1, 1, 0 }, town.GetHexLandRevealArray());
		MiniHexInfo enemy = GameLogic.Instance.GetPOIList(MiniHexInfo.MiniHexType.Enemy)[0];
		Assert.Equal(new HexLandID(3, 10), enemy.m_HexLand.m_ID);
		Assert.Same(enemy, enemy.m_HexLand.GetPOI());
		Assert.Single(GameLogic.Instance.GetPOIList(MiniHexInfo.MiniHexType.Ship));
		Assert.Equal(2, GameFlow.Instance.m_Chaos);
		Assert.Equal(3, GameFlow.Instance.CurrentGameDay);
		Assert.Equal(1234, GameLogic.Instance.m_MapGenRandomSeed);
		Assert.True(GameLogic.Instance.m_Duration >= 600f);
	}

	[Fact]
	public void LegacySaveLoadsWithItsOldRulesRewrittenAsRules2() {
		string f = SaveScene("legacy.sav");
		MapCommands.MakeLegacy(f);
		Scene.Build(false);
		MapCommands.LoadGame(f);
		// The legacy file loads as 4 lives and Easy difficulty, although BuildMap set Hard.
		Assert.Equal(4, GameFlow.Instance.m_Rules.m_Lives);
		Assert.Equal(GameDifficulty.DifficultyType.Easy, GameFlow.Instance.m_Rules.m_Difficulty);
	}

	[Fact]
	public void LayoutOnlyMapLeavesOutEnemiesHazardsAndState() {
		Scene.Build();
		string f = Tmp("layout.map");
		HexMapSerialize.Save(f, false);
		HexMapSerialize m = FullInspector.SerializationHelpers.DeserializeFromContent<HexMapSerialize, FullInspector.FullSerializerSerializer>(File.ReadAllText(f));
		// Without game data only chaos and the airship are kept; the enemy and poison are left out
		// and every state string is empty.
		Assert.Equal(new[] { "MMchaos", "MMairship" }, m.m_MiniHexArray);
		Assert.All(m.m_MiniHexStateDataArray.Concat(m.m_TownStateDataArray), s => Assert.Equal(string.Empty, s));
	}

	[Fact]
	public void CountAndFillPassesAgreeWithAndWithoutGameData() {
		Scene.Build();
		foreach (bool data in new[] { true, false }) {
			HexMapSerialize m = new HexMapSerialize();
			m.Serialize(data);
			// Four mini hexes with game data, two without, and no null slot in any array either
			// way.
			Assert.Equal(data ? 4 : 2, m.m_MiniHexArray.Length);
			Assert.DoesNotContain(m.m_MiniHexArray, x => x == null);
			Assert.DoesNotContain(m.m_MiniHexInstArray, x => x == null);
			Assert.DoesNotContain(m.m_MiniHexStateDataArray, x => x == null);
			Assert.DoesNotContain(m.m_TownInstArray, x => x == null);
		}
	}

	[Fact]
	public void LoadSkipsAWaterHazardWhoseHexLandAlreadyHoldsAPOI() {
		Scene.Build();
		HexMapSerialize m = new HexMapSerialize();
		m.Serialize(true);
		HexLandID town = GameLogic.Instance.GetPOIList(MiniHexInfo.MiniHexType.Town)[0].m_HexLand.m_ID;
		// Entries 1 and 2 of a mini hex's inst data are its land x and y, the same layout BuildMap
		// passes to ResumeMiniHex.
		object[] poison = m.m_MiniHexInstArray[Array.IndexOf(m.m_MiniHexArray, "MMpoison")];
		poison[1] = town.m_X;
		poison[2] = town.m_Y;
		Scene.Build(false);
		bool done = false;
		// Deserialize finishes through its callback, so the test runs frames until done is set.
		m.Deserialize(() => done = true);
		Assert.True(Host.RunUntil(() => done));
		// GetPOIList gives null for a type with no POI, so the poison was skipped while the town
		// kept its land.
		Assert.Null(GameLogic.Instance.GetPOIList(MiniHexInfo.MiniHexType.Poison));
		Assert.IsType<MiniHexTown>(FTKHub.Instance.GetHexLand(town).GetPOI());
		Assert.Single(GameLogic.Instance.GetPOIList(MiniHexInfo.MiniHexType.Chaos));
	}

	[Fact]
	public void QuestMarkerDropsOntoItsTileAndClickFollowsIt() {
		Scene s = Scene.Build();
		MapCommands.Run(s, "marker", new[] { "quest", "timer" });
		uiQuestMarker q = s.m_QuestMarker;
		Assert.True(q.m_MarkerLanded);
		Assert.Same(s.m_Holder.transform, q.transform.parent);
		Assert.IsType<uiMarkerTimer>(s.m_Holder);
		Assert.Equal(1, s.m_Holder.m_MarkerCount);
		// 1.5 is the Head height that MiniHexPrefab sets on the enemy model.
		Assert.Equal(1.5f, q.m_TopHeadHeight);
		Assert.False(MessageCoordinator.gWaitForMarker);
		q.OnClick();
		Assert.Equal(s.m_Holder.GetWorldPos(), RtsCamera.Instance.m_FollowPosition);
	}

	[Fact]
	public void SetMarkerOnTheSameHolderKeepsTheCountAndOnAnotherMovesIt() {
		Scene s = Scene.Build();
		MapCommands.Run(s, "marker", new[] { "quest" });
		uiMarkerHolder first = s.m_Holder;
		// 'same' keeps the count at 1 on the first holder; 'move' leaves it 0 there and 1 on the
		// new m_Holder.
		MapCommands.Run(s, "marker", new[] { "same" });
		Assert.Equal(1, first.m_MarkerCount);
		MapCommands.Run(s, "marker", new[] { "move" });
		Assert.Equal(0, first.m_MarkerCount);
		Assert.Equal(1, s.m_Holder.m_MarkerCount);
	}

	[Fact]
	public void BugFormOpensOnceAfterTheSystemDialogCloses() {
		Scene.Build();
		// The bug form opens once: BugForm returns 1 and the dialog holds two children.
		Assert.Equal(1, MapCommands.BugForm());
		uiSystemDialog d = uiSystemDialog.Instance;
		Assert.True(d.m_BugForm.activeSelf);
		Assert.Equal(2, d.transform.childCount);
	}
}
