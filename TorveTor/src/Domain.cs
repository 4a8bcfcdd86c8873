/*
 * Wraps a registrar's domain-agent interface: each public operation builds a form-encoded query,
 * sends it as one HTTP POST over a new TCP connection, and scans the plain-text reply with regular
 * expressions. The connection settings and agent credentials come from setter methods, so those
 * must be called before any operation. The outgoing query and raw reply of the latest Check,
 * Register, Status, ModDns, Renew or Contact call are kept for SendLog and ReceiveLog. ErrStr
 * carries either a translated error message or, on some successes, data taken from the reply.
 * Every request opens, uses and closes its own connection, so one instance handles one request at
 * a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
namespace TorveTor
{
	/// <summary>
	/// ClassInterfaceType.None means COM clients see no generated class interface, only the
	/// interfaces the class implements, and the fixed Guid keeps its COM class identity stable
	/// across builds.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), 
	Guid("4E8633CD-6090-4023-A781-AA6484E43486")]
	public class Domain : TorveTor
	{		
		/// <summary>
		/// The client, stream and reader are replaced by every InitConn call and shared by Send,
		/// Receive and CloseConn, so two requests running at once on one instance would overwrite
		/// each other's connection.
		/// </summary>
		private TcpClient myclient;
		private NetworkStream ns;
		private StreamReader rs;
		/// <summary>
		/// Both credentials start as null, and C# string concatenation turns null into an empty
		/// string, so an operation called before agentName or agentPassword sends empty Agent or
		/// checksum inputs instead of throwing.
		/// </summary>
		private string agentNO;
		private string agentPWD;
		/// <summary>
		/// Server and Port overwrite these defaults and take effect on the next request.
		/// </summary>
		private string serverURL="agent.registrar.example";
		private int serverPORT=80;
		/// <summary>
		/// Has two roles: after a failure it holds the message from GetMyErr or a raw err code, but
		/// after a successful Register, Status or Renew it holds values parsed from the reply.
		/// </summary>
		private string errStr="";
		/// <summary>
		/// Overwritten with the form query at the start of each logged operation, before the
		/// network call, so it is set even when the connection fails.
		/// </summary>
		private string sendStr="";
		/// <summary>
		/// Holds the whole raw reply, headers included, or the literal "connection fail" when
		/// InitConn could not connect.
		/// </summary>
		private string receiveStr="";

		public string ErrStr
		{
			get
			{
				return this.errStr;
			}
		}

		public string SendLog
		{
			get
			{
				return this.sendStr;
			}
		}

		public string ReceiveLog
		{
			get
			{
				return this.receiveStr;
			}
		}
		public void Server(string server)
		{
			this.serverURL=server;
		}
		public void Port(int port)
		{
			this.serverPORT=port;
		}
		/// <summary>
		/// Sent as the Agent or client field of every request and used in the ModPwd and GetPwd
		/// checksums.
		/// </summary>
		public void agentName(string agentno)
		{
			this.agentNO=agentno;
		}
		/// <summary>
		/// Used only inside the MD5 checksums of ModPwd and GetPwd and never sent as a field of its
		/// own.
		/// </summary>
		public void agentPassword(string agentpwd)
		{
			this.agentPWD=agentpwd;
		}
		//初始化连接
		private bool InitConn(string servername, int serverport)
		{
			// Any exception from resolving or connecting is caught and reported only as false, so
			// callers cannot tell an unknown host from a refused port.
			try
			{
				myclient = new TcpClient();
				myclient.Connect(servername, serverport);
				ns = this.myclient.GetStream();
				rs = new StreamReader(ns);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Closing the reader also closes the network stream under it, and then the client is
		/// closed; exceptions are swallowed and give false.
		/// </summary>
		private bool CloseConn()
		{
			try
			{
				rs.Close();
				myclient.Close();
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
		//传送到服务器
		private void Send(string outstream)
		{
			// The ASCII encoder writes one byte per character, which is why HttpPost can use the
			// string length as Content-Length; percent-encoded fields are plain ASCII, so they
			// reach the server as written.
			byte[] outarray = System.Text.Encoding.ASCII.GetBytes(outstream);
			ns.Write(outarray,0,outarray.Length);
		}
		/// <summary>
		/// Reads in 2048-byte chunks and appends each as ASCII text until Read returns 0, which
		/// happens only when the peer ends the stream, so the call blocks until the server closes
		/// the connection.
		/// </summary>
		private string Receive()
		{
			byte[] inarray = new byte[2048];
			string instr="";
			int count;
			while((count=ns.Read(inarray,0,inarray.Length)) > 0)
				instr+=System.Text.Encoding.ASCII.GetString(inarray,0,count);
			return instr;
		}
		//发送Http block
		private string HttpPost(string server,int port,string cgipath,string query)
		{
			// On a failed connection the literal "connection fail" comes back as though it were a
			// reply; it holds no "Status:Success" or "Errno:" text, so the calling operation takes
			// its failure branch and GetMyErr falls to its default message.
			if(InitConn(server,port) == false)
				return "connection fail";
			string plain_block="";
			string recv_block="";
			// Counted in characters of the query string, for example a 40-character query gives
			// "Content-Length:40".
			string querylen=Convert.ToString(query.Length);
			// Headers end with single "\n" characters and a blank line separates them from the
			// body; "Connection:Close" asks the server to close after replying, which ends the
			// read loop in Receive.
			plain_block="POST "+cgipath+" HTTP/1.1\n"+
						"Accept:*/*\n"+
						"HOST:"+server+"\n"+
						"Connection:Close\n"+
						"Content-Length:"+querylen+"\n"+
						"Content-Type: application/x-www-form-urlencoded\n\n"+
						query+
						"\n\n\n";
			Send(plain_block);
			recv_block=Receive();
			CloseConn();
			return recv_block;
		}
		/// <summary>
		/// Builds a GET with no body and "Connection:Keep-Alive", then reads the reply through
		/// Receive; the query argument is not placed in the request.
		/// </summary>
		private string HttpGet(string server,int port,string cgipath,string query)
		{
			if(InitConn(server,port) == false)
				return "connection fail";
			string plain_block="";
			string recv_block="";
			plain_block="GET "+cgipath+" HTTP/1.1\n"+
						"Accept:*/*\n"+
						"HOST:"+server+"\n"+
						"User-Agent:DNS-DIY/1.0\n"+
						"Connection:Keep-Alive\n\n"+
						"\n\n";
			Send(plain_block);

			recv_block=Receive();
			return recv_block;
		}
		private string returnMD5(string str)
		{
			// The string is turned into bytes with code page 1252 before hashing, so the checksum
			// depends on that byte encoding of the agent name, password and domain.
			Byte[] clearBytes = Encoding.GetEncoding(1252).GetBytes(str);
			Byte[] hashedBytes = new MD5CryptoServiceProvider().ComputeHash(clearBytes);
			string output = "";      
			for(int i=0; i < hashedBytes.Length; i++)
         		output += hashedBytes[i].ToString("x").PadLeft(2,'0');
			return output.ToLower();
		}
		//取出错误代码中的中文串
		private string GetMyErr(string errno)
		{
			// Maps a numeric reply code to a Chinese message; any code not listed, including the
			// empty string left when no "Errno:" was found, gets the default message. Codes 500
			// and 600 share one text.
			switch(errno)
			{
				case "500":
					return "无操作方法";
				case "501":
					return "无代理号";
				case "502":
					return "无认证代码";
				case "503":
					return "无域名";
				case "504":
					return "无产品";
				case "505":
					return "无年限";
				case "506":
					return "无主域名服务器名称";
				case "507":
					return "无主域名服务器机器型号";
				case "508":
					return "无主域名服务器操作系统";
				case "509":
					return "无主域名服务器放置地点";
				case "510":
					return "无辅域名服务器名称";
				case "511":
					return "无辅域名服务器机器型号";
				case "512":
					return "无辅域名服务器操作系统";
				case "513":
					return "无辅域名服务器放置地点";
				case "514":
					return "无注册联系人中文姓名";
				case "515":
					return "无注册联系人英文姓名";
				case "516":
					return "无注册联系人公司中文名称";
				case "517":
					return "无注册联系人公司英文名称";
				case "518":
					return "无注册联系人公司行业代码";
				case "519":
					return "无注册联系人街道中文地址";
				case "520":
					return "无注册联系人街道英文地址";
				case "521":
					return "无注册联系人城市中文名称";
				case "522":
					return "无注册联系人城市英文名称";
				case "523":
					return "无注册联系人省份中文名称";
				case "524":
					return "无注册联系人省份英文名称";
				case "525":
					return "无注册联系人国家中文名称";
				case "526":
					return "无注册联系人国家英文名称";
				case "527":
					return "无注册联系人邮政编码";
				case "528":
					return "无注册联系人电话号码";
				case "529":
					return "无注册联系人传真号码";
				case "530":
					return "无注册联系人电子邮件";
				case "531":
					return "无管理联系人中文姓名";
				case "532":
					return "无管理联系人英文姓名";
				case "533":
					return "无管理联系人公司中文名称";
				case "534":
					return "无管理联系人公司英文名称";
				case "535":
					return "无管理联系人公司行业代码";
				case "536":
					return "无管理联系人街道中文地址";
				case "537":
					return "无管理联系人街道英文地址";
				case "538":
					return "无管理联系人城市中文名称";
				case "539":
					return "无管理联系人城市英文名称";
				case "540":
					return "无管理联系人省份中文名称";
				case "541":
					return "无管理联系人省份英文名称";
				case "542":
					return "无管理联系人国家中文名称";
				case "543":
					return "无管理联系人国家英文名称";
				case "544":
					return "无管理联系人邮政编码";
				case "545":
					return "无管理联系人电话号码";
				case "546":
					return "无管理联系人传真号码";
				case "547":
					return "无管理联系人电子邮件";
				case "548":
					return "认证不通过";
				case "549":
					return "代理不存在";
				case "550":
					return "无法获取指定邮局状态";
				case "551":
					return "指定邮局不属于本代理";
				case "552":
					return "无指定邮局数据";
				case "553":
					return "指定邮局类型与现有类型不一致";
				case "554":
					return "指定邮局类型与现有类型一致";
				case "555":
					return "指定邮局的域名不属于本代理";
				case "556":
					return "数据库错误";
				case "557":
					return "联系人信息错误";
				case "558":
					return "邮局信息错误错误";
				case "559":
					return "邮局接口调用失败";
				case "560":
					return "代理预付款不足";
				case "561":
					return "扣除代理预付款失败";
				case "562":
					return "邮局续费失败";
				case "563":
					return "代理无此邮局产品";
				case "564":
					return "无法获取指定网站状态";
				case "565":
					return "指定网站不属于本代理";
				case "566":
					return "无指定网站数据";
				case "567":
					return "指定网站类型与现有类型不一致";
				case "568":
					return "指定网站类型与现有类型一致";
				case "569":
					return "指定网站的域名不属于本代理";
				case "570":
					return "网站信息错误错误";
				case "571":
					return "网站接口调用失败";
				case "572":
					return "代理无此网站产品";
				case "573":
					return "网站续费失败";
				case "574":
					return "网站中所带邮局比现有的小";
				case "575":
					return "无指定域名数据";
				case "576":
					return "指定域名不属于本代理";
				case "577":
					return "域名接口调用失败";
				case "578":
					return "域名与产品不匹配";
				case "579":
					return "无法获取指定域名状态";
				case "580":
					return "域名服务器信息错误";
				case "581":
					return "无IP地址";
				case "582":
					return "IP地址验证不通过";
				case "583":
					return "EPP安装失败";
				case "584":
					return "域名不可注册";
				case "585":
					return "提交方式错误";
				case "586":
					return "指定的邮局不比网站附送的邮局大";
				case "587":
					return "域名尚未注册";
				case "588":
					return "无法获取域名联系人";
				case "589":
					return "联系人英文姓名格式错误";
				case "590":
					return "联系人电话格式错误";
				case "591":
					return "联系人传真格式错误";
				case "592":
					return "无法获取域名服务器";
				case "593":
					return "修改联系人接口调用失败";
				case "594":
					return "修改域名服务器接口调用失败";
				case "600":
					return "无操作方法";
				case "601":
					return "域名DNS有误";
				case "602":
					return "域名联系人有误";
				case "603":
					return "操作方法不可识别";
				case "604":
					return "域名DNS不合法";
				case "605":
					return "域名DNS修改失败";
				case "606":
					return "域名联系人不合法";
				case "607":
					return "域名联系人修改失败";
				case "631":
					return "无技术联系人中文姓名";
				case "632":
					return "无技术联系人英文姓名";
				case "633":
					return "无技术联系人公司中文名称";
				case "634":
					return "无技术联系人公司英文名称";
				case "635":
					return "无技术联系人公司行业代码";
				case "636":
					return "无技术联系人街道中文地址";
				case "637":
					return "无技术联系人街道英文地址";
				case "638":
					return "无技术联系人城市中文名称";
				case "639":
					return "无技术联系人城市英文名称";
				case "640":
					return "无技术联系人省份中文名称";
				case "641":
					return "无技术联系人省份英文名称";
				case "642":
					return "无技术联系人国家中文名称";
				case "643":
					return "无技术联系人国家英文名称";
				case "644":
					return "无技术联系人邮政编码";
				case "645":
					return "无技术联系人电话号码";
				case "646":
					return "无技术联系人传真号码";
				case "647":
					return "无技术联系人电子邮件";
				case "731":
					return "无财务联系人中文姓名";
				case "732":
					return "无财务联系人英文姓名";
				case "733":
					return "无财务联系人公司中文名称";
				case "734":
					return "无财务联系人公司英文名称";
				case "735":
					return "无财务联系人公司行业代码";
				case "736":
					return "无财务联系人街道中文地址";
				case "737":
					return "无财务联系人街道英文地址";
				case "738":
					return "无财务联系人城市中文名称";
				case "739":
					return "无财务联系人城市英文名称";
				case "740":
					return "无财务联系人省份中文名称";
				case "741":
					return "无财务联系人省份英文名称";
				case "742":
					return "无财务联系人国家中文名称";
				case "743":
					return "无财务联系人国家英文名称";
				case "744":
					return "无财务联系人邮政编码";
				case "745":
					return "无财务联系人电话号码";
				case "746":
					return "无财务联系人传真号码";
				case "747":
					return "无财务联系人电子邮件";
				default:
					return "异常出错";
			}			
		}
		//检查是否可注册
		public bool Check(string domain,string suffix,string encode,string key)
		{
			// Every operation posts to this same path, and the Operation field (or, for ModPwd and
			// GetPwd, the field set) tells the server what to do.
			string req="/cgi-bin/epp2/EPP2Domain";
			// Only the key is URL-encoded here; the agent, domain and encode values are inserted
			// exactly as given.
			string query="Operation=Check&"+
						"Agent="+agentNO+"&"+
						"Key="+WebUtility.UrlEncode(key)+"&"+
						"Domain="+domain+"&"+
						"Encode="+encode;
			sendStr=query;
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			receiveStr=rec;
			// Success needs "Status:Success" somewhere in the reply, and then only
			// "Result:Available" gives true; a success reply without it returns false and leaves
			// errStr as it was.
			if(Regex.IsMatch(rec,"Status:Success"))
			{
				if(Regex.IsMatch(rec,"Result:Available"))
					return true;
				else
					return false;
			}
			else
			{
				// errStr changes only when the reply says "Status:Failure"; any other reply,
				// including "connection fail", returns false with errStr still holding whatever an
				// earlier call left.
				if(Regex.IsMatch(rec,"Status:Failure"))
				{
					string p="Errno:[-0-9]*";
					Regex r=new Regex(p,RegexOptions.IgnoreCase);
					Match m=r.Match(rec);
					// The match keeps "Errno:" plus the digits or minus signs after it, e.g.
					// "Errno:548" becomes "548" and is translated; with no match Value is empty
					// and the default message is used.
					errStr=GetMyErr(m.Value.Replace("Errno:",""));
				}
				return false;
			}
		}
		//添加域名
		public bool Register(string product,
			string domain,
			string encode,
			string period,
			string primaryservername,
			string primaryservermodel,
			string primaryserveros,
			string primaryserverplace,
			string secondaryservername,
			string secondaryservermodel,
			string secondaryserveros,
			string secondaryserverplace,
			string regnamezh,
			string regnameen,
			string regcompanyzh,
			string regcompanyen,
			string regcompanypy,
			string regcompanyab,
			string regcompanylocus,
			string regcompanytrade,
			string regstreetzh,
			string regstreeten,
			string regcityzh,
			string regcityen,
			string regprovincezh,
			string regprovinceen,
			string regcountryzh,
			string regcountryen,
			string regpostcode,
			string regphone,
			string regfax,
			string regemail,
			string adminnamezh,
			string adminnameen,
			string admincompanyzh,
			string admincompanyen,
			string admincompanytrade,
			string adminstreetzh,
			string adminstreeten,
			string admincityzh,
			string admincityen,
			string adminprovincezh,
			string adminprovinceen,
			string admincountryzh,
			string admincountryen,
			string adminpostcode,
			string adminphone,
			string adminfax,
			string adminemail,
			string key)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			// Free-text fields are URL-encoded, so Chinese names and addresses go out as ASCII
			// percent escapes, while product, domain, encode, period, server names, trade codes
			// and postcodes go in unchanged.
			string query="Operation=Add&"+
				"Agent="+agentNO+"&"+
				"Key="+WebUtility.UrlEncode(key)+"&"+
				"Product="+product+"&"+
				"Domain="+domain+"&"+
				"Encode="+encode+"&"+
				"Period="+period+"&"+
				"PrimaryServerName="+primaryservername+"&"+
				"PrimaryServerModel="+WebUtility.UrlEncode(primaryservermodel)+"&"+
				"PrimaryServerOS="+WebUtility.UrlEncode(primaryserveros)+"&"+
				"PrimaryServerPlace="+WebUtility.UrlEncode(primaryserverplace)+"&"+
				"SecondaryServerName="+secondaryservername+"&"+
				"SecondaryServerModel="+WebUtility.UrlEncode(secondaryservermodel)+"&"+
				"SecondaryServerOS="+WebUtility.UrlEncode(secondaryserveros)+"&"+
				"SecondaryServerPlace="+WebUtility.UrlEncode(secondaryserverplace)+"&"+
				"regNameZH="+WebUtility.UrlEncode(regnamezh)+"&"+
				"regNameEN="+WebUtility.UrlEncode(regnameen)+"&"+
				"regCompanyZH="+WebUtility.UrlEncode(regcompanyzh)+"&"+
				"regCompanyEN="+WebUtility.UrlEncode(regcompanyen)+"&"+
				"regCompanyPY="+WebUtility.UrlEncode(regcompanypy)+"&"+
				"regCompanyAB="+WebUtility.UrlEncode(regcompanyab)+"&"+
				"regCompanyLocus="+WebUtility.UrlEncode(regcompanylocus)+"&"+
				"regCompanyTrade="+regcompanytrade+"&"+
				"regStreetZH="+WebUtility.UrlEncode(regstreetzh)+"&"+
				"regStreetEN="+WebUtility.UrlEncode(regstreeten)+"&"+
				"regCityZH="+WebUtility.UrlEncode(regcityzh)+"&"+
				"regCityEN="+WebUtility.UrlEncode(regcityen)+"&"+
				"regProvinceZH="+WebUtility.UrlEncode(regprovincezh)+"&"+
				"regProvinceEN="+WebUtility.UrlEncode(regprovinceen)+"&"+
				"regCountryZH="+WebUtility.UrlEncode(regcountryzh)+"&"+
				"regCountryEN="+WebUtility.UrlEncode(regcountryen)+"&"+
				"regPostcode="+regpostcode+"&"+
				"regPhone="+WebUtility.UrlEncode(regphone)+"&"+
				"regFax="+WebUtility.UrlEncode(regfax)+"&"+
				"regEmail="+WebUtility.UrlEncode(regemail)+"&"+
				"adminNameZH="+WebUtility.UrlEncode(adminnamezh)+"&"+
				"adminNameEN="+WebUtility.UrlEncode(adminnameen)+"&"+
				"adminCompanyZH="+WebUtility.UrlEncode(admincompanyzh)+"&"+
				"adminCompanyEN="+WebUtility.UrlEncode(admincompanyen)+"&"+
				"adminCompanyTrade="+admincompanytrade+"&"+
				"adminStreetZH="+WebUtility.UrlEncode(adminstreetzh)+"&"+
				"adminStreetEN="+WebUtility.UrlEncode(adminstreeten)+"&"+
				"adminCityZH="+WebUtility.UrlEncode(admincityzh)+"&"+
				"adminCityEN="+WebUtility.UrlEncode(admincityen)+"&"+
				"adminProvinceZH="+WebUtility.UrlEncode(adminprovincezh)+"&"+
				"adminProvinceEN="+WebUtility.UrlEncode(adminprovinceen)+"&"+
				"adminCountryZH="+WebUtility.UrlEncode(admincountryzh)+"&"+
				"adminCountryEN="+WebUtility.UrlEncode(admincountryen)+"&"+
				"adminPostcode="+adminpostcode+"&"+
				"adminPhone="+WebUtility.UrlEncode(adminphone)+"&"+
				"adminFax="+WebUtility.UrlEncode(adminfax)+"&"+
				"adminEmail="+WebUtility.UrlEncode(adminemail);
			sendStr=query;
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			receiveStr=rec;
			// Any reply lacking "Status:Success" goes to the failure branch, so here unlike Check
			// an unrecognised reply still resets errStr to a GetMyErr message.
			if(Regex.IsMatch(rec,"Status:Success"))
			{
				string p="Password:[-0-9A-Za-z]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				// On success errStr holds the value after "Password:" (letters, digits and minus
				// signs only), or an empty string when the reply has no such field.
				errStr=m.Value.Replace("Password:","");
				return true;
			}
			else
			{
				// IgnoreCase lets "errno:" or "ERRNO:" match too, but Replace removes only the
				// exact "Errno:" prefix, so a differently cased tag would reach GetMyErr unchanged
				// and map to the default message.
				string p="Errno:[-0-9]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=GetMyErr(m.Value.Replace("Errno:",""));
				return false;
			}
		}
		//查询域名状态
		public bool Status(string domain,string encode,string key)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			string query="Operation=Status&"+
				"Agent="+agentNO+"&"+
				"Key="+WebUtility.UrlEncode(key)+"&"+
				"Domain="+domain+"&"+
				"Encode="+encode;
			sendStr=query;
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			receiveStr=rec;
			// Unlike Register and Renew, a successful Status packs three reply values into errStr
			// instead of one.
			if(Regex.IsMatch(rec,"Status:Success"))
			{
				string p="Creation:[-0-9A-Za-z]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=m.Value.Replace("Creation:","");
				
				p="Expiry:[-0-9A-Za-z]*";
				r=new Regex(p,RegexOptions.IgnoreCase);
				m=r.Match(rec);
				// The three values are joined with "|", for example Creation X, Expiry Y and
				// Password Z give "X|Y|Z"; a missing field leaves an empty slot such as "X||Z", so
				// callers can split on "|" and always get three parts.
				errStr+="|"+m.Value.Replace("Expiry:","");

				p="Password:[-0-9A-Za-z]*";
				r=new Regex(p,RegexOptions.IgnoreCase);
				m=r.Match(rec);
				errStr+="|"+m.Value.Replace("Password:","");

				return true;
			}
			else
			{
				// This pattern also accepts letters after "Errno:", unlike the digit-only patterns
				// of the other operations, so a code such as "E12" is passed whole to GetMyErr and
				// gets the default message.
				string p="Errno:[-0-9A-Za-z]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=GetMyErr(m.Value.Replace("Errno:",""));
				return false;
			}
		}

		//域名DNS修改
		public bool ModDns(string domain,
			string encode,
			string primaryservername,
			string primaryservermodel,
			string primaryserveros,
			string primaryserverplace,
			string secondaryservername,
			string secondaryservermodel,
			string secondaryserveros,
			string secondaryserverplace,
			string thirdservername,
			string thirdservermodel,
			string thirdserveros,
			string thirdserverplace,
			string fourthservername,
			string fourthservermodel,
			string fourthserveros,
			string fourthserverplace,
			string fifthservername,
			string fifthservermodel,
			string fifthserveros,
			string fifthserverplace,
			string sixthservername,
			string sixthservermodel,
			string sixthserveros,
			string sixthserverplace,
			string key)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			// Sends all six name server slots every time; slots the caller leaves empty still
			// appear as empty fields.
			string query="Operation=DNS&"+
						"Agent="+agentNO+"&"+
						"Key="+WebUtility.UrlEncode(key)+"&"+
						"Domain="+domain+"&"+
						"Encode="+encode+"&"+
						"PrimaryServerName="+primaryservername+"&"+
						"PrimaryServerModel="+WebUtility.UrlEncode(primaryservermodel)+"&"+
						"PrimaryServerOS="+WebUtility.UrlEncode(primaryserveros)+"&"+
						"PrimaryServerPlace="+WebUtility.UrlEncode(primaryserverplace)+"&"+
						"SecondaryServerName="+secondaryservername+"&"+
						"SecondaryServerModel="+WebUtility.UrlEncode(secondaryservermodel)+"&"+
						"SecondaryServerOS="+WebUtility.UrlEncode(secondaryserveros)+"&"+
						"SecondaryServerPlace="+WebUtility.UrlEncode(secondaryserverplace)+"&"+
						"ThirdServerName="+thirdservername+"&"+
						"ThirdServerModel="+WebUtility.UrlEncode(thirdservermodel)+"&"+
						"ThirdServerOS="+WebUtility.UrlEncode(thirdserveros)+"&"+
						"ThirdServerPlace="+WebUtility.UrlEncode(thirdserverplace)+"&"+
						"FourthServerName="+fourthservername+"&"+
						"FourthServerModel="+WebUtility.UrlEncode(fourthservermodel)+"&"+
						"FourthServerOS="+WebUtility.UrlEncode(fourthserveros)+"&"+
						"FourthServerPlace="+WebUtility.UrlEncode(fourthserverplace)+"&"+
						"FifthServerName="+fifthservername+"&"+
						"FifthServerModel="+WebUtility.UrlEncode(fifthservermodel)+"&"+
						"FifthServerOS="+WebUtility.UrlEncode(fifthserveros)+"&"+
						"FifthServerPlace="+WebUtility.UrlEncode(fifthserverplace)+"&"+
						"SixthServerName="+sixthservername+"&"+
						"SixthServerModel="+WebUtility.UrlEncode(sixthservermodel)+"&"+
						"SixthServerOS="+WebUtility.UrlEncode(sixthserveros)+"&"+
						"SixthServerPlace="+WebUtility.UrlEncode(sixthserverplace);
			sendStr=query;
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			receiveStr=rec;
			// Success returns true without touching errStr, so after a successful ModDns it still
			// holds the previous call's value.
			if(Regex.IsMatch(rec,"Status:Success"))
				return true;
			else
			{
				string p="Errno:[-0-9]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=GetMyErr(m.Value.Replace("Errno:",""));
				return false;
			}
		}
		//域名续费
		public bool Renew(string domain,
				string product,
				string encode,
				string period,
				string key)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			// This request uses lowercase names for product, domain, encode and period, while
			// Check, Register and Status send Domain and Encode capitalised.
			string query="Operation=Renew&"+
				"Agent="+agentNO+"&"+
				"Key="+WebUtility.UrlEncode(key)+"&"+
				"product="+product+"&"+
				"domain="+domain+"&"+
				"encode="+encode+"&"+
				"period="+period;
			sendStr=query;
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			receiveStr=rec;
			if(Regex.IsMatch(rec,"Status:Success"))
			{
				string p="Expiry:[-0-9]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				// Only digits and minus signs after "Expiry:" are kept, so on success errStr holds
				// that value or an empty string if the reply lacks it.
				errStr=m.Value.Replace("Expiry:","");
				return true;
			}
			else
			{
				string p="Errno:[-0-9]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=GetMyErr(m.Value.Replace("Errno:",""));
				return false;
			}
		}

		//域名联系人修改
		public bool Contact(string domain,
			string encode,
			string regnamezh,
			string regnameen,
			string regcompanytrade,
			string regstreetzh,
			string regstreeten,
			string regcityzh,
			string regcityen,
			string regprovincezh,
			string regprovinceen,
			string regcountryzh,
			string regcountryen,
			string regpostcode,
			string regphone,
			string regfax,
			string regemail,
			string adminnamezh,
			string adminnameen,
			string admincompanyzh,
			string admincompanyen,
			string admincompanytrade,
			string adminstreetzh,
			string adminstreeten,
			string admincityzh,
			string admincityen,
			string adminprovincezh,
			string adminprovinceen,
			string admincountryzh,
			string admincountryen,
			string adminpostcode,
			string adminphone,
			string adminfax,
			string adminemail,
			string technamezh,
			string technameen,
			string techcompanyzh,
			string techcompanyen,
			string techcompanytrade,
			string techstreetzh,
			string techstreeten,
			string techcityzh,
			string techcityen,
			string techprovincezh,
			string techprovinceen,
			string techcountryzh,
			string techcountryen,
			string techpostcode,
			string techphone,
			string techfax,
			string techemail,
			string billnamezh,
			string billnameen,
			string billcompanyzh,
			string billcompanyen,
			string billcompanytrade,
			string billstreetzh,
			string billstreeten,
			string billcityzh,
			string billcityen,
			string billprovincezh,
			string billprovinceen,
			string billcountryzh,
			string billcountryen,
			string billpostcode,
			string billphone,
			string billfax,
			string billemail,
			string key)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			// Covers four contacts (registrant, admin, technical, billing) in the same field
			// order; the registrant part sends no company names, while the other three do.
			string query="Operation=Contact&"+
						"Agent="+agentNO+"&"+
						"Key="+WebUtility.UrlEncode(key)+"&"+
						"Domain="+domain+"&"+
						"Encode="+encode+"&"+
						"regNameZH="+WebUtility.UrlEncode(regnamezh)+"&"+
						"regNameEN="+WebUtility.UrlEncode(regnameen)+"&"+
						"regCompanyTrade="+regcompanytrade+"&"+
						"regStreetZH="+WebUtility.UrlEncode(regstreetzh)+"&"+
						"regStreetEN="+WebUtility.UrlEncode(regstreeten)+"&"+
						"regCityZH="+WebUtility.UrlEncode(regcityzh)+"&"+
						"regCityEN="+WebUtility.UrlEncode(regcityen)+"&"+
						"regProvinceZH="+WebUtility.UrlEncode(regprovincezh)+"&"+
						"regProvinceEN="+WebUtility.UrlEncode(regprovinceen)+"&"+
						"regCountryZH="+WebUtility.UrlEncode(regcountryzh)+"&"+
						"regCountryEN="+WebUtility.UrlEncode(regcountryen)+"&"+
						"regPostcode="+regpostcode+"&"+
						"regPhone="+WebUtility.UrlEncode(regphone)+"&"+
						"regFax="+WebUtility.UrlEncode(regfax)+"&"+
						"regEmail="+WebUtility.UrlEncode(regemail)+"&"+
						"adminNameZH="+WebUtility.UrlEncode(adminnamezh)+"&"+
						"adminNameEN="+WebUtility.UrlEncode(adminnameen)+"&"+
						"adminCompanyZH="+WebUtility.UrlEncode(admincompanyzh)+"&"+
						"adminCompanyEN="+WebUtility.UrlEncode(admincompanyen)+"&"+
						"adminCompanyTrade="+admincompanytrade+"&"+
						"adminStreetZH="+WebUtility.UrlEncode(adminstreetzh)+"&"+
						"adminStreetEN="+WebUtility.UrlEncode(adminstreeten)+"&"+
						"adminCityZH="+WebUtility.UrlEncode(admincityzh)+"&"+
						"adminCityEN="+WebUtility.UrlEncode(admincityen)+"&"+
						"adminProvinceZH="+WebUtility.UrlEncode(adminprovincezh)+"&"+
						"adminProvinceEN="+WebUtility.UrlEncode(adminprovinceen)+"&"+
						"adminCountryZH="+WebUtility.UrlEncode(admincountryzh)+"&"+
						"adminCountryEN="+WebUtility.UrlEncode(admincountryen)+"&"+
						"adminPostcode="+adminpostcode+"&"+
						"adminPhone="+WebUtility.UrlEncode(adminphone)+"&"+
						"adminFax="+WebUtility.UrlEncode(adminfax)+"&"+
						"adminEmail="+WebUtility.UrlEncode(adminemail)+"&"+
						"techNameZH="+WebUtility.UrlEncode(technamezh)+"&"+
						"techNameEN="+WebUtility.UrlEncode(technameen)+"&"+
						"techCompanyZH="+WebUtility.UrlEncode(techcompanyzh)+"&"+
						"techCompanyEN="+WebUtility.UrlEncode(techcompanyen)+"&"+
						"techCompanyTrade="+techcompanytrade+"&"+
						"techStreetZH="+WebUtility.UrlEncode(techstreetzh)+"&"+
						"techStreetEN="+WebUtility.UrlEncode(techstreeten)+"&"+
						"techCityZH="+WebUtility.UrlEncode(techcityzh)+"&"+
						"techCityEN="+WebUtility.UrlEncode(techcityen)+"&"+
						"techProvinceZH="+WebUtility.UrlEncode(techprovincezh)+"&"+
						"techProvinceEN="+WebUtility.UrlEncode(techprovinceen)+"&"+
						"techCountryZH="+WebUtility.UrlEncode(techcountryzh)+"&"+
						"techCountryEN="+WebUtility.UrlEncode(techcountryen)+"&"+
						"techPostcode="+techpostcode+"&"+
						"techPhone="+WebUtility.UrlEncode(techphone)+"&"+
						"techFax="+WebUtility.UrlEncode(techfax)+"&"+
						"techEmail="+WebUtility.UrlEncode(techemail)+"&"+
						"billNameZH="+WebUtility.UrlEncode(billnamezh)+"&"+
						"billNameEN="+WebUtility.UrlEncode(billnameen)+"&"+
						"billCompanyZH="+WebUtility.UrlEncode(billcompanyzh)+"&"+
						"billCompanyEN="+WebUtility.UrlEncode(billcompanyen)+"&"+
						"billCompanyTrade="+billcompanytrade+"&"+
						"billStreetZH="+WebUtility.UrlEncode(billstreetzh)+"&"+
						"billStreetEN="+WebUtility.UrlEncode(billstreeten)+"&"+
						"billCityZH="+WebUtility.UrlEncode(billcityzh)+"&"+
						"billCityEN="+WebUtility.UrlEncode(billcityen)+"&"+
						"billProvinceZH="+WebUtility.UrlEncode(billprovincezh)+"&"+
						"billProvinceEN="+WebUtility.UrlEncode(billprovinceen)+"&"+
						"billCountryZH="+WebUtility.UrlEncode(billcountryzh)+"&"+
						"billCountryEN="+WebUtility.UrlEncode(billcountryen)+"&"+
						"billPostcode="+billpostcode+"&"+
						"billPhone="+WebUtility.UrlEncode(billphone)+"&"+
						"billFax="+WebUtility.UrlEncode(billfax)+"&"+
						"billEmail="+WebUtility.UrlEncode(billemail);
			sendStr=query;
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			receiveStr=rec;
			// As in ModDns, success leaves errStr untouched and only failure overwrites it.
			if(Regex.IsMatch(rec,"Status:Success"))
				return true;
			else
			{
				string p="Errno:[-0-9]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=GetMyErr(m.Value.Replace("Errno:",""));
				return false;
			}
		}
		//修改域名验证密码
		public bool ModPwd(string dn,
			string newkey,
			string oldkey)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			// This request sends no Operation or Agent field; the client field and a checksum of
			// agent number, password and domain take their place, with "E" used both as the enc
			// field and at the end of the hashed string.
			string query="name="+dn+"&"+
						"enc=E&"+
						"client="+agentNO+"&"+
						"checksum="+returnMD5("ChangeProductKey"+agentNO+agentPWD+dn+"E")+"&"+
						"newkey="+WebUtility.UrlEncode(newkey)+"&"+
						"oldkey="+WebUtility.UrlEncode(oldkey);
			// ModPwd and GetPwd do not update sendStr or receiveStr, so SendLog and ReceiveLog
			// still show the last logged operation.
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			// Success is any reply containing "succkey=" anywhere; status lines are not checked.
			if(Regex.IsMatch(rec,"succkey="))
				return true;
			else
			{
				string p="err=[-0-9A-Za-z]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				// The code after "err=" is stored as it stands and not passed through GetMyErr, so
				// errStr here can be a raw code rather than a message.
				errStr=m.Value.Replace("err=","");
				return false;
			}
		}
		public bool Delete()
		{
			return true;
		}
		//取密码
		public string GetPwd(string name,string keyname)
		{
			string req="/cgi-bin/epp2/EPP2Domain";
			// Built like ModPwd's request, but the hashed string starts with "GetProductKey", and
			// keyname is sent as given without being part of the checksum.
			string query="enc=E&"+
						"client="+agentNO+"&"+
						"name="+name+"&"+
						"keyname="+keyname+"&"+
						"checksum="+returnMD5("GetProductKey"+agentNO+agentPWD+name+"E");
			string rec=HttpPost(this.serverURL,this.serverPORT,req,query);
			// The test is a plain substring check for "key=", so any reply containing that text,
			// for instance inside "succkey=" or "newkey=", takes the success branch.
			if(Regex.IsMatch(rec,"key="))
			{
				string p="key=[-0-9A-Za-z]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				// The returned value keeps only letters, digits and minus signs after the first
				// "key=" match, and is empty if those characters are absent.
				return m.Value.Replace("key=","");
			}
			else
			{
				string p="err=[-0-9A-Za-z]*";
				Regex r=new Regex(p,RegexOptions.IgnoreCase);
				Match m=r.Match(rec);
				errStr=m.Value.Replace("err=","");
				// On failure the method returns the literal "fail" and puts the raw err code in
				// errStr, so a caller must compare the result with "fail" before using it as a
				// key.
				return "fail";
			}
		}
		
		public void AddRes()
		{
			
		}
		public void ModRes()
		{
			
		}
		public void DelRes()
		{
			
		}
		public void AddUrl()
		{
			
		}
		public void ModUrl()
		{
			
		}
		public void DelUrl()
		{
			
		}
		public void AddMail()
		{
			
		}
		public void ModMail()
		{
			
		}
		public void DelMail()
		{
			
		}
	}
}
