// Stand-in for Soomla Profile log-in and the Facebook API (not the SDKs): local and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
	public enum Provider { FACEBOOK }
	public class UserProfile { }
	public class SocialPageData<T> { }

	public static class ProfileEvents
	{
		public static Action<UserProfile, string> OnLoginFinished;
		public static Action<Provider, string, List<string>, string> OnInviteFinished;
		public static Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished;
	}

	public static class SoomlaProfile
	{
		public static void Initialize() { Debug.Log("[social] ready"); }
		public static void Login(Provider p) { Debug.Log("[social] log-in"); ProfileEvents.OnLoginFinished?.Invoke(new UserProfile(), ""); }
		public static void Invite(Provider p, string message, string title) { Debug.Log("[social] invite: " + message); ProfileEvents.OnInviteFinished?.Invoke(p, "", new List<string>(), ""); }
		public static void GetContacts(Provider p)
		{
			Debug.Log("[social] no contacts");
			ProfileEvents.OnGetContactsFinished?.Invoke(p, new SocialPageData<UserProfile>(), "");
		}
	}
}

namespace Facebook
{
	public enum HttpMethod { GET }
	public enum OGActionType { Send, AskFor }
}

public class FBResult { public string Error, Text = ""; }

public static class FBSettings { public static bool FrictionlessRequests; }

public static class FB
{
	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback) { Debug.Log("[social] FB " + method + " " + query); callback?.Invoke(new FBResult()); }
	/// <summary>
	/// Unlike the Facebook SDK, this never calls the callback, so code waiting for a request's
	/// result gets no answer.
	/// </summary>
	public static void AppRequest(string message, Facebook.OGActionType action, string objectId, string[] to, string data, string title, Action<FBResult> callback)
	{
		Debug.Log("[social] FB request " + action + ": " + message);
	}
}
