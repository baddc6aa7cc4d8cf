using System.IO;
using System.Windows.Forms;
using System.Xml;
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

        public static string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        /// <summary>NorvaTix.exe.config as shipped (src/App.config), then the given key/value pairs.</summary>
        public static void ResetSettings(params string[] keyValues)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(File("shipped.config"));
            for (int i = 0; i < keyValues.Length; i += 2)
                doc.SelectSingleNode("//appSettings/add[@key='" + keyValues[i] + "']").Attributes["value"].Value = keyValues[i + 1];
            doc.Save(File("NorvaTix.exe.config"));
            WriteVersions("");
        }

        public static void WriteVersions(string appSettings)
        {
            System.IO.File.WriteAllText(File("hiraiea.exe.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" + appSettings + "</appSettings></configuration>");
        }
    }
}
