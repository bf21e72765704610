/*
 * Reports counted events to the server: callers add event ids with totals, and the reply lists
 * events with their totals. A delete flag travels with the request, and a session token is always
 * required.
 */
using System.Collections.Generic;

namespace RalveZa
{
    /// <summary>
    /// Event response VO.
    /// </summary>
    public class EventResponseVO : NetworkResponseVO
    {
        public List<EventVO> events;
    }

    public class EventVO
    {
        public string event_id;
        public int total;
    }

    public class TrackEventRequestVO : NetworkRequestVO<EventResponseVO>
    {
        public List<EventVO> events;
        public bool delete;

        #region implemented abstract members of NetworkRequestVO

        public override int version
        {
            get { return 1; }
        }

        public override string method
        {
            get { return "trackevent"; }
        }

        public override RequiresSessionToken requiresSessionToken
        {
            get { return RequiresSessionToken.Always; }
        }

        #endregion

        /// <summary>
        /// Creates the list on first use, then appends. Adding the same id twice makes two entries
        /// rather than summing them. Example: AddEvent("win") then AddEvent("win", 3) sends two
        /// records, with totals 1 and 3.
        /// </summary>
        public void AddEvent(string id, int total = 1)
        {
            if (events == null)
            {
                events = new List<EventVO>();
            }

            EventVO vo = new EventVO();
            vo.event_id = id;
            vo.total = total;
            events.Add(vo);
        }

    }
}
