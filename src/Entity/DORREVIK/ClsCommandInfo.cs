using System;
using System.Xml;
using System.Xml.Serialization;
namespace Entity.DORREVIK
{
    /// <summary>
    /// 通讯记录
    /// </summary>
    [XmlRoot("ClsCommandInfo")]
    public class ClsCommandInfo
    {
        ///<summary> 消息类型 </summary>
        [XmlElement("typecode")]
        public string typecode;
        ///<summary> 消息类型编号 </summary>
        [XmlElement("commandtype")]
        public int commandtype;
        ///<summary> 分包数量 </summary>
        [XmlElement("seperateNum")]
        public int seperateNum;
        ///<summary> 参数3 </summary>
        [XmlElement("param3")]
        public string param3;
        ///<summary> 序列号 </summary>
        [XmlElement("nSerial")]
        public uint nSerial;
        ///<summary> 收到消息时间 </summary>
        [XmlElement("dtReceive")]
        public DateTime dtReceive;
        ///<summary> 参数4 </summary>
        [XmlElement("param4")]
        public string param4;
        ///<summary> 参数5 </summary>
        [XmlElement("param5")]
        public string param5;
        ///<summary> 参数6 </summary>
        [XmlElement("param6")]
        public string param6;
        ///<summary> 参数7 </summary>
        [XmlElement("param7")]
        public string param7;
        ///<summary> 参数8 </summary>
        [XmlElement("param8")]
        public string param8;
        ///<summary> 注册人 </summary>
        [XmlElement("cOperator")]
        public string cOperator;
        ///<summary> 注册时间 </summary>
        [XmlElement("cOPTime")]
        public string cOPTime;
        ///<summary> 注册方式 </summary>
        [XmlElement("nChannel")]
        public int nChannel;
        ///<summary> 注册端口 </summary>
        [XmlElement("nPort")]
        public string nPort;
        ///<summary> 是否停用 </summary>
        [XmlElement("bUseFlag")]
        public string bUseFlag;
        ///<summary> 注册设备 </summary>
        [XmlElement("pdcode")]
        public string pdcode;
        ///<summary> 结果类型 </summary>
        [XmlElement("returnFlag")]
        public int returnFlag;
        ///<summary> 返回行数 </summary>
        [XmlElement("returnLineCount")]
        public int returnLineCount;
        ///<summary> 结果信息 </summary>
        [XmlElement("returnMessage")]
        public string returnMessage;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and runs it before filling
        /// fields. These defaults therefore remain for any element missing from the XML.
        /// </summary>
        public ClsCommandInfo()
        {
            // The flag is a string, not a bool, and new instances start as "N".
            this.bUseFlag = "N";
            this.pdcode = string.Empty;
            this.returnFlag = 0;
            this.returnMessage = string.Empty;
            // This starts at -1 rather than 0, so an unset count differs from a reported count of
            // zero.
            this.returnLineCount = -1;
        }
    }
}
