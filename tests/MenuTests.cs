/*
 * Drives the menu scene through World.Load, which clears saved prefs and statics before loading,
 * so each test holds only the prefs it names. Buttons are pressed with Send, which delivers a
 * message and runs one frame. The tests then read panels, labels, saved values and printed device
 * lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class MenuTests
{
	[Fact]
	public void MainMenuAndLevelSelectSwap()
	{
		Load("menu");
		Send("Menu", "ToLevelSelect");
		Assert.False(Find("MainMenu").activeSelf);
		Assert.True(Find("LevelSelect").activeSelf);
		Send("Menu", "ToMainMenu");
		Assert.True(Find("MainMenu").activeSelf);
		Assert.False(Find("LevelSelect").activeSelf);
	}

	[Fact]
	public void LevelButtonsAreColouredByUnlocked()
	{
		Load("menu", "Level2Unlocked", "1");
		Send("Menu", "ToLevelSelect");
		// Level 1 needs no unlock pref to show blue, the unlocked level 2 hovers cyan, and the
		// locked level 3 shows red.
		Assert.Equal(Color.blue, Find("1").GetComponentInChildren<UISprite>().color);
		Assert.Equal(Color.cyan, Get<UIButton>("2").hover);
		Assert.Equal(Color.red, Find("3").GetComponentInChildren<UISprite>().color);
	}

	[Fact]
	public void ALockedLevelVibratesAndAnUnlockedOneShowsItsInfoAndStars()
	{
		Load("menu", "Level2Unlocked", "1", "Level2Rating", "2");
		Send("Menu", "ToLevelSelect");
		Assert.Contains("[device] vibrate", Output(() => Send("3", "LevelSelected")));
		Assert.False(Find("LevelInfo").activeSelf);
		Send("2", "LevelSelected");
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal("Level 2", Text("LevelInfoLabel"));
		SetStarColors stars = Get<SetStarColors>("Stars");
		// A rating of 2 gives alpha 1 to the first two stars and 0.5 to the third, while the game
		// tests show a rating of 3 filling all three.
		Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { stars.star1, stars.star2, stars.star3 }.Select(s => s.material.color.a));
	}

	[Fact]
	public void LevelSelectScrollsAndSnapsToTheNearestLevel()
	{
		Load("menu");
		Send("Menu", "ToLevelSelect");
		// The finger moves from x 500 to 290, a drag of -210 that the list follows exactly. On
		// release it snaps to -200, the nearest stop to -210.
		foreach ((TouchPhase phase, float x) in new[] { (TouchPhase.Began, 500f), (TouchPhase.Moved, 290f), (TouchPhase.Ended, 290f) })
		{
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 0) } };
			Frame();
			if (phase == TouchPhase.Moved) Assert.Equal(-210f, Find("Levels").transform.localPosition.x);
		}
		Assert.Equal(-200f, Find("Levels").transform.localPosition.x);
	}

	[Fact]
	public void PlayClosesTheMenuAndLoadsTheGameAfterItsTimer()
	{
		Load("menu");
		Send("Menu", "ToLevelSelect");
		Send("1", "LevelSelected");
		Send("Play", "TimedFunction");
		Assert.False(Find("MainMenu").activeSelf || Find("LevelSelect").activeSelf);
		// Half a second after Play the scene is still the menu; by 1.1 s the game has loaded level
		// 1.
		Wait(0.5f);
		Assert.Equal("menu", Engine.scene);
		Wait(0.6f);
		Assert.Equal("game", Engine.scene);
		Assert.Equal(1, Board.BoardNumber);
	}

	[Fact]
	public void LivesCountDownAndRegenerateFasterWithLifeRegen()
	{
		// With a 20-minute regeneration time, a loss 25.5 minutes ago gives one life (3 to 4) and
		// leaves 20 - 5.5 = 14.5 minutes, so the countdown starts with 14.
		string ago = "" + DateTime.Now.AddMinutes(-25.5).Ticks;
		Load("menu", "UserLife", "3");
		PlayerPrefs.SetString("TimeLifeWasLost", ago);
		Engine.LoadScene("menu");
		Wait(1.1f);
		Assert.Equal(4, PlayerPrefs.GetInt("UserLife"));
		Assert.Equal("4", Text("LifeCount"));
		Assert.StartsWith("14:", Text("Countdown"));

		// With LifeRegen a life comes every 5 minutes but never past the cap: 16 minutes give a player one life short just that one.
		PlayerPrefs.SetInt("UserLife", 4);
		PlayerPrefs.SetInt("LifeRegen", 1);
		PlayerPrefs.SetString("TimeLifeWasLost", "" + DateTime.Now.AddMinutes(-16).Ticks);
		Engine.LoadScene("menu");
		Frame();
		Send("Lives", "SetupLifes");
		Assert.Equal("5", Text("LifeCount"));
	}

	[Fact]
	public void QuitFeedbackAndMoreAppsReachTheDevice()
	{
		Load("menu");
		Assert.Contains("[device] quit", Output(() => Send("Quit", "QuitGame")));
		Assert.Contains("[device] open URL mailto:", Output(() => Send("Feedback", "Clicked")));
		Assert.Contains("more-apps", Output(() => Send("MoreApps", "ShowMoreApps")));
	}

	[Fact]
	public void InputIsKeptAcrossScenesOnce()
	{
		Load("menu");
		MyInputBehavior input = Get<MyInputBehavior>("Main Camera");
		Engine.LoadScene("game");
		Engine.LoadScene("menu");
		Frame();
		// The behaviour from the first menu load survives both loads, and returning to the menu
		// makes no second copy.
		Assert.True(input != null);
		Assert.Single(Engine.objects, o => o.GetComponent<MyInputBehavior>() != null);
	}
}
