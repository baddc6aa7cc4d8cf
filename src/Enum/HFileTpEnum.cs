using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    /// <summary>
    /// Member order matters: None takes the default zero, and each mapped file type carries its
    /// code as a string value.
    /// </summary>
    public enum HFileTpEnum
    {

    //FLDVL01	소견서
    //FLDVL02	진료기록부
    //FLDVL03	검사결과지	 
    //FLDVL04	영상자료
    //FLDVL05	기타               
    //FLDVL06	퇴원요약지
    //FLDVL07	외래초진기록지
    //FLDVL08	외래경과기록지
        None,
        /// <summary>
        /// The string value "1" corresponds to the FLDVL01 opinion item in the list above.
        /// </summary>
        [EnumStringValue("1")]
        Assessment,
        [EnumStringValue("2")]
        MedicalRecordFile,
        [EnumStringValue("3")]
        TestResultFile,
        [EnumStringValue("4")]
        ImageResultFile,
        [EnumStringValue("5")]
        EtcFile,
        [EnumStringValue("6")]
        DischargeSummary,
        [EnumStringValue("7")]
        OutpatientInitFile,
        [EnumStringValue("8")]
        OutpatientProgFile
    }
}
