/*
 * Loads a trace through the OSACoreWrapper and turns its settings and points into values and
 * strings for display. GenerateTraceDataFromFile checks the file type. GenerateTraceData then
 * reads the data into a WrapTraceData object, copies the scale settings, picks a linear power
 * unit, and fills TraceDataX and TraceDataY within the MeasInfo window. Until a load succeeds,
 * HasTraceData is false and each formatting method returns a placeholder. A failed load returns
 * before touching any property, so earlier data stays. The getters convert the stored levels to a
 * Y scale and build the vertical labels from the same settings.
 */
using OSACoreWrapper;
using System;
using System.IO;
using System.Linq;

namespace LandaNia.Models
{
    public class TraceModel
    {
        public string Label { get; private set; }
        public double Center { get; private set; }
        public double Span { get; private set; }
        public double Resolution { get; private set; }

        /// <summary>Sens value</summary>
        public int Sens { get; private set; }
        public int ChopMode { get; private set; }
        public int SamplingPoints { get; private set; }
        public double RefLevel { get; private set; }
        public double LogScale { get; private set; }
        public double[] TraceDataX { get; private set; }

        /// <summary>
        /// Holds the raw levels in the stored X order. Callers read them through GetTraceDataY,
        /// which converts them for a Y scale.
        /// </summary>
        private double[] TraceDataY { get; set; }

        public int Unit { get; private set; }
        public int YUnit { get; private set; }
        public int YScaleType { get; private set; }
        public double YDiv { get; private set; }
        public double LinBaseLevel { get; private set; }
        public int YDivCount { get; private set; }
        public int RefPosition { get; private set; }
        public int SubRefPosition { get; private set; }
        public double SubLin { get; private set; }
        public double SubLinMin { get; private set; }
        public double SubPercent { get; private set; }
        public double SubPercentMin { get; private set; }
        public double SubLog { get; private set; }
        public double SubLogOffset { get; private set; }
        public double SubKm { get; private set; }
        public double SubKmOffset { get; private set; }
        public double SubLength { get; private set; }

        /// <summary>
        /// The order matters: the load loop steps from mW toward pW by adding 1 and stops at pW.
        /// </summary>
        private enum LevelUnitLin
        {
            mW, uW, nW, pW, None,
        }
        /// <summary>
        /// Chosen during a load only when the scale is linear. Every linear conversion and unit
        /// label reads it, and None leaves values unscaled with no unit prefix.
        /// </summary>
        private LevelUnitLin _levelUnitLin = LevelUnitLin.None;

        public bool HasTraceData { get; private set; }

        //正規化
        public string GetCenterStr()
        {
            if (!HasTraceData)
            {
                return "---- " + GetUnitStr();
            }

            string format = "";
            // Frequency gets four decimals, and wavelength and wavenumber get three, e.g. 193.4145
            // THz or 1550.000 nm.
            if (Unit == (int)XUnit.FREQ)
            {
                format = "F4";
            }
            else
            {
                format = "F3";
            }

            string valStr = Center.ToString(format);

            return valStr + " " + GetUnitStr();
        }

        //正規化
        public string GetSpanStr()
        {
            if (!HasTraceData)
            {
                return "---- " + GetUnitStr();
            }

            string format = "";
            // Frequency gets two decimals and the other units one, e.g. 10.00 THz or 100.0 nm.
            if (Unit == (int)XUnit.FREQ)
            {
                format = "F2";
            }
            else
            {
                format = "F1";
            }

            string valStr = Span.ToString(format);

            return valStr + " " + GetUnitStr();

        }

        //正規化
        public string GetResolutionStr()
        {
            if (!HasTraceData)
            {
                return "---- " + GetUnitStr();
            }

            string valStr;
            // The unit is appended here only for wavenumber. For other units the helper's text is
            // returned as it is, called with its third flag set.
            if (Unit == (int)XUnit.WNUM)
            {
                valStr = OsaUtility.GetResolutionDispData((short)Unit, Resolution, false, false) + " " + GetUnitStr();
            }
            else
            {
                valStr = OsaUtility.GetResolutionDispData((short)Unit, Resolution, true, false);
            }

            return valStr;
        }

        //正規化
        public string GetSensStr()
        {
            if (!HasTraceData)
            {
                return "---- ";
            }

            return OsaUtility.GetSensDispData((short)Sens, (short)ChopMode);
        }

        public string GetRefLevelUnit()
        {
            if (!HasTraceData)
            {
                return "dBm";
            }

            // On the linear scale the unit is the prefix picked at load, followed by nothing for
            // POWER_W or by a per-nm or per-THz density. Any X unit other than wavelength gets
            // /THz.
            if (YScaleType == (int)YAxisScaleType.SCALE_LIN)
            {
                string unitRange = "";
                switch (this._levelUnitLin)
                {
                    case LevelUnitLin.mW:
                        unitRange = " mW";
                        break;
                    case LevelUnitLin.uW:
                        unitRange = " μW";
                        break;
                    case LevelUnitLin.nW:
                        unitRange = " nW";
                        break;
                    case LevelUnitLin.pW:
                        unitRange = " pW";
                        break;
                    case LevelUnitLin.None:
                    default:
                        unitRange = "";
                        break;
                }

                if (YUnit == (int)YScaleLevelUnit.POWER_W)
                {
                    return unitRange;
                }
                else if (Unit == (int)XUnit.WL)
                {
                    return unitRange + "/nm";
                }
                else
                {
                    return unitRange + "/THz";
                }
            }
            else if (YScaleType == (int)YAxisScaleType.SCALE_LOG)
            {
                // The log scale follows the linear pattern, with dBm in place of the prefix.
                if (YUnit == (int)YScaleLevelUnit.POWER_W)
                {
                    return "dBm";
                }
                else if (Unit == (int)XUnit.WL)
                {
                    return "dBm/nm";
                }
                else
                {
                    return "dBm/THz";
                }
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_LOG)
            {
                return "dB";
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_PERCENT)
            {
                return "%";
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_KM)
            {
                return "dB/km";
            }

            // Any other scale, such as SUBSCALE_LIN, has no unit text.
            return "";
        }

        public double[] GetTraceDataY(int yScaleType)
        {
            // The scale type is a parameter, so data can be read for a scale other than
            // YScaleType. The linear branch still uses the unit picked at load.
            if(!HasTraceData)
            {
                return null;
            }

            if (yScaleType == (int)YAxisScaleType.SCALE_LOG || yScaleType == (int)YAxisScaleType.SUBSCALE_LOG)
            {
                // Log scales pass each level through OsaUtility.LogConv, and the km scale also
                // divides by SubLength.
                var dy = this.TraceDataY.Select(d => OsaUtility.LogConv(d));
                return dy.ToArray();
            }
            else if (yScaleType == (int)YAxisScaleType.SUBSCALE_KM)
            {
                var dy = this.TraceDataY.Select(d => OsaUtility.LogConv(d) / SubLength);
                return dy.ToArray();
            }
            else if (yScaleType == (int)YAxisScaleType.SCALE_LIN)
            {
                // Linear values are scaled from mW to the unit picked at load.
                var dy = this.TraceDataY.Select(d => ConvertLevelUnitFromDeca(d, this._levelUnitLin));
                return dy.ToArray();
            }
            else if (yScaleType == (int)YAxisScaleType.SUBSCALE_PERCENT)
            {
                // For example, 0.25 becomes 25.
                var dy = this.TraceDataY.Select(d => d * 100); 
                return dy.ToArray();
            }
            // Any other scale returns the stored array itself, not a new one, so changes made by
            // the caller reach this object.
            return this.TraceDataY;
        }

        public int GetRefLevelUnitFontSize()
        {
            int defaultSize = 12;
            int smallSize = 10;

            if (!HasTraceData)
            {
                return defaultSize;
            }

            if ((this.YScaleType == (int)YAxisScaleType.SCALE_LIN && this.YUnit == (int)YScaleLevelUnit.PERHZ)
                || (this.YScaleType == (int)YAxisScaleType.SCALE_LOG && this.YUnit == (int)YScaleLevelUnit.PERHZ))
            {
                return smallSize;
            }
            return defaultSize;
        }

        public string GetRefLevelStr()
        {
            string format;
            string ret;

            // The unit is fetched before the data check so that the placeholder still shows one,
            // which is dBm when nothing is loaded.
            string unit = GetRefLevelUnit();

            if (!HasTraceData)
            {
                return "----  " + unit;
            }

            if (YScaleType == (int)YAxisScaleType.SCALE_LIN)
            {
                // This is the same conversion GetVerDisplayValues uses for its maximum, so the
                // label matches the top of the axis.
                double val = ConvertLevelUnitFromDeca(OsaUtility.LinConv(RefLevel), this._levelUnitLin);

                int dg = GetVerticalDigits();

                // unit already starts with a space and carries the per-nm or per-THz suffix.
                // One digit means the value is rounded to a whole number, yet shown with one
                // decimal place.
                if (dg == 1)
                {
                    double valRound = Math.Round(val);
                    return valRound.ToString("f1") + unit;
                }
                else
                {
                    // Otherwise the value is cut, not rounded, to dg decimals. For example, a
                    // level of 25.678 is also the axis top, so GetVerticalDigits gives 2; 25.678 ×
                    // 100 truncates to 2567 and shows as 25.67.
                    double mul = Math.Pow(10, dg);
                    double valRound = Math.Truncate(val * mul) / mul;
                    format = string.Format("f{0}", dg);
                    return valRound.ToString(format) + unit;
                }
            }
            else if (YScaleType == (int)YAxisScaleType.SCALE_LOG)
            {
                format = "F1";
                // Log units carry no leading space, so one is added here.
                ret = RefLevel.ToString(format) + " " + unit;
                return ret;
            }

            return "";
        }

        public string SamplingPointsStr
        {
            get
            {
                if (!HasTraceData)
                {
                    return "";
                }
                return SamplingPoints.ToString();
            }
        }

        public string GetUnitStr()
        {
            // Without data the unit is nm, as it is for any unit other than frequency and
            // wavenumber.
            if (!HasTraceData)
            {
                return ("nm");
            }
            if (Unit == (int)XUnit.FREQ)
            {
                return ("THz");
            }
            if (Unit == (int)XUnit.WNUM)
            {
                return ("cm⁻¹");
            }
            else
            {
                return ("nm");
            }
        }

        public bool GenerateTraceDataFromFile(string filePath, MeasInfo measInfo)
        {
            bool ret = false;

            try
            {
                //ファイルが正常であるか確認
                byte[] target = File.ReadAllBytes(filePath);
                // The CLR lets a byte[] be viewed as an sbyte[] through an object cast, so the
                // wrapper gets the same bytes without a copy.
                sbyte[] sByte = (object)target as sbyte[];
                int fileType;
                // The extension is upper-cased before the check. A fileType of -1 means the file
                // was not recognized, and nothing is loaded.
                OsaUtility.CheckTraceFile(Path.GetExtension(filePath).ToUpper(), sByte, out fileType);

                if (fileType != -1)
                {
                    ret = GenerateTraceData(target, target.Length, fileType, measInfo);
                }
            }
            catch
            {
            }

            // Any exception while reading or parsing, such as a missing file, ends up as false.
            return ret;
        }

        public bool GenerateTraceData(byte[] traceData, int length, int traceFileType, MeasInfo measInfo)
        {
            sbyte[] sByte = (object)traceData as sbyte[];

            // The using block disposes the wrapper on every return path, after its values have
            // been copied.
            using (WrapTraceData obj = new WrapTraceData())
            {
                obj.SetModelParam(measInfo.MeasArea, measInfo.Start, measInfo.Stop);

                if (obj.ReadTraceData(sByte, length, traceFileType, "") != 0)
                {
                    return false;
                }
                if (!obj.CheckDataExist())
                {
                    return false;
                }

                int points = obj.GetSamplingPoint();

                // Both arrays get one slot per sampling point, and zero points leaves them empty.
                double[] yData = new double[points];
                Label = obj.GetLabel();
                Sens = obj.GetSens();
                ChopMode = obj.GetChopMode();
                SamplingPoints = points;
                RefLevel = obj.GerRefLevel();
                RefPosition = obj.GetRefPos();
                LogScale = obj.GetLogScale();

                YDiv = obj.GetYDiv();
                YDivCount = obj.GetYScaleDivision();
                SubRefPosition = obj.GetSubRefPos();
                SubLin = obj.GetSubLin();
                SubLinMin = obj.GetSubLinMin();
                SubPercent = obj.GetSubPercent();
                SubPercentMin = obj.GetSubPercentMin();
                SubLog = obj.GetSubLog();
                SubLogOffset = obj.GetSubLogOffset();
                SubKm = obj.GetSubKm();
                SubKmOffset = obj.GetSubKmOffset();
                SubLength = obj.GetSubLength();

                double[] xData = new double[points];

                // YScaleType must be set before the unit choice below, which checks it.
                YUnit = obj.GetLevelUnit();
                YScaleType = obj.GetYaxisScaleType();
                LinBaseLevel = obj.GetLinBaseLevel();

                // This picks the largest of mW, μW, nW and pW that gives the reference level a
                // value of at least 1. For example, 0.0005 mW becomes 0.5 μW and then 500 nW, so
                // the unit is nW. A level still below 1 at pW stays in pW.
                if (this.YScaleType == (int)YAxisScaleType.SCALE_LIN)
                {
                    double val = OsaUtility.LinConv(RefLevel);
                    this._levelUnitLin = LevelUnitLin.mW;
                    while (val < 1 && this._levelUnitLin < LevelUnitLin.pW)
                    {
                        val = val * 1000;
                        this._levelUnitLin = this._levelUnitLin + 1;
                    }
                }

                Resolution = obj.GetResolution();
                Unit = obj.GetWavelengthUnit();

                // The X unit selects one of three branches, and any value other than WL or FREQ is
                // treated as wavenumber.
                if (Unit == (int)XUnit.WL)
                {
                    Center = obj.GetCenter();
                    Span = obj.GetSpan();

                    for (int i = 0; i < points; i++)
                    {
                        xData[i] = obj.GetPointtoWl(i);
                        // Points outside the MeasInfo window get level 0 but keep their X, so the
                        // array length stays equal to the sampling points.
                        if (xData[i] < measInfo.Start || measInfo.Stop < xData[i])
                        {
                            yData[i] = 0;
                        }
                        else
                        {
                            yData[i] = obj.GetPointLevel(i);
                            if (yData[i] > 1E+38)
                            {
                                yData[i] = double.PositiveInfinity;
                            }
                        }
                    }

                    this.TraceDataX = xData;
                    this.TraceDataY = yData;
                }
                else if (Unit == (int)XUnit.FREQ)
                {
                    double stopFreq = OsaUtility.NmToTHz(obj.GetStop(), XUnit.FREQ, AirType.VACUUM);
                    double startFreq = OsaUtility.NmToTHz(obj.GetStart(), XUnit.FREQ, AirType.VACUUM);
                    // The start wavelength maps to the higher frequency, so start minus stop gives
                    // a positive span, and the center lies halfway.
                    Span = startFreq - stopFreq;
                    Center = stopFreq + (Span / 2);

                    // The window limits in THz. The bounds are swapped because the start
                    // wavelength maps to the upper frequency.

                    double windowStart = OsaUtility.NmToTHz(measInfo.Start, XUnit.FREQ, AirType.VACUUM);
                    double windowStop = OsaUtility.NmToTHz(measInfo.Stop, XUnit.FREQ, AirType.VACUUM);

                    for (int i = 0; i < points; i++)
                    {
                        xData[i] = obj.GetPointtoFreq(i);
                        if (xData[i] < windowStop || windowStart < xData[i])
                        {
                            yData[i] = 0;
                        }
                        else
                        {
                            yData[i] = obj.GetPointLevel(i);
                            if (yData[i] > 1E+38)
                            {
                                yData[i] = double.PositiveInfinity;
                            }
                        }
                    }

                    // Both arrays are reversed together, so each X keeps its level and the last
                    // point read is stored first.
                    this.TraceDataX = xData.Reverse().ToArray();
                    this.TraceDataY = yData.Reverse().ToArray();
                }
                else
                {
                    // The wavenumber branch mirrors the frequency branch: the span comes from
                    // start and stop, the window bounds are swapped and the arrays are reversed.
                    double stopWNum = OsaUtility.NmToWNum(obj.GetStop(), XUnit.WNUM, AirType.VACUUM);
                    double startWNum = OsaUtility.NmToWNum(obj.GetStart(), XUnit.WNUM, AirType.VACUUM);
                    Span = startWNum - stopWNum;
                    Center = stopWNum + (Span / 2);
                    double windowStart = OsaUtility.NmToWNum(measInfo.Start, XUnit.WNUM, AirType.VACUUM);
                    double windowStop = OsaUtility.NmToWNum(measInfo.Stop, XUnit.WNUM, AirType.VACUUM);

                    for (int i = 0; i < points; i++)
                    {
                        xData[i] = obj.GetPointtoWnum(i);
                        if (xData[i] < windowStop || windowStart < xData[i])
                        {
                            yData[i] = 0;
                        }
                        else
                        {
                            yData[i] = obj.GetPointLevel(i);
                            if (yData[i] > 1E+38)
                            {
                                yData[i] = double.PositiveInfinity;
                            }
                        }
                    }

                    this.TraceDataX = xData.Reverse().ToArray();
                    this.TraceDataY = yData.Reverse().ToArray();
                }
            }

            // Set only after the wrapper is disposed and every property is filled. Nothing in this
            // class sets it back to false.
            HasTraceData = true;
            return true;
        }

        /// <summary>
        /// Returns tick labels from top to bottom, two divisions apart, so the first is the axis
        /// maximum. divMax is the division count and divNum the label count. Passing both max and
        /// min uses them with 10 divisions and 6 labels.
        /// </summary>
        public double[] GetVerDisplayValues(double? max = null, double? min = null)
        {
            int divNum = 6;
            int divMax = 10;

            double maxVal;
            double minVal;
            if (max != null && min != null)
            {
                maxVal = max.Value;
                minVal = min.Value;
            }
            else if (YScaleType == (int)YAxisScaleType.SCALE_LOG)
            {
                divMax = YDivCount;
                // With 8, 10 and 12 divisions, the 5, 6 and 7 labels end exactly on the minimum.
                // Other counts keep 6 labels.
                if (divMax == 8)
                {
                    divNum = 5;
                }
                else if (divMax == 12)
                {
                    divNum = 7;
                }

                // The reference level sits RefPosition divisions above the bottom. Example:
                // RefLevel -10, LogScale 10, 10 divisions and RefPosition 8 give a max of 10 and a
                // min of -90, a step of 20, and the labels 10, -10, -30, -50, -70, -90.
                maxVal = RefLevel + LogScale * (divMax - RefPosition);
                minVal = RefLevel - LogScale * RefPosition;
            }
            else if (YScaleType == (int)YAxisScaleType.SCALE_LIN)
            {
                maxVal = ConvertLevelUnitFromDeca(OsaUtility.LinConv(RefLevel), this._levelUnitLin);
                minVal = ConvertLevelUnitFromDeca(LinBaseLevel, this._levelUnitLin);
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_LIN)
            {
                // The top is 10 divisions of SubLin (labels less one, times two) above SubLinMin.
                // For example, SubLin 0.5 and SubLinMin 0 give a top of 5.
                maxVal = SubLin * (divNum - 1) * 2 + SubLinMin;
                minVal = SubLinMin;
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_PERCENT)
            {
                maxVal = SubPercent * (divNum - 1) * 2 + SubPercentMin;
                minVal = SubPercentMin;
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_LOG)
            {
                // Same layout as the log scale, with the offset and per-division values taken from
                // the sub scale.
                maxVal = SubLogOffset + SubLog * (divMax - SubRefPosition);
                minVal = SubLogOffset - SubLog * SubRefPosition;
            }
            else if (YScaleType == (int)YAxisScaleType.SUBSCALE_KM)
            {
                maxVal = SubKmOffset + SubKm * (divMax - SubRefPosition);
                minVal = SubKmOffset - SubKm * SubRefPosition;
            }
            else
            {
                // An unknown scale gives a range of 0, so every label is 0.
                maxVal = 0;
                minVal = 0;
            }

            double[] dispValues = new double[divNum];
            double div = (maxVal - minVal) / divMax * 2;
            for (int i = 0; i < divNum; i++)
            {
                dispValues[i] = maxVal - div * i;
            }


            return dispValues;
        }

        /// <summary>
        /// Scales a value from mW to the chosen unit by powers of 1000, e.g. 0.002 with uW gives 2.
        /// mW and None return the value unchanged.
        /// </summary>
        private double ConvertLevelUnitFromDeca(double value, LevelUnitLin unit)
        {
            switch (unit)
            {
                case LevelUnitLin.uW:
                    return value * 1000;
                case LevelUnitLin.nW:
                    return value * 1000000;
                case LevelUnitLin.pW:
                    return value * 1000000000;
                case LevelUnitLin.mW:
                case LevelUnitLin.None:
                default:
                    return value;
            }
        }

        /// <summary>
        /// For the linear scale, starts at 4 decimals and drops one for each digit of the axis top
        /// before the decimal point. For example, 25 → 2.5 → 0.25 gives 2, and a top below 1 keeps
        /// 4. The sub linear scale uses 2, and every other scale uses 1.
        /// </summary>
        public int GetVerticalDigits()
        {
            if (this.YScaleType == (int)YAxisScaleType.SCALE_LIN)
            {
                int dg = 4;

                double unit = this.GetVerDisplayValues().First();
                while (unit >= 1)
                {
                    unit = unit / 10;
                    dg--;
                }
                return dg;
            }
            else if (this.YScaleType == (int)YAxisScaleType.SUBSCALE_LIN)
            {
                return 2;
            }
            return 1;
        }
    }
}
