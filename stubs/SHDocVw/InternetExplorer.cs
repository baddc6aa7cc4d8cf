// Stand-in for the Internet Explorer COM interop (SHDocVw): Navigate2 POSTs the given data to
// the given URL instead of opening a browser window.
using System.Net;

namespace SHDocVw
{
    public class InternetExplorer
    {
        public bool Visible { get; set; }

        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                client.UploadData(URL.ToString(), "POST", PostData as byte[] ?? new byte[0]);
            }
        }
    }
}
