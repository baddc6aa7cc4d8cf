using Elmetro.Ef.Broker.Enum;
using Newtonsoft.Json;

namespace Elmetro.Ef.Broker.Model.Response
{
    /// <summary>
    /// 토큰 인증 실패 등 에이전트 처리 결과
    /// </summary>
    public class Response<T>
    {
        /// <summary>
        /// Here result is an enum, while the document server responses below read the same "result"
        /// key as a bool.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public HResultEnum Result { get; set; }

        [JsonProperty(PropertyName = "errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }
    }

    /// <summary>
    /// 문서서버 응답(목록)
    /// </summary>
    public class DocResponse<T>
    {
        /// <summary>
        /// True on success. The downloader sets it itself after writing the file, without parsing
        /// any server JSON.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public bool Result { get; set; }

        [JsonProperty(PropertyName = "errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }
    }

    /// <summary>
    /// 문서서버 응답(단건)
    /// </summary>
    public class DocSingleResponse<T> : DocResponse<T>
    {
    }
}
