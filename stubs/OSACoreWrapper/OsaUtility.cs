// Stand-in for the instrument firmware's utility functions (the firmware is a device and is not
// rebuilt): file classification of the stand-in's own format, display strings and the unit
// conversions, which are plain physics.
using System;
using System.Text;

namespace OSACoreWrapper
{
    public static class OsaUtility
    {
        /// <summary>Speed of light in vacuum, in nm·THz.</summary>
        private const double LIGHT_SPEED = 299792.458;

        /// <summary>
        /// The firmware's file layer needs no start-up here.
        /// </summary>
        public static void InitFileControl()
        {
        }

        public static string CheckTraceFile(string filePath, out int result) => StandInFile.Check(filePath, "TRACE", out result);

        public static string CheckAllTraceFile(string filePath, out int result) => StandInFile.Check(filePath, "ALLTRACE", out result);

        public static string CheckSettingFile(string filePath, out int result) => StandInFile.Check(filePath, "SETTING", out result);

        public static string CheckDataFile(string filePath, out int result) => StandInFile.Check(filePath, "DATA", out result);

        public static string CheckProgramFile(string filePath, out int result) => StandInFile.Check(filePath, "PROGRAM", out result);

        public static string CheckLoggingFile(string filePath, out int result) => StandInFile.Check(filePath, "LOGGING", out result);

        /// <summary>
        /// Classifies trace bytes held in memory: <paramref name="fileType"/> is 0 for a trace of
        /// the stand-in's format, -1 for anything else.
        /// </summary>
        public static void CheckTraceFile(string extension, sbyte[] data, out int fileType)
        {
            var file = StandInFile.Parse(Encoding.UTF8.GetString((byte[])(object)data));
            fileType = file != null && file.Kind == "TRACE" ? 0 : -1;
        }

        /// <summary>
        /// The resolution with three decimals, followed by the X unit when <paramref name="withUnit"/>.
        /// </summary>
        public static string GetResolutionDispData(short unit, double resolution, bool withUnit, bool isShort)
        {
            string value = resolution.ToString("F3");
            if (!withUnit)
            {
                return value;
            }
            return value + " " + ((XUnit)unit == XUnit.FREQ ? "THz" : (XUnit)unit == XUnit.WNUM ? "cm⁻¹" : "nm");
        }

        public static string GetSensDispData(short sens, short chopMode)
        {
            return chopMode == 0 ? $"SENS {sens}" : $"SENS {sens} / CHOP {chopMode}";
        }

        /// <summary>mW to dBm.</summary>
        public static double LogConv(double milliwatt)
        {
            return 10 * Math.Log10(milliwatt);
        }

        /// <summary>dBm to mW.</summary>
        public static double LinConv(double dbm)
        {
            return Math.Pow(10, dbm / 10);
        }

        /// <summary>A vacuum wavelength in nm to its frequency in THz.</summary>
        public static double NmToTHz(double nm, XUnit unit, AirType airType)
        {
            return LIGHT_SPEED / nm;
        }

        /// <summary>A vacuum wavelength in nm to its wavenumber in cm⁻¹.</summary>
        public static double NmToWNum(double nm, XUnit unit, AirType airType)
        {
            return 1e7 / nm;
        }
    }
}
