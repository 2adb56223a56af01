/*
 * Switches between the main menu and level select by activating one set of objects and
 * deactivating the other. Both arrays must be assigned.
 */
using UnityEngine;

public class MenuToLevelSelect : MonoBehaviour {

	public GameObject[] MainMenu;
	public GameObject[] LevelSelect;
			
	void ToLevelSelect () {
		foreach (GameObject go in MainMenu) go.SetActive(false);
		foreach (GameObject go in LevelSelect) go.SetActive(true);
	}
	
	void ToMainMenu () {
		foreach (GameObject go in MainMenu) go.SetActive(true);
		foreach (GameObject go in LevelSelect) go.SetActive(false);
	}
}
