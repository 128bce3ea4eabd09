// Plain stand-ins for the ad plug-in and the social sign-in/posting plug-in: the members that src/
// calls, each printing what it was asked. No network: a login is accepted at once, publish
// permissions are granted, and a post completes on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { BottomLeft }

public static class AdMobAndroid
{
	public static void init(string publisherId) => Engine.Print("ads init " + publisherId);
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) => Engine.Print($"ads banner {type} {placement}");
}

public enum FacebookSessionLoginBehavior { SuppressSSO }

public enum FacebookSessionDefaultAudience { Everyone }

public static class FacebookAndroid
{
	static bool sessionValid;
	static List<object> permissions = new List<object>();

	/// <summary>Set by a test's own call: the next reauthorization fails with this error.</summary>
	public static string failNextReauthorization;

	/// <summary>Told the outcome of reauthorizeWithPublishPermissions: an error, or null and the result.</summary>
	public static event Action<string, object> reauthorizationFinished;

	internal static void Reset()
	{
		sessionValid = false;
		permissions = new List<object>();
		reauthorizationFinished = null;
		failNextReauthorization = null;
		Facebook.failNextPost = null;
	}

	public static void init(bool printDebug) => Engine.Print("social init");
	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior) => Engine.Print("social login behaviour " + behavior);
	public static bool isSessionValid() => sessionValid;
	public static List<object> getSessionPermissions() => permissions.ToList();

	/// <summary>As if the player accepted: the session becomes valid with these permissions.</summary>
	public static void loginWithReadPermissions(string[] readPermissions)
	{
		Engine.Print("social login " + string.Join(",", readPermissions));
		sessionValid = true;
		permissions.AddRange(readPermissions.Except(permissions.Cast<string>()));
	}

	public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience audience)
	{
		Engine.Print($"social reauthorize {string.Join(",", publishPermissions)} {audience}");
		string error = failNextReauthorization;
		failNextReauthorization = null;
		if (error == null)
			permissions.AddRange(publishPermissions.Except(permissions.Cast<string>()));
		Engine.Later(() => reauthorizationFinished?.Invoke(error, error == null ? string.Join(",", permissions) : null));
	}
}

public class Facebook
{
	public static Facebook instance { get; } = new Facebook();

	/// <summary>Set by a test's own call: the next post fails with this error.</summary>
	public static string failNextPost;

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Engine.Print($"social post \"{message}\" {link} {linkToImage}");
		string error = failNextPost;
		failNextPost = null;
		Engine.Later(() => completionHandler(error, error == null ? "posted" : null));
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj) => Engine.Print("social result " + obj);
	}
}
