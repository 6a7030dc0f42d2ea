// Stand-in for Unity's Java player class on the device (com.unity3d.player.UnityPlayer): the
// activity and the messages that Java code sends to the game's objects.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static object currentActivity = new object();

		/// <summary>
		/// Sends the message to the object of that name, if there is one.
		/// </summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject target = GameObject.Find(objectName);
			if (target != null)
				target.SendMessage(methodName, message);
		}
	}
}
