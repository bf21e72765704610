/*
 * Declares a registry of named AudioClips that can be played and all killed. Obsolete with error
 * set to true makes any use a compile error that points to IAudioService.
 */
using System;
using UnityEngine;
using strange.extensions.context.api;
using RalveZa;

namespace RalveZa
{
    [Obsolete("Use IAudioService", true)]
    public interface ISoundService
    {
        void Init();
        void MakeEntry(string name, AudioClip clip);
        void Play(string name, bool loop = false);
        void KillAll();
    }
}
