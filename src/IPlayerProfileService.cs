/*
 * Requests a player profile by user id, with the answer delivered through a handler.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa
{
    public interface IPlayerProfileService
    {
        void RequestPlayerProfile(string userId, PlayerProfileResponseHandler onStartResponseHandler);
    }
}
