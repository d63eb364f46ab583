/*
 * Writes text to the Windows Installer log by sending Info messages, and logs exceptions the same
 * way.
 */
using System;
using InstallShield.Interop;

namespace CommonCA
{
    internal class Helper
    {
        public static void LogMessage(Msi.Install msi, string message)
        {
            using (var record = new Msi.Record(100))
            {
                // Field 0 is the template: the installer puts field 1 in place of [1], so each
                // line starts with LOG:.
                record.SetString(0, "LOG: [1]");
                record.SetString(1, message);
                msi.ProcessMessage(Msi.InstallMessage.Info, record);
            }
        }

        public static void LogError(Msi.Install msi, Exception ex)
        {
            LogMessage(msi, string.Format("Error : {0},\r\nError Trace {1}, \r\n Source: {2},\r\n Error Details: {3}",
                                                                                              ex.Message, ex.StackTrace, ex.Source,
                                                                                              ex.InnerException));
            // Only a message equal to Aborting setup, ignoring case, is raised again; other
            // exceptions end here once logged.
            if (ex.Message.Equals("Aborting setup", StringComparison.InvariantCultureIgnoreCase))
                throw new Exception("Aborting setup");
        }

    }
}
