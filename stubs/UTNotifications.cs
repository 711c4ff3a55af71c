// Stand-in for the UTNotifications plug-in (local notifications on the device).
using UnityEngine;

namespace UTNotifications
{
	public class Manager
	{
		public static readonly Manager Instance = new Manager();
		public bool cancelled;

		public void CancelAllNotifications()
		{
			cancelled = true;
			Debug.Log( "UTNotifications: all local notifications cancelled" );
		}
	}
}
