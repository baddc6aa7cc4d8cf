using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Elmetro.Ef.Broker.Util
{
    /// <summary>
    /// 일자별 로그 파일(Log_yyyy-MM-dd.txt)에 기록한다. 항상 GetSafeUninitializedObject 로 만들어지므로
    /// 생성자나 필드 초기화에 기대지 않는다.
    /// </summary>
    [Guid("5C1E3B52-7A0D-4B8E-9C1F-3D2A6E4B8F01")]
    public class LogUtil
    {
        /// <summary>
        /// The lock is static, so it exists even when an instance is made without a constructor. It
        /// serializes appends from all instances in this process.
        /// </summary>
        private static readonly object _lock = new object();

        public void SaveErrorLog(string message, string logger, string level)
        {
            SaveErrorLog(new List<string> { message }, logger, level);
        }

        public void SaveErrorLog(List<string> messages, string logger, string level)
        {
            // Any failure, including a null list, is swallowed, so logging never throws to the
            // caller.
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (string message in messages)
                {
                    sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} - {3}", DateTime.Now, level, logger, message).AppendLine();
                }
                // The date is read once per call, so every line of one batch goes to one file,
                // even across midnight.
                string file = Path.Combine(Application.StartupPath, string.Format("Log_{0:yyyy-MM-dd}.txt", DateTime.Now));
                lock (_lock)
                {
                    File.AppendAllText(file, sb.ToString(), Encoding.UTF8);
                }
            }
            catch
            {
            }
        }
    }
}
