// Stand-in for the UTNotifications device notification manager (schedules and cancels are logged; nothing is ever delivered).
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public ReceivedNotification(int id)
        {
            this.id = id;
        }

        public readonly int id;
    }

    public class Manager
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
        public delegate void OnNotificationClickHandler(ReceivedNotification notification);
        public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

        private static Manager _instance;
        private bool _enabled = true;

        public static Manager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Manager();
                }
                return _instance;
            }
        }

        /// <summary>No push provider and no delivery here: these are never raised.</summary>
        public event OnSendRegistrationIdHandler OnSendRegistrationId;
        public event OnNotificationClickHandler OnNotificationClicked;
        public event OnNotificationsReceivedHandler OnNotificationsReceived;

        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            Debug.Log("UTNotifications.Initialize");
            return true;
        }

        public bool NotificationsAllowed()
        {
            return true;
        }

        public bool NotificationsEnabled()
        {
            return _enabled;
        }

        public void SetNotificationsEnabled(bool enabled)
        {
            _enabled = enabled;
            Debug.Log("UTNotifications.SetNotificationsEnabled " + enabled);
        }

        public void SetBadge(int badgeNumber)
        {
            Debug.Log("UTNotifications.SetBadge " + badgeNumber);
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData, string notificationProfile, int badgeNumber, object buttons)
        {
            Debug.Log("UTNotifications.ScheduleNotification id " + id + " in " + triggerInSeconds + "s: " + title + " / " + text);
        }

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData, string notificationProfile, int badgeNumber, object buttons)
        {
            Debug.Log("UTNotifications.ScheduleNotificationRepeating id " + id + " in " + firstTriggerInSeconds + "s, every " + intervalSeconds + "s: " + title + " / " + text);
        }

        public void CancelNotification(int id)
        {
            Debug.Log("UTNotifications.CancelNotification " + id);
        }

        public void CancelAllNotifications()
        {
            Debug.Log("UTNotifications.CancelAllNotifications");
        }
    }
}
