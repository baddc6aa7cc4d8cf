using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elmetro.Ef.Broker.Model.Common
{
    /// <summary>
    /// 서버 목록 응답(메뉴 목록, 배포 버전 목록)
    /// </summary>
    public class JsonResponse
    {
        [JsonProperty(PropertyName = "data")]
        public List<APIDataJson> Data { get; set; }

        public int LenOfData()
        {
            return Data == null ? 0 : Data.Count;
        }
    }

    /// <summary>
    /// 목록 한 행: 배포 파일(sw_Biz_tp_cd ...) 또는 메뉴(menuId ...)
    /// </summary>
    public class APIDataJson
    {
        public string sw_Biz_tp_cd { get; set; }
        public string Compo_Ver { get; set; }
        public string apnd_file_nm { get; set; }
        public string apnd_file_sz { get; set; }
        public string rmk_dtl_txt { get; set; }
        public string menuId { get; set; }
        public string menuUrlAddr { get; set; }
        public string bizTxt { get; set; }
        public string menuNm { get; set; }
        public string mnuLnkyn { get; set; }
    }
}
