/*
 * Turns one trace into a small OxyPlot preview and a set of display strings. The TraceModel
 * constructor copies the formatted center, span and resolution text and takes the vertical display
 * range. It then passes the Y data through TraceHelper.DecimateTraceData with 800. Assigning
 * XYData rebuilds the PlotModel, which draws the line in a color chosen from the trace number and
 * the current theme. Dispose only drops the PlotModel reference.
 */
using Control;
using LandaNia.Core.Helpers;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace LandaNia.Models
{
    public class TraceInfo : IDisposable
    {
        private int _trace;
        public int Trace
        {
            get
            {
                return _trace;
            }
            set
            {
                this._trace = value;
                // TraceName changes only for numbers defined in EnumManager.TraceName. Any other
                // number leaves it as it was, which is null on a new object.
                if (Enum.IsDefined(typeof(EnumManager.TraceName), _trace))
                {
                    EnumManager.TraceName traceName = (EnumManager.TraceName)Enum.ToObject(typeof(EnumManager.TraceName), _trace);
                    TraceName = EnumManager.GetTraceNameString(traceName);
                }
            }
        }
        public string TraceName { get; private set; }
        public string Center { get; private set; }
        public string Span { get; private set; }
        public string Resolution { get; private set; }

        public bool HasPlotModel
        {
            get
            {
                bool ret = false;
                if (PlotModel != null)
                {
                    ret = true;
                }
                return ret;
            }
        }
        public SolidColorBrush TraceColor
        {
            get
            {
                // An undefined trace number yields a transparent brush. The LIGHT theme uses the
                // BW color table, and other themes use the normal one.
                SolidColorBrush ret = new SolidColorBrush(Colors.Transparent);
                if (Enum.IsDefined(typeof(EnumManager.TraceName), this.Trace))
                {
                    EnumManager.TraceName traceName = (EnumManager.TraceName)Enum.ToObject(typeof(EnumManager.TraceName), this.Trace);

                    if (Control.ThemeManager.GetTheme() == EnumManager.Themes.LIGHT)
                    {
                        ret = EnumManager.GetBWTraceColorRGB(traceName);
                    }
                    else
                    {
                        ret = EnumManager.GetTraceColorRGB(traceName);
                    }
                }
                return ret;
            }
        }

        private List<object> _xyData;
        public List<object> XYData
        {
            get
            {
                return _xyData;
            }
            set
            {
                // Every assignment, null included, replaces PlotModel with a new one.
                _xyData = value;
                this.UpdatePlotModel();
            }
        }

        public PlotModel PlotModel { get; private set; }
        public TraceInfo(int trace)
        {
            this.Trace = trace;
        }

        private double[] _displayValues;
        public TraceInfo(int trace, TraceModel traceModel)
        {
            // Trace is set first so that TraceColor is ready. _displayValues is set before XYData
            // because the XYData setter builds the plot and reads both.
            Trace = trace;
            Center = traceModel.GetCenterStr();
            Span = traceModel.GetSpanStr();
            Resolution = traceModel.GetResolutionStr();
            
            if (traceModel.HasTraceData)
            {
                _displayValues = traceModel.GetVerDisplayValues();
                this.XYData = TraceHelper.DecimateTraceData(traceModel.GetTraceDataY(traceModel.YScaleType), 800);
            }
            else
            {
                // With no trace data the plot is still built. It holds only the axes, on a black
                // background, with the default range of -80 to 20.
                this.XYData = null;
            }
        }

        public void Dispose()
        {
            // Only the PlotModel reference is released; the trace number and strings stay set.
            PlotModel = null;
        }

        public void UpdatePlotModel()
        {
            PlotModel = null;

            double max = 20;
            double min = -80;

            if (_displayValues != null)
            {
                // GetVerDisplayValues lists values from top to bottom, so the first is the axis
                // maximum and the last its minimum. An empty array gives 0 for both.
                max = _displayValues.FirstOrDefault();
                min = _displayValues.LastOrDefault();
            }

            // Create the plotter
            PlotModel plotModel = new PlotModel()
            {
                PlotMargins = new OxyThickness(7, 7, 7, 7),
                Padding = new OxyThickness(0, 0, 0, 0),
                TitleFontSize = 0,
                SubtitleFontSize = 0,
                TitlePadding = 0,
                Background = OxyColors.Black,
            };
            // The vertical axis is pinned to the display range; both absolute limits are set, so
            // panning and zooming cannot go past it.
            LinearAxis yAxis = new LinearAxis()
            {
                Position = AxisPosition.Right,
                AbsoluteMinimum = min,
                AbsoluteMaximum = max,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = TickStyle.Crossing,
                MinorGridlineThickness = 0,
                Maximum = max,
                Minimum = min,
                AxislineStyle = LineStyle.None,
                LabelFormatter = (double d) => string.Empty,
            };

            LinearAxis xAxis = new LinearAxis()
            {
                Position = AxisPosition.Top,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = TickStyle.Crossing,
                MinorGridlineThickness = 0,
                AxislineStyle = LineStyle.None,
                LabelFormatter = (double d) => string.Empty,
            };

            // Only the RGB channels of TraceColor are copied, so alpha is dropped. For an
            // undefined trace, the transparent brush's RGB becomes an opaque white line.
            byte r = 0, g = 255, b = 255;
            if(this.TraceColor != null)
            {
                r = this.TraceColor.Color.R;
                g = this.TraceColor.Color.G;
                b = this.TraceColor.Color.B;
            }

            // A series is added only when there are points, while both axes are always added.
            if (_xyData != null && _xyData.Count > 0)
            {
                OxyPlot.Series.LineSeries line = new OxyPlot.Series.LineSeries()
                {
                    ItemsSource = _xyData,
                    Color = OxyColor.FromRgb(r, g, b),
                    FontSize = 0,
                };
                plotModel.Series.Add(line);
            }
            plotModel.Axes.Add(yAxis);
            plotModel.Axes.Add(xAxis);
            this.PlotModel = plotModel;
            // InvalidatePlot(true) makes OxyPlot read ItemsSource again before the next draw.
            this.PlotModel?.InvalidatePlot(true);
        }
    }
}
