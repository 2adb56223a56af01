/*
 * Runs one level of the match game: Start subscribes to the Board's events, sizes the board from
 * the boards entry at the saved "currentLevel" index, starts it, and sets volume from the
 * "SoundOn" preference. Messages are shown one at a time through ShowMessage and cleared by the
 * ClearMessage coroutine. Two flags keep a newer message from being blanked by an older timer.
 * When a level is cleared, DoLevelCleared turns leftover moves or time into points. It then saves
 * a better high score or star rating and shows the next-level screen. Score changes play one of
 * two TweenScale components on ScoreObject and add to nCurrentScore.
 */
using UnityEngine;
using System.Collections;

using System.Text.RegularExpressions;
using System.Collections.Generic;
public class GameManager : MonoBehaviour {	
	public Tutorial tutorial;
	
	public UILabel messageLabel;
	public TweenPosition pausePanel;
	
	public BonusSaying[] FourInARow;
	public BonusSaying[] FiveOrMoreInARow;
	
	[System.Serializable]
	public class BonusSaying
	{
		public string text;
		public AudioClip sound;
	}
	
	public BoardData[] boards;
	[System.Serializable]
	public class BoardData 
	{
		public int row; public int col;
	}
	
	public Transform scoreLocation;
	public GameObject scoreEffect;
	
	public GameObject nGUIRoot;
	
	public AudioClip[] regularBackgroundMusic;
	public AudioClip[] timedBackgroundMusic;
	
	public AudioClip scoreSound;
	public AudioClip winSound;
	
	public GameObject [] killEffects;
	
	public GameObject [] level1Help;
	
	public TweenPosition LoadingScreen;
	
	int nCurrentScore = 0;
	
	public TweenPosition NextLevelScreen;
	public TweenPosition GameOverScreen;
	public TweenPosition GameOverScreenNoLife;
	
	public Animation animatedBubble;
	
	public AudioClip messageSound;
	bool bShowingMessage = false;
	bool bIgnoreLastMessage = false;
	
	public AudioClip gameOverClip;
	
	bool bSkipToEndOfLevelClear = false;
	
	public GameObject ScoreObject;
	TweenScale[] ScoreTween;
	private void OnEnable()
	{
		// ScoreObject must hold at least two TweenScale components. After the swap, slot 1 is the
		// one whose finish calls ScoreTweenEnd and slot 0 is the other, so ScoreTweenStart and
		// ScoreChanged can index them by role whatever order GetComponents returns.
		ScoreTween = ScoreObject.GetComponents<TweenScale>();
		
		if(ScoreTween[0].callWhenFinished == "ScoreTweenEnd")
		{
			TweenScale temp = ScoreTween[0];
			ScoreTween[0] = ScoreTween[1];
			ScoreTween[1] = temp;
		}

		
		foreach(TweenScale ts in ScoreTween)
		{
			ts.enabled= false;	
		}

	}

	static float messageTime = 3.5f;
	// Use this for initialization
	void Start () 
	{
		Vector3 rand = Random.insideUnitSphere;
		Camera.mainCamera.backgroundColor = new Color(rand.x,rand.y,rand.x);
		
		Board.Instance.CheckBonusMethod += CheckBonus;
		Board.Instance.LevelClearedMethod += LevelCleared;
		Board.Instance.TimedOutMethod += TimeOut;
		Board.Instance.GameOverCallback += GameOver;
		Board.Instance.LevelBegan += LevelStarted;
		
		// A missing key reads as 0, so board 0 is loaded; the value must be below boards.Length.
		int b = PlayerPrefs.GetInt("currentLevel");
		Board.BoardNumber = b;
		Board.Instance.rows = boards[b].row;
		Board.Instance.columns =  boards[b].col;
		Board.Instance.StartBoard();
		Board.Instance.AddScore += AddToScore;
		ScoresManager.ScoreChanged +=ScoreChanged;
		if(PlayerPrefs.GetInt("SoundOn") == 0)
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
	}
	
	void AddToScore(int s, Vector3 location, PieceColour c)
	{
		// Colours whose int value is 0 to 4 pick the matching effect; any other colour gets a
		// random one of 0 to 3. For example, colour 2 uses killEffects[2] and colour 7 uses
		// killEffects[0..3], so killEffects needs at least five entries.
		int ran = Random.Range(0,4);
		if((int)c <= 4)
		{	
			ran = (int)c;
		}
		ScoresManager.AddPoints(s);		
		GameObject eff = (GameObject)Instantiate(killEffects[ran],location,killEffects[ran].transform.rotation);
		eff.GetComponent<ChangeEffectText>().ChangeText("+"+s);
		eff.transform.parent = nGUIRoot.transform;
	}
	
	void ToMenu()
	{
		if(PlayerPrefs.GetInt("AdRemoval") == 0)
		{
		}
		AdHandler.showInterstitial(true);
		// Pause sets the time scale to 0, so it is put back to 1 before leaving.
		Time.timeScale = 1;
		LoadingScreen.Play(true);
	}
	void UnPause()
	{
		Time.timeScale = 1;
		Board.GamePaused = false;
		pausePanel.Play(false);
	}
	
	void Pause()
	{
		// WaitForSeconds runs on scaled time, so at scale 0 coroutines such as ClearMessage and
		// DoLevelCleared stall until UnPause.
		Time.timeScale = 0;
		Board.GamePaused = true;
		pausePanel.Play(true);
	}
	
	void TimeOut()
	{
	}
	void LevelCleared()
	{
		Board.GamePaused = true;
		// messageTime is static and stays at 6 until the four-in-a-row branch of CheckBonus sets
		// it back to 3.5; the five-or-more branch leaves it as it is.
		GameManager.messageTime = 6;
		
		// If a message is still up, its pending ClearMessage is told to skip its clear, so the new
		// message is not blanked early.
		if(bShowingMessage)
		{
			bIgnoreLastMessage = true;
		}
		bShowingMessage = false;
		
		
		
		audio.PlayOneShot(winSound);	
		ShowMessage("Level\nComplete! :D");
		StartCoroutine(DoLevelCleared());
	}
	
	void LevelClearedOver()
	{
		if(Board.Instance)Board.Instance.StartBoard();
	}
	
	void CheckBonus()
	{
		// Five or more destroyed pieces pick from FiveOrMoreInARow and exactly four from
		// FourInARow; the chosen array must not be empty.
		if(Board.totalDestroyedPieces > 4)
		{
			BonusSaying bs = FiveOrMoreInARow[Random.Range(0,FiveOrMoreInARow.Length)];
			ShowMessage (bs.text);
			if(bs.sound != null)audio.PlayOneShot(bs.sound);	
		}
		else if(Board.totalDestroyedPieces > 3)
		{
			BonusSaying bs = FourInARow[Random.Range(0,FourInARow.Length)];
			GameManager.messageTime = 3.5f;
			ShowMessage (bs.text);
			if(bs.sound != null)audio.PlayOneShot(bs.sound);
		}
	}
	IEnumerator ClearMessage()
	{
		// The wait length is read when the message is shown, so a later change to messageTime does
		// not affect this timer.
		yield return new WaitForSeconds(GameManager.messageTime);
		if(bIgnoreLastMessage)
		{
			bIgnoreLastMessage = false;
		}
		else
		{
			messageLabel.text = "";
			bShowingMessage = false;
		}
	}
	void ShowMessage(string message)
	{
		// There is no queue: a message sent while another is showing is dropped.
		if(bShowingMessage) return;
		bShowingMessage = true;
		messageLabel.text = message;
		audio.PlayOneShot(messageSound);
		animatedBubble.Play();
		StartCoroutine(ClearMessage());
	}	
	
	void LevelStarted(bool ingredients, bool timeBased)
	{
		messageTime = 6;
		
		if(bShowingMessage)
		{
			bIgnoreLastMessage = true;
		}
		bShowingMessage = false;
		
		string s = "Clear all\nthe Tiles";
		if(ingredients)
		{
			s ="Collect all\ningredients";
		}
		// A timed level overrides the ingredients text.
		if(timeBased)
		{
			s = "Timed Match";
		}
		ShowMessage(s);
		
		// Boards 1 to 4 send "Level1" to "Level4" to the tutorial, and only board 1 waits for a
		// click to hide its help objects.
		if(Board.BoardNumber >= 1 && Board.BoardNumber <= 4)
		{
			tutorial.SendMessage("Level"+Board.BoardNumber);
		}
		if(Board.BoardNumber == 1)
		{
			StartCoroutine(CheckForClick());
		}
		
		if(timeBased)
		{
			audio.Stop();
			audio.clip = timedBackgroundMusic[Random.Range(0,timedBackgroundMusic.Length)];
			audio.Play();
		}else
		{
			audio.Stop();
			audio.clip = regularBackgroundMusic[Random.Range(0,regularBackgroundMusic.Length)];
			audio.Play();
		}
	}
	void GameOver()
	{
		GA.API.Quality.NewEvent("LevelFailed: "+Board.BoardNumber, "Lives: "+PlayerPrefs.GetInt("UserLife"));
		if(PlayerPrefs.GetInt("AdRemoval") == 0)
		{
			// The counter goes 1 to 5 and returns to 0 on the call that would make it 6.
			PlayerPrefs.SetInt("nChartboostCount", PlayerPrefs.GetInt("nChartboostCount")+1);
			if(PlayerPrefs.GetInt("nChartboostCount") > 5)
			{
				PlayerPrefs.SetInt("nChartboostCount", 0);
			}
		}
		
		ShowMessage("Failed\nD:");
		
		// The screen chosen here depends on lives. StartBoard and StartSameBoard test lives the
		// same way, so they hide the screen that was shown.
		if(NewLifeCountdown.CalculateLifes() > 0)
		{
			GameOverScreen.Play(true);
		}
		else
		{
			GameOverScreenNoLife.Play(true);
		}
		
		audio.PlayOneShot(gameOverClip);
	}
	
	void StartBoard()
	{
		NextLevelScreen.Play(false);
		if(NewLifeCountdown.CalculateLifes() > 0)
		{
			GameOverScreen.Play(false);
		}
		else
		{
			GameOverScreenNoLife.Play(false);
		}
		
		// Unlike StartSameBoard, this goes through LevelClearedOver, which starts the board only
		// if Board.Instance still exists.
		LevelClearedOver();
		nCurrentScore = 0;
	}
	
	void StartSameBoard()
	{
		NextLevelScreen.Play(false);
		if(NewLifeCountdown.CalculateLifes() > 0)
		{
			GameOverScreen.Play(false);
		}
		else
		{
			GameOverScreenNoLife.Play(false);
		}
		
		Board.Instance.StartBoard();
		nCurrentScore = 0;
	}
	
	static public int rating;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	IEnumerator DoLevelCleared()
	{
		// The extra life and the next level's unlock are saved before the bonus count, so skipping
		// or leaving during the count keeps them.
		PlayerPrefs.SetInt("UserLife", PlayerPrefs.GetInt("UserLife")+1);
		PlayerPrefs.SetInt("Level"+(Board.BoardNumber+1)+"Unlocked", 1);
		bSkipToEndOfLevelClear = false;
		
		if(Board.Instance.bTimeBased)
		{
			// Each step takes 5 time units and adds 2000 points until 5 or fewer are left. For
			// example, 23 goes to 18, 13, 8 and 3, which is four steps and 8000 points.
			while(Board.Instance.nTimeLimit > 5)
			{
				Board.Instance.nTimeLimit -= 5;
				ScoresManager.AddPoints (2000);
				
				// Once key 0 is seen down the skip stays set, and the remaining steps run at 0.05
				// s instead of 0.5 s.
				if(MyInputCS.g_KeyDown[0])
				{
					bSkipToEndOfLevelClear = true;
				}
				
				if(!bSkipToEndOfLevelClear)
				{
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					yield return new WaitForSeconds(0.05f);	
				}
			}
		}
		else
		{
			// Each move left is worth 2000 points, so 3 moves left add 6000.
			while(Board.Instance.nMoves >0)
			{
				Board.Instance.nMoves--;
				ScoresManager.AddPoints (2000);
				
				if(MyInputCS.g_KeyDown[0])
				{
					bSkipToEndOfLevelClear = true;
				}
				
				if(!bSkipToEndOfLevelClear)
				{
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					yield return new WaitForSeconds(0.05f);	
				}
			}
		}
		
			
		
		// The score, with the bonus points, and the rating, the count of active stars (0 to 3), are
		// stored only when they beat the saved ones.
		if(nCurrentScore > PlayerPrefs.GetInt("Level"+PlayerPrefs.GetInt("currentLevel")+"HighScore"))
		{
			PlayerPrefs.SetInt("Level"+PlayerPrefs.GetInt("currentLevel")+"HighScore", nCurrentScore);
		}
		
		rating = 0;
		if(star1.activeSelf)
		{
			rating++;
		}
		
		if(star2.activeSelf)
		{
			rating++;
		}
		
		if(star3.activeSelf)
		{
			rating++;
		}
		
		if(rating > PlayerPrefs.GetInt("Level"+PlayerPrefs.GetInt("currentLevel")+"Rating"))
		{
			PlayerPrefs.SetInt("Level"+PlayerPrefs.GetInt("currentLevel")+"Rating", rating);
		}
		
		NextLevelScreen.Play(true);
	}
	
	void IncrementLevel()
	{
		print ("called increment level");
		// The boards array must have more than MenuManager.MaxBoards entries, since the new
		// BoardNumber indexes it. Past the last board the menu scene is loaded instead.
		if((Board.BoardNumber+1) <= MenuManager.MaxBoards)
		{
			PlayerPrefs.SetInt("Level"+Board.BoardNumber+"Unlocked",1);
			Board.BoardNumber++;
			
			Board.Instance.rows = boards[Board.BoardNumber].row;
			Board.Instance.columns =  boards[Board.BoardNumber].col;
			
			// currentLevel is only raised, never lowered, by advancing.
			if(PlayerPrefs.GetInt("currentLevel", 1) < Board.BoardNumber)
			{
				PlayerPrefs.SetInt("currentLevel", Board.BoardNumber);
			}
		}
		else
		{
			Application.LoadLevel("menu");
		}
	}
	void ScoreTweenStart()
	{
		ScoreTween[1].Reset();
		ScoreTween[1].Play(true);
		ScoreTween[0].enabled =false;

	}
	void ScoreTweenEnd()
	{
		ScoreTween[1].enabled =false;
	}
	void ScoreChanged(int s)
	{
		// This guards against score events that arrive before OnEnable has filled ScoreTween.
		if(ScoreTween == null || ScoreTween[0] == null)
			return;
		
		ScoreTween[0].Reset();
		ScoreTween[0].Play(true);
		
		audio.PlayOneShot(scoreSound);
		nCurrentScore += s;
		// The rating is recounted from the active stars on each score change, the same way
		// DoLevelCleared counts them.
		rating =0;
		if(star1.activeSelf)
		{
			rating++;
		}
		
		if(star2.activeSelf)
		{
			rating++;
		}
		
		if(star3.activeSelf)
		{
			rating++;
		}

	}
	IEnumerator CheckForClick()
	{
		bool bclicked = false;
		// Polls every 0.1 s and hides all level-1 help objects on the first key-down seen.
		while(!bclicked)
		{ 
			yield return new WaitForSeconds(0.1f);
			if(MyInputCS.g_KeyDown[0])
			{
				for (int i =0;i< level1Help.Length;i++)
				{
					level1Help[i].SetActive(false);
				}
				bclicked= true;
			}
		}
		yield return new WaitForSeconds(1);
	}
}
