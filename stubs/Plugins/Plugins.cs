// Stand-ins for the native plug-ins: AdMob, Tapjoy, WebMediator (web view) and SmoothMoves. They record what is asked; no ad or web page is shown.
using System.Collections.Generic;
using UnityEngine;

public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner }
public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public static class AdMobAndroid
{
	public static bool bannerShown;
	public static void init(string publisherId) { }
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) { bannerShown = true; }
	public static void destroyBanner() { bannerShown = false; }
}

public class TapjoyEvent { }

public class WebMediatorMessage
{
	public string path;
}

public static class WebMediator
{
	public static string url;
	public static bool visible;
	static readonly Queue<WebMediatorMessage> messages = new Queue<WebMediatorMessage>();

	public static void Install() { }
	public static void LoadUrl(string newUrl) { url = newUrl; }
	public static void Show() { visible = true; }
	public static void Hide() { visible = false; }
	public static bool IsVisible() { return visible; }
	/// <summary>
	/// Nothing ever enters this queue, so polling always gives null here; the real plug-in returns
	/// messages sent from its web page.
	/// </summary>
	public static WebMediatorMessage PollMessage() { return messages.Count > 0 ? messages.Dequeue() : null; }
}

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour { }
}
