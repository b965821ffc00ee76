using OSACoreWrapper;

namespace LandaNia
{
    /// <summary>
    /// The trace parameters' units and scales as the preview's axis labels tell them apart, in the
    /// numbers of the trace's own <see cref="XUnit"/> and <see cref="YAxisScaleType"/>.
    /// </summary>
    public static class EnumCcMiddlewareFileSaveLoadParameter
    {
        public enum TraceDataUnit
        {
            /// <summary>The X unit whose labels take four decimals, as TraceModel gives them: frequency.</summary>
            dB = XUnit.FREQ,
        }

        public enum YScaleType
        {
            db = YAxisScaleType.SCALE_LOG,
            /// <summary>The scales of logged data, past the trace scales: no trace file has them.</summary>
            dbDatalog = YAxisScaleType.SUBSCALE_KM + 1,
            dbDatalogscale,
        }
    }
}
