/*
 * Notification contract: initialize, schedule a title and message and get an int back, receive a
 * notification, and raise NotificationReceived.
 */
using System;
namespace LastVersionUA.Services.Interfaces
{
    public interface INotificationManager
    {
        event System.EventHandler NotificationReceived;
        void Initialize();
        int ScheduleNotification(string title, string message);
        void ReceiveNotification(string title, string message);
    }
}
