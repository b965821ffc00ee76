/*
 * Keeps one shared Log instance, created when the type is first used, and passes exceptions to an
 * NLog logger at Error level.
 */
using NLog;
using System;

namespace LandaNia.Log
{
    public class Log
    {
        public static Log Instance { get { return instance; } }
        private static Log instance = new Log();
        private NLog.Logger nLogger = LogManager.GetCurrentClassLogger();

        private Log()
        {
        }
        public void Error(Exception e)
        {
            nLogger.Error(e);
        }
    }
}
