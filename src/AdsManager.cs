/// <summary>
/// Stands in front of an ad network that is not here: a video is never available, so the Free
/// package is never granted and the player is told so.
/// </summary>
public static class AdsManager {
	public static void ShowVideo() {
		UIAlert.Show("No video", "There is no video to watch right now. Try again later.");
	}
}
