/*
 * Declares unit dialogue shown as a coroutine with title, text, position, duration and wait flag,
 * and hiding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalveZa;
using UnityEngine;

namespace RalveZa
{
    public interface IUnitDialogueService
    {
        IEnumerator ShowMessage(String title, String text, Vector2 position, float secs, bool wait,
            UnitModel unitModel = null);

        void HideCurrentMessage();
    }
}
