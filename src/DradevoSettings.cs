/*
 * Constants the sample view passes, in this order, to DradevoManager.ConfigurSDKWithGlobalInfo
 * during SetUp.
 */
using UnityEngine;

using Welmeza;
using Welmeza.Billing;


public class DradevoSettings
{
	public static readonly string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
	public static readonly int GAME_CODE        = 67;

	public static readonly Market LAUNCH_STORE = Market.GOOGLE_PLAY;
	public static readonly LogLevel LOG_LEVEL  = LogLevel.DEBUG;
}
