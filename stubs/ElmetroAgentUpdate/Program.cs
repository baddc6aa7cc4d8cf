// Stand-in for ElmetroAgentUpdate.exe, the updater that the broker downloads and launches. It
// installs nothing: it records that it was started, with its arguments, and exits.
using System;
using System.IO;

namespace ElmetroAgentUpdate
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElmetroAgentUpdate.log");
            File.AppendAllText(log, string.Format("{0:yyyy-MM-dd HH:mm:ss} started [{1}]{2}", DateTime.Now, string.Join(" ", args), Environment.NewLine));
        }
    }
}
