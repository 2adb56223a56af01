using UnityEngine;

public class MenuManager : MonoBehaviour {

	// The number of levels; GameManager.boards holds MaxBoards+1 entries.
	public static int MaxBoards = 10;
	
	public GameObject[] menuPanels;
	public GameObject levelInfo;
	public UILabel levelInfoLabel;
	public SetStarColors levelInfoStars;
	
	void Awake () {
		// Level 1 is unlocked again on every Awake.
		PlayerPrefs.SetInt("Level1Unlocked", 1);
		// Lives are seeded only when none are stored, so saved lives survive.
		if(!PlayerPrefs.HasKey("UserLife"))
		{
			PlayerPrefs.SetInt("UserLife", NewLifeCountdown.maxRegenLives);
		}
	}
	
	public void LevelInfo () {
		levelInfo.SetActive(true);
		levelInfoLabel.text = "Level " + PlayerPrefs.GetInt("currentLevel");
		levelInfoStars.SendMessage("SetStars");
	}
	
	public void CloseEverything () {
		foreach (GameObject go in menuPanels) go.SetActive(false);
	}
}
