/*
 * Closes all menus through menuManager when StartGame is invoked.
 */
using UnityEngine;

public class Play : MonoBehaviour {

	public MenuManager menuManager;
		
	void StartGame () {
		
		menuManager.CloseEverything();
	}
}
