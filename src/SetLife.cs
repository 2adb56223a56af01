/*
 * Fills lifeText with the life count after NewLifeCountdown.CalculateLifes has applied any pending
 * regeneration.
 */
using UnityEngine;

public class SetLife : MonoBehaviour {
	
	public UILabel lifeText;
	
	void SetupLifes () 
	{
	
		lifeText.text = "" +NewLifeCountdown.CalculateLifes();

	}
	
}
