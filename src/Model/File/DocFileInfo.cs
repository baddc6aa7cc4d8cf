using Newtonsoft.Json;

namespace Elmetro.Ef.Broker.Model.File
{
    /// <summary>
    /// 첨부파일 업로드 요청/응답 정보
    /// </summary>
    public class DocFileInfo
    {
        [JsonProperty(PropertyName = "apndDataNo")]
        public string ApndDataNo { get; set; }

        /// <summary>
        /// The uploader reads this path from disk and sends its bytes as the file part. The path
        /// itself is never sent as a form field.
        /// </summary>
        [JsonProperty(PropertyName = "localFilePth")]
        public string LocalFilePth { get; set; }

        [JsonProperty(PropertyName = "apndFileNm")]
        public string ApndFileNm { get; set; }

        [JsonProperty(PropertyName = "formtype")]
        public string formtype { get; set; }

        [JsonProperty(PropertyName = "docType")]
        public string DocType { get; set; }

        [JsonProperty(PropertyName = "insupTpCd")]
        public string InsupTpCd { get; set; }

        [JsonProperty(PropertyName = "fomRefBizTpCd")]
        public string FomRefBizTpCd { get; set; }

        /// <summary>
        /// FileNo is not written into the upload form. Download takes the file number as a separate
        /// argument.
        /// </summary>
        [JsonProperty(PropertyName = "fileNo")]
        public string FileNo { get; set; }
    }
}
