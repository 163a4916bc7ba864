/*
 * Holds a barcode payment request as public fields that XmlSerializer maps to the element names
 * given in the attributes, plus returnFlag and returnMessage for the outcome. getBarcodePayparam
 * and getBarcodeXML both walk the request fields in the same alphabetical key order and skip
 * fields that are empty. Both include payway only when paymethod is "zfb". The XML form also
 * carries the sign passed in.
 */
using System;

namespace Entity.DORREVIK
{
	/// <summary>
	/// ClsPayInfo 的摘要说明。
	/// 微信或支付宝条码付款请求信息
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute("ClsPayInfo")]
	public class ClsPayInfo
	{
		/// <summary>
		/// 订单号
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("orderid")]
		public string orderid;
		/// <summary>
		/// 合作伙伴号
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("merid")]
		public string merid;
		/// <summary>
		/// 金额
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("totalfee")]
		public double totalfee;
		/// <summary>
		/// 订单描述
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("body")]
		public string body;
		/// <summary>
		/// 条码号
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("authno")]
		public string authno;
		/// <summary>
		/// 直连商户的标价金额
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("subject")]
		public string subject;
		/// <summary>
		/// 支付方式
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("paymethod")]
		public string paymethod;
		/// <summary>
		/// Both builders read this with .Length, so it must be non-null before either is called,
		/// like authno, body, merid, orderid, paymethod and subject.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("funname")]
		public string funname;
		/// <summary>
		/// 明确支付方式 如果直连商户，并且有微信和支付宝独立的清算账户，那么可以明确直连的类型。
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("payway")]
		public string payway;
		/// <summary>
		/// 直连商户的私有化参数
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("zfbtwo")]
		public string zfbtwo;
		/// <summary>
		/// 订单时间,已yyyyMMddHHmmss格式传参
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("ordertime")]
		public string ordertime;
		/// <summary>
		/// 支付接口回调通知的地址.可以理解为异步通知地址，但是目前还是同步通知
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("notifyurl")]
		public string notifyurl;
		/// <summary>
		/// 微信交易类型 建议值NATIVE,支付宝为空
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("tradetype")]
		public string tradetype;
		/// <summary>
		/// 微信用户的身份标识
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("subopenid")]
		public string subopenid;

		/// <summary>
		/// 返回是否通讯成功标识，1：成功；0：失败；3：格式错误；
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("returnFlag")]
		public int returnFlag;		
		/// <summary>
		/// 返回提示信息，paydata：成功；非paydata：失败。or string.Empty
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("returnMessage")]
		public string returnMessage;

		/// <summary>
		/// ClsPayInfo 构造函数。
		/// </summary>
		public ClsPayInfo()
		{
			// Only payway and zfbtwo get defaults; the other string fields start as null and must
			// be assigned before the builders run.
			payway = string.Empty;
			zfbtwo = string.Empty;
		}
		/// <summary>
		/// 获取微信条码支付参数
		/// </summary>
		/// <returns></returns>
		public string getBarcodePayparam()
		{
			string result = string.Empty;

			// Each line appends key=value only when the value is non-empty, with a leading &
			// unless result is still empty; with authno "123", funname "pay" and every other field
			// empty or zero the result is "authno=123&funname=pay".
			if (authno.Length > 0) { if (result.Length > 0) result = result + "&authno=" + authno; else result = result + "authno=" + authno; }
			if (body.Length > 0) { if (result.Length > 0) result = result + "&body=" + body; else result = result + "body=" + body; }
			if (funname.Length > 0) { if (result.Length > 0) result = result + "&funname=" + funname; else result = result + "funname=" + funname; }
			if (merid.Length > 0) { if (result.Length > 0) result = result + "&merid=" + merid; else result = result + "merid=" + merid; }
			if (orderid.Length > 0) { if (result.Length > 0) result = result + "&orderid=" + orderid; else result = result + "orderid=" + orderid; }
			if (paymethod.Length > 0) { if (result.Length > 0) result = result + "&paymethod=" + paymethod; else result = result + "paymethod=" + paymethod; }
			// Equals is case-sensitive, so "ZFB" leaves payway out.
			if (paymethod.Equals("zfb"))
			{
				if (payway.Length > 0) { if (result.Length > 0) result = result + "&payway=" + payway; else result = result + "payway=" + payway; }
			}
			if (subject.Length > 0) { if (result.Length > 0) result = result + "&subject=" + subject; else result = result + "subject=" + subject; }
			// totalfee is formatted with the current culture, e.g. 12.5 gives "12.5" where the
			// decimal separator is a dot; zero or negative amounts are left out.
			if (totalfee > 0) { if (result.Length > 0) result = result + "&totalfee=" + totalfee.ToString(); else result = result + "totalfee=" + totalfee.ToString(); }
			if (zfbtwo.Length > 0) { if (result.Length > 0) result = result + "&zfbtwo=" + zfbtwo; else result = result + "zfbtwo=" + zfbtwo; }

			return result;
		}
		/// <summary>
		/// 微信条码支付XML格式化
		/// </summary>
		/// <param name="sign"></param>
		/// <returns></returns>
		public string getBarcodeXML(string sign)
		{
			string result = string.Empty;

			if (authno.Length > 0)
			{
				result = result + "<authno>" + authno + "</authno>";
			}
			if (body.Length > 0)
			{
				result = result + "<body>" + body + "</body>";
			}
			if (funname.Length > 0)
			{
				result = result + "<funname>" + funname + "</funname>";
			}
			if (merid.Length > 0)
			{
				result = result + "<merid>" + merid + "</merid>";
			}
			if (orderid.Length > 0)
			{
				result = result + "<orderid>" + orderid + "</orderid>";
			}
			if (paymethod.Length > 0)
			{
				result = result + "<paymethod>" + paymethod + "</paymethod>";
			}
			if (paymethod.Equals("zfb"))
			{
				if (payway.Length > 0)
				{
					result = result + "<payway>" + payway + "</payway>";
				}
			}
			// sign is written even when empty, and it sits between payway and subject so the
			// element order stays alphabetical.
			result = result + "<sign>" + sign + "</sign>";
			if (subject.Length > 0)
			{
				result = result + "<subject>" + subject + "</subject>";
			}
			if (totalfee > 0)
			{
				result = result + "<totalfee>" + totalfee.ToString() + "</totalfee>";
			}
			if (zfbtwo.Length > 0)
			{
				result = result + "<zfbtwo>" + zfbtwo + "</zfbtwo>";
			}
			// With authno "123", sign "S" and every other field empty or zero the result is
			// "<xml><authno>123</authno><sign>S</sign></xml>".
			result = "<xml>" + result + "</xml>";

			return result;
		}
	}
}
