using System;
using Newtonsoft.Json;
using Elmetro.Ef.Broker.Extension;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace Elmetro.Ef.Broker.Util
{
    /// <summary>
    /// Json 트랜스포밍을 지원한다.
    /// </summary>
    [Guid("6F96C2DD-CAA6-47B4-B13C-813FEAF242C2")]
    public class JsonUtil
    {
        /// <summary>
        /// 객체를 Json으로 변환한다.
        /// </summary>
        /// <typeparam name="T">매핑가능한 모든 객체타입</typeparam>
        /// <param name="t">변환할 객체</param>
        /// <returns>문자열(string)</returns>
        public static string SerializerJS<T>(T t)
        {
            string jsonString = string.Empty;
            var conf = new JsonSerializerSettings();
            // Passing typeof(T) serializes by the declared type. Indented output adds line breaks
            // and spaces to the request body.
            return JsonConvert.SerializeObject(t, typeof(T), Formatting.Indented, conf);
        }
        /// <summary>
        /// Json형식의 문자열을 객체로 변환한다.
        /// </summary>
        /// <typeparam name="T">변환할 객체 </typeparam>
        /// <param name="jsonString">Json형식의 문자열</param>
        /// <returns></returns>
        public static T DeserializeJS<T>(string jsonString)
        {
            var conf = new JsonSerializerSettings();
            // A null jsonString throws ArgumentNullException, which happens when Request returns
            // null for a response without a stream.
            return JsonConvert.DeserializeObject<T>(jsonString, conf);
        }
    }
}
