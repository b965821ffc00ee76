using System;
using System.Collections.Generic;
using OxyPlot;

namespace LandaNia.Core.Helpers
{
    public static class TraceHelper
    {
        /// <summary>
        /// Thins a trace to at most <paramref name="count"/> points for drawing: each point is the
        /// highest of its run of samples, so peaks survive. X is the sample's place in the trace,
        /// from 0 to 100: the span of the preview's axis when the trace's own X can't be used.
        /// </summary>
        public static List<object> DecimateTraceData(double[] data, int count)
        {
            var points = new List<object>();
            if (data == null || data.Length == 0 || count <= 0)
            {
                return points;
            }

            int step = (int)Math.Ceiling(data.Length / (double)count);
            for (int start = 0; start < data.Length; start += step)
            {
                int peak = start;
                for (int i = start + 1; i < Math.Min(start + step, data.Length); i++)
                {
                    if (data[i] > data[peak])
                    {
                        peak = i;
                    }
                }
                points.Add(new DataPoint(peak * 100.0 / Math.Max(1, data.Length - 1), data[peak]));
            }
            return points;
        }
    }
}
