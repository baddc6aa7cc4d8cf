/*
 * Loads validation rules and message texts from SQLite files under the application's data folder
 * and formats coded messages from them. GetStdVldData must run first: it fills the shared DataSet
 * with the date-filtered rule rows and the common code table. GetFreeData then opens a second
 * database named by the decrypted Ykiho setting, overlays its common codes onto table 1 and places
 * its free rules at index 2. SetMessage reads table 1 to turn a message code plus arguments into
 * display text. Failures surface through IsConnected, HasFreeData and StrErrMsg, except for errors
 * other than SQLiteException during the standard load.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Data.SQLite;

namespace Elmetro.Ef.Broker.Util
{
    [Guid( "95A79B98-E028-4D0E-A4A4-5A8B2F3F3F4C" ) ]
    public class MessageUtil
    {
        /// <summary>
        /// Starts as an empty DataSet, so SetMessage returns bare codes until GetStdVldData
        /// replaces it with the loaded tables.
        /// </summary>
        private DataSet _dsData = new DataSet();
        private bool _isConnected;
        private bool _hasFreeData;
        private string _strErrMsg = string.Empty;

        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
        }

        public bool HasFreeData
        {
            get
            {
                return _hasFreeData;
            }
        }

        public DataSet DsData
        {
            get
            {
                return _dsData;
            }
        }

        public string StrErrMsg
        {
            get
            {
                return _strErrMsg;
            }
        }

        /// <summary>
        /// Reads the Ykiho app setting and decrypts it on every access. A missing setting makes
        /// ToString throw NullReferenceException.
        /// </summary>
        public string Ykiho
        {
            get
            {
                return EncryptionUtil.DecryptStringFromBytes(ConfigurationManager.AppSettings[ "Ykiho" ].ToString( ) );
            }
        }

        public MessageUtil(  )
        {

        }

        /// <summary>
        /// Runs two statements in one batch. The returned DataSet is expected to hold the rules at
        /// index 0 and TBL_COMM_ELMETRO at index 1, and SetMessage and GetFreeData read the tables
        /// by those positions.
        /// </summary>
        public void GetStdVldData(  )
        {
            // Set before the query and cleared only when a SQLiteException is caught. Any other
            // exception leaves it true and escapes the method.
            _isConnected = true;

            StringBuilder oBldMsg = new StringBuilder( );
            StringBuilder oBldQry = new StringBuilder( );

            DBUtil oDbClient = new DBUtil();

            // Path.Combine with a single argument returns the startup folder unchanged.
            String sDBPath = Path.Combine(Application.StartupPath);

            // The where clause turns today's local date into eight digits, year then month then
            // day. It keeps the rows whose USE_STA_DD and USE_END_DD bracket that value, inclusive
            // and compared as text, so both columns must use the same eight-digit form.
            oBldQry.Append( @"
                    select	SUPL_DATA_FOM_CD
	                    ,	FOM_VER
	                    ,	TBL_FOM_CZITM_CD
	                    ,	FOM_CZITM_CD
	                    ,	TBL_FOM_CZITM_NM
	                    ,	FOM_CZITM_NM
	                    ,	SORT_ORD
	                    ,	ESS_YN_TP_CD
	                    ,	DATA_TY_NM
	                    ,	DATA_SZ
	                    ,	VLD_VAL_TXT
	                    ,	USE_YN
	                    ,	HI_TBL_FOM_CZITM_CD
	                    ,	HI_FOM_CZITM_CD
	                    ,	LWRN_CZITM_RSTRC_TXT
	                    ,	DTL_TXT
	                    ,	USE_STA_DD
	                    ,	USE_END_DD
	                    ,	CHG_NTFC_DD
	                    ,	CRE_DT
                        ,   HI_TBL_FOM_CZITM_NM
                        ,   HI_FOM_CZITM_NM
                        ,   MAX_ROW_CNT
                      from	STD_VLD_ELMETRO
                     where  REPLACE(DATE('now', 'localtime'), '-', '') BETWEEN USE_STA_DD AND USE_END_DD
                     order	by	SUPL_DATA_FOM_CD
		                    ,	FOM_VER
		                    ,	SORT_ORD;
 
                " );
            // AppendLine after the first statement's semicolon forms a second result set, which
            // ExecuteReaders is expected to return as the second table.
            oBldQry.AppendLine( @"select * from TBL_COMM_ELMETRO" );

            try
            {
                oDbClient.ConnectionString = string.Format( @"Data Source={0}{1}", sDBPath, @"\data\std_vld_elmetro.db; Version = 3;" );
                _dsData = oDbClient.ExecuteReaders( oBldQry.ToString( )  );
            }
            catch ( SQLiteException ex )
            {
                _isConnected = false;
                oBldMsg.AppendLine( ex.Message );
            }

            // Empty on success and the SQLite message otherwise; each call overwrites the previous
            // text.
            _strErrMsg = oBldMsg.ToString(  );
        }

        /// <summary>
        /// 자유롭게 사용할 수 있는 유효성 검사
        /// </summary>
        public void GetFreeData()
        {
            // Stays true when the provider file or its tables are missing. Only an exception
            // clears it, so it signals an absence of failure, not that rules were found.
            _hasFreeData = true;

            DataTable dtFreeData = new DataTable( );
            StringBuilder oBldMsg = new StringBuilder( );

            DBUtil oDbClient = new DBUtil( );

            String sDBPath = Path.Combine(Application.StartupPath);

            try
            {
                // Any failure from here on, including a missing Ykiho setting, falls to the catch
                // below.
                string sFilePath = string.Format( @"{0}\data\{1}.db", sDBPath, Ykiho );

                FileInfo oFileInfo = new FileInfo( sFilePath );

                if ( oFileInfo.Exists )
                {
                    // File Exists
                    oDbClient.ConnectionString = string.Format( "Data Source={0}{1}", sFilePath, @"; Version = 3;" );

                    DataTable dtTable = oDbClient.ExecuteReader( "select * from sqlite_master where type = 'table'" );

                    if ( dtTable.Rows.Count > 0 )
                    {                        
                        if ( dtTable.Select( "name = 'TBL_COMM_ELMETRO'" ).Length > 0 )
                        {
                            DataTable dtCommTable = oDbClient.ExecuteReader( @"select * from TBL_COMM_ELMETRO" );

                            if ( dtCommTable.Rows.Count > 0 )
                            {
                                // The overlay happens only when the standard load produced its
                                // code table; otherwise the provider codes are ignored.
                                if ( _dsData.Tables.Count > 1 )
                                {
                                    // 주민번호, 사업자번호 체크 여부
                                    if ( _dsData.Tables[ 1 ].Columns.Contains( "COMM_TY_CD" ) == true )
                                    {
                                        DataRow[] drRows = _dsData.Tables[ 1 ].Select( @"COMM_TY_CD = 'CUS_VLD_CHK_YN'" );

                                        if ( drRows.Length > 0 )
                                        {
                                            // Removes the first standard CUS_VLD_CHK_YN row, so
                                            // that after the merge only a provider row for that
                                            // setting survives, if the file has one.
                                            _dsData.Tables[ 1 ].Rows.Remove( drRows[ 0 ] );
                                        }
                                    }

                                    // 메세지 오버라이드
                                    // Keyed on the code columns, so the merge replaces a standard row with the provider's row of the same code.
                                    _dsData.Tables[ 1 ].PrimaryKey = new[] { _dsData.Tables[ 1 ].Columns[ "COMM_TY_CD" ], _dsData.Tables[ 1 ].Columns[ "COMM_CD" ] };
                                    // Provider codes absent from the standard table are appended
                                    // as new rows. If the standard table holds duplicate code
                                    // pairs, setting the key above throws; like any error in this
                                    // block, that clears _hasFreeData.
                                    _dsData.Tables[ 1 ].Merge( dtCommTable );
                                }
                            }
                        }

                        if ( dtTable.Select( "name = 'FREE_VLD_ELMETRO'" ).Length > 0 )
                        {
                            dtFreeData = oDbClient.ExecuteReader( "select * from FREE_VLD_ELMETRO" );
                        }
                    }
                }
            }
            catch ( Exception )
            {
                _hasFreeData = false;
            }

            // Drops a free table left by an earlier call so that repeated calls keep at most one.
            // The new table lands at index 2 only when both standard tables are present.
            if ( _dsData.Tables.Count > 2 )
            {
                _dsData.Tables.RemoveAt( 2 );
            }

            // Added even when empty, so after a failure or a missing file the free slot still
            // holds a table with no rows.
            _dsData.Tables.Add( dtFreeData );
        }

        public string SetMessage( string code, params string[] args )
        {
            string sReturnMsg = code;

            // Without a loaded code table the bare code is returned.
            if ( _dsData == null || _dsData.Tables.Count < 2 )
            {
                return sReturnMsg;
            }

            if ( _dsData.Tables.Count > 1 )
            {
                if ( !_dsData.Tables[ 1 ].Columns.Contains( "COMM_TY_CD" ) || !_dsData.Tables[ 1 ].Columns.Contains( "COMM_CD" ) )
                {
                    return sReturnMsg;
                }
            }
            // Single quotes are doubled to keep the code a literal in the filter expression. A
            // null code searches for the empty code.
            DataRow[] drMsg = _dsData.Tables[ 1 ].Select( string.Format( "COMM_TY_CD = 'MSG_CD' and COMM_CD = '{0}'", ( code ?? string.Empty ).Replace( "'", "''" ) ) );

            if ( drMsg.Length > 0 )
            {
                // Only the first match is used. For code "E01", text "Field {0} is required" and
                // argument "NAME", the result is "E01 : Field NAME is required". A placeholder
                // index beyond the supplied args throws FormatException.
                sReturnMsg = sReturnMsg + " : " + string.Format( drMsg[ 0 ][ "COMM_CD_NM" ].ToString( ), args );
            }

            return sReturnMsg;
        }
    }
}
