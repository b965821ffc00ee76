// Stand-in for the instrument firmware's message table (the firmware is a device and is not
// rebuilt): it has no table, so every status code reads as its number.
namespace OSACoreWrapper
{
    public static class OSAMessage
    {
        /// <summary>
        /// The text for a status code, cut to <paramref name="bufferSize"/> characters.
        /// </summary>
        public static string GetString(WRAP_LANGU_TYPE language, int errorCode, WRAP_MSG_LINE line, int bufferSize, out bool response)
        {
            string text = $"Status code {errorCode}";
            response = true;
            return text.Length > bufferSize ? text.Substring(0, bufferSize) : text;
        }
    }
}
