namespace LandaNia
{
    /// <summary>
    /// The trace parameters' units and scales as the preview's axis labels tell them apart.
    /// </summary>
    public static class EnumCcMiddlewareFileSaveLoadParameter
    {
        public enum TraceDataUnit
        {
            dB,
        }

        public enum YScaleType
        {
            db,
            dbDatalog,
            dbDatalogscale,
        }
    }
}
