// Stand-in for Firebase analytics: each event is recorded and printed, nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics {

    public class Parameter {
        internal readonly string text;
        public Parameter(string name, string value) { text = name + "=" + value; }
        public Parameter(string name, long value) : this(name, value.ToString()) { }
    }

    public static class FirebaseAnalytics {
        /// <summary>
        /// Events is kept here only for reading back; the real FirebaseAnalytics keeps no list of
        /// logged events.
        /// </summary>
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name, string parameterName, string parameterValue) {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }
        public static void LogEvent(string name, params Parameter[] parameters) {
            var text = name + " " + string.Join(" ", parameters.Select(p => p.text));
            Events.Add(text);
            System.Console.WriteLine("[analytics] " + text);
        }
    }
}
