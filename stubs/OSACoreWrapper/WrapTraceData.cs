// Stand-in for the instrument firmware's trace reader (the firmware is a device and is not
// rebuilt). It reads a trace in the stand-in's text format (StandInFile, described in the README)
// and answers its getters from what it read: the "Key=Value" lines named like the getters, and the
// points, whose first and last wavelengths are the trace's start and stop.
using System;
using System.Linq;
using System.Text;

namespace OSACoreWrapper
{
    public class WrapTraceData : IDisposable
    {
        private StandInFile _file;

        public static int ModelType { get; private set; }
        public static string MsCode { get; private set; }

        public int MeasArea { get; private set; }
        public double MeasStart { get; private set; }
        public double MeasStop { get; private set; }

        public static void SetModelType(int modelType)
        {
            ModelType = modelType;
        }

        public static void SetMsCode(string msCode)
        {
            MsCode = msCode;
        }

        public void SetModelParam(int measArea, double start, double stop)
        {
            MeasArea = measArea;
            MeasStart = start;
            MeasStop = stop;
        }

        /// <summary>
        /// Reads the first <paramref name="length"/> bytes as a trace. 0 when they are one, -1
        /// otherwise (also for a <paramref name="traceFileType"/> of -1).
        /// </summary>
        public int ReadTraceData(sbyte[] data, int length, int traceFileType, string password)
        {
            var file = traceFileType == -1 ? null : StandInFile.Parse(Encoding.UTF8.GetString((byte[])(object)data, 0, length));
            if (file == null || file.Kind != "TRACE")
            {
                return -1;
            }
            _file = file;
            return 0;
        }

        public bool CheckDataExist() => _file != null && _file.Levels.Count > 0;

        public int GetSamplingPoint() => _file.Levels.Count;
        public string GetLabel() => _file.GetString("Label");
        public int GetSens() => _file.GetInt("Sens");
        public int GetChopMode() => _file.GetInt("ChopMode");
        public double GerRefLevel() => _file.GetDouble("RefLevel");
        public int GetRefPos() => _file.GetInt("RefPos");
        public double GetLogScale() => _file.GetDouble("LogScale");
        public double GetYDiv() => _file.GetDouble("YDiv");
        public int GetYScaleDivision() => _file.GetInt("YScaleDivision");
        public int GetSubRefPos() => _file.GetInt("SubRefPos");
        public double GetSubLin() => _file.GetDouble("SubLin");
        public double GetSubLinMin() => _file.GetDouble("SubLinMin");
        public double GetSubPercent() => _file.GetDouble("SubPercent");
        public double GetSubPercentMin() => _file.GetDouble("SubPercentMin");
        public double GetSubLog() => _file.GetDouble("SubLog");
        public double GetSubLogOffset() => _file.GetDouble("SubLogOffset");
        public double GetSubKm() => _file.GetDouble("SubKm");
        public double GetSubKmOffset() => _file.GetDouble("SubKmOffset");
        public double GetSubLength() => _file.GetDouble("SubLength");
        public int GetLevelUnit() => _file.GetInt("LevelUnit");
        public int GetYaxisScaleType() => _file.GetInt("YAxisScaleType");
        public double GetLinBaseLevel() => _file.GetDouble("LinBaseLevel");
        public double GetResolution() => _file.GetDouble("Resolution");
        public int GetWavelengthUnit() => _file.GetInt("WavelengthUnit");

        public double GetStart() => _file.Wavelengths.First();
        public double GetStop() => _file.Wavelengths.Last();
        public double GetCenter() => (GetStart() + GetStop()) / 2;
        public double GetSpan() => GetStop() - GetStart();

        public double GetPointtoWl(int index) => _file.Wavelengths[index];
        public double GetPointtoFreq(int index) => OsaUtility.NmToTHz(_file.Wavelengths[index], XUnit.FREQ, AirType.VACUUM);
        public double GetPointtoWnum(int index) => OsaUtility.NmToWNum(_file.Wavelengths[index], XUnit.WNUM, AirType.VACUUM);
        public double GetPointLevel(int index) => _file.Levels[index];

        /// <summary>
        /// Holds nothing that needs releasing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
