using System;
using log4net;

namespace Outlook_Reporter.Common
{
    /// <summary>
    /// Writes the program's errors and progress notes to the log file set up in App.config.
    /// </summary>
    public static class ExceptionLogger
    {
        private static readonly ILog m_objLog = LogManager.GetLogger("Outlook_Reporter");

        static ExceptionLogger()
        {
            log4net.Config.XmlConfigurator.Configure();
        }

        public static void LogError(string p_strClassName, string p_strMethodName, Exception p_objEx)
        {
            m_objLog.Error(p_strClassName + " -> " + p_strMethodName, p_objEx);
        }

        public static void LogInformation(string p_strMessage)
        {
            m_objLog.Info(p_strMessage);
        }
    }
}
