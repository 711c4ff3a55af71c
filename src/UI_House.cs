/*
 * The house screen, with the name label of its build icon.
 */
using UnityEngine;

public class UI_House : MonoBehaviour
{
	public void RefreshBuildIconName()
	{
		GetComponent<UILabel>().text = Localization.Get( "build_name_1" );
	}
}
