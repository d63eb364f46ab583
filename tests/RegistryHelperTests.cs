/*
 * Tests the previous-version custom action by opening an in-memory session over chosen properties,
 * capturing its log in a StringWriter and checking the logged lines. Each test calls Open for a
 * fresh handle with its own properties and log, then runs the action or the error helper against
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InstallShield.Interop;
using Xunit;

namespace CommonCA.Tests
{
    public class RegistryHelperTests
    {
        static string[] Run(Dictionary<string, string> properties)
        {
            // The writer is handed to Open, so everything the action logs through the session
            // lands here instead of on the console.
            var log = new StringWriter();
            RegistryHelper.GetPreviousVersionInstallInfo(Msi.Open(properties, log));
            // Trimming the trailing newline before splitting keeps an empty last entry out of the
            // array.
            return log.ToString().TrimEnd().Split(Environment.NewLine);
        }

        [Theory]
        [InlineData("0", "{A}")]
        [InlineData("1", "{B}")]
        [InlineData("2", "{C}")]
        [InlineData("3", "")]
        public void PicksThePreviousProductCodeByInstanceId(string instanceId, string previous)
        {
            // InstanceId picks among ISACTIONPROP1 to 3: "0" expects {A} and "2" expects {C},
            // while "3" has no fourth property and expects an empty previous code.
            var log = Run(new Dictionary<string, string>
            {
                ["InstanceId"] = instanceId, ["ISACTIONPROP1"] = "{A}", ["ISACTIONPROP2"] = "{B}",
                ["ISACTIONPROP3"] = "{C}", ["IS_MAJOR_UPGRADE"] = "1", ["UpgradeCode"] = "{U}", ["ProductCode"] = "{P}",
            });
            Assert.Equal(new[]
            {
                "LOG: GetPreviousVersionInstallInfo:Begin", "LOG: IsMajorUpgrade: 1", "LOG: Instance Id: " + instanceId,
                "LOG: ISACTIONPROP1: {A}", "LOG: ISACTIONPROP2: {B}", "LOG: ISACTIONPROP3: {C}", "LOG: UpgradeCode: {U}",
                "LOG: ProductCode: {P}", "LOG: Previous productcode: " + previous, "LOG: GetPreviousVersionInstallInfo:End",
            }, log);
        }

        [Fact]
        public void AnEmptyInstanceIdIsLoggedAndTheActionStillEnds()
        {
            var log = Run(new Dictionary<string, string> { ["InstanceId"] = "", ["ProductCode"] = "{P}" });
            // The filter and the prefix-only error check fix the order Begin, error, End without
            // fixing the error's full text.
            Assert.Collection(log.Where(line => line.StartsWith("LOG: ")),
                line => Assert.Equal("LOG: GetPreviousVersionInstallInfo:Begin", line),
                line => Assert.StartsWith("LOG: Error : ", line),
                line => Assert.Equal("LOG: GetPreviousVersionInstallInfo:End", line));
        }

        [Fact]
        public void LogErrorRethrowsAnAbortRequest()
        {
            var log = new StringWriter();
            var msi = Msi.CustomActionHandle(Msi.Open(new Dictionary<string, string>(), log));
            // The log must hold the original message followed by a comma, and the rethrown
            // exception carries its own fixed message.
            var thrown = Assert.Throws<Exception>(() => Helper.LogError(msi, new Exception("aborting SETUP")));
            Assert.Equal("Aborting setup", thrown.Message);
            Assert.StartsWith("LOG: Error : aborting SETUP,", log.ToString());
        }
    }
}
