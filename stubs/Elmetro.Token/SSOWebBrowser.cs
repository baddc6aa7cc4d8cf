// Stand-in for the SSO browser of the ELMETRO sign-in library: instead of opening a browser
// window it POSTs the given form data to the given URL.
using System.Net;

namespace Elmetro.TokenUtil
{
    public class SSOWebBrowser
    {
        private static readonly SSOWebBrowser _instance = new SSOWebBrowser();

        public static SSOWebBrowser getSSOWebBrowserInstance()
        {
            return _instance;
        }

        public void NavigateWithPostData(string url, string postData)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                client.UploadString(url, postData);
            }
        }
    }
}
