// Stand-in for Windows Installer: takes the session's properties as NAME=value arguments, opens a
// session over them and runs the CommonCA custom action with its handle; the log goes to the console.
using System.Collections.Generic;
using InstallShield.Interop;

var properties = new Dictionary<string, string>();
foreach (var arg in args)
{
    var pair = arg.Split('=', 2);
    properties[pair[0]] = pair[1];
}
CommonCA.RegistryHelper.GetPreviousVersionInstallInfo(Msi.Open(properties));
