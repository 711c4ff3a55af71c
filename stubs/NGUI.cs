/*
 * Stand-in for NGUI, the UI kit of the game's screens: the widgets keep their values, and the
 * static "current" members are set by whoever presses them, as NGUI does before a callback.
 * Localization reads the game's Localization table resource (a header row of languages).
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public bool isSelected;
}

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;

	// There is no renderer to place the text, so the link of the text is the one under any point.
	public string GetUrlAtPosition( Vector3 worldPos )
	{
		Match link = Regex.Match( text, @"\[url=([^\]]*)\]" );
		return link.Success ? link.Groups[1].Value : null;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public float value;
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool value;
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
}

public static class Localization
{
	static string[][] table;
	static string current;

	static string[][] Table
	{
		get { return table ??= ((TextAsset)Resources.Load( "Localization" )).text.Split( '\n' ).Select( l => l.TrimEnd( '\r' ).Split( ',' ) ).ToArray(); }
	}

	public static string[] knownLanguages { get { return Table[0].Skip( 1 ).ToArray(); } }

	public static string language
	{
		get { return current ?? knownLanguages[0]; }
		set { current = value; }
	}

	// The key's text in the current language, or the key itself when it is missing.
	public static string Get( string key )
	{
		string[] row = Table.FirstOrDefault( r => r[0] == key );
		int column = Array.IndexOf( Table[0], language );
		return row != null && column > 0 && column < row.Length ? row[column] : key;
	}
}
