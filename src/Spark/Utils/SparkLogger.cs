/*
 * Buffers indented log lines in memory and later forwards them to Logger at the SPARK level,
 * optionally limited by depth. Log records each message and raises maxLogLevel to the deepest
 * level seen. PrintAll writes buffered messages in insertion order, and Clear empties the buffer
 * and resets the maximum to 0.
 */
using System;
using System.Collections.Generic;

namespace RalveZa.Spark.Utils
{
    public static class SparkLogger
    {
        class SparkLogMessage
        {
            public String msg;
            public int level;
            /// <summary>
            /// Prefixes one tab per level, so level 2 gives two tabs. A negative level makes the
            /// string constructor throw.
            /// </summary>
            public SparkLogMessage(String msg, int level)
            {
                this.msg = new string('\t', level) + msg;
                this.level = level;
            }

            public override String ToString()
            {
                return msg;
            }
        }

        private static List<SparkLogMessage> messages = new List<SparkLogMessage>();

        public static int maxLogLevel
        {
            get;
            private set;
        }

        public static void Log(String msg, int level)
        {
            messages.Add(new SparkLogMessage(msg, level));
            if (level > maxLogLevel)
            {
                maxLogLevel = level;
            }
        }

        public static void PrintAll()
        {
            PrintAll(maxLogLevel, false);
        }

        /// <summary>
        /// Prints the messages whose level is at most level. When clear is true, the buffer is
        /// emptied after printing.
        /// </summary>
        public static void PrintAll(int level, bool clear)
        {
            foreach (SparkLogMessage message in messages)
            {
                if (message.level <= level)
                {
                    Logger.Log(message, GameLoggerLevel.SPARK);
                }
            }

            if (clear)
            {
                Clear();
            }
        }

        public static void Clear()
        {
            messages.Clear();
            maxLogLevel = 0;
        }
    }
}
