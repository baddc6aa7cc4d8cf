using Elmetro.Ef.Broker.Extension;
using Elmetro.Ef.Broker.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using static Elmetro.Ef.Broker.Extension.ExtensionMethods;

namespace Elmetro.Ef.Broker.Contract.Impl
{
    internal class WebSocketService
    {
        #region log util
        /// <summary>
        /// The LogUtil instance is created without running any of its constructors, so each of its
        /// fields starts at its default value. Every catch block below still checks it for null
        /// before logging.
        /// </summary>
        private static LogUtil _logUtil = FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;
        /// <summary>
        /// Source name written with every error entry this class logs.
        /// </summary>
        private static string logger = "Websocket";
        #endregion

        #region 전자문서 목록 조회(현재-서식별) : selectDocList /QU_EF_DMM_001
        /**
         * 전자문서 목록 조회(현재-서식별)
         * @param param.ykiho
         * @param param.rcvYr
         * @param param.patNm
         * @param param.patAge
         * @param param.smitYn
         * @param param.delYn
         * @param param.suplDataFomCd
         * @param param.connYn
         * @param param.rcvNo
         * @param param.spSnoFrom
         * @param param.spSnoTo
         * @param param.hospRno
         * @param param.smitDtFrom
         * @param param.smitDtTo
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_001
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_001
         * @method selectDocList
         * @desc 전자문서 목록 조회(현재-서식별)
         */
        public string selectDocList(Dictionary<string, string> param)
        {
            // An empty string is this method's failure value. Any exception below, including a bad
            // page number or a null param, is caught and logged, and the caller gets this string
            // instead of the exception.
            string result = string.Empty;
            // The parameter lookups are inside the try as well, so a null param fails on the first
            // TryGetValue and still returns an empty string.
            try
            {
                // The service type is named only by this string, so a rename or a missing assembly
                // shows up at runtime, as an empty result and a log entry. A new instance is
                // created on every call.
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                // A key missing from param leaves its variable null, and that null is passed on to
                // the service. None of these values is checked or trimmed here.
                param.TryGetValue("rcvYr", out string rcvYr);                   // 접수년도
                param.TryGetValue("patNm", out string patNm);                   // 환자성명
                param.TryGetValue("patAge", out string patAge);                 // 환자나이
                param.TryGetValue("smitYn", out string smitYn);                 // 제출여부
                param.TryGetValue("delYn", out string delYn);                   // 삭제여부
                param.TryGetValue("suplDataFomCd", out string suplDataFomCd);   // 부가자료서식코드
                param.TryGetValue("connYn", out string connYn);                 // 연결여부
                param.TryGetValue("rcvNo", out string rcvNo);                   // 접수번호
                param.TryGetValue("spSnoFrom", out string spSnoFrom);           // 명세서일련번호(시작)
                param.TryGetValue("spSnoTo", out string spSnoTo);               // 명세서일련번호(종료)
                param.TryGetValue("hospRno", out string hospRno);               // 병원등록번호
                param.TryGetValue("smitDtFrom", out string smitDtFrom);         // 제출일자(시작)
                param.TryGetValue("smitDtTo", out string smitDtTo);             // 제출일자(종료)

                // The note says pages start at 1, but int.Parse accepts "0" or "-1" and those are
                // passed on unchanged.
                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정
                // Only this method turns the paging values into int; every other method passes
                // them on as strings. A missing key throws ArgumentNullException, text such as
                // "abc" throws FormatException, and a value above 2147483647 throws
                // OverflowException. Each ends in the catch block with an empty result. For
                // example, "3" becomes 3.
                int i_currentPage = int.Parse(currentPage);
                int i_recordCountPerPage = int.Parse(recordCountPerPage);

                // The array carries positions, not names, so this order is what pairs each value
                // with the service method's parameters. Keep it in step with that method. The two
                // paging values go last, as ints.
                object[] objs = { ykiho, rcvYr, patNm, patAge, smitYn, delYn, suplDataFomCd, connYn, rcvNo, spSnoFrom, spSnoTo, hospRno, smitDtFrom, smitDtTo, i_currentPage, i_recordCountPerPage };

                // There are two reflective calls. The service method runs first, then ToJson is
                // called on whatever it returned. If the outer call yields null, ToString throws,
                // and the catch turns that into an empty result.
                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectDocList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                // Only the exception message is logged. The stack trace and any inner exception
                // are not kept.
                if (_logUtil != null)
                {
                    // A list is built because SaveErrorLog takes a list of messages, even though
                    // only one is added.
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 전자문서 상세조회(현재-서식별) : selectDoc /QU_EF_DMM_002
        /**
         * 전자문서 상세조회(현재-서식별)
         * @param param.ykiho
         * @param param.docNo
         * @api_type QU_EF_DMM_002
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_002
         * @method selectDoc
         * @desc 전자문서 상세조회(현재-서식별)
         */
        public string selectDoc(Dictionary<string, string> param)
        {
            // Same pattern as above. ykiho and docNo are passed as received, or null if absent,
            // and any failure returns an empty string.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("docNo", out string docNo);                   // 문서번호

                // Order is ykiho, then docNo.
                object[] objs = { ykiho, docNo };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectDoc", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 전송중에 따른 삭제불가건 상태전환 처리 : updateTmpDocStat /QU_EF_DMM_003
        /**
         * 데이터 출력(파라미터 있음)
         * @param param.ykiho
         * @param param.docNo
         * @api_type QU_EF_DMM_003
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_003
         * @method updateTmpDocStat
         * @desc 전송중에 따른 삭제불가건 상태전환 처리
         */
        public string updateTmpDocStat(Dictionary<string, string> param)
        {
            // A failure returns an empty string and the caller gets no other signal. The log entry
            // with the message is the only record of what went wrong.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("docNo", out string docNo);                   // 문서번호

                // The same two values in the same order as selectDoc. Only the service method name
                // differs.
                object[] objs = { ykiho, docNo };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "updateTmpDocStat", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 전송중 상태 서식문서 일괄 삭제 : deleteTmpDoc /QU_EF_DMM_004
        /**
         * 데이터 출력(파라미터 있음)
         * @param param.ykiho
         * @param param.docNo
         * @api_type QU_EF_DMM_004
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_004
         * @method deleteTmpDoc
         * @desc 전송중 상태 서식문서 일괄 삭제
         */
        public string deleteTmpDoc(Dictionary<string, string> param)
        {
            string result = string.Empty;
            try
            {
                // Same two-key pattern as updateTmpDocStat. Only the service method name differs.
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("docNo", out string docNo);                   // 문서번호

                object[] objs = { ykiho, docNo };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "deleteTmpDoc", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 요양비 목록 조회(요청서) : selectRevReqDocList /QU_EF_DMM_005
        /**
         * 요양비 목록 조회(요청서)
         * @param param.reqGb
         * @param param.insupTpCd
         * @param param.ykiho
         * @param param.rcvNo
         * @param param.rcvYr
         * @param param.ipatOpatTpCd
         * @param param.spSnoFrom
         * @param param.spSnoTo
         * @param param.reRvRcvId
         * @param param.reRvMgmtId
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_005
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_005
         * @method selectRevReqDocList
         * @desc 요양비 목록 조회(요청서)
         */
        public string selectRevReqDocList(Dictionary<string, string> param)
        {
            // Unlike selectDocList, this method does not parse the paging values, so a non-numeric
            // page cannot fail here. It reaches the service as text.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("reqGb", out string reqGb);                   // 요청구분
                param.TryGetValue("insupTpCd", out string insupTpCd);           // 보험유형코드
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("rcvNo", out string rcvNo);                   // 접수번호
                param.TryGetValue("rcvYr", out string rcvYr);                   // 접수년도
                param.TryGetValue("ipatOpatTpCd", out string ipatOpatTpCd);     // 입원외래유형코드
                param.TryGetValue("spSnoFrom", out string spSnoFrom);           // 명세서일련번호(시작)
                param.TryGetValue("spSnoTo", out string spSnoTo);               // 명세서일련번호(종료)
                param.TryGetValue("reRvRcvId", out string reRvRcvId);           // 재심사접수ID
                param.TryGetValue("reRvMgmtId", out string reRvMgmtId);         // 재심사관리ID

                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정

                // Ten filter values, then the two paging strings. The order must stay as the
                // service method's parameter order, because positions are the only binding.
                object[] objs = { reqGb, insupTpCd, ykiho, rcvNo, rcvYr, ipatOpatTpCd, spSnoFrom, spSnoTo, reRvRcvId, reRvMgmtId, currentPage, recordCountPerPage };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectRevReqDocList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 실마비 목록 조회(요청서) : selectAsmReqDocList /QU_EF_DMM_006
        /**
         * 실마비 목록 조회(요청서)
         * @param param.reqGb
         * @param param.ykiho
         * @param param.asmCzitmCd
         * @param param.asmTgtYr
         * @param param.exttOno
         * @param param.patNm
         * @param param.patBth
         * @param param.quesID
         * @param param.invtSno
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_006
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_006
         * @method selectAsmReqDocList
         * @desc 실마비 목록 조회(요청서)
         */
        public string selectAsmReqDocList(Dictionary<string, string> param)
        {
            // Same structure as selectRevReqDocList. The paging values are passed as strings, and
            // missing keys become null.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("reqGb", out string reqGb);                   // 요청구분
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("asmCzitmCd", out string asmCzitmCd);         // 실마비항목코드
                param.TryGetValue("asmTgtYr", out string asmTgtYr);             // 실마비대상년도
                param.TryGetValue("exttOno", out string exttOno);               // 결과통보서번호
                param.TryGetValue("patNm", out string patNm);                   // 환자성명
                param.TryGetValue("patBth", out string patBth);                 // 환자생년월일
                param.TryGetValue("quesID", out string quesID);                 // 설문지아이디
                param.TryGetValue("invtSno", out string invtSno);               // 송장일련번호

                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정

                // Nine filter values, then currentPage and recordCountPerPage as strings.
                object[] objs = { reqGb, ykiho, asmCzitmCd, asmTgtYr, exttOno, patNm, patBth, quesID, invtSno, currentPage, recordCountPerPage };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectAsmReqDocList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 약제급여목록 목록 조회(요청서) : selectDmtReqDocList /QU_EF_DMM_007
        /**
         * 약제급여목록 목록 조회(요청서)
         * @param param.reqGb
         * @param param.ykiho
         * @param param.patNm
         * @param param.patJno
         * @param param.patBth
         * @param param.hospRno
         * @param param.diagTpCd
         * @param param.diagFrDd
         * @param param.diagEndDd
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_007
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_007
         * @method selectDmtReqDocList
         * @desc 약제급여목록 목록 조회(요청서)
         */
        public string selectDmtReqDocList(Dictionary<string, string> param)
        {
            // patJno and patBth are read and passed like every other value, with no formatting or
            // check here.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("reqGb", out string reqGb);                   // 요청구분
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("patNm", out string patNm);                   // 환자성명
                param.TryGetValue("patJno", out string patJno);                 // 환자주민등록번호
                param.TryGetValue("patBth", out string patBth);                 // 환자생년월일
                param.TryGetValue("hospRno", out string hospRno);               // 병원등록번호
                param.TryGetValue("diagTpCd", out string diagTpCd);             // 질환유형코드
                param.TryGetValue("diagFrDd", out string diagFrDd);             // 진단기간시작일자
                param.TryGetValue("diagEndDd", out string diagEndDd);           // 진단기간종료일자

                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정

                // Nine filter values, then the two paging strings, all positional.
                object[] objs = { reqGb, ykiho, patNm, patJno, patBth, hospRno, diagTpCd, diagFrDd, diagEndDd, currentPage, recordCountPerPage };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectDmtReqDocList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 급여적정성평가 목록 조회(요청서) : selectNdrgMntrReqList /QU_EF_DMM_008
        /**
         * 급여적정성평가 목록 조회(요청서)
         * @param param.ykiho
         * @param param.trmTpCd
         * @param param.ymFrom
         * @param param.ymTo
         * @param param.drgReqDataTpCd
         * @param param.rcvNo
         * @param param.smitYn
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_008
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_008
         * @method selectNdrgMntrReqList
         * @desc 급여적정성평가 목록 조회(요청서)
         */
        public string selectNdrgMntrReqList(Dictionary<string, string> param)
        {
            // ymFrom and ymTo are passed as given. Nothing here checks that they form a valid
            // range or that ymFrom comes before ymTo.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("trmTpCd", out string trmTpCd);               // 분기유형코드
                param.TryGetValue("ymFrom", out string ymFrom);                 // 년월(진료기간 시작~ 진료기간 끝)
                param.TryGetValue("ymTo", out string ymTo);                     // 년월(진료기간 시작~ 진료기간 끝)
                param.TryGetValue("drgReqDataTpCd", out string drgReqDataTpCd); // 급여적정성평가자료요청유형코드
                param.TryGetValue("rcvNo", out string rcvNo);                   // 접수번호
                param.TryGetValue("smitYn", out string smitYn);                 // 제출여부

                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정

                // Seven filter values, then the two paging strings.
                object[] objs = { ykiho, trmTpCd, ymFrom, ymTo, drgReqDataTpCd, rcvNo, smitYn, currentPage, recordCountPerPage };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectNdrgMntrReqList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 약값조정기준 목록 조회(요청서) : selectNdrgAsmReqList /QU_EF_DMM_009
        /**
         * 약값조정기준 목록 조회(요청서)
         * @param param.ykiho
         * @param param.asmYm
         * @param param.rcvNo
         * @param param.dmdNo
         * @param param.spSno
         * @param param.insupTpCd
         * @param param.patNm
         * @param param.hospRno
         * @param param.smitYn
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_009
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_009
         * @method selectNdrgAsmReqList
         * @desc 약값조정기준 목록 조회(요청서)
         */
        public string selectNdrgAsmReqList(Dictionary<string, string> param)
        {
            // Paging stays as strings here too, so its format is left entirely to the service.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("asmYm", out string asmYm);                   // 심사년월
                param.TryGetValue("rcvNo", out string rcvNo);                   // 접수번호
                param.TryGetValue("dmdNo", out string dmdNo);                   // 청구번호
                param.TryGetValue("spSno", out string spSno);                   // 명세서일련번호
                param.TryGetValue("insupTpCd", out string insupTpCd);           // 보험유형코드
                param.TryGetValue("patNm", out string patNm);                   // 환자성명
                param.TryGetValue("hospRno", out string hospRno);               // 병원등록번호
                param.TryGetValue("smitYn", out string smitYn);                 // 제출여부

                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정

                // Nine filter values, then the two paging strings.
                object[] objs = { ykiho, asmYm, rcvNo, dmdNo, spSno, insupTpCd, patNm, hospRno, smitYn, currentPage, recordCountPerPage };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectNdrgAsmReqList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 요청서제출완료시 요양기관이 상태업데이트 : updateReqDocStat /QU_EF_DMM_010
        /**
         * 데이터 출력(파라미터 있음)
         * @param param.ykiho
         * @param param.reqDataNo
         * @api_type QU_EF_DMM_010
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_010
         * @method updateReqDocStat
         * @desc 요청서제출완료시 요양기관이 상태업데이트
         */
        public string updateReqDocStat(Dictionary<string, string> param)
        {
            // Same two-key pattern as the document status methods, using reqDataNo in place of
            // docNo.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("reqDataNo", out string reqDataNo);           // 요청자료번호

                // Order is ykiho, then reqDataNo.
                object[] objs = { ykiho, reqDataNo };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "updateReqDocStat", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 서버구분 조회(운영서버/테스트서버 구분표시) : getServerType /QU_EF_DMM_011
        /**
         * 서버구분 조회(운영서버/테스트서버 구분표시)
         * @param param
         * @api_type QU_EF_DMM_011
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_011
         * @method getServerType
         * @desc 서버구분 조회(운영서버/테스트서버 구분표시)
         */
        public string getServerType(Dictionary<string, string> param)
        {
            // param is never read in this method. Any keys the caller sends are ignored.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();
                // An empty array, so the service method is called with no arguments.
                object[] objs = { };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "getServerType", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 유의사항 조회(현재) : selectRvStdInqList /QU_EF_DMM_012
        /**
         * 유의사항 조회(현재)
         * @param param.openStDt
         * @param param.openEdDt
         * @param param.subject
         * @param param.gubun1
         * @param param.gubun2
         * @param param.sysTpCd
         * @param param.currentPage
         * @param param.recordCountPerPage
         * @api_type QU_EF_DMM_012
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_012
         * @method selectRvStdInqList
         * @desc 유의사항 조회(현재)
         */
        public string selectRvStdInqList(Dictionary<string, string> param)
        {
            // This method takes no ykiho. Its first arguments are the open date range and the text
            // filters.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("openStDt", out string openStDt);             // 개시시작일
                param.TryGetValue("openEdDt", out string openEdDt);             // 개시종료일
                param.TryGetValue("subject", out string subject);               // 제목
                param.TryGetValue("gubun1", out string gubun1);                 // 구분1
                param.TryGetValue("gubun2", out string gubun2);                 // 구분2
                param.TryGetValue("sysTpCd", out string sysTpCd);               // 시스템유형코드

                param.TryGetValue("currentPage", out string currentPage);       // 요청 페이지(page=1 부터시작)
                param.TryGetValue("recordCountPerPage", out string recordCountPerPage); // 페이지당 리스트건수 설정

                // Six filter values, then the two paging strings.
                object[] objs = { openStDt, openEdDt, subject, gubun1, gubun2, sysTpCd, currentPage, recordCountPerPage };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectRvStdInqList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 유의사항 상세조회(현재) : selectRvStdInqDetail /QU_EF_DMM_013
        /**
         * 유의사항 상세조회(현재)
         * @param param.openDt
         * @param param.seqNo
         * @param param.matrSeqNo
         * @api_type QU_EF_DMM_013
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_013
         * @method selectRvStdInqDetail
         * @desc 유의사항 상세조회(현재)
         */
        public string selectRvStdInqDetail(Dictionary<string, string> param)
        {
            // Three keys, each passed as received, or null if absent.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("openDt", out string openDt);              // 개시일자
                param.TryGetValue("seqNo", out string seqNo);                // 일련번호
                param.TryGetValue("matrSeqNo", out string matrSeqNo);        // 매트릭스일련번호

                // Order is openDt, seqNo, then matrSeqNo.
                object[] objs = { openDt, seqNo, matrSeqNo };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectRvStdInqDetail", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 유의사항 첨부파일 조회(현재) : selectRvStdInqFileList /QU_EF_DMM_014
        /**
         * 유의사항 첨부파일 조회(현재)
         * @param param.apndGrpDocNo
         * @api_type QU_EF_DMM_014
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_014
         * @method selectRvStdInqFileList
         * @desc 유의사항 첨부파일 조회(현재)
         */
        public string selectRvStdInqFileList(Dictionary<string, string> param)
        {
            // A single key. If it is missing, the service receives one null argument.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("apndGrpDocNo", out string apndGrpDocNo);     // 증빙데이터문서번호

                object[] objs = { apndGrpDocNo };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "selectRvStdInqFileList", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion

        #region 파일 다운로드 : downloadFile /QU_EF_DMM_015
        /**
         * 파일 다운로드
         * @param param.ykiho
         * @param param.apndDataNo
         * @param param.fileNo
         * @param param.downloadPath
         * @api_type QU_EF_DMM_015
         * @url Kind=EF서식
         * @anchor dataModelName=QU_EF_DMM_015
         * @method downloadFile
         * @desc 파일 다운로드
         */
        public string downloadFile(Dictionary<string, string> param)
        {
            // The service is given the destination path, and its JSON reply is returned as the
            // result. An empty string still means an exception was caught here.
            string result = string.Empty;
            try
            {
                object serviceLib = "ELMETRO.EformEntry.Service.Library.ServiceLibrary".CreateObject();

                // 파라미터 추출
                param.TryGetValue("ykiho", out string ykiho);                   // 암호화요양기호
                param.TryGetValue("apndDataNo", out string apndDataNo);                   // 첨부데이터번호
                param.TryGetValue("fileNo", out string fileNo);                   // 파일번호
                // downloadPath is passed to the service exactly as received. This method does not
                // resolve, create or check it.
                param.TryGetValue("downloadPath", out string downloadPath);                   // 다운로드경로

                // Order is ykiho, apndDataNo, fileNo, then downloadPath.
                object[] objs = { ykiho, apndDataNo, fileNo, downloadPath };

                result = ExtensionMethods.InvokeMethod(ExtensionMethods.InvokeMethod(serviceLib, "downloadFile", objs), "ToJson", new object[0]).ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> errMsgs = new List<string>();
                    errMsgs.Add(e.Message);
                    _logUtil.SaveErrorLog(errMsgs, logger, "ERROR");
                }
            }
            return result;
        }
        #endregion
    }
}
