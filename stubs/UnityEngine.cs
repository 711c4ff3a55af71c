/*
 * Stand-in for the Unity engine: a scene held in memory. Resources.Load reads files under the
 * output's Resources/; a ".prefab" file is a plain layout text, one line an object:
 *   path/of/object;Component Component;field=value;field=value
 * The first line is the root. "active=0" leaves the object inactive, and the root's public
 * component fields are bound to the objects of the same name, as the prefab would set them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		// A prefab is copied by building its layout again.
		public static Object Instantiate( Object original )
		{
			// Unlike Unity, which copies the object's current state, this rebuilds from the layout
			// text, so changes made to the original after it loaded are not copied.
			return Resources.Build( ((GameObject)original).layout, true );
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			return GameObject.scene.Where( g => g.activeInHierarchy ).Select( g => g.GetComponent<T>() ).FirstOrDefault( c => c != null );
		}
	}

	public class GameObject : Object
	{
		// Every object made, in order; clearing it starts an empty scene.
		public static readonly List<GameObject> scene = new List<GameObject>();

		public string name;
		public string tag = "Untagged";
		public string layout;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		readonly List<Component> components = new List<Component>();

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add( this );
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive( bool value )
		{
			activeSelf = value;
			if( activeInHierarchy )
			{
				Wake();
			}
		}

		void Wake()
		{
			foreach( MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList() )
			{
				behaviour.Wake();
			}
			foreach( Transform child in transform.children.Where( c => c.gameObject.activeSelf ).ToList() )
			{
				child.gameObject.Wake();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		public Component AddComponent( Type type )
		{
			Component component = (Component)Activator.CreateInstance( type );
			component.gameObject = this;
			components.Add( component );
			if( component is MonoBehaviour behaviour && activeInHierarchy )
			{
				behaviour.Wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent( typeof( T ) );
		}

		public Component GetComponent( Type type )
		{
			return components.FirstOrDefault( type.IsInstanceOfType );
		}

		public Component[] GetComponents()
		{
			return components.ToArray();
		}

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			bool received = false;
			foreach( MonoBehaviour behaviour in components.OfType<MonoBehaviour>() )
			{
				MethodInfo method = behaviour.GetType().GetMethod( methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
				if( method != null )
				{
					method.Invoke( behaviour, method.GetParameters().Length == 0 ? null : new[] { value } );
					received = true;
				}
			}
			if( !received && options == SendMessageOptions.RequireReceiver )
			{
				Debug.Log( "SendMessage " + methodName + " has no receiver!" );
			}
		}

		// Like Unity, Find and FindWithTag see active objects only.
		public static GameObject Find( string name )
		{
			// Unity treats a name that contains "/" as a path; this stub only compares whole
			// names.
			return scene.FirstOrDefault( g => g.name == name && g.activeInHierarchy );
		}

		public static GameObject FindWithTag( string tag )
		{
			return scene.FirstOrDefault( g => g.tag == tag && g.activeInHierarchy );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		bool awake;

		// Awake runs once the object is active, and Start right after it.
		internal void Wake()
		{
			if( awake )
			{
				return;
			}
			awake = true;
			// Unlike Unity, which calls Start just before the object's first Update, this stub
			// calls Start right after Awake.
			foreach( string name in new[] { "Awake", "Start" } )
			{
				GetType().GetMethod( name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes )?.Invoke( this, null );
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Transform : Component
	{
		public Transform parent;
		public readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public void SetParent( Transform newParent )
		{
			// Unlike Unity, the old parent keeps this transform in its children list.
			parent = newParent;
			newParent.children.Add( this );
		}

		// Takes a path of names; inactive children are found too.
		public Transform Find( string path )
		{
			Transform found = this;
			foreach( string name in path.Split( '/' ) )
			{
				found = found?.children.FirstOrDefault( c => c.gameObject.name == name );
			}
			return found;
		}

		public Transform GetChild( int index )
		{
			return children[index];
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }

		public static Vector3 operator *( Vector3 v, float d )
		{
			return new Vector3( v.x * d, v.y * d, v.z * d );
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the run, unlike Unity, which saves them on the device.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey( string key ) { return prefs.ContainsKey( key ); }
		public static int GetInt( string key, int defaultValue = 0 ) { return prefs.TryGetValue( key, out object v ) ? (int)v : defaultValue; }
		public static string GetString( string key, string defaultValue = "" ) { return prefs.TryGetValue( key, out object v ) ? (string)v : defaultValue; }
		public static void SetInt( string key, int value ) { prefs[key] = value; }
		public static void SetFloat( string key, float value ) { prefs[key] = value; }
		public static void SetString( string key, string value ) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; } = string.Empty;

		public static void OpenURL( string url ) { Debug.Log( "OpenURL: " + url ); }
		public static void Quit() { Debug.Log( "Application.Quit" ); }

		public static void LoadLevel( string name )
		{
			// Unlike Unity, which replaces the scene's objects, this stub only records the name.
			loadedLevelName = name;
			Debug.Log( "LoadLevel: " + name );
		}
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public static class Resources
	{
		public static Object Load( string path )
		{
			// If the folder is missing, Directory.GetFiles throws, whereas Unity returns null.
			string file = Directory.GetFiles( Path.Combine( AppContext.BaseDirectory, "Resources", Path.GetDirectoryName( path ) ), Path.GetFileName( path ) + ".*" ).FirstOrDefault();
			if( file == null )
			{
				return null;
			}
			string text = File.ReadAllText( file );
			return file.EndsWith( ".prefab" ) ? Build( text, false ) : new TextAsset { text = text };
		}

		internal static GameObject Build( string layout, bool active )
		{
			Assembly game = typeof( Resources ).Assembly;
			GameObject root = null;
			foreach( string line in layout.Split( '\n' ).Where( l => l.Trim() != "" ) )
			{
				string[] parts = line.TrimEnd( '\r' ).Split( ';' );
				GameObject go;
				if( root == null )
				{
					go = root = new GameObject( parts[0] );
					root.SetActive( false );
				}
				else
				{
					Transform t = root.transform;
					foreach( string name in parts[0].Split( '/' ) )
					{
						Transform child = t.Find( name );
						if( child == null )
						{
							child = new GameObject( name ).transform;
							child.SetParent( t );
						}
						t = child;
					}
					go = t.gameObject;
				}
				foreach( string typeName in parts.ElementAtOrDefault( 1 )?.Split( ' ', StringSplitOptions.RemoveEmptyEntries ) ?? new string[0] )
				{
					go.AddComponent( game.GetType( typeName ) ?? game.GetType( "UnityEngine." + typeName ) );
				}
				foreach( string[] pair in parts.Skip( 2 ).Select( p => p.Split( '=', 2 ) ) )
				{
					if( pair[0] == "active" )
					{
						go.SetActive( pair[1] != "0" );
						continue;
					}
					foreach( Component c in go.GetComponents() )
					{
						FieldInfo field = c.GetType().GetField( pair[0] );
						field?.SetValue( c, Convert.ChangeType( pair[1], field.FieldType ) );
					}
				}
			}
			foreach( Component c in root.GetComponents() )
			{
				foreach( FieldInfo field in c.GetType().GetFields().Where( f => typeof( Component ).IsAssignableFrom( f.FieldType ) ) )
				{
					field.SetValue( c, Named( root.transform, field.Name )?.gameObject.GetComponent( field.FieldType ) );
				}
			}
			root.layout = layout;
			root.SetActive( active );
			return root;
		}

		static Transform Named( Transform parent, string name )
		{
			return parent.children.Select( c => c.gameObject.name == name ? c : Named( c, name ) ).FirstOrDefault( c => c != null );
		}
	}
}
