/*
 * Signal carrying a NotificationType and a list of strings to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class NotificationServiceSignal : Signal<NotificationType, List<string>>
    {

    }
}
