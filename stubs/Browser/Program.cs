// Stand-in for the web browser that DocService.WebViewer opens (through xdg-open and $BROWSER):
// it shows nothing; it loads the page and records in Browser.log the address, the HTTP status and
// the page's size.
using System;
using System.IO;
using System.Net;

namespace Browser
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string status;
            try
            {
                using (WebClient client = new WebClient())
                {
                    status = "200 " + client.DownloadData(args[0]).Length + " bytes";
                }
            }
            catch (WebException e)
            {
                status = e.Response is HttpWebResponse response ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
            }
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Browser.log");
            File.AppendAllText(log, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, args[0], status, Environment.NewLine));
        }
    }
}
