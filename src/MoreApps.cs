using UnityEngine;

public class MoreApps : MonoBehaviour {

	void ShowMoreApps () 
	{
	}
}
