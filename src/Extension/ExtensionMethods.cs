/*
 * Calls into an Eform assembly, which is loaded once by reflection, and returns its results as
 * JSON strings. CreateObject instantiates a type by its full name, and InvokeMethod calls a public
 * method by name. Each document wrapper chains these steps: create the service object, call the
 * named method, call ToJson on its result, and convert that to a string. A null from any step
 * makes the next step fail inside the wrapper's try, so the wrapper returns its initial value.
 */
using System;
using System.Reflection;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Elmetro.Ef.Broker.Util;


namespace Elmetro.Ef.Broker.Extension
{
    /// <summary>
    /// Reflection bridge to Elmetro.Ef.Eform.dll. Each call creates a library type by its full name
    /// and invokes its public methods by name. Failures are logged under the "Websocket" logger and
    /// become a default result, never an exception.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Shared by all calls and set only by the static constructor. If loading failed, it stays
        /// null, and every CreateObject call then fails, logs and returns null.
        /// </summary>
        private static Assembly _assembly = null;
        private static LogUtil _logUtil = null;
        private static string logger = "Websocket";

        /// <summary>
        /// Runs once, before the first use of any member of this class.
        /// </summary>
        static ExtensionMethods()
        {
            try
            {
                _logUtil = System.Runtime.Serialization.FormatterServices.GetSafeUninitializedObject(typeof(LogUtil)) as LogUtil;

                // A relative path is resolved against the process's current directory, not the
                // executable's folder. A failure is logged and leaves _assembly null.
                _assembly = Assembly.LoadFrom("Elmetro.Ef.Eform.dll");

            }
            catch (Exception e)
            {
                _logUtil?.SaveErrorLog(e.Message, logger, "ERROR");
            }
        }

        public static object CreateObject(this string name)
        {
            object obj = null;

            try
            {
                // Assembly.GetType returns null for a name not defined in the assembly, and
                // Activator.CreateInstance then throws. The type also needs a public parameterless
                // constructor.
                obj = Activator.CreateInstance(_assembly.GetType(name));
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }

            return obj;
        }

        public static object InvokeMethod(this object obj, string methodName, params object[] args)
        {
            object result = null;

            try
            {
                // GetMethod matches public methods by name alone. An unknown name gives null and a
                // NullReferenceException; an overloaded name gives AmbiguousMatchException. Called
                // on a null obj, GetType throws instead. Exceptions from the invoked method arrive
                // wrapped in TargetInvocationException, so the logged message is the wrapper's.
                result = obj.GetType().GetMethod(methodName).Invoke(obj, args);

            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");

                }
            }
            return result;
        }


        //청구데이타 생성후 Json반환
        public static string createChunaData(string ykiho, string json)
        {
            string result = string.Empty;

            try
            {
                object serviceModel = CreateObject("ELMETRO.ChunaEntry.Model.ChunaRequest");

                object[] args = new object[] { ykiho, json };
                // If createChunaData returns null, the ToJson call on null logs and returns null.
                // ToString then throws into the catch below, leaving result empty.
                result = serviceModel.InvokeMethod("createChunaData", args).InvokeMethod("ToJson").ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }

            return result;
        }

        /// <summary>
        /// 서류생성 후 Json 반환
        /// parameter로 받은 Json내에 서류가 있을경우 추가
        /// 아닐경우 새로 생성
        /// </summary>
        public static string createDoc(this string ykiho, string json)
        {
            string result = string.Empty;

            try
            {
                // Each wrapper creates a new ServiceLibrary per call and passes (ykiho, json)
                // positionally. A signature mismatch throws inside Invoke and yields an empty
                // result.
                object serviceModel = CreateObject("ELMETRO.EformEntry.Service.Library.ServiceLibrary");
                object[] args = new object[] { ykiho, json };
                result = serviceModel.InvokeMethod("createDoc", args).InvokeMethod("ToJson").ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }

            return result;
        }

        /// <summary>
        /// 임시서류생성 후 Json 반환
        /// parameter로 받은 Json내에 서류가 있을경우 추가
        /// 아닐경우 새로 생성
        /// </summary>
        public static string createTmpDoc(this string ykiho, string json)
        {
            string result = string.Empty;

            try
            {
                object serviceModel = CreateObject("ELMETRO.EformEntry.Service.Library.ServiceLibrary");
                object[] args = new object[] { ykiho, json };
                result = serviceModel.InvokeMethod("createTmpDoc", args).InvokeMethod("ToJson").ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }

            return result;
        }

        public static string updateTmpDoc(this string ykiho, string json)
        {
            string result = string.Empty;

            try
            {
                object serviceModel = CreateObject("ELMETRO.EformEntry.Service.Library.ServiceLibrary");
                object[] args = new object[] { ykiho, json };
                result = serviceModel.InvokeMethod("updateTmpDoc", args).InvokeMethod("ToJson").ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }

            return result;
        }

        /// <summary>
        /// eform 스키마 validation Check
        /// </summary>
        /// <param name="json">Eform Json</param>
        /// <param name="strErrorMessage">에러 경우의 Validation메시지</param>
        /// <returns>bool</returns>
        public static bool ValidationCheck(this string json, ref string strErrorMessage)
        {
            // Runs two library steps on one Validation object. SetValueData receives json and an
            // empty DataSet, which it can fill in place. ValidationCheck then receives that same
            // DataSet.
            bool result = false;

            try
            {
                object Util = CreateObject("ELMETRO.EformEntry.Util.Validation");

                string requestXML = string.Empty;
                DataSet dsData = new DataSet();
                List<string> strResults = new List<string>();


                // If the library declares requestXML as ref or out, Invoke copies the new value
                // back into args. That is why the failure branch reads args[1] rather than the
                // local requestXML.
                object[] args = new object[] { json, requestXML, dsData };

                // A null return from InvokeMethod fails the bool unboxing with
                // NullReferenceException and goes to the catch, giving false.
                if (!(bool)Util.InvokeMethod("SetValueData", args))
                {
                    strResults.Add(args[1].ToString());
                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");

                    return false;
                }

                StringBuilder sbError = new StringBuilder();
                args = new object[] { dsData, sbError, strResults };

                result = (bool)Util.InvokeMethod("ValidationCheck", args);

                if (!result)
                {
                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                    // strErrorMessage changes only when this validation step returns false. After
                    // a SetValueData failure or an exception, it keeps the caller's value.
                    strErrorMessage = sbError.ToString();
                }
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }


            return result;
        }

        public static string selectDocList(Dictionary<string, string> param)
        {
            string result = string.Empty;

            try
            {
                object serviceModel = CreateObject("ELMETRO.EformEntry.Service.Library.ServiceLibrary");
                string ykiho = string.Empty;
                // TryGetValue sets the out variable to null when the key is absent, overwriting
                // the empty-string initializer, so the library receives null.
                param.TryGetValue("ykiho", out ykiho);

                string rcvYr = string.Empty;
                param.TryGetValue("rcvYr", out rcvYr);

                string patNm = string.Empty;
                param.TryGetValue("patNm", out patNm);

                string patAge = string.Empty;
                param.TryGetValue("patAge", out patAge);

                string smitYn = string.Empty;
                param.TryGetValue("smitYn", out smitYn);

                string delYn = string.Empty;
                param.TryGetValue("delYn", out delYn);

                string suplDataFomCd = string.Empty;
                param.TryGetValue("suplDataFomCd", out suplDataFomCd);

                string connYn = string.Empty;
                param.TryGetValue("connYn", out connYn);

                string rcvNo = string.Empty;
                param.TryGetValue("rcvNo", out rcvNo);

                string spSnoFrom = string.Empty;
                param.TryGetValue("spSnoFrom", out spSnoFrom);

                string spSnoTo = string.Empty;
                param.TryGetValue("spSnoTo", out spSnoTo);

                string hospRno = string.Empty;
                param.TryGetValue("hospRno", out hospRno);

                string smitDtFrom = string.Empty;
                param.TryGetValue("smitDtFrom", out smitDtFrom);

                string smitDtTo = string.Empty;
                param.TryGetValue("smitDtTo", out smitDtTo);

                string currentPage = string.Empty;
                param.TryGetValue("currentPage", out currentPage);

                string recordCountPerPage = string.Empty;
                param.TryGetValue("recordCountPerPage", out recordCountPerPage);

                // These two keys are required. A missing key gives int.Parse(null), and a
                // non-numeric value gives a FormatException; either way the method returns an
                // empty string. Example: "2" and "20" become 2 and 20.
                int currentNo = int.Parse(currentPage);
                int recordCountPerNo = int.Parse(recordCountPerPage);

                // Invoke matches arguments by position only, so this order must match the library
                // method's parameters.
                object[] args = new object[] { ykiho, rcvYr, patNm, patAge, smitYn, delYn, suplDataFomCd, connYn, rcvNo, spSnoFrom, spSnoTo, hospRno, smitDtFrom, smitDtTo, currentNo, recordCountPerNo };

                result = serviceModel.InvokeMethod("selectDocList", args).InvokeMethod("ToJson").ToString();
            }
            catch (Exception e)
            {
                if (_logUtil != null)
                {
                    List<string> strResults = new List<string>();

                    strResults.Add(e.Message);

                    _logUtil.SaveErrorLog(strResults, logger, "ERROR");
                }
            }

            return result;
        }
    }
}
