using System;
using System.Xml.Serialization;

namespace Entity.DORREVIK
{
    /// <summary>
    /// These attributes fix the XML names, so fields can be renamed freely. Changing a name string,
    /// however, breaks XML already produced or expected elsewhere.
    /// </summary>
    [XmlRoot("ClsDishesInfo")]
    public class ClsDishesInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ClsDishesInfo()
        {

            // XmlSerializer runs this constructor before reading, so elements missing from the
            // input keep these defaults: amount 1, discount 1, bUseFlag "N", empty pdcode and
            // cMachineNo. String fields not set here stay null and are left out when serialized.
            nAmount = 1;
            DataType = 0;
            bUseFlag = "N";
            pdcode = String.Empty;
            cMachineNo = string.Empty;

            nDiscount = 1;
            iswait = 0;
            returnFlag = 0;
            // returnFlag 0 with an empty returnMessage is the starting result until an operation
            // fills them in.
            returnMessage = string.Empty;
        }

        #region 基础属性信息

        /// <summary>
        /// 菜品类别
        /// </summary>
        [XmlElement("typecode")]
        public string typecode;

        /// <summary>
        /// 菜品编码
        /// </summary>
        [XmlElement("Code")]
        public string Code;

        /// <summary>
        /// 菜品条码
        /// </summary>
        [XmlElement("Barcode")]
        public string Barcode;

        /// <summary>
        /// 菜品数据类型
        /// </summary>
        [XmlElement("DataType")]
        public int DataType;

        /// <summary>
        /// 菜品的序号
        /// </summary>
        [XmlElement("nSerial")]
        public uint nSerial;

        /// <summary>
        /// 菜品单价
        /// </summary>
        [XmlElement("nPrice")]
        public double nPrice;

        /// <summary>
        /// 菜品折扣，默认为 1
        /// </summary>
        [XmlElement("nDiscount")]
        public double nDiscount;

        /// <summary>
        /// 菜品点菜数量
        /// </summary>
        [XmlElement("nAmount")]
        public double nAmount;

        /// <summary>
        /// 菜品点菜时间
        /// </summary>
        [XmlElement("dtReceive")]
        public DateTime dtReceive;

        /// <summary>
        /// 操作员编码
        /// </summary>
        [XmlElement("cOperator")]
        public string cOperator;

        /// <summary>
        /// 菜品点菜时间
        /// </summary>
        [XmlElement("cOPTime")]
        public string cOPTime;

        /// <summary>
        /// 菜品点菜餐台
        /// </summary>
        [XmlElement("cTableNo")]
        public string cTableNo;

        /// <summary>
        /// 菜品点菜渠道
        /// </summary>
        [XmlElement("nChannel")]
        public int nChannel;

        /// <summary>
        /// 菜品点菜渠道端口号
        /// </summary>
        [XmlElement("nPort")]
        public string nPort;

        /// <summary>
        /// 菜品点菜的方式
        /// </summary>
        [XmlElement("cWay")]
        public string cWay;

        /// <summary>
        /// 菜品不可拆分的最小单位
        /// </summary>
        [XmlElement("cPackageNo")]
        public string cPackageNo;

        /// <summary>
        /// 菜品到达的顺序号
        /// </summary>
        [XmlElement("cSeqno")]
        public string cSeqno;

        /// <summary>
        /// 等叫菜的标志
        /// </summary>
        [XmlElement("iswait")]
        public int iswait;

        /// <summary>
        /// 是否可以无收银退菜
        /// </summary>
        [XmlElement("bUseFlag")]
        public string bUseFlag;

        /// <summary>
        /// 菜品对应的用餐人数
        /// </summary>
        [XmlElement("nCustomerQty")]
        public int nCustomerQty;

        /// <summary>
        /// 菜品对应的计数
        /// </summary>
        [XmlElement("nCountingQty")]
        public int nCountingQty;

        /// <summary>
        /// 对应的收银单编号
        /// </summary>
        [XmlElement("pdcode")]
        public string pdcode;

        /// <summary>
        /// 菜品单位标识
        /// </summary>
        [XmlElement("nUnitFlag")]
        public int nUnitFlag;

        /// <summary>
        /// 机器编号
        /// </summary>
        [XmlElement("cMachineNo")]
        public string cMachineNo;

        /// <summary>
        /// 收银编码
        /// </summary>
        [XmlElement("cName")]
        public string cName;

        /// <summary>
        /// 单位
        /// </summary>
        [XmlElement("cUnit")]
        public string cUnit;

        /// <summary>
        /// 套餐开始标志
        /// </summary>
        [XmlElement("nStartFlag")]
        public int nStartFlag;

        /// <summary>
        /// 套餐结束标志
        /// </summary>
        [XmlElement("nEndFlag")]
        public int nEndFlag;

        #endregion

        /// <summary>
        /// 是否成功操作
        /// </summary>
        [XmlElement("returnFlag")]
        public int returnFlag;

        /// <summary>
        /// 返回信息
        /// </summary>
        [XmlElement("returnMessage")]
        public string returnMessage;
    }
}
