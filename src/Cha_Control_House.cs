/*
 * The player's knight in the house, with its name card label.
 */
using UnityEngine;

public class Cha_Control_House : MonoBehaviour
{
	public int knightJobType = 1;

	public void RefreshNameCard()
	{
		GetComponent<UILabel>().text = Localization.Get( "knight_name_" + knightJobType );
	}
}
