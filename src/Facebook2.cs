/*
 * Connects the game to Facebook through Soomla Profile and uses Facebook app requests to gift and
 * ask for lives. Start subscribes three Soomla event handlers and keeps each delegate in a field,
 * so OnDestroy can remove the same instances. Until the login handler sets the static bInited
 * flag, Connect, GiftLife and AskLife add themselves to initCallback and start a login. The login
 * handler runs that queue and clears it, so each queued call runs again with bInited true. Lives
 * are counted in the UserLife PlayerPrefs key.
 */
using UnityEngine;
using Soomla.Profile;
using System.Collections.Generic;

public class Facebook2 : MonoBehaviour
{
	private static bool bInit;
	
	private static int numberUsersInvited = 0;
	
	private event System.Action initCallback;

	static bool bInited;
	System.Action<UserProfile, string> onLoginFinished;
	System.Action<Provider, string, List<string>, string> onInviteFinished;
	System.Action<Provider, SocialPageData<UserProfile>, string> onGetContactsFinished;
	void Start()
	{
		// After a login, queued actions run before the life queries below. Clearing initCallback
		// afterwards means each queued entry runs once, so a method added twice by repeated clicks
		// runs twice.
		ProfileEvents.OnLoginFinished += onLoginFinished = (UserProfile profile, string str) => {

		FBSettings.FrictionlessRequests = true;

		bInited = true;

		SoomlaProfile.GetContacts(Provider.FACEBOOK);

			if (initCallback != null)
				initCallback();
			initCallback = null;
			
		FB.API("me/objects/chocolate_crunch:life", Facebook.HttpMethod.GET, (result => {

			if (string.IsNullOrEmpty(result.Error))
			{
				Debug.Log ("Someone gave you a life");
				// A query that returns no error adds one life to the stored count.
				PlayerPrefs.SetInt("UserLife", PlayerPrefs.GetInt("UserLife") + 1);
			}
		}));
		
		FB.API("me/objects/chocolate_crunch:life", Facebook.HttpMethod.GET, (result => {
			
			if (string.IsNullOrEmpty(result.Error))
			{
				Debug.Log ("someone requested a life: " + result.Text);

			}
		}));

		};

		// Loaded before the invite handler is attached, so counting continues from the saved
		// value.
		numberUsersInvited = PlayerPrefs.GetInt("UsersInvited");

		ProfileEvents.OnInviteFinished += onInviteFinished = (Provider provider, string name, List<string> peoples, string other) => {
			numberUsersInvited++;

			// Every third invite grants a life: a stored 2 becomes 3, resets to 0, and UserLife
			// rises by one. updateLifeScript must be assigned for this branch.
			if (numberUsersInvited >= 3)
			{
				numberUsersInvited = 0;
				PlayerPrefs.SetInt("UserLife", PlayerPrefs.GetInt("UserLife") + 1);
				updateLifeScript.UpdateText();
			}
			PlayerPrefs.SetInt("UsersInvited", numberUsersInvited);
		};

		// The static flag makes SoomlaProfile.Initialize run once per process, even if several
		// instances start.
		if (!bInit)
		{
			bInit = true;
			SoomlaProfile.Initialize();
		}

		ProfileEvents.OnGetContactsFinished += onGetContactsFinished = (provider, profileList, other)=>{
			
			userProfile = profileList;
			
		};
	}
	
	public NewLifeCountdown updateLifeScript;
	public string szGiftLifeMessage = "Enjoy this free life in Trina Crusha!";
	public string szGiftLifeTitle = "Enjoy this free life!";
	public string szGiftData = "LifeGift";
	public string szRequestLifeMessage = "I need a life in Trina Crusha, help!";
	public string szRequestLifeTitle = "Help! I need a life!";
	public string szRequestData = "LifeRequest";
	public SocialPageData<UserProfile> userProfile;
	
	void OnDestroy()
	{
		ProfileEvents.OnLoginFinished -= onLoginFinished;
		ProfileEvents.OnInviteFinished -= onInviteFinished;
		ProfileEvents.OnGetContactsFinished -= onGetContactsFinished;
	}
	
	
	void ShowFacebook()
	{
		print ("clicked");

		Connect();
	}

	void Connect()
	{
		if(bInited)
		{
			SoomlaProfile.Invite(Provider.FACEBOOK, "Check out Trina Crush!", "Play Trina Crush!");
		}
		else
		{
			initCallback += Connect;
			Login();
		}
	}

	
	void Login()
	{
		SoomlaProfile.Login(Provider.FACEBOOK);
	}

	void GiftLife()
	{
		if (bInited)
		{
			FB.AppRequest (szGiftLifeMessage, 
				Facebook.OGActionType.Send, "me/objects/chocolate_crunch:life", null, szGiftData, szGiftLifeTitle, null
				);
		}
		else
		{
			initCallback += GiftLife;
			Login();
		}
	}
	
	void AskLife()
	{
		if (bInited)
		{
			FB.AppRequest (szRequestLifeMessage, 
           Facebook.OGActionType.AskFor, "me/objects/chocolate_crunch:life", null, szRequestData, szRequestLifeTitle, null
			);
		}
		else
		{
			initCallback += AskLife;
			Login();
		}
	}
}
