/*
 * Shared base classes: the scene-wide singleton and the prefs that are kept encrypted.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace EvvafenStd
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		// The live T in the scene, else a new object holding one.
		public static T Instance
		{
			get { return FindObjectOfType<T>() ?? new GameObject( typeof( T ).Name ).AddComponent<T>(); }
		}
	}

	/// <summary>
	/// Prefs stored under an encrypted key with an encrypted value, apart from the plain PlayerPrefs
	/// keys of the same name.
	/// </summary>
	public static class Crypto
	{
		static readonly byte[] secret = Encoding.UTF8.GetBytes( "Evvafen.Prefs" );

		static string Encrypt( string text )
		{
			return Convert.ToBase64String( Xor( Encoding.UTF8.GetBytes( text ) ) );
		}

		static string Decrypt( string text )
		{
			return Encoding.UTF8.GetString( Xor( Convert.FromBase64String( text ) ) );
		}

		static byte[] Xor( byte[] data )
		{
			return data.Select( ( b, i ) => (byte)( b ^ secret[i % secret.Length] ) ).ToArray();
		}

		static string Get( string key, string defaultValue )
		{
			return PlayerPrefs.HasKey( Encrypt( key ) ) ? Decrypt( PlayerPrefs.GetString( Encrypt( key ) ) ) : defaultValue;
		}

		static void Set( string key, IFormattable value )
		{
			PlayerPrefs.SetString( Encrypt( key ), Encrypt( value.ToString( null, CultureInfo.InvariantCulture ) ) );
		}

		public static float GetPrefsFloat( string key, float defaultValue ) { return float.Parse( Get( key, defaultValue.ToString( CultureInfo.InvariantCulture ) ), CultureInfo.InvariantCulture ); }
		public static int GetPrefsInt( string key, int defaultValue ) { return int.Parse( Get( key, defaultValue.ToString() ) ); }
		public static void SetPrefsFloat( string key, float value ) { Set( key, value ); }
		public static void SetPrefsInt( string key, int value ) { Set( key, value ); }
	}
}
