/*
 * Colours a level button red when the level named by its GameObject is locked and blue or cyan
 * when unlocked. On selection it reads the level number from the child label, vibrates if the
 * level is locked, and otherwise stores it as the current level and asks the MenuManager for level
 * info.
 */
using UnityEngine;

public class LevelSetter : MonoBehaviour {
public MenuManager target;
	// Use this for initialization
	void Start () {
		
		bool unlocked =true;
		// Only a stored 1 counts as unlocked here.
		if(PlayerPrefs.GetInt("Level"+ gameObject.name+"Unlocked") != 1)
			unlocked= false;
		
		if(!unlocked)
		{
			gameObject.GetComponentInChildren<UISprite>().color=Color.red;
			gameObject.GetComponent<UIButton>().hover = Color.red; 
			gameObject.GetComponent<UIButton>().pressed = Color.red;  
			gameObject.GetComponent<UIButton>().disabledColor = Color.red;  
		}else
		{
			gameObject.GetComponentInChildren<UISprite>().color=Color.blue;
			gameObject.GetComponent<UIButton>().hover = Color.cyan; 
			gameObject.GetComponent<UIButton>().pressed = Color.cyan;  
			gameObject.GetComponent<UIButton>().disabledColor = Color.cyan;  
		}
	}
	
	void LevelSelected()
	{
		UILabel text = gameObject.GetComponentInChildren<UILabel>();
		// int.Parse throws if the label text is not an integer.
		int level = int.Parse(text.text);
		// Only 0, which includes a missing key, blocks selection here.
		if(PlayerPrefs.GetInt("Level"+level+"Unlocked") == 0)
		{
			Handheld.Vibrate();
			return;
		}
		Board.BoardNumber =level;
		PlayerPrefs.SetInt("currentLevel",level);
		target.LevelInfo ();
	}
}
