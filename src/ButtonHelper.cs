/*
 * A value that a button hands to its callback.
 */
using UnityEngine;

public class ButtonHelper : MonoBehaviour
{
	public int index;
}
