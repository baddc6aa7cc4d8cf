// Stand-in for the e-Form validation of Elmetro.Ef.Eform.dll: it applies the standard rules that
// DocService.GetStdVldData returns (table 0 of std_vld_elmetro.db) to the form's items.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Elmetro.Ef.Broker.Contract.Impl;
using Newtonsoft.Json.Linq;

namespace ELMETRO.EformEntry.Util
{
    public class Validation
    {
        /// <summary>Form JSON into a DataSet: table "metadata" and table "elements", one row each.</summary>
        public bool SetValueData(string json, ref string message, ref DataSet data)
        {
            JObject form;
            try
            {
                form = JObject.Parse(json);
            }
            catch (Exception e)
            {
                message = "양식 JSON 형식이 올바르지 않습니다: " + e.Message;
                return false;
            }
            foreach (string part in new[] { "metadata", "elements" })
            {
                DataTable table = data.Tables.Add(part);
                DataRow row = table.NewRow();
                foreach (JProperty item in (form[part] as JObject ?? new JObject()).Properties().Where(p => p.Value is JValue))
                {
                    table.Columns.Add(item.Name);
                    row[item.Name] = item.Value.ToString();
                }
                table.Rows.Add(row);
            }
            return true;
        }

        /// <summary>Required items (ESS_YN_TP_CD = 'Y') and sizes (DATA_SZ) of the form's SUPL_DATA_FOM_CD.</summary>
        public bool ValidationCheck(DataSet data, StringBuilder errors, List<string> results)
        {
            DataSet rules = null;
            string error = string.Empty;
            if (!new DocService().GetStdVldData(ref rules, ref error) || rules.Tables.Count < 2)
            {
                errors.AppendLine("표준 검증 정보를 읽을 수 없습니다. " + error);
                results.Add(errors.ToString());
                return false;
            }
            DataRow metadata = data.Tables["metadata"].Rows[0];
            string formCode = metadata.Table.Columns.Contains("SUPL_DATA_FOM_CD") ? metadata["SUPL_DATA_FOM_CD"].ToString() : "";
            DataRow elements = data.Tables["elements"].Rows[0];
            foreach (DataRow rule in rules.Tables[0].Select("SUPL_DATA_FOM_CD = '" + formCode.Replace("'", "''") + "'"))
            {
                string item = rule["FOM_CZITM_CD"].ToString();
                string value = elements.Table.Columns.Contains(item) ? elements[item].ToString() : "";
                int size = rule["DATA_SZ"] == DBNull.Value ? 0 : Convert.ToInt32(rule["DATA_SZ"]);
                string failure = null;
                if (rule["ESS_YN_TP_CD"].ToString() == "Y" && value.Trim().Length == 0)
                    failure = Message(rules.Tables[1], "error.agent.required", rule["FOM_CZITM_NM"], item, size);
                else if (size > 0 && value.Length > size)
                    failure = Message(rules.Tables[1], "error.agent.size", rule["FOM_CZITM_NM"], item, size);
                if (failure != null)
                {
                    errors.AppendLine(failure);
                    results.Add(failure);
                }
            }
            return errors.Length == 0;
        }

        private static string Message(DataTable messages, string code, params object[] args)
        {
            DataRow text = messages.Select("COMM_TY_CD = 'MSG_CD' and COMM_CD = '" + code + "'").FirstOrDefault();
            return text == null ? code + " " + string.Join(" ", args) : string.Format(text["COMM_CD_NM"].ToString(), args);
        }
    }
}
