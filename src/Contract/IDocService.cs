using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace Elmetro.Ef.Broker.Contract
{
    /// <summary>
    /// This Guid fixes the COM identity of the contract, so changing it breaks registered clients.
    /// The WCF namespace below must match the one clients use, or calls will fail to dispatch.
    /// </summary>
    [Guid("3F569CBE-9700-45E1-B6C7-E10093E21AD3")]
    [ServiceContract(Namespace = "http://ef.elmetro.or.kr/emrmgr")]
    public interface IDocService
    {

        /// <summary>
        /// 제출문서목록 조회 - 최신문서목록 조회
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="rcvYr">청구년월</param>
        /// <param name="patNm">환자명</param>
        /// <param name="patAge">환자나이</param>
        /// <param name="smitYn">제출여부</param>
        /// <param name="delYn">삭제여부</param>
        /// <param name="suplDataFomCd">서식코드</param>
        /// <param name="connYn">회송요청여부</param>
        /// <param name="rcvNo">청구번호</param>
        /// <param name="spSnoFrom">명세서일련번호 From</param>
        /// <param name="spSnoTo">명세서일련번호 To</param>
        /// <param name="hospRno">등록번호</param>
        /// <param name="smitDtFrom">자료제출일자 From</param>
        /// <param name="smitDtTo">자료제출일자 To</param>
        /// <param name="currentPage">현재페이지</param>
        /// <param name="recordCountPerPage">페이지당 레코드수</param>
        [OperationContract]
        string selectDocList(string ykiho, string rcvYr, string patNm, string patAge
                           , string smitYn, string delYn, string suplDataFomCd, string connYn
                           , string rcvNo, string spSnoFrom, string spSnoTo, string hospRno
                           , string smitDtFrom, string smitDtTo, int currentPage, int recordCountPerPage);

        /// <summary>
        /// 제출문서 등록 - 최신문서등록.
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="json">제출문서정보</param>
        [OperationContract]
        string createDoc(string ykiho, string json);

        /// <summary>
        /// 임시저장 문서 등록.
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="json">제출문서정보</param>
        [OperationContract]
        string createTmpDoc(string ykiho, string json);

        /// <summary>
        ///  제출문서목록 조회 - 임시문서목록조회
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="docNo">문서번호</param>
        [OperationContract]
        string selectDoc(string ykiho, string docNo);

        /// <summary>
        /// 임시저장문서 수정 - 수정
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="json">문서정보</param>
        [OperationContract]
        string updateTmpDoc(string ykiho, string json);

        /// <summary>
        /// 임시저장문서 수정 - 제출
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="docNo">문서번호</param>
        [OperationContract]
        string updateTmpDocStat(string ykiho, string docNo);

        /// <summary>
        /// 제출문서 취소
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="docNo">문서번호</param>
        [OperationContract]
        string updateSmitDocCncl(string ykiho, string docNo);

        /// <summary>
        /// 임시저장문서 삭제
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="docNo">문서번호</param>
        [OperationContract]
        string deleteTmpDoc(string ykiho, string docNo);

        /// <summary>
        /// 첨부파일 다운로드
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="apndDataNo">첨부데이터 번호</param>
        /// <param name="fileNo">파일 번호</param>
        /// <param name="downloadPath">저장경로</param>
        [OperationContract]
        string downloadFile(string ykiho, string apndDataNo, string fileNo, string downloadPath);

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

        /// <summary>
        /// 회송요청대기 목록조회
        /// </summary>
        /// <param name="reqGb">조회 코드(1: 입원, 2: 퇴원, 3: 외래)</param>
        /// <param name="insupTpCd">보험형태</param>
        /// <param name="ykiho">요양기관기호</param>
        /// <param name="rcvNo">청구번호</param>
        /// <param name="rcvYr">청구년월</param>
        /// <param name="ipatOpatTpCd">입외래구분코드</param>
        /// <param name="spSnoFrom">명세서일련번호From</param>
        /// <param name="spSnoTo">명세서일련번호To</param>
        /// <param name="reRvRcvId">재심사청구ID</param>
        /// <param name="reRvMgmtId">재심사고유번호</param>
        /// <param name="currentPage">페이지번호</param>
        /// <param name="recordCountPerPage">페이지당건수</param>
        [OperationContract]
        string selectRevReqDocList(string reqGb, string insupTpCd, string ykiho, string rcvNo, string rcvYr
                                 , string ipatOpatTpCd, string spSnoFrom, string spSnoTo, string reRvRcvId
                                 , string reRvMgmtId, string currentPage, string recordCountPerPage);

        /// <summary>
        /// 환자평가 및 행위평가대상 보고서작성 - 의료질평가문서 서식제출대상 목록조회
        /// </summary>
        [OperationContract]
        string selectAsmReqDocList(string reqGb, string ykiho, string asmCzitmCd, string asmTgtYr
                                 , string exttOno, string patNm, string patBth, string quesID
                                 , string invtSno, string currentPage, string recordCountPerPage);

        /// <summary>
        /// 질병단계별 DURG 필수서식 대상 목록조회
        /// </summary>
        [OperationContract]
        string selectDmtReqDocList(string reqGb, string ykiho, string patNm, string patJno
                                 , string patBth, string hospRno, string diagTpCd, string diagFrDd
                                 , string diagEndDd, string currentPage, string recordCountPerPage);

        /// <summary>
        /// 의약품 안전사용 승인 - 의약품 안전사용서식 및 동의서 제출대상 목록조회
        /// </summary>
        [OperationContract]
        string selectDrgReqDocList(string reqGb, string ykiho, string ddType, string ddTypeFrom, string ddTypeTo
                                 , string rcvNo, string drgReqDataTpCd, string prsStat, string currentPage
                                 , string recordCountPerPage);

        /// <summary>
        /// 선별급여 및 기타 선별급여성 평가대상 목록조회
        /// </summary>
        [OperationContract]
        string selectNdrgAsmReqList(string ykiho, string asmYm, string rcvNo, string dmdNo
                                  , string spSno, string insupTpCd, string patNm, string hospRno
                                  , string smitYn, string currentPage, string recordCountPerPage);

        /// <summary>
        /// 회송요청 상태 변경(대기 -> 완료)
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="reqDataNo">요청 데이터번호</param>
        [OperationContract]
        string updateReqDocStat(string ykiho, string reqDataNo);

        /// <summary>
        /// 2.13. eFOM 알림 등록
        /// </summary>
        /// <param name="reqDataNo">요청데이터번호</param>
        /// <param name="ykiho">요양기관기호</param>
        /// <param name="ntfcTySym">알림유형코드</param>
        [OperationContract]
        string efomNtfcList(string reqDataNo, string ykiho, string ntfcTySym);

        /// <summary>
        /// 양식 목록 조회(의뢰, 회송)
        /// </summary>
        /// <param name="ykiho">요양기관 기호</param>
        /// <param name="sndRcvTp">발신수신구분(1:수신(회신대기), 2:발신(제공), 3:수신(회신처리))</param>
        /// <param name="inqYkiho">조회요양기관번호</param>
        /// <param name="inqYadmNm">조회요양기관명</param>
        /// <param name="reqSdbkTp">의뢰회신구분(01:의뢰, 02:회신)</param>
        /// <param name="reqDataNo">요청데이터번호</param>
        /// <param name="reqSdbkStat">의뢰회신상태(00:전체, 10:대기, 20:완료)</param>
        /// <param name="patNm">환자성명</param>
        /// <param name="patBirth">환자생년월일</param>
        /// <param name="patSex">환자성별</param>
        /// <param name="smitYn">제출여부</param>
        /// <param name="delYn">삭제여부</param>
        /// <param name="suplDataFomCd">서식코드</param>
        /// <param name="creDtFrom">작성일</param>
        /// <param name="creDtTo">자료제출일자 To</param>
        /// <param name="currentPage">현재페이지</param>
        /// <param name="recordCountPerPage">페이지당 레코드수</param>
        [OperationContract]
        string selectRSDocList(string ykiho, string sndRcvTp, string inqYkiho, string inqYadmNm
                             , string reqSdbkTp, string reqDataNo, string reqSdbkStat, string patNm
                             , string patBirth, string patSex, string smitYn, string delYn
                             , string suplDataFomCd, string creDtFrom, string creDtTo, int currentPage
                             , int recordCountPerPage);

        /// <summary>
        /// 의뢰회신번호 수정
        /// </summary>
        /// <param name="ykiho">요양기관기호</param>
        /// <param name="docNo">문서번호</param>
        /// <param name="reqDataNo">요청데이터번호</param>
        [OperationContract]
        string updateTmpDocReqSdbkNo(string ykiho, string docNo, string reqDataNo);

        /// <summary>
        /// 서버 타입 조회(개발, 테스트, 운영)
        /// </summary>
        [OperationContract]
        string getServerType();

        /// <summary>
        /// This operation returns a bool for the given institution code.
        /// </summary>
        [OperationContract]
        bool userToken(string ykiho);

        /// <summary>
        /// This is a one-way-shaped operation with no return value, called with a page identifier.
        /// </summary>
        [OperationContract]
        void WebViewer(string callpage);


        /// <summary>
        /// 심평원 공표일정 목록조회
        /// </summary>
        /// <param name="openStDt">공표시작일</param>
        /// <param name="openEdDt">공표종료일</param>
        /// <param name="subject">제목</param>
        /// <param name="gubun1">구분1</param>
        /// <param name="gubun2">구분2</param>
        /// <param name="sysTpCd">시스템코드(M02: EFOM)</param>
        /// <param name="currentPage">현재페이지</param>
        /// <param name="recordCountPerPage">페이지당 레코드수</param>
        [OperationContract]
        string selectRvStdInqList(string openStDt, string openEdDt, string subject
                                , string gubun1, string gubun2, string sysTpCd
                                , string currentPage, string recordCountPerPage);

        /// <summary>
        /// 심평원 공표일정 상세조회
        /// </summary>
        /// <param name="openDt">공표일정</param>
        /// <param name="seqNo">공표일정 일렬번호</param>
        /// <param name="matrSeqNo">공표일정 문서 일렬번호</param>
        [OperationContract]
        string selectRvStdInqDetail(string openDt, string seqNo, string matrSeqNo);

        /// <summary>
        /// 심평원 공표일정 첨부파일 리스트 조회
        /// </summary>
        /// <param name="apndGrpDocNo">첨부파일그룹 문서번호</param>
        [OperationContract]
        string selectRvStdInqFileList(string apndGrpDocNo);

        /// <summary>
        /// 심평원 공표일정 첨부파일 다운로드
        /// </summary>
        /// <param name="apndGrpDocNo">첨부파일그룹문서번호</param>
        /// <param name="apndFileId">파일 아이디</param>
        /// <param name="downloadPath">저장경로</param>
        [OperationContract]
        string downRvStdInqFile(string apndGrpDocNo, string apndFileId,string downloadPath);

        /// <summary>
        /// The json payload is passed through as a string, and the result comes back as a string.
        /// </summary>
        [OperationContract]
        string selectLink(string ykiho, string json);

        /// <summary>
        /// This operation has the same shape as selectLink: an institution code plus a json
        /// payload, with a string result.
        /// </summary>
        [OperationContract]
        string selectDocLink(string ykiho, string json);

        /// <summary>
        /// This operation takes a single string argument and returns the result as a string.
        /// </summary>
        [OperationContract]
        string selectLinkList(string biztxt);

    }
}
