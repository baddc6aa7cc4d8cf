/*
 * Picks an unused file path in an AttactedFileDown folder under the process's current directory,
 * creating the folder if it is missing. GetDownFileName only checks whether files exist; it does
 * not create the file it names.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Elmetro.Ef.Broker.Extension
{
    [Guid("AB97A73D-3C22-4112-A6D8-02E6E46F2FDD")]
    public static class FileExtension
    {
        private const string _downDrictory = @"\AttactedFileDown";

        private static string DownDirectory()
        {
            // Environment.CurrentDirectory can differ from the executable's folder, so the folder
            // moves if the working directory changes.
            var path = Environment.CurrentDirectory;

            return $"{path}{_downDrictory}";
        }


        private static string CreateDownDirectory()
        {
            var downDir = DownDirectory();

            Directory.CreateDirectory(downDir);

            return downDir;
        }

        public static string GetDownFileName(string fileName)
        {
            var downDir = CreateDownDirectory();

            bool imFinish = false;

            int num = 0;

            string fileFullName = string.Empty;

            // Tries the plain name first, then inserts (1), (2) and so on before the extension.
            // With report.pdf and report(1).pdf present, report(2).pdf is returned.
            while (imFinish != true)
            {
                if (num == 0)
                {
                    fileFullName = $@"{downDir}\{fileName}";
                }
                else
                {

                    var name = Path.GetFileNameWithoutExtension(fileName);
                    var ext = Path.GetExtension(fileName);
                    fileFullName = $@"{downDir}\{name}({num.ToString()}){ext}";
                }

                if (File.Exists(fileFullName))
                {
                    num++;
                }
                else
                {
                    imFinish = true;
                }
            }
            return fileFullName;
        }
    }
}
