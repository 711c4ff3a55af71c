// Stand-in for the Google Play / Game Center sign-in service: it keeps whether the player is signed in.
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	public bool signedIn;

	// Null when no sign-in object is in the scene.
	public static GameCenterManager GetObject()
	{
		return FindObjectOfType<GameCenterManager>();
	}

	public void SocialSignIn( bool showUI )
	{
		signedIn = true;
		Debug.Log( "GameCenter: signed in" );
	}

	public void SocialSignOut()
	{
		signedIn = false;
		Debug.Log( "GameCenter: signed out" );
	}
}
