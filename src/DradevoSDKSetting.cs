/*
 * Keeps SDK settings in static fields behind read-only properties, filled by Load from a text
 * asset named JoyLocalSettings. Call Load before reading the properties. Until then, and after a
 * failed load, the fields keep their defaults (null or zero) or the values from an earlier load.
 * Failures are logged with Debug.LogError instead of being thrown, except when the game code line
 * is not an integer.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SimpleJSON;

using UnityEngine;

public static class DradevoSDKSetting
{
	const string errorMsgFailedToLoad =
		"Failed to load Welmeza settings - you must configure SDK in the Unity Editor by using the Welmeza menu before deploying builds!";
	const string errorMsgCorrupt =
		"Local settings file is corrupt - you must configure SDK in the Unity Editor by using the Welmeza menu before deploying builds!";
	
	/// <summary>
	/// Name passed to Resources.Load, so the asset must sit in a Resources folder under this name,
	/// without its extension.
	/// </summary>
	const string persistentFilename = "JoyLocalSettings";

    private static string clientSecretKey;
    public static string ClientSecretKey
    {
        get{ return clientSecretKey; }
    }

    private static int gameCode;
    public static int GameCode
    {
        get { return gameCode; } 
    }

    private static Welmeza.Market market;
    public static Welmeza.Market AppMarket
    {
        get { return market; }
    }

    private static Welmeza.LogLevel logLevel;
    public static Welmeza.LogLevel LogLevel
    {
        get { return logLevel; } 
    }

    private static string facebookAppId;
    public static string FacebookAppId
    {
        get { return facebookAppId; }
    }

    private static string googleClientId;
    public static string GooglePlusClientId
    {
        get { return googleClientId; }
    }

    private static string naverClientId;
    public static string NaverClientId
    {
        get { return naverClientId; }
    }

    private static string naverSecretKey;
    public static string NaverSecretKey
    {
        get { return naverSecretKey; }
    }

    private static string naverClientName;
    public static string NaverClientName
    {
        get { return naverClientName; }
    }

    private static string naverCallbackURL;
    public static string NaverCallbackURL
    {
        get { return naverCallbackURL; }
    }

    private static string gcmId;
    public static string GcmId
    {
        get { return gcmId; }
    }
	
	
	public static void Load()
	{
		TextAsset txt = Resources.Load(persistentFilename) as TextAsset;
		// A missing asset, or one that is not a TextAsset, gives null here; the error is logged
		// and every field keeps its current value.
		if(txt == null)
		{
			Debug.LogError(errorMsgFailedToLoad);
			return;
		}

		ParseSettings(txt.text);
	}
	
	private static void ParseSettings(string settings)
	{
		if(settings == null)
			Debug.LogError(errorMsgFailedToLoad);

		if(settings == null)
			return;

		if(String.IsNullOrEmpty(settings))
		{
			Debug.LogError(errorMsgCorrupt);
			return;
		}
		
		// The text must split into exactly three entries: secret key, game code and app id. For
		// example "abc\n67\n123" gives three entries, but a trailing newline adds a fourth, empty
		// entry and the whole file is rejected.
		string[] strings = settings.Split ('\n');
		if(strings.Length != 3)
		{
			Debug.LogError(errorMsgCorrupt);
			return;
		}
		
		clientSecretKey = strings[0];
		// Convert.ToInt32 throws FormatException when the second line is not an integer, and
		// clientSecretKey has already been replaced by then.
		gameCode = System.Convert.ToInt32(strings[1]);
		facebookAppId = strings[2];
	}
}
