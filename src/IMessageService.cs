/*
 * Declares UI messaging. It covers a network progress overlay with its own state, progress and
 * text, and timed or modal messages. Coroutine forms let callers wait on a message inside an
 * IEnumerator. It also handles errors, confirmations, and dialogs placed in containers registered
 * under string keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
    /// <summary>
    /// Common messaging service that works as an intermediary between a model and its view so they are decoupled from the view system.
    /// </summary>
    public interface IMessageService
    {
        NetworkProgressUIState GetNetworkProgressUIState();
        void SetNetworkProgressUIState(NetworkProgressUIState progressUIState);
        void ShowNetworkProgressUI(Action callback = null);
        void HideNetworkProgressUI();
        void UpdateNetworkProgressUI(float progress);
        void SetNetworkProgressText(string title, string message);
        /// <summary>
        /// The duration defaults to -1f and the message is modal by default. ShowMessageLarge
        /// requires an explicit duration but shares the modal default.
        /// </summary>
        void ShowMessage(String msg, float secs = -1f, bool isModal = true);
        void ShowMessageLarge(String msg, float secs, bool isModal = true);
        IEnumerator ShowMessageCoroutine(String msg);
        IEnumerator ShowMessageCoroutine(String msg, bool isModal);
        IEnumerator ShowMessageCoroutine(String msg, float secs);
        IEnumerator ShowMessageCoroutine(String msg, float secs, bool isModal, bool largeFont);
        void ShowConfirmMessage(String msg, Action callback = null);
        void ShowError(String msg, bool confirm = true);
        void ShowError(String msg, Action callback);
        IEnumerator ShowErrorCoroutine(string msg, bool confirm, Action callback);
        void HideMessage();

        void AddDialogContainer(string key, UIWidget container);
        void RemoveDialogContainer(string key);
        /// <summary>
        /// The dialog type defaults to YesNo, and the result reaches the callback as a
        /// DialogResult. containerKey is the kind of string key that AddDialogContainer registers,
        /// and it defaults to null, as does dialogPrefab.
        /// </summary>
        void ShowDialog(string title, string text, Action<DialogResult> callback = null, DialogType dType = DialogType.YesNo, string containerKey = null, GenericConfirmationDialogView dialogPrefab = null);
    }
}
