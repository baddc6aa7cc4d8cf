// Stand-in for the ELMETRO dynamic form library Elmetro.Dynamic.dll: it posts the request to
// the dynamic form server named by the DynamicServer.* settings and hands back its answer.
using System.Configuration;
using System.Net;
using System.Text;

namespace ELMETRO.DynamicEntry.Service.Library
{
    public class DynamicServiceLibrary
    {
        public DynamicResponse requestData(string ykiho, string restUrl, string json)
        {
            return Post(restUrl, "requestData?ykiho=" + WebUtility.UrlEncode(ykiho), json);
        }

        public DynamicResponse requestSimpleData(string restUrl, string json)
        {
            return Post(restUrl, "requestSimpleData", json);
        }

        private static DynamicResponse Post(string restUrl, string operation, string json)
        {
            if (string.IsNullOrEmpty(restUrl))
            {
                string type = ConfigurationManager.AppSettings["Server.Type"];
                string scheme = "Y".Equals(ConfigurationManager.AppSettings["Server.Secure"], System.StringComparison.OrdinalIgnoreCase) ? "https" : "http";
                restUrl = string.Format("{0}://{1}:{2}/{3}/{4}", scheme, ConfigurationManager.AppSettings["DynamicServer." + type + ".IPAddress"],
                    ConfigurationManager.AppSettings["DynamicServer." + type + ".Port"], ConfigurationManager.AppSettings["DynamicServer.Rest"], operation);
            }
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json;charset=UTF-8";
                return new DynamicResponse(client.UploadString(restUrl, json));
            }
        }
    }

    public class DynamicResponse
    {
        private readonly string _json;

        public DynamicResponse(string json)
        {
            _json = json;
        }

        public string ToJson()
        {
            return _json;
        }
    }
}
