/*
 * Declares the callback that receives a retrieved profile picture as a Unity Texture2D.
 */
using UnityEngine;

namespace RalveZa
{
    public delegate void ProfilePicRetrievedHandler(Texture2D texture);
}
