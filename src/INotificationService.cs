/*
 * Declares notifications: starting a loop, clearing a match's notifications, and sending a nudge
 * by match id.
 */
using UnityEngine;

namespace RalveZa
{
    public interface INotificationService
    {
        void StartNotificationLoop();
        void RemoveNotificationsForMatch(MatchVO match);
        void SendNudgePushNotification(string matchId, NudgeHandler onNudgeHandler);
    }
}
