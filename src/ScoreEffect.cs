/*
 * Destroys its own GameObject when EffectInPosition is invoked.
 */
using UnityEngine;

public class ScoreEffect : MonoBehaviour {
	
	
	void EffectInPosition () {
		
		Destroy (this.gameObject);
	}
}
