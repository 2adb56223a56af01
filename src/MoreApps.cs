/*
 * Shows the Chartboost more-apps page at the default location when ShowMoreApps is invoked.
 */
using UnityEngine;
using ChartboostSDK;

public class MoreApps : MonoBehaviour {

	void ShowMoreApps () 
	{
		Chartboost.showMoreApps(CBLocation.Default);
	}
}
