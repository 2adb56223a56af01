// Stand-in for the YouTube player plugin (not the plugin): play is printed and told to the delegate.
// Thumbnail: thumbnailBaseURL + "/" + id + "/" + quality + ".png".
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using S = IYoutubeDelegate.MPMoviePlaybackState;

public class IYoutubeDelegate : MonoBehaviour
{
	public enum MPMoviePlaybackState { MPMoviePlaybackStatePlaying, MPMoviePlaybackStateFinish }
	public event Action<MPMoviePlaybackState> MPMoviePlaybackStateCallback;
	static IYoutubeDelegate instance;
	void Awake() { instance = this; }
	internal static void Report(MPMoviePlaybackState state) { if (instance != null) instance.MPMoviePlaybackStateCallback?.Invoke(state); }
}

public static class IYoutubeBinding
{
	public static string thumbnailBaseURL = "";
	static bool autoClose;
	public static void SetAutoCloseOnComplete(bool on) { autoClose = on; }
	public static bool PlayVideo(string url, string quality)
	{
		string id = VideoId(url);
		if (id == null) return false;
		Debug.Log("[video] YouTube " + id + " (" + quality + ")");
		IYoutubeDelegate.Report(S.MPMoviePlaybackStatePlaying);
		if (autoClose) IYoutubeDelegate.Report(S.MPMoviePlaybackStateFinish);
		return true;
	}
	public static string GetYoutubeThumbnailURLByURL(string url, string quality)
	{
		string id = VideoId(url);
		return id == null ? null : thumbnailBaseURL + "/" + id + "/" + quality + ".png";
	}
	public static byte[] GetYoutubeThumbnailQuick(string url, string quality)
	{
		string t = GetYoutubeThumbnailURLByURL(url, quality);
		if (t == null) return null;
		WWW www = new WWW(t);
		return string.IsNullOrEmpty(www.error) ? www.bytes : null;
	}
	// id from a v= parameter or a youtu.be/ path
	static string VideoId(string url)
	{
		Match m = Regex.Match(url ?? "", @"(?:[?&]v=|youtu\.be/)([\w-]+)");
		return m.Success ? m.Groups[1].Value : null;
	}
}
