/*
 * Delivers one pooled input or gesture message to its target GameObject and any additional
 * objects, while subclasses supply the message name and the hooks. Each object gets either a Unity
 * SendMessage carrying paramObj or a hook call on its InputDetectable or GestureDetectable. Input
 * delivery can then follow forwardToTarget to further objects.
 */
using UnityEngine;

namespace RalveZa
{
    public abstract class AbstractInputState
    {
        /// <summary>
        /// Holds the message only while OnEnter runs, so subclass hooks can read delta2, state and
        /// gesture from it.
        /// </summary>
        protected InputMessageData data;
        protected InputDetectable inputDetectable;

        protected abstract string FunctionName();

        protected AbstractInputState()
        {
        }

        protected virtual bool DelayEvent()
        {
            return false;
        }

        protected virtual bool InputHasSignal()
        {
            return true;
        }

        protected virtual bool GestureHasSignal()
        {
            return true;
        }

        public void OnEnter(InputMessageData data)
        {
            this.data = data;
            // The retain keeps the pooled message out of the pool during delivery. When DelayEvent
            // is true, the method returns with data still set and still retained.
            data.Retain();
            if (this.DelayEvent())
            {
                return;
            }

            // Other message types deliver nothing but are still released.
            if (data.messageDataType == MessageDataType.MessageDataInput)
            {
                this.ForwardInputs();
            }
            else if (data.messageDataType == MessageDataType.MessageDataGesture)
            {
                this.ForwardGestures();
            }

            // The field is cleared before Release because Release hands the object back to the
            // pool once the count reaches zero.
            this.data = null;
            data.Release();
        }

        protected void ForwardInputs()
        {

            // The main target is handled first, then each additional object in list order; a null
            // list is skipped.
            InputDetectable detectable = data.targetGameObject.GetComponent<InputDetectable>();
            this.ForwardInput(detectable, data.targetGameObject);

            if (data.additionalGameObjects != null)
            {
                foreach (GameObject additionalGameObject in data.additionalGameObjects)
                {

                    detectable = additionalGameObject.GetComponent<InputDetectable>();
                    this.ForwardInput(detectable, additionalGameObject);
                }
            }
        }

        protected virtual void ForwardInput(InputDetectable input, GameObject go)
        {
            bool noInput = input == null || !this.InputHasSignal();
            bool blockOnUI = true;
            // Forwarding needs a forwardToTarget other than go itself and runs after go is
            // handled. It recurses, so the target's own detectable can forward again.
            bool forward = input != null && input.forwardToTarget != null && go != input.forwardToTarget;
            if (noInput || blockOnUI)
            {
                go.SendMessage(this.FunctionName(), this.data.paramObj, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                this.OnInput(input);
            }

            if (forward)
            {
                go = input.forwardToTarget;
                input = go.GetComponent<InputDetectable>();
                this.ForwardInput(input, go);
            }
        }

        protected void ForwardGestures()
        {

            GestureDetectable gestureDetectable = data.targetGameObject.GetComponent<GestureDetectable>();
            this.ForwardGesture(gestureDetectable, data.targetGameObject);

            if (data.additionalGameObjects != null)
            {
                foreach (GameObject additionalGameObject in data.additionalGameObjects)
                {

                    gestureDetectable = additionalGameObject.GetComponent<GestureDetectable>();
                    this.ForwardGesture(gestureDetectable, additionalGameObject);
                }
            }
        }

        protected void ForwardGesture(GestureDetectable gesture, GameObject go)
        {
            // Without a GestureDetectable, or when GestureHasSignal is false, the object gets the
            // named message. Otherwise OnGesture runs, which is empty unless overridden.
            if (gesture == null || !this.GestureHasSignal())
            {
                go.SendMessage(this.FunctionName(), this.data.paramObj, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                this.OnGesture(gesture);
            }
        }

        protected virtual void OnInput(InputDetectable input)
        {
        }

        protected virtual void OnGesture(GestureDetectable gesture)
        {
        }
    }
}
