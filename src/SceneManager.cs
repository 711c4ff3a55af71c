/*
 * Tells which scene is loaded.
 */
using UnityEngine;
using EvvafenStd;

public class SceneManager : Singleton<SceneManager>
{
	/// <summary>
	/// Both checks compare Application.loadedLevelName exactly; any other scene makes both false.
	/// </summary>
	public bool IsHouse()
	{
		return Application.loadedLevelName == "House";
	}

	public bool IsGame()
	{
		return Application.loadedLevelName == "Game";
	}
}
