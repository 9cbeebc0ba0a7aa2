/*
 * Wraps the UTNotifications Manager to schedule, cancel and react to local notifications. The one
 * notification scheduled here is a repeating "login" reminder that reports the maximum offline
 * reward. Awake subscribes to the Manager's registration, click and receive events. When
 * notifications are allowed, Awake also initializes the Manager and cancels anything pending.
 * Logging in, registering or receiving a Login notification all lead to ScheduleLogin.
 * ScheduleLogin always cancels the previous login notification before it schedules a new one. A
 * clicked notification is stored in _clickedNotification, handled at once, and then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using UTNotifications;


public sealed class NotificationManager : SingletonData<NotificationManager>
{
    public const int LocalNotificationLoginTime = 6 * 60 * 60; // 6 hour.
    /// <summary>
    /// Holds a clicked notification until HandleClickNotification handles it. It is cleared
    /// afterward, so each click is handled once.
    /// </summary>
    private UTNotifications.ReceivedNotification _clickedNotification = null;

    /// <summary>
    /// Does nothing when notifications are not allowed. Otherwise it reschedules the login reminder
    /// and then handles any stored click.
    /// </summary>
    public void HandleLogin()
    {
        if (!GetNotificationsAllowed())
        {
            return;
        }

        OnDidRegisterLocalNotification();
        HandleClickNotification();
    }

    public void HandleClickNotification()
    {
        if (_clickedNotification == null)
        {
            return;
        }

        ReceiveNotification(_clickedNotification);
        _clickedNotification = null;
    }

    /// <summary>
    /// Cancels first, so an early return leaves no login notification scheduled. That happens when
    /// no EducationNode exists or the maximum offline reward is 0.
    /// </summary>
    public void ScheduleLogin()
    {
        CancelNotification((int)Common.LocalNotificationType.Login);

        var educationNode = EducationUI.EducationNode.Instance;
        if (educationNode == null)
        {
            return;
        }

        var maxReward = educationNode.mainData.getMaxOfflineReward();
        if (maxReward == 0)
        {
            return;
        }

        var message = string.Format(Common.LocalizedStringForKey("LocalNotificationContentLogin{0}"), ObjectConvert.toMPString(maxReward));
        // offlineMaxTime is passed on as both the first trigger delay and the repeat interval,
        // through CreateRepeatingScheduledNotifications.
        CreateRepeatingScheduledNotifications(educationNode.mainData.offlineMaxTime, string.Empty, message, (int)Common.LocalNotificationType.Login);
    }

    public void ReceiveNotification(ReceivedNotification notification)
    {
        Debug.Log("NotificationManager.ReceiveNotification : " + notification.id);

        // Only the Login id triggers anything. Any other id is just logged.
        if (notification.id == (int)Common.LocalNotificationType.Login)
        {
            ScheduleLogin();
        }
    }

    #region Local Notifications

    public void OnDidRegisterLocalNotification()
    {
        ScheduleLogin();
    }

    public void Register()
    {
    }

    protected override void OnInit()
    {
    }

    /// <summary>
    /// The event handlers are subscribed whether or not notifications are allowed. Initialization
    /// and cancelling of pending notifications happen only when they are allowed.
    /// </summary>
    public void Awake()
    {
        Manager notifications = Manager.Instance;

        notifications.OnSendRegistrationId += SendRegistrationId;
        notifications.OnNotificationClicked += OnNotificationClicked;
        notifications.OnNotificationsReceived += OnNotificationsReceived;

        if (GetNotificationsAllowed())
        {
            Initialize();
            CancelAllNotifications();
        }
    }

    private void Initialize()
    {
        Manager notifications = Manager.Instance;
        bool success = notifications.Initialize(true, 0, false);
        Debug.Log("NotificationManager.UTNotifications Initialize: " + success.ToString());

        // Valida se as notificações estão habilitadas
        bool notificationsEnabled = notifications.NotificationsEnabled();
        Debug.Log("NotificationManager.UTNotifications enabled: " + notificationsEnabled.ToString());

        // Ao iniciar zera o número de mensagens de notificações
        if (success) SetBadge(0);
    }

    private void SetBadge(int count)
    {
        Manager.Instance.SetBadge(count);
    }

    public bool GetNotificationsAllowed()
    {
        return Manager.Instance.NotificationsAllowed();
    }


    /// <summary>
    /// The generated identifier is only logged. Receiving a registration id leads to the same
    /// rescheduling as login.
    /// </summary>
    private void SendRegistrationId(string providerName, string registrationId)
    {
        string identifier = ModuleManager.GenerateGlobalUniqueIdentifier();

        Debug.Log("NotificationManager.Identifier " + identifier + " providerName " + providerName + " registrationId " + registrationId);

        OnDidRegisterLocalNotification();
    }

    /// <summary>
    /// Chamado quando a notificação é clicada.
    /// </summary>
    /// <param name="notification">A notificação enviada para o dispositivo</param>
    private void OnNotificationClicked(ReceivedNotification notification)
    {
        _clickedNotification = notification;
        Debug.Log("NotificationManager.Click Notification id: " + _clickedNotification.id);

        HandleClickNotification();
    }

    /// <summary>
    /// Recebe as notificações que foram enviadas para o dispositivo previamente
    /// </summary>
    private void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications)
    {
        // Only the first notification in the list is handled. An empty list is ignored.
        if (receivedNotifications.Count > 0)
        {
            ReceivedNotification notification = receivedNotifications[0];
            Debug.Log("NotificationManager.OnNotificationsReceived id: " + notification.id);

            ReceiveNotification(notification);
        }
    }

    public void UnregisterNotifications()
    {
        Manager.Instance.SetNotificationsEnabled(false);
    }

    /// <summary>
    /// Cancelar todas as notificações
    /// </summary>
    public void CancelAllNotifications()
    {
        Manager.Instance.CancelAllNotifications();
        SetBadge(0);
        Debug.Log("NotificationManager.CancelAllNotifications");
    }

    /// <summary>
    /// Cancelar uma notificação programada na central de notificação
    /// </summary>
    public void CancelNotification(int id)
    {
        if (!GetNotificationsAllowed())
        {
            return;
        }

        Manager.Instance.CancelNotification(id);
        Debug.Log("NotificationManager.CancelNotification:" + id);
    }

    private void RegisterNotifications()
    {
        Initialize();
    }

    /// <summary>
    /// Criando notificações agendadas
    /// </summary>
    public void CreateScheduledNotifications(int time, string title, string text, int id)
    {
        Debug.Log("NotificationManager.CreateScheduledNotifications in time: " + time);

        if (!GetNotificationsAllowed())
        {
            return;
        }

        // The title argument is always replaced with the localized "AppName" string, so callers'
        // titles are ignored.
        title = Common.LocalizedStringForKey("AppName");

        Debug.Log("NotificationManager.Manager.Instance.ScheduleNotification in time: " + time);
        // The text is passed through LocalizedStringForKey again, with false as its second
        // argument, before scheduling.
        Manager.Instance.ScheduleNotification(time, title, Common.LocalizedStringForKey(text, false), id, null, "default", 1, null);
    }

    /// <summary>
    /// Criando notificações agendadas com repetição
    /// </summary>
    public void CreateRepeatingScheduledNotifications(int time, string title, string text, int id)
    {
        Debug.Log("NotificationManager.CreateRepeatingScheduledNotifications in time: " + time);

        if (!GetNotificationsAllowed())
        {
            return;
        }

        title = Common.LocalizedStringForKey("AppName");

        Debug.Log("NotificationManager.Manager.Instance.ScheduleNotificationRepeating in time: " + time);
        // time is used for both the first delay and the repeat period, so the first notification
        // fires after one interval.
        Manager.Instance.ScheduleNotificationRepeating(time, time, title, Common.LocalizedStringForKey(text, false), id, null, "default", 1, null);
    }

    #endregion

    public bool HasRegisterNotification()
    {
        return GetNotificationsAllowed();
    }
}
