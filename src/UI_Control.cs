/*
 * Opens and closes the GUI sets. A set's layout is loaded from Resources/UI the first time it opens;
 * opening and closing send the set its open and close messages.
 */
using System.Collections.Generic;
using UnityEngine;

public enum eGUISetID { Notice, OptionInfo, Master, CommonPopup }

public class UI_Control : MonoBehaviour
{
	static readonly Dictionary<eGUISetID, string[]> messages = new Dictionary<eGUISetID, string[]>
	{
		{ eGUISetID.OptionInfo, new[] { "OnStartOptionUI", "OnCloseOptionUI" } },
		{ eGUISetID.Master, new[] { "OnOpenMaster", "OnCloseMaster" } },
	};

	readonly Dictionary<eGUISetID, GameObject> sets = new Dictionary<eGUISetID, GameObject>();

	public void StartUI( eGUISetID id )
	{
		if( !sets.TryGetValue( id, out GameObject set ) )
		{
			set = sets[id] = (GameObject)Instantiate( Resources.Load( "UI/" + id ) );
		}
		set.SetActive( true );
		SendSetMessage( id, 0 );
	}

	public void CloseUI( eGUISetID id )
	{
		if( IsOpenUI( id ) )
		{
			SendSetMessage( id, 1 );
			sets[id].SetActive( false );
		}
	}

	public bool IsOpenUI( eGUISetID id )
	{
		return sets.ContainsKey( id ) && sets[id].activeSelf;
	}

	void SendSetMessage( eGUISetID id, int index )
	{
		if( messages.TryGetValue( id, out string[] names ) )
		{
			sets[id].SendMessage( names[index], null, SendMessageOptions.DontRequireReceiver );
		}
	}
}
