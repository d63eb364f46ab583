// Stand-in for InstallShield.Interop, which needs Windows Installer and is not served by NuGet:
// an installer session kept in memory, with the members CommonCA calls and Open, the way a host
// opens a session under a handle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace InstallShield.Interop
{
    public static class Msi
    {
        static readonly Dictionary<int, Install> sessions = new Dictionary<int, Install>();

        public enum InstallMessage { Info = 0x04000000 }

        // Opens a session over these properties and returns its handle; its log is the console
        // unless another writer is given.
        public static int Open(IDictionary<string, string> properties, TextWriter log = null)
        {
            lock (sessions)
            {
                int handle = sessions.Count + 1;
                sessions[handle] = new Install(properties, log ?? Console.Out);
                return handle;
            }
        }

        public static Install CustomActionHandle(int handle)
        {
            lock (sessions)
                return sessions[handle];
        }

        public class Install
        {
            readonly IDictionary<string, string> properties;
            readonly TextWriter log;

            internal Install(IDictionary<string, string> properties, TextWriter log)
            {
                this.properties = properties;
                this.log = log;
            }

            // A property that is not set reads as an empty string, as in Windows Installer.
            public string GetProperty(string name)
            {
                return properties.TryGetValue(name, out var value) ? value : string.Empty;
            }

            // Writes the record formatted as the installer does: each [n] in field 0 becomes field n.
            public void ProcessMessage(InstallMessage type, Record record)
            {
                log.WriteLine(Regex.Replace(record.Fields[0] ?? string.Empty, @"\[(\d+)\]",
                    m => record.Fields[int.Parse(m.Groups[1].Value)]));
            }
        }

        public class Record : IDisposable
        {
            internal readonly string[] Fields;

            public Record(int count)
            {
                Fields = new string[count + 1];
            }

            public void SetString(int field, string value)
            {
                Fields[field] = value;
            }

            public void Dispose() { }
        }
    }
}
