using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace Elmetro.Ef.Broker.Contract
{
    /// <summary>
    /// This Guid fixes the COM identity, and the WCF namespace is separate from IDocService, so the
    /// two contracts cannot be swapped on one endpoint.
    /// </summary>
    [Guid("BF61F6C7-8252-4B1F-8CFE-DA08A4F3F0CD")]
    [ServiceContract(Namespace = "http://ef.elmetro.or.kr/dymgr")]
    public interface IDynamicService
    {
        /// <summary>
        /// 항목별 문항 조회
        /// </summary>
        /// <param name="ykiho">요양기관 번호</param>
        /// <param name="json">요청 정보</param>
        [OperationContract]
        string requestData(string ykiho, string json);

        /// <summary>
        /// 항목별 문항 조회(심평원)
        /// </summary>
        /// <param name="json">요청 정보</param>
        [OperationContract]
        string requestSimpleData(string json);

        /// <summary>
        /// 표준코드, 유효성체크기준, 인증서 다운로드
        /// </summary>
        /// <param name="dsData">데이터셋</param>
        /// <param name="strErrMsg">에러메시지</param>
        [OperationContract]
        bool GetStdVldData(ref System.Data.DataSet dsData, ref string strErrMsg);

        /// <summary>
        /// 에러로그 전송
        /// </summary>
        /// <param name="lstErrMsg">에러메시지 목록</param>
        [OperationContract]
        void SaveErrorLog(List<string> lstErrMsg);

    }
}
