// Stand-in for Unity's PlayerPrefs, written for this project's callers; it is not Unity. The
// values are kept in a small text file that the host names with Open, one "key=value" a line.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> itsValues = new Dictionary<string, string>();
        static string itsPath;

        /// <summary>
        /// For the host: reads the values kept in the file, which later sets write back.
        /// </summary>
        public static void Open(string thePath)
        {
            itsPath = thePath;
            itsValues.Clear();
            if (File.Exists(thePath))
            {
                foreach (string line in File.ReadAllLines(thePath))
                {
                    int split = line.IndexOf('=');
                    itsValues[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }

        public static int GetInt(string theKey, int theDefault)
        {
            return itsValues.TryGetValue(theKey, out string value) ? int.Parse(value) : theDefault;
        }

        public static void SetInt(string theKey, int theValue)
        {
            SetString(theKey, theValue.ToString());
        }

        public static string GetString(string theKey, string theDefault)
        {
            return itsValues.TryGetValue(theKey, out string value) ? value : theDefault;
        }

        public static void SetString(string theKey, string theValue)
        {
            itsValues[theKey] = theValue;
            File.WriteAllLines(itsPath, itsValues.Select(p => p.Key + "=" + p.Value));
        }
    }
}
