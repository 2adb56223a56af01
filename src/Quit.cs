/*
 * Exits the application when QuitGame is invoked.
 */
using UnityEngine;

public class Quit : MonoBehaviour {
	
	
	void QuitGame () {
		Application.Quit();
		
	}
}
