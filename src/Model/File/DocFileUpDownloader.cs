using System;
using System.IO;
using System.Text;
using Elmetro.Ef.Broker.Enum;
using Elmetro.Ef.Broker.Extension;
using Elmetro.Ef.Broker.Model.Response;
using Elmetro.Ef.Broker.Util;
using Newtonsoft.Json;

namespace Elmetro.Ef.Broker.Model.File
{
    /// <summary>
    /// 파일서버 첨부파일 업로드(multipart/form-data) / 다운로드
    /// </summary>
    public class DocFileUpDownloader : HttpUtil
    {
        /// <summary>
        /// The whole multipart body is built in memory before the request is sent. The response
        /// JSON is deserialized into T.
        /// </summary>
        public T Upload<T>(DocFileInfo fileInfo)
        {
            // The boundary is the clock ticks in hex, e.g. ticks 255 give "----ElmetroBoundaryff".
            // It must not occur in any field value or in the file's bytes.
            string boundary = "----ElmetroBoundary" + DateTime.Now.Ticks.ToString("x");
            using (MemoryStream body = new MemoryStream())
            {
                // Values are written raw, without escaping. A null value gives an empty field,
                // because string.Format writes null as empty.
                WriteField(body, boundary, "apndDataNo", fileInfo.ApndDataNo);
                WriteField(body, boundary, "apndFileNm", fileInfo.ApndFileNm);
                WriteField(body, boundary, "formtype", fileInfo.formtype);
                WriteField(body, boundary, "docType", fileInfo.DocType);
                WriteField(body, boundary, "insupTpCd", fileInfo.InsupTpCd);
                WriteField(body, boundary, "fomRefBizTpCd", fileInfo.FomRefBizTpCd);

                // The file part comes after all text fields. Its filename is ApndFileNm, not the
                // name of the local file.
                WriteText(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n", boundary, fileInfo.ApndFileNm));
                byte[] file = System.IO.File.ReadAllBytes(fileInfo.LocalFilePth);
                body.Write(file, 0, file.Length);
                // The boundary followed by two dashes closes the body. Without it the body is
                // incomplete.
                WriteText(body, string.Format("\r\n--{0}--\r\n", boundary));

                string response = RequestUpload(HHttpRequestMethodEnum.POST, "multipart/form-data; boundary=" + boundary, body.ToArray());
                return JsonConvert.DeserializeObject<T>(response);
            }
        }

        public DocSingleResponse<DBNull> Download(string apndDataNo, string fileNo, string downloadPath)
        {
            // Url must hold the bare endpoint, because the query is appended to it.
            // Uri.EscapeDataString throws on a null id.
            Url = string.Format("{0}?apndDataNo={1}&fileNo={2}", Url, Uri.EscapeDataString(apndDataNo), Uri.EscapeDataString(fileNo));
            // An empty path falls back to a name built from the ids. For example, apndDataNo A1
            // and fileNo 2 give "A1_2", which goes through GetDownFileName.
            return DownloadTo(string.IsNullOrEmpty(downloadPath) ? FileExtension.GetDownFileName(apndDataNo + "_" + fileNo) : downloadPath);
        }

        public DocSingleResponse<DBNull> downRvStdInqFile(string apndGrpDocNo, string apndFileId, string downloadPath)
        {
            Url = string.Format("{0}?apndGrpDocNo={1}&apndFileId={2}", Url, Uri.EscapeDataString(apndGrpDocNo), Uri.EscapeDataString(apndFileId));
            return DownloadTo(string.IsNullOrEmpty(downloadPath) ? FileExtension.GetDownFileName(apndFileId) : downloadPath);
        }

        private DocSingleResponse<DBNull> DownloadTo(string path)
        {
            // FileMode.Create overwrites an existing file. The stream is closed before Result is
            // set, and Result is true whenever no exception was thrown.
            using (FileStream output = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                RequestDownload("application/octet-stream", output);
            }
            return new DocSingleResponse<DBNull>() { Result = true };
        }

        private static void WriteField(Stream body, string boundary, string name, string value)
        {
            WriteText(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, name, value));
        }

        private static void WriteText(Stream body, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            body.Write(bytes, 0, bytes.Length);
        }
    }
}
