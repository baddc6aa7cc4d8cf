using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.Constant
{
    /// <summary>
    /// The Guid attribute fixes the COM identity of this class, so changing it breaks any COM
    /// client that registered against the current value.
    /// </summary>
    [Guid("F86736BE-09C9-4DDF-97CA-3A0E4562F029")]
    public class SystemValues
    {
        /// <summary>
        /// OAuth ClientID
        /// </summary>
        public const string OAUTH_CLIENT_ID = "YOUR_CLIENT_ID";

        /// <summary>
        /// OAuth Client Secret
        /// </summary>
        public const string OAUTH_CLIENT_SECRET = "YOUR_CLIENT_SECRET";

        /// <summary>
        /// 환자의 주민번호 시스템 OID
        /// </summary>
        public const string PATIENT_SSN_SYSTEM_OID       = "urn:oid:1.2.410.100110.40.1.3.1.1";

        /// <summary>
        /// 진단병명 코드 시스템
        /// </summary>
        public const string CONDITION_CODE_SYSTEM        = "http://www.elmetro.or.kr/condition";

        /// <summary>
        /// 환자 PID
        /// 
        /// * NID 시스템
        /// </summary>
        public const string HIE_PATIENT_SYSTEM_OID      = "urn:oid:1.2.410.100110.40.1.3.1";

        /// <summary>
        /// 의사의 면허번호를 식별
        /// 
        /// * 의사면허번호는 의사의 면허일련번호 13자리
        /// * NID 시스템
        /// </summary>
        public const string PRACTITIONER_IDENTIFIER_SYSTEM = "http://lic.mohw.go.kr";

        /// <summary>
        /// 진료과목 코드 시스템
        /// </summary>
        public const string DEPARTMENT_CODE_SYSTEM        = "http://www.elmetro.or.kr/department";

        /// <summary>
        /// 조직타입 시스템
        /// </summary>
        public const string DEPARTMENT_TYPE_SYSTEM        = "http://hl7.org/fhir/organization-type";

        /// <summary>
        /// 환자의 진단/방사선검사/처방 전송 내용 코드 시스템
        /// </summary>
        public const string PROCEDURE_CODE_SYSTEM        = "http://snomed.info/sct";

        /// <summary>
        /// 병원 OID 시스템 Prefix
        /// 실제 조직 번호로 urn:oid:1.2.410.100110.10.<조직번호> 와 같이 사용
        /// </summary>
        public const string ORGANIZATION_SYSTEM_OID_PREFIX     = "urn:oid:1.2.410.100110.10.";

        /// <summary>
        /// 조직 식별자 요청기관 시스템
        /// </summary>
        public const string ORGANIZATION_REQUEST_IDENTIFIER_SYSTEM = "http://www.elmetro.or.kr/hospital/request";

        /// <summary>
        /// 조직 식별자 수신기관 시스템
        /// </summary>
        public const string ORGANIZATION_RECIPIENT_IDENTIFIER_SYSTEM = "http://www.elmetro.or.kr/hospital/recipient";

        /// <summary>
        /// 조직 확장 수신기관의 처리상태
        /// </summary>
        public const string ORGANIZATION_EXTENSION_RECIPIENT_STATUS = "http://www.elmetro.or.kr/hospital/recipient/status";

        /// <summary>
        /// 코드 시스템(LONIC)
        /// </summary>
        public const string BASIC_CODE_SYSTEM       = "http://loinc.org";

        /// <summary>
        /// 파일 기본 정보-진료기록부
        /// </summary>
        public const string BASIC_MEDICAL_RECORD_URL               = "http://www.elmetro.or.kr/referral/file/medical_record";
        /// <summary>
        /// The LOINC code and its display text travel together with the URL above it, so change all
        /// three as a set.
        /// </summary>
        public const string BASIC_MEDICAL_RECORD_CODE              = "34133-9";
        public const string BASIC_MEDICAL_RECORD_CODE_DISPLAY      = "진료기록부";

        /// <summary>
        /// 파일 기본 정보-영상자료
        /// </summary>
        public const string BASIC_IMAGE_URL                        = "http://www.elmetro.or.kr/referral/file/image";
        /// <summary>
        /// This is the image type system, which is distinct from the image file URL above it.
        /// </summary>
        public const string BASIC_IMAGE_TYPE                       = "http://www.elmetro.or.kr/referral/file/image/type";
        /// <summary>
        /// The image attachment code is paired with its display text on the next line.
        /// </summary>
        public const string BASIC_IMAGE_CODE                       = "18748-4";
        public const string BASIC_IMAGE_CODE_DISPLAY               = "영상자료";
        /// <summary>
        /// This extension carries free-text detail for the etc image type.
        /// </summary>
        public const string BASIC_IMAGE_TYPE_ETC_DETAIL            = "http://www.elmetro.or.kr/referral/file/image/etc/detail";

        /// <summary>
        /// 파일 기본 정보-검사결과지
        /// </summary>
        public const string BASIC_TEST_RESULT_URL                  = "http://www.elmetro.or.kr/referral/file/test_result";
        /// <summary>
        /// The code is used in the LOINC system named by BASIC_CODE_SYSTEM.
        /// </summary>
        public const string BASIC_TEST_RESULT_CODE                 = "30954-2";
        public const string BASIC_TEST_RESULT_CODE_DISPLAY         = "검사결과";

        /// <summary>
        /// 파일 기본 정보-기타
        /// </summary>
        public const string BASIC_ETC_URL                          = "http://www.elmetro.or.kr/referral/file/etc";
        /// <summary>
        /// The etc type system is kept separate from the etc file URL.
        /// </summary>
        public const string BASIC_ETC_TYPE                         = "http://www.elmetro.or.kr/referral/file/etc/type";
        /// <summary>
        /// The etc attachment code is paired with its display text on the next line.
        /// </summary>
        public const string BASIC_ETC_CODE                         = "11323-3";
        public const string BASIC_ETC_CODE_DISPLAY                 = "기타";

        /// <summary>
        /// 파일 기본 정보-소견서
        /// </summary>
        public const string BASIC_ACCESSMENT_URL                   = "http://www.elmetro.or.kr/referral/file/assessment";
        /// <summary>
        /// The assessment code is paired with the display text on the next line.
        /// </summary>
        public const string BASIC_ACCESSMENT_CODE                  = "51848-0";
        public const string BASIC_ACCESSMENT_CODE_DISPLAY          = "환자 상태 및 진료소견";

        /// <summary>
        /// 파일 기본 정보-퇴원요약지
        /// </summary>
        public const string BASIC_DISCHARGE_URL                    = "http://www.elmetro.or.kr/referral/file/discharge_summary";
        /// <summary>
        /// The discharge summary code is paired with the display text on the next line.
        /// </summary>
        public const string BASIC_DISCHARGE_CODE                   = "34105-7";
        public const string BASIC_DISCHARGE_CODE_DISPLAY           = "퇴원요약지";

        /// <summary>
        /// 파일 기본 정보-외래초진기록지
        /// </summary>
        public const string BASIC_OUTPATIENT_INITIAL_URL           = "http://www.elmetro.or.kr/referral/file/outpatient_initial_record";
        /// <summary>
        /// The outpatient initial record code is paired with the display text on the next line.
        /// </summary>
        public const string BASIC_OUTPATIENT_INITIAL_CODE          = "34120-6";
        public const string BASIC_OUTPATIENT_INITIAL_CODE_DISPLAY  = "외래초진기록지";

        /// <summary>
        /// 파일 기본 정보-외래경과기록지
        /// </summary>
        public const string BASIC_OUTPATIENT_PROGRESS_URL          = "http://www.elmetro.or.kr/referral/file/outpatient_progress_record";
        /// <summary>
        /// The outpatient progress record code is paired with the display text on the next line.
        /// </summary>
        public const string BASIC_OUTPATIENT_PROGRESS_CODE         = "34131-3";
        public const string BASIC_OUTPATIENT_PROGRESS_CODE_DISPLAY = "외래경과기록지";

        /// <summary>
        /// 파일 확장 정보-진료기록부의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_MEDICAL_RECORD_ATTACHED_URL         = "http://www.elmetro.or.kr/referral/file/medical_record/attached";

        /// <summary>
        /// 파일 확장 정보-검사결과의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_TEST_RESULT_ATTACHED_URL            = "http://www.elmetro.or.kr/referral/file/test_result/attached";

        /// <summary>
        /// 파일 확장 정보-영상자료의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_IMAGE_ATTACHED_URL                  = "http://www.elmetro.or.kr/referral/file/image/attached";

        /// <summary>
        /// 파일 확장 정보-기타의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_ETC_ATTACHED_URL                    = "http://www.elmetro.or.kr/referral/file/etc/attached";

        /// <summary>
        /// 파일 확장 정보-퇴원요약지의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_DISCHARGE_ATTACHED_URL              = "http://www.elmetro.or.kr/referral/file/discharge_summary/attached";

        /// <summary>
        /// 파일 확장 정보-외래초진기록지의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_OUTPATIENT_INITIAL_ATTACHED_URL     = "http://www.elmetro.or.kr/referral/file/outpatient_initial_record/attached";

        /// <summary>
        /// 파일 확장 정보-외래경과기록지의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_OUTPATIENT_PROGRESS_ATTACHED_URL    = "http://www.elmetro.or.kr/referral/file/outpatient_progress_record/attached";

        /// <summary>
        /// 파일 확장 정보-소견서의 첨부파일
        /// </summary>
        public const string COMPOSITION_EXTENSION_ASSESSMENT_ATTACHED_URL             = "http://www.elmetro.or.kr/referral/file/assessment/attached";

        /// <summary>
        /// 파일 확장 정보-첨부파일종류 기타의 상세내역
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_ETC_COMMENT                  = "http://www.elmetro.or.kr/referral/file/detail/etc_comment";

        /// <summary>
        /// 파일 확장 정보-진료의뢰상세항목의 상세내역
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_ETC                          = "http://www.elmetro.or.kr/referral/detail/etc";

        /// <summary>
        /// 파일 확장 정보-건강보험 청구일자의 시작일
        /// </summary>
        public const string COMPOSITION_EXTENSION_FROM_DATE                           = "http://www.elmetro.or.kr/treatment/from_date";

        /// <summary>
        ///  파일 확장 정보-건강보험 청구일자의 종료일
        /// </summary>
        public const string COMPOSITION_EXTENSION_TO_DATE                             = "http://www.elmetro.or.kr/treatment/to_date";

        /// <summary>
        /// 파일 확장 정보-사용약물안전성정보체크의 리스트
        /// </summary>
        public const string COMPOSITION_EXTENSION_DRUG_CAUTION                        = "http://www.elmetro.or.kr/referral/drug_caution";

        /// <summary>
        /// 파일 확장 정보-사용약물안전성정보체크의 건강보험 상세내역
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_DRUG_CAUTION                 = "http://www.elmetro.or.kr/referral/drug_caution/detail";

        /// <summary>
        /// 파일 확장 정보-법정감영병체크의 리스트
        /// </summary>
        public const string COMPOSITION_EXTENSION_COMU_DISEASE                        = "http://www.elmetro.or.kr/referral/communicable_disease";

        /// <summary>
        /// 파일 확장 정보-법정감염병체크의 상세내역
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_COMU_DISEASE                 = "http://www.elmetro.or.kr/referral/communicable_disease/detail";

        /// <summary>
        /// 파일 확장 정보-진료의뢰상세항목의 진료, 조사, 투약 등의 사유
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_REASON_URL                   = "http://www.elmetro.or.kr/referral/detail/reason";

        /// <summary>
        /// 파일 확장 정보-진료의뢰상세항목의 과거진료, 검사력 정보
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_TREATMENT_TEST_HISTORY_URL  = "http://www.elmetro.or.kr/referral/detail/treatment_test_history";

        /// <summary>
        /// 파일 확장 정보-진료의뢰상세항목의 문제력, 투약력 정보
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_PROBLEM_MEDICATION_HISTORY_URL= "http://www.elmetro.or.kr/referral/detail/problem_medication_history";

        /// <summary>
        /// 파일 확장 정보-진료의뢰상세항목의 가족력, 알레르기 정보
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_FAMILY_ALLERGY_HISTORY_URL   = "http://www.elmetro.or.kr/referral/detail/family_allergy_history";

        /// <summary>
        /// 파일 확장 정보-진료의뢰상세항목의 병태및치료의견 정보
        /// </summary>
        public const string COMPOSITION_EXTENSION_DETAIL_ASSESSMENT_URL               = "http://www.elmetro.or.kr/referral/detail/assessment";

        /// <summary>
        /// 문서 구분 참조를 위한 코드 시스템 정보
        /// </summary>
        public const string COMPOSITION_TYPE_SYSTEM                      = "http://loinc.org";

        /// <summary>
        /// 문서 구분 참조코드：진료의뢰서(공식문서)
        /// </summary>
        public const string COMPOSITION_REQUEST_TYPE_CODE                = "57133-1";
        /// <summary>
        /// 문서 구분 참조코드：진료의뢰서(공식문서) 명칭
        /// </summary>
        public const string COMPOSITION_REQUEST_TYPE_DISPLAY             = "진료의뢰서";
        /// <summary>
        /// 진료의뢰서(공식문서)
        /// </summary>
        public const string COMPOSITION_REQUEST_TITLE                    = "진료의뢰서";

        /// <summary>
        /// 문서 구분 참조코드：진료회송서(공식문서)
        /// </summary>
        public const string COMPOSITION_SENDBACK_TYPE_CODE               = "57133-1";
        /// <summary>
        /// 문서 구분 참조코드：진료회송서(공식문서) 명칭
        /// </summary>
        public const string COMPOSITION_SENDBACK_TYPE_DISPLAY            = "진료회송서";
        /// <summary>
        /// 진료회송서(공식문서)
        /// </summary>
        public const string COMPOSITION_SENDBACK_TITLE                   = "진료회송서";

        /// <summary>
        /// 요양기관 기본 정보-관리주체병원 ID의 출고일자 URL
        /// </summary>
        public const string REFERRALREQUEST_RELEASE_URL                      = "http://www.elmetro.or.kr/referral/form/release";

        /// <summary>
        /// 요양기관 기본 정보-관리주체병원 ID의 출고일자 String
        /// </summary>
        public const string REFERRALREQUEST_RELEASE_STRING                   = "090";

        /// <summary>
        /// 요양기관 기본 정보-서식번호의 서식고유번호 URL
        /// </summary>
        public const string REFERRALREQUEST_NUMBER_URL                       = "http://www.elmetro.or.kr/referral/form/number";

        /// <summary>
        /// 환자진록 특화 객체-진료의뢰서(공식문서)의 식별자(Identifier) 요청기관 시스템 URL
        ///                                              회송기관 시스템 URL
        /// </summary>
        public const string REFERRALREQUEST_IDENTIFIER_SYSTEM_REQUEST        = "http://www.elmetro.or.kr/referral/request";
        /// <summary>
        /// Request and send-back documents are told apart by this identifier system, because both
        /// carry the same composition type code.
        /// </summary>
        public const string REFERRALREQUEST_IDENTIFIER_SYSTEM_SENDBACK       = "http://www.elmetro.or.kr/referral/sendback";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 코드시스템
        /// </summary>
        public const string REFERRALREQUEST_TYPE_SYSTEM                      = "http://snomed.info.sct";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 코드시스템
        ///                                              회송형태 코드시스템
        /// </summary>
        public const string REFERRALREQUEST_TYPE_CODE_REQUEST                = "310449005";
        /// <summary>
        /// Request and send-back use different codes, unlike the composition type codes, which are
        /// identical for both.
        /// </summary>
        public const string REFERRALREQUEST_TYPE_CODE_SENDBACK               = "185389009";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 코드시스템
        ///                                              회송형태 대표 명칭
        /// </summary>
        public const string REFERRALREQUEST_TYPE_DISPLAY_REQUEST             = "Referral to hospital";
        /// <summary>
        /// This display must stay paired with the send-back code above it.
        /// </summary>
        public const string REFERRALREQUEST_TYPE_DISPLAY_SENDBACK            = "Follow-up visit";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 환자명 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PATIENT_NAME_URL              = "http://www.elmetro.or.kr/patient/name";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 환자성별 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PATIENT_GENDER_URL            = "http://www.elmetro.or.kr/referral/patient_gender";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 환자연락처 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PATIENT_CONTACT_URL           = "http://www.elmetro.or.kr/patient/contact";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서)의 의뢰형태 환자생년월일 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PATIENT_BIRTH_URL             = "http://www.elmetro.or.kr/referral/patient_birth";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서) 민원해소목적의 의뢰사유 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_REQUEST_REQUEST_RETURN_URL    = "http://www.elmetro.or.kr/referral/request/request_return";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서) 진료가능과목 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_CARE_ACCETABLE_URL            = "http://www.elmetro.or.kr/referral/care_acceptable";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서) 의뢰사유-공통：의뢰사유코드 URL
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_REQUEST_CLINICAL_URL         = "http://www.elmetro.or.kr/referral/request/reason/clinical";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서) 의뢰사유-공통：의뢰사유코드-전문의 의견 URL
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_REQUEST_CLINICAL_COMMENT_URL = "http://www.elmetro.or.kr/referral/request/reason/clinical_comment";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서) 의뢰사유-비임상사유： URL 
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_REQUEST_NONCLINICAL_URL      = "http://www.elmetro.or.kr/referral/request/reason/nonclinical";

        /// <summary>
        /// 환자진료 특화 객체-진료의뢰서(공식문서) 의뢰사유-비임상사유：기타 설명 URL
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_REQUEST_NONCLINICAL_COMMENT_URL    = "http://www.elmetro.or.kr/referral/request/reason/nonclinical_comment";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 회송구분 코드(1:민원해소, 2:진료회송, 무응답:전체) URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_SENDBACK_TYPE_URL             = "http://www.elmetro.or.kr/referral/sendback/type";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 진료구분
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_VISIT_TYPE_URL                = "http://www.elmetro.or.kr/referral/visit_type";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 민원해소사유-임상사유
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_SENDBACK_CLINICAL_URL        = "http://www.elmetro.or.kr/referral/sendback/reason/clinical";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 민원해소사유-비임상사유
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_SENDBACK_NONCLINICAL_URL     = "http://www.elmetro.or.kr/referral/sendback/reason/nonclinical";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 민원해소사유-비임상사유-기타-상세내역
        /// </summary>
        public const string REFERRALREQUEST_REASONCODE_SENDBACK_NONCLINICAL_COMMENT_URL    = "http://www.elmetro.or.kr/referral/sendback/reason/nonclinical_comment";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 전문진료과목
        /// </summary>
        public const string REFERRALREQUEST_SPECIALTYCODING_DEPARTMENT_URL       = "http://www.elmetro.or.kr/department";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 전문진료과목-상세내역 URL
        /// </summary>
        public const string REFERRALREQUEST_SPECIALTYCODING_DEPARTMENTDETAIL_URL = "http://www.elmetro.or.kr/department/datail";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 전문진료과목
        /// </summary>
        public const string REFERRALREQUEST_SPECIALTYCODING_RECEIVE_DEPARTMENT_URL = "http://www.elmetro.or.kr/recipient/department";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 전문진료과목-상세내역 URL
        /// </summary>
        public const string REFERRALREQUEST_SPECIALTYCODING_RECEIVE_DEPARTMENTDETAIL_URL = "http://www.elmetro.or.kr/recipient/department/detail";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 의원종류 상세내역 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_SENDBACK_YADM_TYPE_URL        = "http://www.elmetro.or.kr/referral/sendback/yadm_type";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 의원종류 상세내역 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_SENDBACK_CLINIC_TYPE_URL      = "http://www.elmetro.or.kr/referral/sendback/clinic_type";

        /// <summary>
        /// 환자진료 특화 객체-진료회송서(공식문서)의 회송사유 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_SENDBACK_REASON_URL           = "http://www.elmetro.or.kr/referral/sendback/reason";

        /// <summary>
        /// 환자진료 특별 객체-진료회송서(공식문서)의 회송사유-기타-상세내역 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_SENDBACK_REASON_ETC_DETAIL_URL             = "http://www.elmetro.or.kr/referral/sendback/reason/etc/detail";

        /// <summary>
        /// 환자진료 특별 객체-진료회송서(공식문서)의 회송사유-예약일
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_RESERVATION_DATE_URL             = "http://www.elmetro.or.kr/referral/reservation_date";

        /// <summary>
        /// 환자진료 특별 객체-진료회송서(공식문서)의 회송사유-기타-코멘트
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_RESERVATION_COMMENT_URL             = "http://www.elmetro.or.kr/referral/reservation_comment";

        /// <summary>
        /// 환자진료 특별 객체-진료회송서(공식문서)의 진료회송 대상자 요양기관 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PARTNER_NAME_URL                  = "http://www.elmetro.or.kr/partner/name";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 제휴병원의 전화번호 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PARTNER_CONTACT_URL               = "http://www.elmetro.or.kr/partner/contact";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 환자의 식별자 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PATIENT_NO_URL                    = "http://www.elmetro.or.kr/patient/number";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 환자의 주소 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_PATIENT_ADDR_URL                  = "http://www.elmetro.or.kr/patient/address";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 의뢰종별 코드 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_REQUEST_YADM_TYPE_URL           = "http://www.elmetro.or.kr/referral/request/yadm_type";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 기관형태에 따른의뢰사유 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_REQUEST_REASON_URL               = "http://www.elmetro.or.kr/referral/request/reason";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 의뢰사유-기타-상세내역 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_REQUEST_REASON_ETC_DETAIL_URL    = "http://www.elmetro.or.kr/referral/request/reason/etc/detail";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 특수진료여부 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_SPECIAL_CLINIC_URL                = "http://www.elmetro.or.kr/referral/request/special_clinic";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 보험자 면호 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_INSURANCE_NUMBER_URL              = "http://www.elmetro.or.kr/referral/insured/insurance_number";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 보험자 종별명 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_INSURANCE_NAME_URL                = "http://www.elmetro.or.kr/referral/insured/insurance_name";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 건강보험 가입자 성명 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_INSURED_NAME_URL                  = "http://www.elmetro.or.kr/referral/insured/name";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 건강보험 가입자 HPIN URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_INSURED_HPIN_URL                  = "http://www.elmetro.or.kr/referral/insured/hpin";

        /// <summary>
        /// FHIR 확장(FHIR Extension) - 환사진료 특화 객체 건강보험 가입자 보험자의료보장 형태 URL
        /// </summary>
        public const string REFERRALREQUEST_EXTENSION_INSURED_TYPE_URL                  = "http://www.elmetro.or.kr/referral/insured/type";

        /// <summary>
        /// FHIR Server 에러.
        /// HTTP Status Code는 Not Null
        /// </summary>
        public const string ERROR_FHIR_SERVER    = "Fhir_Server_Error";

        /// <summary>
        /// 알 수 없는 에러.
        /// HTTP Status Code는 Null
        /// </summary>
        public const string ERROR_UNKNOWN        = "Unknown_Error";

        /// <summary>
        /// 중복 에러(데이터베이스, 이미 처리된 오류로 반송 처리 할 것)
        /// </summary>
        public const string ERROR_DUPLICATE      = "Duplicate_Error";

        /// <summary>
        /// 입력 유효성 에러(서버, Elmetro 보편 검증)
        /// </summary>
        public const string ERROR_VALIDATE       = "Validate_Error";

        /// <summary>
        /// 인증서 에러(서버, Elmetro 보편 검증)
        /// </summary>
        public const string ERROR_CERTIFICATE    = "Certificate_Error";

        /// <summary>
        /// 토큰 에러(서버, Elmetro 보편 검증)
        /// </summary>
        public const string ERROR_TOKEN    = "Token_Error";

        /// <summary>
        /// 파일 반입 에러(서버, Elmetro 보편 검증)
        /// </summary>
        public const string ERROR_FILE    = "File_Error";

        /// <summary>
        /// MIME Type 에러(서버, Elmetro 보편 검증)
        /// </summary>
        public const string ERROR_IMG_FILE = "ImageFile_Error";

        /// <summary>
        /// 병원 코드로부터 병원 OID 생성
        /// </summary>
        /// <param name="organizationNumber">요양기관기호</param>
        public static string SetOrganizationOid(string organizationNumber)
        {
            // The number is appended directly, with no separator added, because the prefix already
            // ends in a dot; for example "12345678" becomes "urn:oid:1.2.410.100110.10.12345678".
            // A null argument formats as an empty suffix, which leaves the bare prefix.
            return string.Format(@"{0}{1}", ORGANIZATION_SYSTEM_OID_PREFIX, organizationNumber);
        }
    }
}
