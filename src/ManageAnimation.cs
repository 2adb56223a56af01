/*
 * Sets Animator bool parameters by name and clears every registered one late in the frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManageAnimation : MonoBehaviour
{
	Vector3 originalPosition;
	bool reset;
	List<string> boolNames = new List<string>();
	
	string currentAnimName = "idle";
	bool changeNextFrame = false;
	Quaternion originRotation;
	void Start () {
		originalPosition = transform.position;
		originRotation = transform.rotation;
	}

	public void ChangedAnimation(string animationName)
	{
		Animator anim = GetComponent<Animator>();
		reset = true;

		anim.SetBool(animationName,true);
		
		currentAnimName = animationName;
		
	}

	public void LoadedAnimation(string animName)
	{
		boolNames.Add(animName);
	}
	
	/// <summary>
	/// Once any animation has been requested, each LateUpdate sets every name added through
	/// LoadedAnimation back to false. A bool set earlier in the frame is therefore held only for
	/// that frame's animation step.
	/// </summary>
	void LateUpdate()
	{
		if (reset)
		{
			Animator anim = GetComponent<Animator>();
			for (int i = 0; i < boolNames.Count;++i)
			{
				anim.SetBool(boolNames[i], false);
			}
		}
	}
}
