-- Standard validation data (std_vld_elmetro.db) for the broker. In the product the update
-- server delivers this file as component SD; here the run command and the tests build it
-- with sqlite3 from this file.
CREATE TABLE STD_VLD_ELMETRO (
    SUPL_DATA_FOM_CD TEXT, FOM_VER TEXT, TBL_FOM_CZITM_CD TEXT, FOM_CZITM_CD TEXT,
    TBL_FOM_CZITM_NM TEXT, FOM_CZITM_NM TEXT, SORT_ORD INTEGER, ESS_YN_TP_CD TEXT,
    DATA_TY_NM TEXT, DATA_SZ INTEGER, VLD_VAL_TXT TEXT, USE_YN TEXT, HI_TBL_FOM_CZITM_CD TEXT,
    HI_FOM_CZITM_CD TEXT, LWRN_CZITM_RSTRC_TXT TEXT, DTL_TXT TEXT, USE_STA_DD TEXT,
    USE_END_DD TEXT, CHG_NTFC_DD TEXT, CRE_DT TEXT, HI_TBL_FOM_CZITM_NM TEXT,
    HI_FOM_CZITM_NM TEXT, MAX_ROW_CNT INTEGER);
INSERT INTO STD_VLD_ELMETRO VALUES
 ('EF001', '1', 'T01', 'PAT_NM', '환자정보', '환자성명', 1, 'Y', 'VARCHAR', 20, NULL, 'Y', NULL, NULL, NULL, NULL, '20000101', '99991231', NULL, '20200101', NULL, NULL, 1),
 ('EF001', '1', 'T01', 'DIAG_TXT', '환자정보', '진단내용', 2, 'N', 'VARCHAR', 10, NULL, 'Y', NULL, NULL, NULL, NULL, '20000101', '99991231', NULL, '20200101', NULL, NULL, 1),
 ('EF001', '0', 'T01', 'OLD_ITEM', '환자정보', '폐지항목', 3, 'Y', 'VARCHAR', 5, NULL, 'Y', NULL, NULL, NULL, NULL, '20000101', '20001231', NULL, '20000101', NULL, NULL, 1);
CREATE TABLE TBL_COMM_ELMETRO (COMM_TY_CD TEXT, COMM_CD TEXT, COMM_CD_NM TEXT);
INSERT INTO TBL_COMM_ELMETRO VALUES
 ('MSG_CD', 'error.agent.required', '{0}({1}) 항목은 필수입니다.'),
 ('MSG_CD', 'error.agent.size', '{0}({1}) 항목은 {2}자를 넘을 수 없습니다.'),
 ('MSG_CD', 'error.agent.selectError', '조회 중 오류가 발생하였습니다.'),
 ('MSG_CD', 'error.agent.saveError', '저장 중 오류가 발생하였습니다.'),
 ('MSG_CD', 'error.agentupdate.update', '업데이트 확인 중 통신 오류가 발생하였습니다. ({0})'),
 ('MSG_CD', 'msg.agentupdate.completed', '{0} 파일(버전 {1})을 내려받았습니다.'),
 ('CUS_VLD_CHK_YN', 'Y', '사용자 검증 사용');
