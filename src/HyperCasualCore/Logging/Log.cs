/*
 * Static logging entry points that take a composite format string and arguments in the
 * String.Format style; Debug and Dev format the message and prefix it with a level tag such as
 * "[debug]::".
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace HyperCasualCore.Logging {
    public static class Log {
        public static void Error(String format, params object[] args) {
        }

        public static void Warning(String format, params object[] args) {
        }

        public static void Message(String format, params object[] args) {
        }

        public static void Debug(String format, params object[] args) {
            // String.Format throws FormatException when the format refers to a missing argument,
            // for example "{1}" with a single argument.
            String s = String.Format(format, args);
            String m = String.Format("[{0}]::{1}", "debug", s);
        }

        public static void Dev(String format, params object[] args) {
            String s = String.Format(format, args);
            String m = String.Format("[{0}]::{1}", "DEV", s);
        }
    }
}
