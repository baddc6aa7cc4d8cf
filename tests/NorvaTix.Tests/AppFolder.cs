using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Elmetro.Ef.Broker.Contract;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorvaTix.Tests
{
    /// <summary>
    /// The test folder is laid out as an app folder (build.sh); this puts its settings back.
    /// </summary>
    internal static class AppFolder
    {
        public static readonly string Path = Application.StartupPath;
        private static readonly string ConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        private static readonly string PristineConfig = File.ReadAllText(ConfigFile);
        private static readonly string HiraFile = System.IO.Path.Combine(Path, "hiraiea.exe.config");
        private static readonly string PristineHira = File.ReadAllText(HiraFile);

        /// <summary>Shipped settings, then the given key/value pairs.</summary>
        public static void ResetSettings(params string[] keyValues)
        {
            File.WriteAllText(ConfigFile, PristineConfig);
            File.WriteAllText(HiraFile, PristineHira);
            ConfigurationManager.RefreshSection("appSettings");
            for (int i = 0; i < keyValues.Length; i += 2)
                PublicTokenService.SetValueBySectionNameAndKey("appSettings", keyValues[i], keyValues[i + 1]);
        }

        public static void WriteVersions(string appSettings)
        {
            File.WriteAllText(HiraFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" + appSettings + "</appSettings></configuration>");
        }
    }
}
