/*
 * Checks the game scene end to end through World's helpers. Each test starts with Level, which
 * reloads the menu with fresh prefs and statics and plays its way into a level. Paint then sets a
 * known board, Swap presses two cells, and Wait advances frames. Assertions read the shared
 * statics of Board and ScoresManager, the saved PlayerPrefs, and the labels and panels in the
 * scene. Paint and Swap need a board, so they work only after Level has waited for it to start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

// The game scene, started from the menu; level 1 is 7 x 7 with 20 moves.
public class GameTests
{
	// Swapping (2,0) with (3,0) makes a run of three a's in row 0.
	static readonly string[] Run = { "0,0,a", "1,0,a", "2,0,d", "3,0,a" };

	[Fact]
	public void LevelStartsWithItsBoardMessageAndMusic()
	{
		// Level 6 is expected to be a timed board of 6 rows by 7 columns, unlike the 7 x 7 level
		// 1.
		string output = Output(() => Level(6));
		Assert.Equal(6, Board.BoardNumber);
		Assert.Equal(6, Board.Instance.rows);
		Assert.Equal(7, Board.Instance.columns);
		Assert.True(Board.Instance.bTimeBased);
		Assert.Equal("Timed Match", Text("Message"));
		Assert.Contains("[device] music timed music", output);
	}

	[Fact]
	public void MatchScoresShowsKillEffectsClearsTilesAndSpendsAMove()
	{
		Level(1);
		Paint(Run);
		// With Paint's base colours (x + 2y) % 5, row 0 reads a, a, d, a, e, a, b. The swap makes
		// it a, a, a, d, so exactly three pieces match and the e at (4,0) does not extend the run.
		Swap(2, 0, 3, 0);
		Assert.Equal(19, Board.Instance.nMoves);
		Assert.True(ScoresManager.Score >= 180);
		Assert.Equal("" + ScoresManager.Score, Text("ScoreLabel"));
		for (int x = 0; x < 3; x++) Assert.Equal(TileType.Done, Board.grid[x, 0].Type);
		List<ScoreEffect> effects = Engine.objects.Select(o => o.GetComponent<ScoreEffect>()).Where(e => e != null && e.gameObject.activeSelf).ToList();
		Assert.True(effects.Count >= 3);
		// Each of the three matched pieces is expected to show +60, which is where the 180 lower
		// bound on the score comes from.
		Assert.Equal("+60", effects[0].GetComponentInChildren<UILabel>().text);
		Wait(1);
		Assert.All(effects, e => Assert.True(e == null));
	}

	[Fact]
	public void FourAndFiveInARowShowTheirBonusAndLeaveTheirSpecialPiece()
	{
		Level(1);
		Wait(6.5f);
		// (2,0) keeps its base colour c, so moving the a at (2,1) down gives a, a, a, a across x =
		// 0 to 3, and the e at (4,0) stops the run at four.
		Paint("0,0,a", "1,0,a", "3,0,a", "2,1,a");
		Assert.Contains("[device] sound four", Output(() => Swap(2, 1, 2, 0)));
		Assert.Equal("Sweet!", Text("Message"));
		Assert.True(Board.PlayingPieces[2, 0].bSpecialLevel1);
		Assert.Equal(PieceColour.RED, Board.PlayingPieces[2, 0].Type);
		Wait(4);
		// The d at (5,0) covers that cell's base colour a, which would otherwise make the run six
		// long instead of five.
		Paint("0,0,a", "1,0,a", "3,0,a", "4,0,a", "5,0,d", "2,1,a");
		Swap(2, 1, 2, 0);
		Assert.Equal("Delicious!", Text("Message"));
		Assert.True(Board.PlayingPieces[2, 0].bSpecialLevel2);
		Assert.Equal(PieceColour.MULTICOLOR, Board.PlayingPieces[2, 0].Type);
	}

	[Fact]
	public void SwapRules()
	{
		Level(1);
		// With no cells given the board holds no run, so this swap is expected to spend no move
		// and leave RED at (0,0).
		Paint();
		Swap(0, 0, 1, 0);
		Assert.Equal(20, Board.Instance.nMoves);
		Assert.Equal(PieceColour.RED, Board.PlayingPieces[0, 0].Type);

		// The MULTICOLOR piece takes every piece of the colour it is swapped with.
		Paint("2,1,M");
		// The count is taken before the swap, and the recorded YELLOW kills only have to reach it.
		int cs = Board.PlayingPieces.Cast<PlayingPiece>().Count(p => p.Type == PieceColour.YELLOW);
		List<PieceColour> killed = new List<PieceColour>();
		Board.Instance.AddScore += (points, at, colour) => killed.Add(colour);
		Swap(2, 1, 2, 0);
		Assert.Contains(PieceColour.MULTICOLOR, killed);
		Assert.True(killed.Count(c => c == PieceColour.YELLOW) >= cs);

		// A cascade: the d's falling into row 0 make a second run, which clears (3,0).
		Paint(Run.Concat(new[] { "1,1,d", "2,1,d" }).ToArray());
		// Only (3,0) is marked ToClear, so Done there proves the second run happened. After a, a,
		// a clear, the d's from (1,1) and (2,1) land beside the d now at (3,0), and the base c
		// from (0,1) lands at (0,0), giving c, d, d, d.
		Board.grid[3, 0].Type = TileType.ToClear;
		Swap(2, 0, 3, 0);
		Assert.Equal(TileType.Done, Board.grid[3, 0].Type);

		// A special piece destroyed in a run takes its row and its column.
		Paint(Run);
		Board.PlayingPieces[1, 0].bSpecialLevel1 = true;
		// Row 0 and column 1 are both seven cells on this board, so every cell the special piece
		// should sweep is marked first.
		for (int i = 0; i < 7; i++) Board.grid[i, 0].Type = Board.grid[1, i].Type = TileType.ToClear;
		Swap(2, 0, 3, 0);
		for (int i = 0; i < 7; i++) Assert.Equal(TileType.Done, Board.grid[i, 0].Type);
		for (int i = 0; i < 7; i++) Assert.Equal(TileType.Done, Board.grid[1, i].Type);
	}

	[Fact]
	public void IngredientsReachingTheBottomAreCollectedAndClearTheLevel()
	{
		Level(5);
		// The ingredients sit at (0,1) and (1,1), directly above two of the cells the run clears.
		Paint(Run.Concat(new[] { "0,1,I", "1,1,I" }).ToArray());
		Swap(2, 0, 3, 0);
		Assert.DoesNotContain(Board.PlayingPieces.Cast<PlayingPiece>(), p => p.Type == PieceColour.INGREDIENT);
		Assert.Equal("Level\nComplete! :D", Text("Message"));
	}

	[Fact]
	public void ClearingALevelPaysOutAndShowsTheNextLevelScreen()
	{
		// A saved high score of 100000 stays above this run's total, so it is expected to be left
		// unchanged.
		Level(1, "Level1HighScore", "100000");
		Paint(Run);
		// Every tile is marked Done except the three the run clears, so the one swap finishes the
		// level.
		foreach (int x in new[] { 0, 1, 2, 3, 4, 5, 6 })
			for (int y = 0; y < 7; y++) Board.grid[x, y].Type = y == 0 && x < 3 ? TileType.ToClear : TileType.Done;
		Swap(2, 0, 3, 0);
		Assert.Equal("Level\nComplete! :D", Text("Message"));
		int high = ScoresManager.Score;	// with the first of the 19 moves' bonus
		Assert.True(high >= 180 + 2000);
		Assert.Equal(6, PlayerPrefs.GetInt("UserLife"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
		Wait(11);
		// After the swap 19 moves remain. One bonus is already in high, so the other 18 each add
		// 2000, for high + 36000.
		Assert.Equal(high + 18 * 2000, ScoresManager.Score);
		Assert.Equal(3, PlayerPrefs.GetInt("Level1Rating"));
		Assert.Equal(100000, PlayerPrefs.GetInt("Level1HighScore"));
		Assert.True(Shown("NextLevel"));
		Assert.Equal(1f, Get<SetStarColors>("Stars").star3.material.color.a);

		// Next: the level moves on now, and its board starts half a second later.
		Send("Next", "TimedFunction");
		Assert.Equal(2, Board.BoardNumber);
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
		// nMoves reads 0 until the new board starts, when it becomes level 2's 20.
		Assert.Equal(0, Board.Instance.nMoves);
		Wait(0.6f);
		Assert.Equal(8, Board.Instance.rows);
		Assert.Equal(20, Board.Instance.nMoves);
		Wait(0.5f);
		Assert.False(Shown("NextLevel"));
	}

	[Fact]
	public void FailingOutOfMovesCostsALifeAndRetryStartsAgain()
	{
		// Five lives leave four and the ordinary game-over panel; one life leaves none and the
		// no-life panel.
		foreach (int lives in new[] { 5, 1 })
		{
			Level(1, "UserLife", "" + lives);
			Board.Instance.nMoves = 1;
			Paint(Run);
			Swap(2, 0, 3, 0);
			Wait(0.6f);
			Assert.Equal(lives - 1, PlayerPrefs.GetInt("UserLife"));
			Assert.Equal(lives > 1, Shown("GameOver"));
			Assert.Equal(lives == 1, Shown("GameOverNoLife"));
		}
		// Lost half an hour after the menu opened: the life is not given back at once.
		Level(1, "TimeLifeWasLost", "" + System.DateTime.Now.AddMinutes(-30).Ticks);
		Board.Instance.nMoves = 1;
		Paint(Run);
		Swap(2, 0, 3, 0);
		Wait(0.6f);
		Assert.Equal(4, PlayerPrefs.GetInt("UserLife"));
		Send("Retry", "TimedFunction");
		Wait(0.6f);
		Assert.False(Shown("GameOver"));
		Assert.Equal(20, Board.Instance.nMoves);

		// The retry's score alone, with its bonus, is the high score.
		Paint(Run);
		// Marking every tile Done means the retry's first run finishes the level, and its move
		// bonus is paid during the Wait.
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 7; y++) Board.grid[x, y].Type = TileType.Done;
		Swap(2, 0, 3, 0);
		Wait(11);
		// Equality shows the failed attempt's score was not added to the retry's.
		Assert.Equal(ScoresManager.Score, PlayerPrefs.GetInt("Level1HighScore"));
	}

	[Fact]
	public void RunningOutOfTimeCostsALife()
	{
		Level(6);
		Wait(30);
		// The limit reads about 30 after 30 seconds of play, so another 31 seconds is enough to
		// pass zero.
		Assert.InRange(Board.Instance.nTimeLimit, 29, 31);
		Wait(31);
		Assert.Equal(4, PlayerPrefs.GetInt("UserLife"));
		Assert.True(Shown("GameOver"));
	}

	[Fact]
	public void MenuButtonShowsAnInterstitialAndLoadsTheMenu()
	{
		Level(1);
		// The Menu button is expected to print an ad line before the menu scene loads 0.6 s later.
		Assert.Contains("[ads]", Output(() => Send("Menu", "TimedFunction")));
		Wait(0.6f);
		Assert.Equal("menu", Engine.scene);

		// Back in a level, its message is cleared on time though the last one was cut short.
		Send("Menu", "ToLevelSelect");
		Send("1", "LevelSelected");
		Send("Play", "TimedFunction");
		// 7.2 s covers the load delay plus the message's lifetime, which
		// ANewerMessageReplacesTheOlderOne places between 5.5 and 6.5 s.
		Wait(7.2f);
		Assert.Equal("", Text("Message"));
	}

	[Fact]
	public void PauseStopsTheBoardUntilUnpaused()
	{
		Level(1);
		Send("GameManager", "Pause");
		Wait(0.6f);
		Assert.True(Shown("PausePanel"));
		// With timeScale at 0, the swap below is expected to change nothing and leave 20 moves.
		Assert.Equal(0, Time.timeScale);
		Paint(Run);
		Swap(2, 0, 3, 0);
		Assert.Equal(20, Board.Instance.nMoves);
		Send("GameManager", "UnPause");
		Wait(0.6f);
		Assert.False(Shown("PausePanel"));
		// The board was painted while paused, so the same swap makes the run once play resumes.
		Swap(2, 0, 3, 0);
		Assert.Equal(19, Board.Instance.nMoves);
	}

	[Fact]
	public void ANewerMessageReplacesTheOlderOne()
	{
		Level(1);
		Assert.Equal("Clear all the Tiles", Text("Message").Replace("\n", " "));
		Wait(1);
		Send("GameManager", "LevelCleared");
		Assert.Equal("Level\nComplete! :D", Text("Message"));
		Wait(5.5f);
		Assert.Equal("Level\nComplete! :D", Text("Message"));
		Wait(1);
		// Shown 5.5 s after LevelCleared and gone by 6.5 s, so a message lasts between those times
		// from when it is set.
		Assert.Equal("", Text("Message"));
	}

	[Fact]
	public void TutorialOnLevelsOneToFour()
	{
		Level(1);
		Assert.StartsWith("Welcome", Text("TutorialLabel"));
		Assert.True(Find("Help").activeSelf);
		// The help checks for a press every 0.1 s, so it may take a few.
		for (int i = 0; i < 10 && Find("Help").activeSelf; i++) Press(-5, -5);
		Assert.False(Find("Help").activeSelf);

		Level(2);
		Wait(3.1f);
		// specialSwap gives the cell of the hinted piece. Level 2 hints a first-level special, and
		// level 3 hints a MULTICOLOR second-level one.
		PlayingPiece hint = Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y];
		Assert.True(hint.pieceScript.isHint && hint.bSpecialLevel1);
		Assert.Equal(1.5f, hint.Piece.transform.localScale.x);

		Level(3);
		Wait(0.6f);
		hint = Board.PlayingPieces[(int)Board.specialSwap.x, (int)Board.specialSwap.y];
		Assert.True(hint.pieceScript.isHint && hint.bSpecialLevel2);
		Assert.Equal(PieceColour.MULTICOLOR, hint.Type);

		Level(4);
		Assert.StartsWith("You have to make matches", Text("TutorialLabel"));
	}

	[Fact]
	public void CharacterAnimationIsResetAfterTheFrame()
	{
		Level(1);
		ManageAnimation character = Get<ManageAnimation>("Character");
		character.LoadedAnimation("happy");
		character.ChangedAnimation("happy");
		Assert.True(Get<Animator>("Character").GetBool("happy"));
		// One frame is enough for the animator flag to go back to false.
		Frame();
		Assert.False(Get<Animator>("Character").GetBool("happy"));
	}
}
