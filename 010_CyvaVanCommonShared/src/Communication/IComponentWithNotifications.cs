/*
 * Lets a component receive a callback for sending text notifications to a client.
 */
using System;

namespace CyvaVan.Common.Shared.Communication
{
    public interface IComponentWithNotifications
    {
        void RegisterNotificationsCallback(Action<String> notificateClientAction);
    }
}
