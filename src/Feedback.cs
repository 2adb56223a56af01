/*
 * Opens the device mail client with a prefilled feedback message when Clicked is invoked.
 */
using UnityEngine;

public class Feedback : MonoBehaviour {
	
	
	void Clicked () {
		Application.OpenURL("mailto:feedback@support.example?subject=Feedback for Chocolate Candy Crunch&body=Enter Message Here:\n\n\n\n\n----------------------------------------------------------------------\nFor a reply from tech support, delete the following text:  D3L3T3M3");
		
	}
}
