/*
 * Writes small trace files, reads them through TraceModel and checks the parsed label, x values,
 * levels and centre, as well as the thinning TraceHelper applies to previews.
 */
using System;
using System.Linq;
using LandaNia.Core.Helpers;
using LandaNia.Models;
using OSACoreWrapper;
using OxyPlot;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A trace file read through the firmware stand-in, as the preview reads it.
    /// </summary>
    public class TraceTests
    {
        /// <summary>
        /// The {0} slot takes the WavelengthUnit code, and the levels are linear values from 0.0001
        /// to 1.
        /// </summary>
        private const string Trace = "#TRACE\nLabel=Spectrum\nWavelengthUnit={0}\n1500,0.01\n1525,1\n1550,0.1\n1575,0.001\n1600,0.0001\n";

        [Fact]
        public void ReadsATraceIntoPlotPoints()
        {
            using var folder = new TempFolder();
            var trace = new TraceModel();

            Assert.True(trace.GenerateTraceDataFromFile(folder.Write("t.csv", string.Format(Trace, 0)), new MeasInfo { MeasArea = 1, Start = 1500, Stop = 1600 }));

            Assert.Equal("Spectrum", trace.Label);
            Assert.Equal(new[] { 1500.0, 1525, 1550, 1575, 1600 }, trace.TraceDataX);
            // The centre is (1500 + 1600) / 2 = 1550, printed with three decimals and the nm unit.
            Assert.Equal("1550.000 nm", trace.GetCenterStr());
            var dbm = trace.GetTraceDataY((int)YAxisScaleType.SCALE_LOG);
            // The log scale gives 10 × log10 of each level, so 0.01 becomes −20 and 0.0001 becomes
            // −40; rounding absorbs floating-point error.
            Assert.Equal(new[] { -20.0, 0, -10, -30, -40 }, dbm.Select(d => Math.Round(d, 6)));
        }

        [Fact]
        public void LevelsOutsideTheMeasuredAreaAreZero()
        {
            using var folder = new TempFolder();
            var trace = new TraceModel();

            // A Start of 1520 and a Stop of 1580 leave out the 1500 and 1600 points.
            trace.GenerateTraceDataFromFile(folder.Write("t.csv", string.Format(Trace, 0)), new MeasInfo { Start = 1520, Stop = 1580 });

            Assert.Equal(new[] { 0.0, 1, 0.1, 0.001, 0 }, trace.GetTraceDataY((int)YAxisScaleType.SUBSCALE_LIN));
        }

        [Fact]
        public void FrequencyTracesRiseInTerahertz()
        {
            using var folder = new TempFolder();
            var trace = new TraceModel();

            trace.GenerateTraceDataFromFile(folder.Write("t.csv", string.Format(Trace, (int)XUnit.FREQ)), new MeasInfo { Start = 1500, Stop = 1600 });

            // In frequency mode x becomes 299792.458 / wavelength in THz, so 1600 nm gives the
            // smallest value and the order reverses.
            Assert.Equal(299792.458 / 1600, trace.TraceDataX.First(), 9);
            Assert.Equal(299792.458 / 1500, trace.TraceDataX.Last(), 9);
            // The levels reverse along with x, so the first level is the 1600 nm point's 0.0001.
            Assert.Equal(0.0001, trace.GetTraceDataY((int)YAxisScaleType.SUBSCALE_LIN).First());
        }

        /// <summary>
        /// A zero-span preview draws the thinned trace on a 0 to 100 axis: the whole trace spans
        /// it, and the peak survives the thinning.
        /// </summary>
        [Fact]
        public void ThinnedTracesSpanTheZeroToHundredAxisAndKeepPeaks()
        {
            // 1000 levels at −60 with a single 5.0 peak at index 501.
            var levels = Enumerable.Range(0, 1000).Select(i => i == 501 ? 5.0 : -60.0).ToArray();

            var points = TraceHelper.DecimateTraceData(levels, 800).Cast<DataPoint>().ToList();

            // Index i maps to x = i × 100 / 999, so the peak sits near 50.15 and the final sample
            // at 100.
            Assert.True(points.Count <= 800);
            Assert.Equal(0, points.First().X);
            Assert.InRange(points.Last().X, 99, 100);
            Assert.Contains(points, p => p.Y == 5.0 && Math.Abs(p.X - 501 * 100.0 / 999) < 1e-9);
        }

        [Fact]
        public void RejectsFilesThatAreNoTrace()
        {
            using var folder = new TempFolder();

            // A file headed #DATA and a trace with no data lines are both rejected.
            Assert.False(new TraceModel().GenerateTraceDataFromFile(folder.Write("t.csv", "#DATA\n1550,1\n"), new MeasInfo()));
            Assert.False(new TraceModel().GenerateTraceDataFromFile(folder.Write("u.csv", "#TRACE\nLabel=Empty\n"), new MeasInfo()));
        }
    }
}
