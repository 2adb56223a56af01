/*
 * Draws an immediate-mode GUI test screen for the Youtube binding. It has a URL field and buttons
 * to play the video, fetch its thumbnail URL into the button label, and load the thumbnail bytes
 * into a texture. The texture is drawn below the buttons. Playback state changes from the delegate
 * are logged. All rectangles are laid out for a 480×320 screen and scaled to the real screen size
 * through the two ratio helpers.
 */
using UnityEngine;

public class IYoutubeDemo : MonoBehaviour {
    public IYoutubeDelegate m_youtubeDel;
    public string m_youtubeURL = "Enter Youtube URL Here.";
    public string m_youtubeThumbnailURL = "Youtube Thumbnail URL";
    public Texture2D m_youtubeThumbnailTexture;
    public string m_playYoutubeVideo = "Play Video";
    /// <summary>
    /// This is the reference size that every layout number in OnGUI is written against.
    /// </summary>
    float m_overrideWidth = 480f;
    float m_overrideHeight = 320f;

    void Start () {
        m_youtubeDel.MPMoviePlaybackStateCallback += YoutubeCallback;
    }

    void YoutubeCallback (IYoutubeDelegate.MPMoviePlaybackState state) {
        // Only the playing and finish states are logged; all others are ignored.
        switch (state) {
            case IYoutubeDelegate.MPMoviePlaybackState.MPMoviePlaybackStatePlaying:
                Debug.Log("Playing youtube");
                break;
            case IYoutubeDelegate.MPMoviePlaybackState.MPMoviePlaybackStateFinish:
                Debug.Log("Finish youtube");
                break;
        }
    }

    void OnGUI () {
        GUILayout.BeginVertical();

        m_youtubeURL = GUI.TextField(new Rect(GetWidthByRatio(10f), GetHeightByRatio(10f), GetWidthByRatio(460f), GetHeightByRatio(40f)), m_youtubeURL);
        if (GUI.Button(new Rect(GetWidthByRatio(10f), GetHeightByRatio(55f), GetWidthByRatio(460f), GetHeightByRatio(40f)), m_playYoutubeVideo)) {
            // Auto-close is set before each play request.
            IYoutubeBinding.SetAutoCloseOnComplete(true);
            bool result = IYoutubeBinding.PlayVideo(m_youtubeURL, "medium");
            if (!result) {
                // The button label becomes the failure text and is not reset on a later success.
                m_playYoutubeVideo = "Play Video failed.";
            }
        }
        if (GUI.Button(new Rect(GetWidthByRatio(10f), GetHeightByRatio(100f), GetWidthByRatio(460f), GetHeightByRatio(40f)), m_youtubeThumbnailURL)) {
            // The button's own label is replaced by the fetched URL, so each press adds the prefix
            // to a fresh fetch.
            m_youtubeThumbnailURL = "Youtube Thumbnail URL : "+IYoutubeBinding.GetYoutubeThumbnailURLByURL(m_youtubeURL, "medium");
        }
        if (GUI.Button(new Rect(GetWidthByRatio(10f), GetHeightByRatio(150f), GetWidthByRatio(460f), GetHeightByRatio(40f)), "Youtube Thumbnail Texture")) {
            byte[] textureData = IYoutubeBinding.GetYoutubeThumbnailQuick(m_youtubeURL, "medium");
            Debug.Log(textureData);
            if (textureData != null) {
                // A 1×1 texture is made first, and LoadImage resizes it to the decoded image.
                m_youtubeThumbnailTexture = new Texture2D(1, 1);
                m_youtubeThumbnailTexture.SetPixel(0, 0, Color.white);
                m_youtubeThumbnailTexture.LoadImage(textureData);
                m_youtubeThumbnailTexture.Apply();
            }
        }
        GUI.DrawTexture(new Rect(GetWidthByRatio(10f), GetHeightByRatio(200f), GetWidthByRatio(460f), GetHeightByRatio(110f)), m_youtubeThumbnailTexture);

        GUILayout.EndVertical();
    }

    float GetWidthByRatio(float ratio) {
        // Scales a reference-width value to the screen. For example, on a 960-pixel-wide screen,
        // 10 becomes 960 / 480 × 10 = 20.
        return (Screen.width / m_overrideWidth) * ratio;
    }
    float GetHeightByRatio(float ratio) {
        return (Screen.height / m_overrideHeight) * ratio;
    }
}
