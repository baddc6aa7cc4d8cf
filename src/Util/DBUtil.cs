using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.Util
{
    /// <summary>
    /// SQLite 조회. ExecuteReaders 는 문장마다 표 하나씩 담은 DataSet 을 돌려준다.
    /// </summary>
    [Guid("3A9F0B27-64C1-4E5D-8B2A-7D1C5E3F9A24")]
    public class DBUtil
    {
        public string ConnectionString { get; set; }

        private SQLiteConnection Open()
        {
            // 네이티브 라이브러리는 MONO_IOMAP 을 거치지 않으므로 경로 구분자를 맞춘다.
            SQLiteConnection connection = new SQLiteConnection(ConnectionString.Replace('\\', Path.DirectorySeparatorChar));
            connection.Open();
            return connection;
        }

        public DataSet ExecuteReaders(string sql)
        {
            DataSet ds = new DataSet();
            using (SQLiteConnection connection = Open())
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, connection))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        public DataTable ExecuteReader(string sql)
        {
            return ExecuteReaders(sql).Tables[0];
        }
    }
}
