// Stand-in for the instrument firmware wrapper's enumerations (the firmware is a device and is
// not rebuilt). Only the members the file dialogs use.
namespace OSACoreWrapper
{
    /// <summary>The X unit of a trace.</summary>
    public enum XUnit
    {
        WL,
        FREQ,
        WNUM,
    }

    public enum AirType
    {
        VACUUM,
    }

    public enum YAxisScaleType
    {
        SCALE_LOG,
        SCALE_LIN,
        SUBSCALE_LOG,
        SUBSCALE_LIN,
        SUBSCALE_PERCENT,
        SUBSCALE_KM,
    }

    public enum YScaleLevelUnit
    {
        POWER_W,
        PERHZ,
    }

    public enum WRAP_LANGU_TYPE
    {
        WRAP_LANGU,
    }

    public enum WRAP_MSG_LINE
    {
        WRAP_MSG_LINE_3,
    }
}
