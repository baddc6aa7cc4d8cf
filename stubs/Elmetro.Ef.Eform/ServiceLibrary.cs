// Stand-in for the ELMETRO e-Form library Elmetro.Ef.Eform.dll, which the broker loads from the
// current folder and calls by reflection (ExtensionMethods, WebSocketService). Each method hands
// the work to the broker's own DocService and returns an object whose ToJson() gives the answer.
using System.Configuration;
using System.Text;
using Elmetro.Ef.Broker.Contract.Impl;
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Model.Response;
using Elmetro.Ef.Broker.Util;
using Newtonsoft.Json;

namespace ELMETRO.EformEntry.Service.Library
{
    public class JsonResult
    {
        private readonly string json;

        public JsonResult(string json)
        {
            this.json = json;
        }

        public string ToJson()
        {
            return json;
        }
    }

    public class ServiceLibrary
    {
        private readonly DocService service = new DocService();

        public JsonResult createDoc(string ykiho, string json) { return new JsonResult(service.createDoc(ykiho, json)); }

        public JsonResult createTmpDoc(string ykiho, string json) { return new JsonResult(service.createTmpDoc(ykiho, json)); }

        public JsonResult updateTmpDoc(string ykiho, string json) { return new JsonResult(service.updateTmpDoc(ykiho, json)); }

        public JsonResult selectDoc(string ykiho, string docNo) { return new JsonResult(service.selectDoc(ykiho, docNo)); }

        public JsonResult updateTmpDocStat(string ykiho, string docNo) { return new JsonResult(service.updateTmpDocStat(ykiho, docNo)); }

        public JsonResult deleteTmpDoc(string ykiho, string docNo) { return new JsonResult(service.deleteTmpDoc(ykiho, docNo)); }

        public JsonResult selectDocList(string ykiho, string rcvYr, string patNm, string patAge, string smitYn, string delYn, string suplDataFomCd, string connYn, string rcvNo, string spSnoFrom, string spSnoTo, string hospRno, string smitDtFrom, string smitDtTo, int currentPage, int recordCountPerPage)
        {
            return new JsonResult(service.selectDocList(ykiho, rcvYr, patNm, patAge, smitYn, delYn, suplDataFomCd, connYn, rcvNo, spSnoFrom, spSnoTo, hospRno, smitDtFrom, smitDtTo, currentPage, recordCountPerPage));
        }

        public JsonResult selectRevReqDocList(string reqGb, string insupTpCd, string ykiho, string rcvNo, string rcvYr, string ipatOpatTpCd, string spSnoFrom, string spSnoTo, string reRvRcvId, string reRvMgmtId, string currentPage, string recordCountPerPage)
        {
            return new JsonResult(service.selectRevReqDocList(reqGb, insupTpCd, ykiho, rcvNo, rcvYr, ipatOpatTpCd, spSnoFrom, spSnoTo, reRvRcvId, reRvMgmtId, currentPage, recordCountPerPage));
        }

        public JsonResult selectAsmReqDocList(string reqGb, string ykiho, string asmCzitmCd, string asmTgtYr, string exttOno, string patNm, string patBth, string quesID, string invtSno, string currentPage, string recordCountPerPage)
        {
            return new JsonResult(service.selectAsmReqDocList(reqGb, ykiho, asmCzitmCd, asmTgtYr, exttOno, patNm, patBth, quesID, invtSno, currentPage, recordCountPerPage));
        }

        public JsonResult selectDmtReqDocList(string reqGb, string ykiho, string patNm, string patJno, string patBth, string hospRno, string diagTpCd, string diagFrDd, string diagEndDd, string currentPage, string recordCountPerPage)
        {
            return new JsonResult(service.selectDmtReqDocList(reqGb, ykiho, patNm, patJno, patBth, hospRno, diagTpCd, diagFrDd, diagEndDd, currentPage, recordCountPerPage));
        }

        /// <summary>DocService has no such call: the request is made here through the broker's HttpUtil.</summary>
        public JsonResult selectNdrgMntrReqList(string ykiho, string trmTpCd, string ymFrom, string ymTo, string drgReqDataTpCd, string rcvNo, string smitYn, string currentPage, string recordCountPerPage)
        {
            string query = string.Format("ykiho={0}&trmTpCd={1}&ymFrom={2}&ymTo={3}&drgReqDataTpCd={4}&rcvNo={5}&smitYn={6}&currentPage={7}&recordCountPerPage={8}",
                ykiho, trmTpCd, ymFrom, ymTo, drgReqDataTpCd, rcvNo, smitYn, currentPage, recordCountPerPage);
            string type = ConfigurationManager.AppSettings["Server.Type"];
            HttpUtil http = new HttpUtil { SecurityType = HSecurityTypeEnum.NonTLS };
            http.Url = string.Format("{0}://{1}:{2}/{3}/selectNdrgMntrReqList?{4}", "Y".Equals(ConfigurationManager.AppSettings["Server.Secure"]) ? "https" : "http",
                ConfigurationManager.AppSettings["DocServer." + type + ".IPAddress"], ConfigurationManager.AppSettings["DocServer." + type + ".Port"], ConfigurationManager.AppSettings["DocServer.Rest"], query);
            Response<System.DBNull> error = null;
            if (!service.SetUserToken(http, ykiho, ref error))
                return new JsonResult(JsonConvert.SerializeObject(error));
            return new JsonResult(http.Request(HHttpRequestMethodEnum.POST, HContentTypeEnum.PlainText, query));
        }

        public JsonResult selectNdrgAsmReqList(string ykiho, string asmYm, string rcvNo, string dmdNo, string spSno, string insupTpCd, string patNm, string hospRno, string smitYn, string currentPage, string recordCountPerPage)
        {
            return new JsonResult(service.selectNdrgAsmReqList(ykiho, asmYm, rcvNo, dmdNo, spSno, insupTpCd, patNm, hospRno, smitYn, currentPage, recordCountPerPage));
        }

        public JsonResult updateReqDocStat(string ykiho, string reqDataNo) { return new JsonResult(service.updateReqDocStat(ykiho, reqDataNo)); }

        public JsonResult getServerType() { return new JsonResult(service.getServerType()); }

        public JsonResult selectRvStdInqList(string openStDt, string openEdDt, string subject, string gubun1, string gubun2, string sysTpCd, string currentPage, string recordCountPerPage)
        {
            return new JsonResult(service.selectRvStdInqList(openStDt, openEdDt, subject, gubun1, gubun2, sysTpCd, currentPage, recordCountPerPage));
        }

        public JsonResult selectRvStdInqDetail(string openDt, string seqNo, string matrSeqNo) { return new JsonResult(service.selectRvStdInqDetail(openDt, seqNo, matrSeqNo)); }

        public JsonResult selectRvStdInqFileList(string apndGrpDocNo) { return new JsonResult(service.selectRvStdInqFileList(apndGrpDocNo)); }

        public JsonResult downloadFile(string ykiho, string apndDataNo, string fileNo, string downloadPath)
        {
            return new JsonResult(service.downloadFile(ykiho, apndDataNo, fileNo, downloadPath));
        }
    }
}
