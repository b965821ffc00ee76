// Stand-in for the instrument firmware's file format (the firmware is a device and is not
// rebuilt): a text file whose first line names its kind ("#TRACE", "#ALLTRACE", "#SETTING",
// "#DATA", "#PROGRAM", "#LOGGING"), followed by "Key=Value" lines and, for a trace, one
// "wavelength_nm,level_mW" line per point. The README describes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace OSACoreWrapper
{
    internal class StandInFile
    {
        public string Kind { get; private set; }
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<double> Wavelengths { get; } = new List<double>();
        public List<double> Levels { get; } = new List<double>();

        /// <summary>
        /// Parses the text; null when it does not start with a kind line or has a line that is
        /// neither a value nor a point.
        /// </summary>
        public static StandInFile Parse(string text)
        {
            var lines = text.TrimStart((char)0xFEFF).Replace("\r", "").Split('\n');
            if (!lines[0].StartsWith("#"))
            {
                return null;
            }

            var file = new StandInFile { Kind = lines[0].Substring(1).Trim().ToUpperInvariant() };
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int equals = line.IndexOf('=');
                string[] point = line.Split(',');
                if (line.Length == 0)
                {
                    continue;
                }
                if (equals > 0)
                {
                    file.Values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
                else if (point.Length == 2
                    && double.TryParse(point[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double wavelength)
                    && double.TryParse(point[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double level))
                {
                    file.Wavelengths.Add(wavelength);
                    file.Levels.Add(level);
                }
                else
                {
                    return null;
                }
            }
            return file;
        }

        /// <summary>
        /// Reads a file and gives its label when it is of <paramref name="kind"/>; otherwise
        /// <paramref name="result"/> is -1 and the label null.
        /// </summary>
        public static string Check(string filePath, string kind, out int result)
        {
            var file = Parse(File.ReadAllText(filePath, Encoding.UTF8));
            if (file == null || file.Kind != kind)
            {
                result = -1;
                return null;
            }
            result = 0;
            return file.GetString("Label");
        }

        public string GetString(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : "";
        }

        public double GetDouble(string key)
        {
            return Values.TryGetValue(key, out string value) ? double.Parse(value, CultureInfo.InvariantCulture) : 0;
        }

        public int GetInt(string key)
        {
            return (int)GetDouble(key);
        }
    }
}
