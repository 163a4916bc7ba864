using System;

namespace Control.DORREVIK
{
	/// <summary>
	/// ClsCOMMonitorControl 的摘要说明。
	/// 与433m无线设备通讯類
    /// </summary>
	public class ClsCOMMonitorControl
	{
		//通用433MHZ协议

		/// <summary>
		///通用433MHZ协议--协议起始头
		/// </summary>
		public const byte SHTP_STX = 0xFD;
		/// <summary>
		///通用433MHZ协议--命令帧标示
		/// </summary>
		public const byte SHTP_CMD_FLAG = 0xFC;
		/// <summary>
		/// 通用433MHZ协议--数据帧标示
		/// </summary>
		public const byte SHTP_DATA_FLAG = 0xFA;

		/// <summary>
		///1.1.1	连续模式关闭433M
		/// </summary>
		public const byte SHTP_CLOSE = 0x00;
		/// <summary>
		///1.1.2	连续模式开启433M
		/// </summary>
		public const byte SHTP_OPEN = 0xFF;
		/// <summary>
		///1.3	设置系统参数指令
		/// </summary>
		public const byte SHTP_SETUPSYS = 0x01;
		/// <summary>
		///1.2	设置激活参数指令
		/// </summary>
		public const byte SHTP_SETUPACTIVE = 0x02;
		/// <summary>
		///1.5.1	连续模式注册射频头
		/// </summary>
		public const byte SHTP_REGCHANNEL = 0x03;
		/// <summary>
		///1.5.2	连续模式注销射频头
		/// </summary>
		public const byte SHTP_CANCELCHANNEL = 0x04;

		/// <summary>
		///1.7	响应状态错误
		/// </summary>
		public const byte SHTP_ERR = 0xFF;
		/// <summary>
		///无响应重发次数
		/// </summary>
		public const byte SHTP_RETRY = 0x02;

		/// <summary>
		/// 数据传输模式
		/// </summary>
		public const byte SHTP_DATACONVERT_FLAG = 0x40;	//0x40; 数据传输模式
		/// <summary>
		/// 命令传输模式 110000000
		/// </summary>
		public const byte SHTP_UCMDCONVERT_FLAG = 0X80;	//	0x80 命令传输模式 110000000


//端末数据处理类型
		/// <summary>
		///端口数据传送
		/// </summary>
		public const byte SHTP_DATAUPLOAD = 0x01;
		/// <summary>
		///端口参数设置
		/// </summary>
		public const byte SHTP_DATAQUERY = 0x02;
		/// <summary>
		///端口数据丢弃
		/// </summary>
		public const byte SHTP_DATEDELETE = 0x03;
		/// <summary>
		///端口数据丢弃
		/// </summary>
		public const byte SHTP_DATEMODIFY = 0x04;
		/// <summary>
		///基本资料下传
		/// </summary>
		public const byte SHTP_DOWNBASE = 0x9A;
		/// <summary>
		///点菜明细下传
		/// </summary>
		public const byte SHTP_DOWNDETAIL = 0x8A;
		/// <summary>
		///商品下传
		/// </summary>
		public const byte SHTP_DOWNDISHES = 0x91;
		/// <summary>
		///上传数据下传
		/// </summary>
		public const byte SHTP_DOWNDATA = 0x95;

		/// <summary>
		///简易指令--登录
		/// </summary>
		public const byte SIMPLE_LOGIN = 0xB0;
		/// <summary>
		///简易指令--密码
		/// </summary>
		public const byte SIMPLE_PASSWORD = 0xB1;
		/// <summary>
		///简易指令--开台
		/// </summary>
		public const byte SIMPLE_CREATE = 0xB2;
		/// <summary>
		///简易指令--换台
		/// </summary>
		public const byte SIMPLE_CHENGE = 0xB3;
		/// <summary>
		///简易指令--并台
		/// </summary>
		public const byte SIMPLE_MERGE = 0xB4;
		/// <summary>
		///简易指令--取消
		/// </summary>
		public const byte SIMPLE_CANCEL = 0xB5;
		/// <summary>
		///简易指令--修改单号
		/// </summary>
		public const byte SIMPLE_MODIFYNO = 0xB6;
		/// <summary>
		///简易指令--打印清单
		/// </summary>
		public const byte SIMPLE_PRINTLIST = 0xB7;
		/// <summary>
		///简易指令--打印账单
		/// </summary>
		public const byte SIMPLE_PRINTBILL = 0xB8;
		/// <summary>
		///简易指令--按台催菜
		/// </summary>
		public const byte SIMPLE_REMINDETABLE = 0xB9;
		/// <summary>
		///简易指令--按菜催菜
		/// </summary>
		public const byte SIMPLE_REMINDEDISHES = 0xBA;
		/// <summary>
		///简易指令--消息
		/// </summary>
		public const byte SIMPLE_MESSAGE = 0xBB;
		/// <summary>
		///简易指令--结账
		/// </summary>
		public const byte SIMPLE_PAY = 0xBC;
		/// <summary>
		///简易指令--按类催菜
		/// </summary>
		public const byte SIMPLE_REMINDETYPE = 0xBD;
		/// <summary>
		///简易指令--指定
		/// </summary>
		public const byte SIMPLE_DESIGNATE = 0xBE;
		/// <summary>
		///简易指令--到达
		/// </summary>
		public const byte SIMPLE_REACH = 0xBF;
		/// <summary>
		///查询--账单
		/// </summary>
		public const byte QUERY_BILL = 0xC0;
		/// <summary>
		///查询--空闲
		/// </summary>
		public const byte QUERY_FREE = 0xC1;
		/// <summary>
		///查询--按类型查询空闲
		/// </summary>
		public const byte QUERY_FREEBYTYPE = 0xC2;
		/// <summary>
		///查询--按台查询空闲
		/// </summary>
		public const byte QUERY_FREEBYTABLE = 0xC3;
		/// <summary>
		///查询--预订合计
		/// </summary>
		public const byte QUERY_BOOKTOTAL = 0xC4;
		/// <summary>
		///查询--按台查询预订
		/// </summary>
		public const byte QUERY_BOOKBYTABLE = 0xC5;
		/// <summary>
		///查询--已售
		/// </summary>
		public const byte QUERY_SALED = 0xC6;
		/// <summary>
		///按商品内码查询
		/// </summary>
		public const byte SHTP_DATABYGDSINCODEQUERY_HYDB = 0x40;
		/// <summary>
		///取得盘点商品
		/// </summary>
		public const byte SHTP_DATAGETCHKGOODS_HYDB = 0x50;

		//材料加工终端机下传指令
//无操作站终端数据下传（基本资料和商品资料）   0x11
		/// <summary>
		///无操作站终端数据下传（基本资料和商品资料）
		/// </summary>
		public const byte SHTP_DATADOWNGOODS = 0X11;
		/// <summary>
		///加工方法下传指令									 0x12
		/// </summary>
		public const byte SHTP_DATAPROCEDURE = 0X12;
		/// <summary>
		///商品图标打开   0x13
		/// </summary>
		public const byte SHTP_DATEOPENICON = 0X13;
		/// <summary>
		///商品图标关闭   0x14
		/// </summary>
		public const byte SHTP_DATECOLSEICON = 0x14;

//回应指令
		/// <summary>
		///下传数据正常(命令)
		/// </summary>
		public const byte DATA_OK = 0xF7;
		/// <summary>
		///下传数据错误(命令)
		/// </summary>
		public const byte DATA_NG = 0xF5;
		/// <summary>
		///数据格式有错(命令)
		/// </summary>
		public const byte DATA_ERRFORMAT = 0xFE;
		/// <summary>
		///下传完成指令(命令)
		/// </summary>
		public const byte SHTP_SUCC = 0x1F;

		/// <summary>
		///系统信息保存(基本资料)
		/// </summary>
		public const Int32 DATA_BLOCK_SAVELENGTH = 4096;
		//PC通信

		/// <summary>
		///数据传送
		/// </summary>
		public const byte UCMD_SEND = 0x03;
		/// <summary>
		///数据回收
		/// </summary>
		public const byte UCMD_BILLNO = 0x04;			
		/// <summary>
		///IN_DATA
		/// </summary>
		public const byte IN_DATA = 0x01;

		/// <summary>
		/// DATA_INDEXTOTALLEN
		/// </summary>
		public const Int32 DATA_INDEXTOTALLEN = 16;//点欢指引总长
		/// <summary>
		/// DATA_INDEXITEMLEN
		/// </summary>
		public const Int32 DATA_INDEXITEMLEN = 14;//点欢指引单个数据
		/// <summary>
		/// DATA_GOODSNAMESEPERATOR
		/// </summary>
		public const Int32 DATA_GOODSNAMESEPERATOR = 7;		//分隔符
		/// <summary>
		/// DATA_SEPERATOR
		/// </summary>
        public const Int32 DATA_SEPERATOR = 9;

		//saoca.c中
		/// <summary>
		/// DATA_USB_LENGTH
		/// </summary>
		public const Int32 DATA_USB_LENGTH = 175;
		/// <summary>
		/// DATA_RECORD_LENGTH
		/// </summary>
		public const Int32 DATA_RECORD_LENGTH = 940;
		/// <summary>
		/// USBDATALength
		/// </summary>
		public const Int32 USBDATALength = 175;

		//检测手持机发来来数据是否正确
		//参数 : DataBuf数据起始指针
		//返回值: 0.错误的数据，>0正确数据

		/// <summary>
		/// 检测手持机发来来数据是否正确
		/// </summary>
		/// <param name="data">数据起始指针</param>
		/// <param name="nBytesCount">传入数据</param>
		/// <returns>0.错误的数据，>0正确数据</returns>
		public static Int32 CheckData(byte [] data,Int32 nBytesCount)
		{
			// Returns DATA_NG (0xF5) for every rejected frame, not 0. A checksum mismatch is the
			// only case that returns DATA_ERRFORMAT (0xFE).
			byte tempnum;
			long checkSum = 0;
			if(nBytesCount < 3)//数据长度错
				return DATA_NG;
			// Frames that start with IN_DATA skip the STX and checksum checks entirely. Only the
			// command byte at data[2] is tested.
			if(data[0] == IN_DATA &&
				(data[2]== UCMD_SEND || data[2]==0x93) )
			{
		        // Flips the 0x80 bit of the command byte, so 0x03 becomes 0x83 and 0x93 becomes
		        // 0x13.
		        tempnum = (byte)(SHTP_UCMDCONVERT_FLAG ^ data[2]);
		        return tempnum;
			}
				else if (SHTP_STX != data [0])
			{//报文不正确
				return DATA_NG;
			}
			else
			{
				// data[1] selects the frame type. Any flag other than data or command is rejected.
				switch(data[1])
				{
					case SHTP_DATA_FLAG:	//
						// A data frame needs at least 8 bytes, and its handling type at data[4]
						// must be one of the eight listed codes.
						if(nBytesCount < 8 ||
							(SHTP_DATAUPLOAD != data[4] &&
							SHTP_DATAQUERY != data[4] && SHTP_DATEDELETE != data[4] &&
							SHTP_DATEMODIFY != data[4] && SHTP_DATADOWNGOODS != data[4] &&
							SHTP_DATAPROCEDURE != data[4] &&
							SHTP_DATEOPENICON != data[4] && SHTP_DATECOLSEICON != data[4]))
						{
							return DATA_NG;
						}

						int p,i;	
						byte numoff1,numoff,verify1,verify2;
						i=2;

						// data[3] is the offset of the two checksum bytes. The sum covers data[2]
						// up to data[numoff - 1].
						numoff= data[i+1];  //前2字节是0xfd 0xfa  所以数据内容前一字节起为data[i+1]
						verify1=data[numoff];
						verify2=data[numoff+1];
						checkSum =0;
						for(p=i; p < numoff;p++)  //CRC
						{
							checkSum +=data[p];
						}
						// The checksum is the byte sum mod 65536, split into a high byte then a
						// low byte. For example, a sum of 300 requires data[numoff] = 0x01 and
						// data[numoff + 1] = 0x2C.
						numoff1=(byte)(((checkSum%65536)/256)&0x0FF);
						tempnum=(byte)((checkSum%65536)%256&0x0FF);
						if(verify1!= numoff1 || verify2!=tempnum)
						{
							return DATA_ERRFORMAT ;
						}
						// Sets the 0x40 bit of the handling type, so SHTP_DATAUPLOAD (0x01)
						// returns 0x41 and SHTP_DATADOWNGOODS (0x11) returns 0x51.
						tempnum = (byte)(SHTP_DATACONVERT_FLAG ^ data[4]);
						return tempnum;
					// A command frame returns its own command byte. A SHTP_CLOSE echo therefore
					// returns 0x00, and a SHTP_OPEN echo returns 0xFF, the same value as SHTP_ERR.
					case SHTP_CMD_FLAG:		//命令帧处理	
						if(MemoryCompare433MRespond(data,nBytesCount))
						{
							return data[2];
						}
						return DATA_NG;
					default:
						return DATA_NG;
				}
			}
		}

		//比较设置指令返回值
		//参数 : 需要比较参数指针
		//返回值：参数等于返回值返回ture,否则返回false

		/// <summary>
		/// 比较设置指令返回值
		/// </summary>
		/// <param name="b2">比较参数</param>
		/// <param name="length">数组长度</param>
		/// <returns>参数等于返回值返回ture,否则返回false</returns>
		public static bool MemoryCompare433MRespond(byte [] b2,Int32 length)
		{
			// Only the first three bytes are examined. Anything after the command byte is ignored.
			if(length<3) return false;
			// Accepts only the six setup commands. A reply to the 0x08 command built by
			// GetStartCode or GetEndCode fails here, so CheckData returns DATA_NG for it.
			if((SHTP_STX == b2[0])
				&& (SHTP_CMD_FLAG == b2[1]) 
				&& (SHTP_OPEN == b2[2] || SHTP_CLOSE == b2[2] || 
				SHTP_SETUPSYS == b2[2] || SHTP_SETUPACTIVE == b2[2] ||
				SHTP_REGCHANNEL == b2[2] || SHTP_CANCELCHANNEL == b2[2])) 
				return true;
			else 
				return false;
		}

		// ===================================================
		// 功能:设置433M开启
		// 参数:原数组指针
		// ===================================================

		/// <summary>
		/// 设置433M开启
		/// </summary>
		/// <param name="SendData">原数组</param>
		public static void GetOpenCode(byte [] SendData)
		{
			// Writes only bytes 0 to 2 and returns no length. SendData needs at least 3 bytes, and
			// any further bytes keep their previous contents.
			SendData[0] = SHTP_STX;
			SendData[1] = SHTP_CMD_FLAG;
			SendData[2] = SHTP_OPEN;
			//原数组,长度5;SHTP_OPEN连读模式开启
		}

		// ===================================================
		// 功能:设置433M关闭
		// 参数:原数组指针
		// ===================================================

		/// <summary>
		/// 设置433M关闭
		/// </summary>
		/// <param name="SendData">原数组</param>
		public static void GetCloseCode(byte [] SendData)
		{
			// Same layout as GetOpenCode; only the command byte differs.
			SendData[0] = SHTP_STX;
			SendData[1] = SHTP_CMD_FLAG;
			SendData[2] = SHTP_CLOSE;
			//原数组,长度5;SHTP_CLOSE关闭模式
		}

		// ===================================================
		// 功能:设置433M注册频道
		// 参数:原数组指针
		// 返回:数据长度
		// ===================================================

		/// <summary>
		/// 设置433M注册频道
		/// </summary>
		/// <param name="SendData"></param>
		/// <returns></returns>
		public static int GetStartCode(byte [] SendData)
		{
			// Fills five bytes, so SendData must hold at least 5. The return value is the number
			// of bytes to send.
			SendData[0] = SHTP_STX;
			SendData[1] = SHTP_CMD_FLAG;
			//指令
			SendData[2] = 0x08;
			//通讯模式="0"射频IC模式
			SendData[3] = 0x00;
			//轮询=1
			SendData[4] = 0x01;
			
			return 5;
		}

		// ===================================================
		// 功能:设置433M撤冲频道
		// 参数:原数组指针
		// 返回:数据长度
		// ===================================================

		/// <summary>
		/// 设置433M撤冲频道
		/// </summary>
		/// <param name="SendData"></param>
		/// <returns></returns>
		public static int GetEndCode(byte [] SendData)
		{
			// Identical to GetStartCode except for the last byte, which is 0x00 here rather than
			// 0x01.
			SendData[0] = SHTP_STX;
			SendData[1] = SHTP_CMD_FLAG;
			//指令
			SendData[2] = 0x08;
			//轮询=0
			SendData[3] = 0x00;
			//注销射频头0
			SendData[4] = 0x00;
			
			return 5;
		}
	}
}
