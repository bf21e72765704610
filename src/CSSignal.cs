/*
 * Declares CSSignal and the parameter object it carries, which holds one callback and two strings.
 */
using System;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class CSSignal : Signal<CSSignalParams>
    {
    }

    public class CSSignalParams
    {
        public Action onSCSend;
        public string ticketTitle;
        public string ticketDetails;

        /// <summary>
        /// Only the title is optional and defaults to null; the callback and the details string are
        /// stored exactly as given.
        /// </summary>
        public CSSignalParams(Action onScSend, string ticketDetails, string ticketTitle = null)
        {
            this.onSCSend = onScSend;
            this.ticketTitle = ticketTitle;
            this.ticketDetails = ticketDetails;
        }
    }

}
