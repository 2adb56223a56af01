/*
 * Loads the scene named in level when LoadLevel is invoked.
 */
using UnityEngine;

public class LoadLevelEvent : MonoBehaviour {

	public string level;
	
	void LoadLevel () {
		Application.LoadLevel(level);
	}
}
