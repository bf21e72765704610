/*
 * Wraps Unity's console logging: each level helper passes a message, an optional context object
 * and a LoggerLevel to Output. Output checks shared static flags and lists to decide whether to
 * print, then formats the line and sends it to Debug.Log, LogWarning or LogError. The include,
 * filter and exclude lists are set from range strings parsed by RangeUtil.GetRange. LoggerLevel
 * defines the preset levels and records every instance in static lookups keyed by id and by
 * number.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    public static class Logger
    {
        /// <summary>
        /// When non-empty, only level numbers in this list get through; when empty, this check lets
        /// every level through.
        /// </summary>
        private static List<int> filterLevels = new List<int>();
        /// <summary>
        /// Levels listed here skip every other check in Output, including the enabled flag, so by
        /// default FATAL, ERROR and WARN print even when logging is disabled.
        /// </summary>
        private static List<int> includeLevels = new List<int>{LoggerLevel.FATAL.level, LoggerLevel.ERROR.level, LoggerLevel.WARN.level};
        /// <summary>
        /// Level numbers dropped unless they are also in includeLevels.
        /// </summary>
        private static List<int> excludeLevels = new List<int>();

        private static bool _enabled = true;
        public static bool enabled
        {
            set
            {
                _enabled = value;
            }
        }

        private static bool _showDateTime = false;
        public static bool showDateTime
        {
            set
            {
                _showDateTime = value;
            }
        }

        private static string _dateTimeFormat = "yyyy-MM-dd HH:mm:ss:fff";
        public static string dateTimeFormat
        {
            set
            {
                _dateTimeFormat = value;
            }
        }

        /// <summary>
        /// Replaces the whole list; "10-12,20" gives 10, 11, 12 and 20. A malformed item throws
        /// while ToList runs, so the old list is kept.
        /// </summary>
        public static void SetFilterLevels(string levels)
        {
            filterLevels = RangeUtil.GetRange(levels).ToList();
        }

        public static void SetIncludeLevels(string levels)
        {
            includeLevels = RangeUtil.GetRange(levels).ToList();
        }

        public static void SetExcludeLevels(string levels)
        {
            excludeLevels = RangeUtil.GetRange(levels).ToList();
        }

        public static void Log(object message, UnityEngine.Object context, LoggerLevel level = null)
        {
            // A null level falls back to LOG.
            level = level == null ? LoggerLevel.LOG : level;
            Output(message, context, level);
        }

        public static void Log(object message, LoggerLevel level = null)
        {
            Log(message, null, level);
        }

        public static void Debug(object message, UnityEngine.Object context)
        {
            Output(message, context, LoggerLevel.DEBUG);
        }

        public static void Debug(object message)
        {
            Debug(message, null);
        }

        public static void Info(object message, UnityEngine.Object context)
        {
            Output(message, context, LoggerLevel.INFO);
        }

        public static void Info(object message)
        {
            Info(message, null);
        }

        public static void Warn(object message, UnityEngine.Object context)
        {
            Output(message, context, LoggerLevel.WARN);
        }

        public static void Warn(object message)
        {
            Warn(message, null);
        }

        public static void Error(object message, UnityEngine.Object context)
        {
            Output(message, context, LoggerLevel.ERROR);
        }

        public static void Error(object message)
        {
            Error(message, null);
        }

        public static void Fatal(object message, UnityEngine.Object context)
        {
            Output(message, context, LoggerLevel.FATAL);
        }

        public static void Fatal(object message)
        {
            Fatal(message, null);
        }

        private static void Output(object message, UnityEngine.Object context, LoggerLevel level)
        {
            // With the default lists and SetFilterLevels("10-12"), NETWORK (20) is dropped because
            // it is not in the filter list. WARN (997) is in includeLevels, so it skips these
            // checks and prints.
            if (!includeLevels.Contains(level.level))
            {
                if (!_enabled)
                    return;

                if (filterLevels.Count > 0 && !filterLevels.Contains(level.level))
                    return;

                if (excludeLevels.Contains(level.level))
                    return;
            }

            var dtStr = _showDateTime ? DateTime.Now.ToString(_dateTimeFormat) + ": " : "";
            var lvlStr = "[" + level.id + "]: ";
            // Rich-text tags are added only in the editor: bold around the level and message,
            // italics around the context name, and a color tag using the level's hex color around
            // all of them.
            if (Application.isEditor)
                lvlStr = "<b>" + lvlStr;
            var msgStr = message.ToString();
            if (Application.isEditor)
                msgStr += "</b>";
            var ctxStr = context != null ? "[" + context.name + "]" : "";
            if (Application.isEditor)
                ctxStr = context != null ? "<i>" + ctxStr + "</i>" : ctxStr;
            var output = lvlStr + msgStr + ctxStr;
            if (Application.isEditor)
                output = "<color=#" + level.color + ">" + output + "</color>";
            // The timestamp is added after coloring, so it sits outside the color tag.
            output = dtStr + output;
            // The console call is chosen by level number; every level other than FATAL, ERROR and
            // WARN goes to Debug.Log.
            if (level.level == LoggerLevel.FATAL.level || level.level == LoggerLevel.ERROR.level)
            {
                UnityEngine.Debug.LogError(output, context);
            }
            else if (level.level == LoggerLevel.WARN.level)
            {
                UnityEngine.Debug.LogWarning(output, context);
            }
            else
            {
                UnityEngine.Debug.Log(output, context);
            }
        }
    }

    /// <summary>
    /// A named level with an id shown in brackets, a number matched against the Logger lists, and a
    /// hex RGB color used in editor output.
    /// </summary>
    public class LoggerLevel
    {
        public static readonly LoggerLevel LOG   = new LoggerLevel("LOG",   10, "FFFFFF");
        public static readonly LoggerLevel DEBUG = new LoggerLevel("DEBUG", 11, "99CCFF");
        public static readonly LoggerLevel INFO  = new LoggerLevel("INFO",  12, "66FFCC");
        public static readonly LoggerLevel NETWORK = new LoggerLevel("NETWORK", 20, "00FFFF");
        public static readonly LoggerLevel WARN  = new LoggerLevel("WARN",  997, "FFCC00");
        public static readonly LoggerLevel ERROR = new LoggerLevel("ERROR", 998, "FF0000");
        public static readonly LoggerLevel FATAL = new LoggerLevel("FATAL", 999, "CC0000");
        /// <summary>
        /// Filled by the id and level setters; both start null and are created on the first
        /// constructor call.
        /// </summary>
        private static Dictionary<string, LoggerLevel> idDict;
        private static Dictionary<int, LoggerLevel> levelDict;

        private string _id;
        public string id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                // Dictionary.Add throws ArgumentException on a duplicate key, so each id can be
                // registered only once. Setting id again adds a second key and leaves the old one
                // in place.
                idDict.Add(value, this);
            }
        }

        private int _level;
        public int level
        {
            get
            {
                return _level;
            }

            set
            {
                _level = value;
                // As with id, numbers must be unique, so a new LoggerLevel cannot reuse a number
                // such as 10 or 997 that a preset level already holds.
                levelDict.Add(value, this);
            }
        }

        private string _color;
        public string color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
            }
        }

        public LoggerLevel(string id, int level, string color)
        {
            // The dictionaries are created here because the static readonly instances above run
            // this constructor during static initialization.
            if (LoggerLevel.idDict == null)
                LoggerLevel.idDict = new Dictionary<string, LoggerLevel>();
            if (LoggerLevel.levelDict == null)
                LoggerLevel.levelDict = new Dictionary<int, LoggerLevel>();
            this.id = id;
            this.level = level;
            this.color = color;
        }
    }
}
