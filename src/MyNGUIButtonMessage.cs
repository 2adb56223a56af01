/*
 * Sends a message to target at once. When targetTimed is set, it also messages targetTimed, and
 * targetTimed2 if present, after timer seconds.
 */
using UnityEngine;
using System.Collections;

public class MyNGUIButtonMessage : MonoBehaviour
{
 
	public GameObject target;
	public string targetFunction;
	
	public GameObject targetTimed;
	public string targetTimedFunction;
	
	
	public GameObject targetTimed2;
	public string targetTimedFunction2;
	
	public float timer;
	
	public void TimedFunction()
	{
		if (target)
			target.SendMessage(targetFunction);
		
		if (targetTimed)
			StartCoroutine("CallInTime");
		// WaitForSeconds counts scaled time, so resetting timeScale to 1 lets the delay elapse
		// even if the game was paused at 0.
		Time.timeScale = 1.0f;
	}
	
	IEnumerator CallInTime()
	{
		yield return new WaitForSeconds(timer);
		//  Function in "timer" seconds
		targetTimed.SendMessage(targetTimedFunction);
		if (targetTimed2){
		targetTimed2.SendMessage(targetTimedFunction2);
		}
	}
}
