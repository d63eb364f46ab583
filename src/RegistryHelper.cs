/*
 * Custom action that picks the previous-installation property matching the installer's InstanceId
 * and writes it, with several other installer properties, to the log. Failures go to
 * Helper.LogError, which lets only an Aborting setup exception escape.
 */
using System;
using InstallShield.Interop;

namespace CommonCA
{
    

    public class RegistryHelper
    {
        public RegistryHelper() { }

        public static void GetPreviousVersionInstallInfo(int msiHandle)
            {
                // Wraps the raw handle from the installer so properties can be read and messages
                // logged through it.
                Msi.Install msi = Msi.CustomActionHandle(msiHandle);
                Helper.LogMessage(msi, "GetPreviousVersionInstallInfo:Begin");
                try
                {
                    string strPreviousInstallationString = string.Empty;


                    // A value that is not a number makes Convert.ToInt32 throw FormatException,
                    // which the catch below logs, skipping the rest of the logging.
                    int instanceId = Convert.ToInt32(msi.GetProperty("InstanceId"));
                    // Instances 0 to 2 map to ISACTIONPROP1 to ISACTIONPROP3, so InstanceId 1
                    // reads ISACTIONPROP2; any other id leaves the string empty.
                    switch (instanceId)
                    {
                        case 0:
                            {
                                strPreviousInstallationString = msi.GetProperty("ISACTIONPROP1");
                                break;
                            }
                        case 1:
                            {
                                strPreviousInstallationString = msi.GetProperty("ISACTIONPROP2");
                                break;
                            }
                        case 2:
                            {
                                strPreviousInstallationString = msi.GetProperty("ISACTIONPROP3");
                                break;
                            }
                        default:
                            break;
                    }
                    Helper.LogMessage(msi, string.Format("IsMajorUpgrade: {0}", msi.GetProperty("IS_MAJOR_UPGRADE")));
                    Helper.LogMessage(msi, string.Format("Instance Id: {0}", msi.GetProperty("InstanceId")));
                    Helper.LogMessage(msi, string.Format("ISACTIONPROP1: {0}", msi.GetProperty("ISACTIONPROP1")));
                    Helper.LogMessage(msi, string.Format("ISACTIONPROP2: {0}", msi.GetProperty("ISACTIONPROP2")));
                    Helper.LogMessage(msi, string.Format("ISACTIONPROP3: {0}", msi.GetProperty("ISACTIONPROP3")));
                    Helper.LogMessage(msi, string.Format("UpgradeCode: {0}", msi.GetProperty("UpgradeCode")));
                    Helper.LogMessage(msi, string.Format("ProductCode: {0}", msi.GetProperty("ProductCode")));
                    // Empty when the instance id is outside 0 to 2 or when the chosen property
                    // holds nothing.
                    Helper.LogMessage(msi, string.Format("Previous productcode: {0}", strPreviousInstallationString));

                    if (strPreviousInstallationString.Length > 0)
                    {
                    }
                }
                catch (Exception ex)
                {
                    // Only an Aborting setup message is raised again here, and then the End line
                    // below is not written.
                    Helper.LogError(msi, ex);
                }
                Helper.LogMessage(msi, "GetPreviousVersionInstallInfo:End");
            }
    }
}
