// Stand-in for the ZPlay publisher SDK (China): a visitor becomes a user by conversion.
using UnityEngine;

public static class ZSDKManager
{
	public static bool isUser;

	public static string ZPlaySDK_IsVisitorOrUser()
	{
		return isUser ? "user" : "visitor";
	}

	public static void ZPlaySDK_Conversion()
	{
		isUser = true;
		Debug.Log( "ZPlaySDK: visitor converted to user" );
	}

	public static void ZPlaySDK_UserCenterWDJ()
	{
		Debug.Log( "ZPlaySDK: user center opened" );
	}

	public static void UserFeedBack( string title, string text )
	{
		Debug.Log( "ZPlaySDK feedback [" + title + "] " + text );
	}
}
