/*
 * Drives real games through the simulated engine. Board starts a game, lays a known 7×7 layout
 * with Fill and Set, zeroes the score and taps a corner. Each test then drags or clicks at the
 * screen points Centre computes and runs simulated time until the board settles.
 * AssertSettledAndSound is the shared closing check: every cell holds its own bun at its grid
 * position, no line of three is left and the score label has caught up. Fill can be called again
 * mid-test to relay the board without restarting the game or zeroing the score.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The board's rules, played through the example's game scene with boards set by hand.</summary>
public class BoardTests : GameTest
{
	/// <summary>A cell of the base board: no two neighbours alike, so no line stands.</summary>
	const string Base = "abcde";

	static GameLogic Logic { get { return BunTableController.Instance.gameLogic; } }
	static SpriteBun Bun(int c, int r) { return Logic.BunGrid[c, r]; }
	static ulong Score { get { return LoadingController.gameStatus.totalScore; } }

	/// <summary>Starts a game, sets the board and touches a far corner, so the idle hint waits 5 s.</summary>
	static void Board(params string[] changes)
	{
		StartGame();
		Fill(changes);
		// Zeroed after Fill so that nothing the fill or the start of the game scored counts toward
		// the totals the tests assert.
		LoadingController.gameStatus.totalScore = 0;
		Type("click " + Centre(6, 0));
	}

	/// <summary>The base board with the given changes ("c,r=x"): a to e are the level's fruits, X, Y and Z the bombs. Its one possible swap, (6,5) up, keeps it from being refilled.</summary>
	static void Fill(params string[] changes)
	{
		for (int c = 0; c < 7; c++) {
			for (int r = 0; r < 7; r++) {
				// Going one column right adds 1 and one row up adds 2 (mod 5), so neighbours never
				// match: (0,0) is a, (1,0) is b and (0,1) is c.
				Set(c, r, Base[(c + 2 * r) % 5]);
			}
		}
		foreach (string change in new[] { "5,6=b" }.Concat(changes)) {
			string[] p = change.Split(',', '=');
			// Each change is split on ',' and '=' into column, row and the letter's first
			// character, and is applied after the base pattern, so it overrides it.
			Set(int.Parse(p[0]), int.Parse(p[1]), p[2][0]);
		}
	}

	static void Set(int c, int r, char kind)
	{
		SpriteBun bun = Bun(c, r);
		// The letters a to e index typeList from 0 to 4; the badge is cleared so a face left from
		// the game cannot double a score.
		bun.Type = kind == 'X' ? BunType.BombCross : kind == 'Y' ? BunType.BomboXX : kind == 'Z' ? BunType.Bomb3H3V : GameLevelController.Instance.typeList[kind - 'a'];
		bun.SubFace = BunSubFace.NoFace;
	}

	static string Centre(int c, int r)
	{
		Vector3 p = GameLevelController.Instance.GameCamera.WorldToScreenPoint(Logic.GridPos[c, r]);
		// The grid's world position is turned into screen pixels and joined with a space, which is
		// the form the drag and click commands take.
		return p.x + " " + p.y;
	}

	static void Drag(int c1, int r1, int c2, int r2) { Type("drag " + Centre(c1, r1) + " " + Centre(c2, r2)); }

	/// <summary>The board's invariants once it has settled.</summary>
	static void AssertSettledAndSound()
	{
		// Settled is given up to 10 s; the 49 distinct non-null buns mean each cell has a bun and
		// no bun sits in two cells.
		Assert.True(RunUntil(Settled, 10));
		Assert.Equal(49, Logic.BunGrid.Cast<SpriteBun>().Where(b => b != null).Distinct().Count());
		for (int c = 0; c < 7; c++) {
			for (int r = 0; r < 7; r++) {
				SpriteBun b = Bun(c, r);
				Assert.Equal(c, b.Col);
				Assert.Equal(r, b.Row);
				Assert.Equal(Logic.GridPos[c, r], b.transform.position);
				// c < 5 keeps c + 2 inside the 7 columns; the next line does the same for rows.
				Assert.False(c < 5 && b.Type == Bun(c + 1, r).Type && b.Type == Bun(c + 2, r).Type);
				Assert.False(r < 5 && b.Type == Bun(c, r + 1).Type && b.Type == Bun(c, r + 2).Type);
			}
		}
		// A short extra run gives the score label a frame to show the final total before it is
		// compared.
		Engine.Run(0.1f);
		Assert.Equal(Score.ToString(), Find<UILabel>("Label-ScoreNumber").text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASwapThatMatchesRemovesTheThreeScores300AndTheBoardRefills()
	{
		Board("0,0=e", "1,0=e");
		// (2,1) is e in the base pattern ((2 + 2) % 5 = 4), so dragging it up into (2,0) makes e e
		// e along row 0. These buns are kept before the swap because they move.
		SpriteBun[] three = { Bun(0, 0), Bun(1, 0), Bun(2, 1) };
		Drag(2, 0, 2, 1);
		Assert.True(RunUntil(() => Score > 0, 1));
		Assert.Equal(300UL, Score);
		Assert.All(three, b => Assert.NotEqual(BunState.Yes, b.Status));
		AssertSettledAndSound();
	}

	[Fact]
	public void ASwapThatDoesNotMatchGoesBack()
	{
		Board();
		SpriteBun a = Bun(0, 6), b = Bun(1, 6);
		Drag(0, 6, 1, 6);
		Engine.Run(0.1f);
		Assert.Equal(BunState.Exchanging, a.Status);
		AssertSettledAndSound();
		Assert.Same(a, Bun(0, 6));
		Assert.Same(b, Bun(1, 6));
		Assert.Equal(0UL, Score);
	}

	[Fact]
	public void AFourShakesThenClearsItsRow()
	{
		// Setting (4,0) to a keeps the line at four; by the base pattern it would be e and make
		// five.
		Board("0,0=e", "1,0=e", "3,0=e", "4,0=a");
		Drag(2, 0, 2, 1);
		Engine.Run(0.5f);
		Assert.Equal(0UL, Score);
		Assert.True(RunUntil(() => Score > 0, 1));
		Assert.Equal(700UL, Score);
		AssertSettledAndSound();
	}

	[Fact]
	public void AnLKeepsItsSpecialWhichFiresItsSquareWhenMatched()
	{
		Board("1,2=e", "3,2=e", "2,3=e", "2,4=e", "2,1=b");
		Drag(3, 2, 2, 2);
		Assert.True(RunUntil(() => Score > 0, 1));
		Assert.Equal(400UL, Score);
		SpriteBun special = Bun(2, 2);
		Assert.Equal(BunEffect.Bombo_T_Shape, special.Effect);
		Assert.True(RunUntil(Settled, 10));
		Assert.Equal(BunState.Yes, special.Status);

		Fill("2,2=e", "4,2=e", "3,3=e", "3,4=a", "3,1=a");
		ulong before = Score;
		Drag(3, 2, 3, 3);
		Assert.True(RunUntil(() => Bun(1, 1).Status != BunState.Yes, 1));
		Assert.True(Score - before >= 300 + 500);
		AssertSettledAndSound();
	}

	[Fact]
	public void EachBombFiresItsPattern()
	{
		// The bombs at (0,0) and (6,6) lie outside row 3 and column 3, so the cross from (3,3)
		// does not reach them.
		Board("3,3=X", "0,0=Z", "6,6=Y");
		Type("click " + Centre(3, 3));
		Assert.Equal(1200UL, Score);
		for (int i = 0; i < 7; i++) {
			Assert.NotEqual(BunState.Yes, Bun(i, 3).Status);
			Assert.NotEqual(BunState.Yes, Bun(3, i).Status);
		}
		Assert.Equal(BunState.Yes, Bun(2, 2).Status);
		AssertSettledAndSound();

		Fill("3,3=Z");
		// Fill leaves the score alone, so it is zeroed by hand before the next bomb.
		LoadingController.gameStatus.totalScore = 0;
		Type("click " + Centre(3, 3));
		Assert.Equal(3200UL, Score);
		Assert.Equal(BunState.Yes, Bun(1, 1).Status);
		// (2,0) lies in column 2 and (6,4) in row 4, while (1,1) is in none of rows or columns 2
		// to 4.
		Assert.NotEqual(BunState.Yes, Bun(2, 0).Status);
		Assert.NotEqual(BunState.Yes, Bun(6, 4).Status);
		AssertSettledAndSound();

		Fill("3,3=Y");
		Type("click " + Centre(3, 3));
		// Every bun that left the board except the bomb itself must share one type.
		BunType[] gone = Logic.BunGrid.Cast<SpriteBun>().Where(b => b != null && b.Status != BunState.Yes && b != Bun(3, 3)).Select(b => b.Type).Distinct().ToArray();
		Assert.Single(gone);
		Assert.All(Logic.BunGrid.Cast<SpriteBun>().Where(b => b != null && b.Type == gone[0]), b => Assert.NotEqual(BunState.Yes, b.Status));
		AssertSettledAndSound();
	}

	[Fact]
	public void BadgesDoubleQuadrupleAndAddTime()
	{
		Board("0,0=e", "1,0=e");
		Bun(0, 0).SubFace = BunSubFace.ScoreX2;
		Bun(1, 0).SubFace = BunSubFace.ScoreX4;
		Bun(2, 1).SubFace = BunSubFace.TimeAdd;
		float time = UserDataController.Instance.timeRemain;
		Drag(2, 0, 2, 1);
		Assert.True(RunUntil(() => Score > 0, 1));
		Assert.Equal(700UL, Score);
		// The range allows for the clock still running while the match resolves.
		Assert.InRange(UserDataController.Instance.timeRemain, time + 4.5f, time + 5);
	}

	[Fact]
	public void FallingBunsThatMakeALineRaiseTheCombo()
	{
		Board("0,0=e", "1,0=e", "3,0=c", "0,1=a", "1,1=c");
		Drag(2, 0, 2, 1);
		Assert.True(RunUntil(() => GameObject.Find("Label-Combo") != null, 2));
		Assert.Equal("2", Find<UILabel>("Label-Combo").text);
		Assert.True(Score >= 300 + 600);
		AssertSettledAndSound();
	}

	static SpriteBun[] TippedBuns()
	{
		// The hint is the only iTween that lands on a bun while the board is idle, so a bun with a
		// tween counts as tipped.
		return Object.FindObjectsOfType<iTween>().Select(t => t.GetComponent<SpriteBun>()).Where(b => b != null).ToArray();
	}

	[Fact]
	public void AHintAppearsAfterFiveIdleSecondsAndGoesAtATouch()
	{
		Board();
		Type("click " + Centre(6, 6));
		// The click restarts the idle count; 4.8 s is just short of the hint and 5.2 s just past
		// it.
		Engine.Run(4.8f);
		Assert.Empty(TippedBuns());
		Engine.Run(0.4f);
		SpriteBun tipped = TippedBuns().Single();
		Assert.NotNull(tipped.TargetBun);
		Type("click " + Centre(6, 6));
		Assert.Empty(TippedBuns());
		Assert.Equal(Logic.GridPos[tipped.Col, tipped.Row], tipped.transform.position);
	}

	[Fact]
	public void WhenTimeRunsOutTheSpecialsFireAndTheTargetDecidesStageClear()
	{
		Board("3,3=X");
		Bun(1, 5).Effect = BunEffect.Bombo_Five;
		// The score is set 1500 short of the level's target, so only the specials left on the
		// board (the cross bomb and the five effect) can close the gap.
		LoadingController.gameStatus.totalScore = UserDataController.Instance.GameLevelScore - 1500;
		UserDataController.Instance.timeRemain = 0.05f;
		Assert.True(RunUntil(() => GameObject.Find("Panel-StageClear") != null, 10));
		Assert.True(LoadingController.gameStatus.totalScore >= UserDataController.Instance.GameLevelScore);
		Assert.Null(GameObject.Find("Panel-GameOver"));
		Engine.Run(10);
		// Cleared once: 30 coins, and 20 for the experience level it reached.
		Assert.Equal(30 + 20, PlayerPrefs.GetInt(Const.KEY_TOTAL_COIN, 0));
	}
}
