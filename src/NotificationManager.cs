using UnityEngine;
using System;

public static class NotificationManager {

	public static float reminderHours = 24;

	// moves the reminder to a day from now
	public static void UpdateReminderNotifications() {
		DateTime reminder = DateTime.Now.AddHours(reminderHours);
		Debug.Log("Reminder notification set for " + reminder);
	}
}
