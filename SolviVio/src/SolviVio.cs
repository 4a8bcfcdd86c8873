/*
 * Wraps a registrar's CGI interface in a COM-callable object. Callers first set the server, port,
 * agent number and agent password, then call operations. Each operation builds a form-encoded
 * query and stores it in sendStr. It then posts the query through HttpPost over a fresh raw TCP
 * socket, stores the raw reply in receiveStr, and decides success by searching that text for a
 * marker such as ret=100. On failure the code parsed from the reply goes into errStr, which ErrStr
 * exposes until a later failure overwrites it. Most operations add an MD5 checksum over the agent
 * credentials and key fields, so agentPWD itself never appears in any query.
 */
using System;
using System.Runtime.InteropServices;
using System.IO ;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
namespace SolviVio
{
	/// <summary>
	/// COM interface that clients bind to. The DispId numbers are the dispatch IDs late-bound
	/// callers invoke by, so renumbering or reusing one breaks existing callers even if the method
	/// names stay the same.
	/// </summary>
	[GuidAttribute("784E3357-43F9-48a8-A43A-D72179900343")]
	public interface SolviVio
	{
		[DispId(1)]
		void Server(string server);
		
		[DispId(2)]
		void Port (int port);
		
		[DispId(3)]
		void agentName (string agentno);
		
		[DispId(4)]
		void agentPassword(string agentpwd);
		
		[DispId(5)]
		bool Check(string domain,string suffix,string enc);
		
		[DispId(6)]
		bool Register(string enc,
			 string dn,
			 string period,
			 string url,
			 string dns1,
			 string dns2,
			 string uname1,
			 string uname2,
			 string uname3,
			 string uname4,
			 string location,
			 string rname1,
			 string rname2,
			 string ust,
			 string uprov,
			 string ucity1,
			 string ucity2,
			 string uaddr1,
			 string uaddr2,
			 string uzip,
			 string utelc,
			 string utela,
			 string uteln,
			 string utele,
			 string ufaxc,
			 string ufaxa,
			 string ufaxn,
			 string ufaxe,
			 string uemail,
			 string trade,
			 string aname1,
			 string aname2,
			 string atelc,
			 string atela,
			 string ateln,
			 string atele,
			 string afaxc,
			 string afaxa,
			 string afaxn,
			 string afaxe,
			 string aemail,
			 string tname1,
			 string tname2,
			 string tunit1,
			 string tunit2,
			 string tst,
			 string tprov,
			 string tcity1,
			 string tcity2,
			 string taddr1,
			 string taddr2,
			 string tzip,
			 string temail,
			 string ttelc,
			 string ttela,
			 string tteln,
			 string ttele,
			 string tfaxc,
			 string tfaxa,
			 string tfaxn,
			 string tfaxe,
			 string fname1,
			 string fname2,
			 string funit1,
			 string funit2,
			 string fst,
			 string fprov,
			 string fcity1,
			 string fcity2,
			 string faddr1,
			 string faddr2,
			 string fzip,
			 string femail,
			 string ftelc,
			 string ftela,
			 string fteln,
			 string ftele,
			 string ffaxc,
			 string ffaxa,
			 string ffaxn,
			 string ffaxe );
		
		[DispId(7)]
		bool Status(string dn,string enc);
		
		[DispId(8)]
		bool ModDns(string dn,string dns1,
			    string dns2,string enc);
		
		[DispId(9)]
		bool Renew(string dn ,string begindate,
			   string period,string enc);
		
		[DispId(10)]
		bool Contact(string enc,
			  string dn,
			  string uname1,
			  string uname2,
			  string uname3,
			  string uname4,
			  string location,
			  string rname1,
			  string rname2,
			  string ust,
			  string uprov,
			  string ucity1,
			  string ucity2,
			  string uaddr1,
			  string uaddr2,
			  string uzip,
			  string utelc,
			  string utela,
			  string uteln,
			  string utele,
			  string ufaxc,
			  string ufaxa,
			  string ufaxn,
			  string ufaxe,
			  string uemail,
			  string trade,
			  string aname1,
			  string aname2,
			  string atelc,
			  string atela,
			  string ateln,
			  string atele,
			  string afaxc,
			  string afaxa,
			  string afaxn,
			  string afaxe,
			  string aemail,
			  string tname1,
			  string tname2,
			  string tunit1,
			  string tunit2,
			  string tst,
			  string tprov,
			  string tcity1,
			  string tcity2,
			  string taddr1,
			  string taddr2,
			  string tzip,
			  string temail,
			  string ttelc,
			  string ttela,
			  string tteln,
			  string ttele,
			  string tfaxc,
			  string tfaxa,
			  string tfaxn,
			  string tfaxe,
			  string fname1,
			  string fname2,
			  string funit1,
			  string funit2,
			  string fst,
			  string fprov,
			  string fcity1,
			  string fcity2,
			  string faddr1,
			  string faddr2,
			  string fzip,
			  string femail,
			  string ftelc,
			  string ftela,
			  string fteln,
			  string ftele,
			  string ffaxc,
			  string ffaxa,
			  string ffaxn,
			  string ffaxe);
		
		[DispId(11)]
		bool ModPwd(string enc,string dn,
			    string newkey,string oldkey);
		
		[DispId(12)]
		bool Delete();
		
		[DispId(13)]
		string GetPwd(string enc, string name,
			      string keyname);
		
		[DispId(14)]
		void AddRes();
		
		[DispId(15)]
		void ModRes();
		
		[DispId(16)]
		void DelRes();
		
		[DispId(17)]
		void AddUrl();
		
		[DispId(18)]
		void ModUrl();
		
		[DispId(19)]
		void DelUrl();
		
		[DispId(20)]
		void AddMail();
		
		[DispId(21)]
		void ModMail();
		
		[DispId(22)]	
		void DelMail();

		/// <summary>
		/// These three read-only properties expose the last call's error code, form body and raw
		/// reply, for callers that only get a bool back.
		/// </summary>
		[DispId(23)]
		string ErrStr{get;}
		
		[DispId(24)]
		string SendLog{get;}

		[DispId(25)]
		string ReceiveLog{get;}

	}

	/// <summary>
	/// ClassInterfaceType.None means COM clients see only the members of the SolviVio interface. A
	/// public method added to Domain stays invisible to them unless it is also declared on the
	/// interface with its own DispId.
	/// </summary>
	[GuidAttribute("D2241B47-AB3A-4811-A1B1-C0324FBDE324"),
	ClassInterfaceAttribute(ClassInterfaceType.None)]
	public class Domain: SolviVio
	{
		/// <summary>
		/// Connection state shared by every request. InitConn replaces all three fields each time,
		/// so one instance can carry only one request at a time; overlapping calls on the same
		/// object would overwrite each other's socket.
		/// </summary>
		private TcpClient myclient;
	    private NetworkStream ns;
        private StreamReader rs;

		/// <summary>
		/// Set through agentName and agentPassword before any operation. If they are left unset
		/// they are null, and string concatenation turns null into empty text in both the queries
		/// and the checksum inputs.
		/// </summary>
		private string agentNO;
		private string agentPWD;

    	/// <summary>
    	/// Defaults used until Server and Port are called. Requests go out as plain HTTP text on
    	/// this socket.
    	/// </summary>
    	private string serverURL = "api.registrar.example";
    	private int    serverPORT = 80;

    	/// <summary>
    	/// Per-call logs that each operation overwrites. errStr is written only on failure paths,
    	/// so after a success it still holds the code from the previous failure.
    	/// </summary>
    	private string errStr="";
    	private string sendStr="";
    	private string receiveStr="";


		public string ErrStr
		{
			get
			{
				return errStr;
			}
		}

		public string SendLog
		{
			get
			{
				return sendStr;
			}
		}

		public string ReceiveLog
		{
			get
			{
				return receiveStr;
			}
		}

		/// <summary>
		/// Only stores the value. It takes effect at the next operation because every request opens
		/// its own connection.
		/// </summary>
		public void Server(string server)
		{
			serverURL = server;
		}
		
		public void Port (int port)
		{
			serverPORT = port;
		}
		
		public void agentName(string agentno)
		{
			agentNO = agentno;
		}
		
		public void agentPassword(string agentpwd)
		{
			agentPWD = agentpwd;
		}

		/// <summary>
		/// Opens a new TcpClient for each request. Any exception from name resolution or connecting
		/// is swallowed and becomes false, so callers see only HttpPost's "connection fail" text
		/// and never the reason.
		/// </summary>
		private bool InitConn(string servername , int serverport)
		{
			try
			{
               	myclient = new TcpClient();
            	myclient.Connect(servername, serverport);
            	ns = myclient.GetStream();
            	rs = new StreamReader(ns);
            	return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Closing the reader also closes the network stream beneath it. Exceptions are swallowed,
		/// and HttpPost ignores the return value.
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

		/// <summary>
		/// ASCII encoding writes one byte per character and replaces any non-ASCII character with
		/// '?'. Fields passed through WebUtility.UrlEncode arrive intact as %XX sequences; fields
		/// sent raw do not.
		/// </summary>
		private void Send(string outstream)
		{
			byte[] sendbytes;
			sendbytes = System.Text.Encoding.ASCII.GetBytes(outstream);
			ns.Write(sendbytes, 0, sendbytes.Length);
		}

		/// <summary>
		/// Reads 2048-byte chunks and appends them until Read returns 0, which happens only when
		/// the server closes its side. That is why HttpPost sends Connection:Close. The result
		/// holds the status line and headers as well as the body.
		/// </summary>
		private string Receive()
		{
			byte[] receivebytes;
			receivebytes = new byte[2048];
			string receivestr = "";
			int count;
			// Exceptions from Read are not caught here or in HttpPost, so a dropped connection
			// surfaces as an exception from the public operation.
			while ((count = ns.Read(receivebytes, 0, receivebytes.Length)) > 0)
				receivestr += System.Text.Encoding.ASCII.GetString(receivebytes, 0, count);
			return receivestr;
		}

		/// <summary>
		/// When the socket can't open, returns the literal text "connection fail" in place of a
		/// reply. Callers then find none of their markers and take their failure branch.
		/// </summary>
		private string HttpPost(string server, int port, string cgipath,string query)
		{
			if(InitConn(server, port )==false)
				return "connection fail";
            
        	// Content-Length is the query's character count. That equals its byte count because
        	// Send writes ASCII. The three newlines after the body fall outside this length, and
        	// header lines end in a bare \n.
        	string querylen = Convert.ToString(query.Length);
			string poststr;
			poststr ="POST "+cgipath+" HTTP/1.1\n"+
			              "Accept:*/*\nHOST:"+server+"\n"+
			              "Connection:Close\n"+
			              "Content-Length:"+querylen+"\n"+
			              "Content-Type: application/x-www-form-urlencoded\n\n"+query+"\n\n\n";

			// Send, then block in Receive until the server hangs up, then close the connection.
			// The whole exchange runs synchronously on the caller's thread.
			this.Send(poststr);
			string responstr;
			responstr=this.Receive();
			this.CloseConn();
			return responstr;
		}

		private string HttpGet(string server, int port, string cgipath,string query)
		{

			if(InitConn(server, port )==false)
				return "connection fail";

			string getstr;
			getstr ="GET "+cgipath+" HTTP/1.1\n"+
			              "Accept:*/*\nHOST:"+server+"\n"+
			              "User-Agent:DNS-DIY/1.0\nConnection:Keep-Alive\n"+
			              "\n\n\n";

            this.Send(getstr);
			string responstr;
			responstr=this.Receive();
			return responstr;
		}

		/// <summary>
		/// Hashes the code page 1252 bytes of str with MD5 and renders the 16-byte digest as 32
		/// lowercase hex characters. ToString("x") drops a leading zero, so PadLeft restores it:
		/// byte 0x0A gives "a", then "0a".
		/// </summary>
		private string returnMD5(string str)
		{
           	byte[] SourceData = Encoding.GetEncoding(1252).GetBytes(str);
           	MD5 Md5Tool = new MD5CryptoServiceProvider();
           	byte[] ResultData = Md5Tool.ComputeHash(SourceData);
           	string ByteStr = "";
           	for(int i = 0; i < ResultData.Length; i++)
            	ByteStr += ResultData[i].ToString("x").PadLeft(2,'0');
           	return ByteStr.ToLower();
		}

		/// <summary>
		/// Sends name, enc, suffix and client without URL-encoding and without a checksum, so these
		/// values must already be safe in a form body.
		/// </summary>
		public bool Check(string domain, string suffix,string enc)
		{
			string cgipath = "/cgi-bin/Check";
			string query;
			query="name="+domain+"&enc="+enc+"&suffix="+suffix+"&client="+agentNO;
			sendStr=query;
            string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);
            receiveStr=retstr;
            // Both tests are substring searches over the whole raw reply, headers included. For
            // the "connection fail" text neither pattern matches, so the method returns false and
            // leaves errStr untouched.
            if(Regex.IsMatch(retstr, "chk1=100"))
				return true;
            else
            {
            	// Any err= anywhere in the reply is reported as auth-failure, whatever code
            	// follows it.
            	if (Regex.IsMatch(retstr, "err="))
					errStr="auth-failure";
				return false;
            }
		}

		public bool Register(string enc,
			 string dn,
			 string period,
			 string url,
			 string dns1,
			 string dns2,
			 string uname1,
			 string uname2,
			 string uname3,
			 string uname4,
			 string location,
			 string rname1,
			 string rname2,
			 string ust,
			 string uprov,
			 string ucity1,
			 string ucity2,
			 string uaddr1,
			 string uaddr2,
			 string uzip,
			 string utelc,
			 string utela,
			 string uteln,
			 string utele,
			 string ufaxc,
			 string ufaxa,
			 string ufaxn,
			 string ufaxe,
			 string uemail,
			 string trade,
			 string aname1,
			 string aname2,
			 string atelc,
			 string atela,
			 string ateln,
			 string atele,
			 string afaxc,
			 string afaxa,
			 string afaxn,
			 string afaxe,
			 string aemail,
			 string tname1,
			 string tname2,
			 string tunit1,
			 string tunit2,
			 string tst,
			 string tprov,
			 string tcity1,
			 string tcity2,
			 string taddr1,
			 string taddr2,
			 string tzip,
			 string temail,
			 string ttelc,
			 string ttela,
			 string tteln,
			 string ttele,
			 string tfaxc,
			 string tfaxa,
			 string tfaxn,
			 string tfaxe,
			 string fname1,
			 string fname2,
			 string funit1,
			 string funit2,
			 string fst,
			 string fprov,
			 string fcity1,
			 string fcity2,
			 string faddr1,
			 string faddr2,
			 string fzip,
			 string femail,
			 string ftelc,
			 string ftela,
			 string fteln,
			 string ftele,
			 string ffaxc,
			 string ffaxa,
			 string ffaxn,
			 string ffaxe)
		{
			string cgipath = "/cgi-bin/Register";
			string query;
            // The checksum input is "Register", agentNO, agentPWD, dn, aemail and uname2 in that
            // order, hashed before any URL-encoding; changing the order or a field changes the
            // digest sent. dn, enc, period, dns1, dns2, uzip, trade, tzip and fzip go in raw, so
            // they must already be form-safe. All other fields pass through WebUtility.UrlEncode:
            // "Room 5&6" becomes "Room+5%266".
            query ="dn="+dn+"&enc="+enc+"&client="+agentNO+
                   "&checksum="+returnMD5("Register"+agentNO+agentPWD+dn+aemail+uname2)+
                   "&period="+period+"&url="+WebUtility.UrlEncode(url)+"&dns1="+dns1+"&dns2="+dns2+
                   "&uname1="+WebUtility.UrlEncode(uname1)+"&uname2="+WebUtility.UrlEncode(uname2)+"&uname3="+WebUtility.UrlEncode(uname3)+"&uname4="+WebUtility.UrlEncode(uname4)+
                   "&location="+WebUtility.UrlEncode(location)+"&rname1="+WebUtility.UrlEncode(rname1)+"&rname2="+WebUtility.UrlEncode(rname2)+
                   "&ust="+WebUtility.UrlEncode(ust)+"&uprov="+WebUtility.UrlEncode(uprov)+"&ucity1="+WebUtility.UrlEncode(ucity1)+"&ucity2="+WebUtility.UrlEncode(ucity2)+
                   "&uaddr1="+WebUtility.UrlEncode(uaddr1)+"&uaddr2="+WebUtility.UrlEncode(uaddr2)+"&uzip="+uzip+
                   "&utelc="+WebUtility.UrlEncode(utelc)+"&utela="+WebUtility.UrlEncode(utela)+"&uteln="+WebUtility.UrlEncode(uteln)+"&utele="+WebUtility.UrlEncode(utele)+
                   "&ufaxc="+WebUtility.UrlEncode(ufaxc)+"&ufaxa="+WebUtility.UrlEncode(ufaxa)+"&ufaxn="+WebUtility.UrlEncode(ufaxn)+"&ufaxe="+WebUtility.UrlEncode(ufaxe)+
                   "&uemail="+WebUtility.UrlEncode(uemail)+"&trade="+trade+
                   "&aname1="+WebUtility.UrlEncode(aname1)+"&aname2="+WebUtility.UrlEncode(aname2)+
                   "&atelc="+WebUtility.UrlEncode(atelc)+"&atela="+WebUtility.UrlEncode(atela)+"&ateln="+WebUtility.UrlEncode(ateln)+"&atele="+WebUtility.UrlEncode(atele)+
                   "&afaxc="+WebUtility.UrlEncode(afaxc)+"&afaxa="+WebUtility.UrlEncode(afaxa)+"&afaxn="+WebUtility.UrlEncode(afaxn)+"&afaxe="+WebUtility.UrlEncode(afaxe)+
                   "&aemail="+WebUtility.UrlEncode(aemail)+
                   "&tname1="+WebUtility.UrlEncode(tname1)+"&tname2="+WebUtility.UrlEncode(tname2)+"&tunit1="+WebUtility.UrlEncode(tunit1)+"&tunit2="+WebUtility.UrlEncode(tunit2)+
                   "&tst="+WebUtility.UrlEncode(tst)+"&tprov="+WebUtility.UrlEncode(tprov)+"&tcity1="+WebUtility.UrlEncode(tcity1)+"&tcity2="+WebUtility.UrlEncode(tcity2)+
                   "&taddr1="+WebUtility.UrlEncode(taddr1)+"&taddr2="+WebUtility.UrlEncode(taddr2)+"&tzip="+tzip+"&temail="+WebUtility.UrlEncode(temail)+
                   "&ttelc="+WebUtility.UrlEncode(ttelc)+"&ttela="+WebUtility.UrlEncode(ttela)+"&tteln="+WebUtility.UrlEncode(tteln)+"&ttele="+WebUtility.UrlEncode(ttele)+
                   "&tfaxc="+WebUtility.UrlEncode(tfaxc)+"&tfaxa="+WebUtility.UrlEncode(tfaxa)+"&tfaxn="+WebUtility.UrlEncode(tfaxn)+"&tfaxe="+WebUtility.UrlEncode(tfaxe)+ 
                   "&fname1="+WebUtility.UrlEncode(fname1)+"&fname2="+WebUtility.UrlEncode(fname2)+"&funit1="+WebUtility.UrlEncode(funit1)+"&funit2="+WebUtility.UrlEncode(funit2)+
                   "&fst="+WebUtility.UrlEncode(fst)+"&fprov="+WebUtility.UrlEncode(fprov)+"&fcity1="+WebUtility.UrlEncode(fcity1)+"&fcity2="+WebUtility.UrlEncode(fcity2)+
                   "&faddr1="+WebUtility.UrlEncode(faddr1)+"&faddr2="+WebUtility.UrlEncode(faddr2)+"&fzip="+fzip+"&femail="+WebUtility.UrlEncode(femail)+
                   "&ftelc="+WebUtility.UrlEncode(ftelc)+"&ftela="+WebUtility.UrlEncode(ftela)+"&fteln="+WebUtility.UrlEncode(fteln)+"&ftele="+WebUtility.UrlEncode(ftele)+
                   "&ffaxc="+WebUtility.UrlEncode(ffaxc)+"&ffaxa="+WebUtility.UrlEncode(ffaxa)+"&ffaxn="+WebUtility.UrlEncode(ffaxn)+"&ffaxe="+WebUtility.UrlEncode(ffaxe);

			// Stores only the form body; the request line and headers are not part of SendLog.
			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			// ret=100 is matched as a substring anywhere in the raw reply, so a longer code that
			// begins with it, such as ret=1001, also counts as success.
			if (Regex.IsMatch(retstr, "ret=100"))
				return true;
			else
			{
				// ret=50 is checked only after ret=100 fails, and it maps to the fixed text
				// "timeout" without looking for an err= field.
				if (Regex.IsMatch(retstr, "ret=50"))
					errStr="timeout";
				else
				{
					// Takes the first err= followed by letters, digits and hyphens and strips the
					// prefix: "...&err=AB-12\n" yields "AB-12". When no err= is present, including
					// the "connection fail" case, Match.Value is empty and errStr becomes empty.
					string strRegex = "err=[-0-9A-Za-z]*";
					Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
					Match m = r.Match(retstr);
					errStr=m.Value.Replace("err=","");
				}
				return false;
			}
		}

		/// <summary>
		/// Sends no checksum. It shares Register's way of reading the reply, including the ret=50
		/// to "timeout" branch.
		/// </summary>
		public bool Status(string dn,string enc)
		{
			string cgipath = "/cgi-bin/Status";
			string query;
			query="dn="+dn+"&enc="+enc+"&client="+agentNO;

			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			if (Regex.IsMatch(retstr, "ret=100"))
				return true;
			else
			{
				if (Regex.IsMatch(retstr, "ret=50"))
					errStr="timeout";
				else
				{
					string strRegex = "err=[-0-9A-Za-z]*";
					Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
					Match m = r.Match(retstr);
					errStr=m.Value.Replace("err=","");
				}
				return false;
			}
		}

		public bool ModDns(string dn,string dns1,
			    string dns2,string enc)
		{
			string cgipath = "/cgi-bin/ModifyDns";
			string query;
			// The checksum covers "ModDns", agentNO, agentPWD, dn, dns1 and dns2, and the DNS
			// values are sent raw. This method has no timeout branch, so a ret=50 reply goes
			// through the err= parse.
			query="dn="+dn+"&enc="+enc+"&client="+agentNO+
                  "&dns1="+dns1+"&dns2="+dns2+
                  "&checksum="+returnMD5("ModDns"+agentNO+agentPWD+dn+dns1+dns2);

			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			if (Regex.IsMatch(retstr, "ret=100"))
				return true;
			else
			{
				string strRegex = "err=[-0-9A-Za-z]*";
				Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
				Match m = r.Match(retstr);
				errStr=m.Value.Replace("err=","");
				return false;
			}
		}

		public bool Renew(string dn ,string begindate,
			   string period,string enc)
		{

			string cgipath = "/cgi-bin/DomainRenew";
			string query;
			// The checksum covers "DomainRenew", agentNO, agentPWD, dn, enc and begindate; period
			// is sent but left out of it. begindate goes in raw, so its format must be form-safe.
			query="client="+agentNO+"&dn="+dn+"&enc="+enc+"&begindate="+begindate+
                   "&period="+period+
                   "&checksum="+returnMD5("DomainRenew"+agentNO+agentPWD+dn+enc+begindate);

			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			if (Regex.IsMatch(retstr, "ret=100"))
				return true;
			else
			{
				string strRegex = "err=[-0-9A-Za-z]*";
				Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
				Match m = r.Match(retstr);
				errStr=m.Value.Replace("err=","");
				return false;
			}
		}

		public bool Contact(string enc,
			  string dn,
			  string uname1,
			  string uname2,
			  string uname3,
			  string uname4,
			  string location,
			  string rname1,
			  string rname2,
			  string ust,
			  string uprov,
			  string ucity1,
			  string ucity2,
			  string uaddr1,
			  string uaddr2,
			  string uzip,
			  string utelc,
			  string utela,
			  string uteln,
			  string utele,
			  string ufaxc,
			  string ufaxa,
			  string ufaxn,
			  string ufaxe,
			  string uemail,
			  string trade,
			  string aname1,
			  string aname2,
			  string atelc,
			  string atela,
			  string ateln,
			  string atele,
			  string afaxc,
			  string afaxa,
			  string afaxn,
			  string afaxe,
			  string aemail,
			  string tname1,
			  string tname2,
			  string tunit1,
			  string tunit2,
			  string tst,
			  string tprov,
			  string tcity1,
			  string tcity2,
			  string taddr1,
			  string taddr2,
			  string tzip,
			  string temail,
			  string ttelc,
			  string ttela,
			  string tteln,
			  string ttele,
			  string tfaxc,
			  string tfaxa,
			  string tfaxn,
			  string tfaxe,
			  string fname1,
			  string fname2,
			  string funit1,
			  string funit2,
			  string fst,
			  string fprov,
			  string fcity1,
			  string fcity2,
			  string faddr1,
			  string faddr2,
			  string fzip,
			  string femail,
			  string ftelc,
			  string ftela,
			  string fteln,
			  string ftele,
			  string ffaxc,
			  string ffaxa,
			  string ffaxn,
			  string ffaxe)
		{

			string cgipath = "/cgi-bin/ModifyContactor";
			string query;
			// Unlike the other checksums, this one has no operation-name prefix: it is agentNO,
			// agentPWD, dn, uemail and aemail, so the input order differs from Register's
			// aemail-then-uname2. Otherwise the fields and their encoding match Register, minus
			// period, url, dns1 and dns2.
			query="dn="+dn+"&enc="+enc+"&client="+agentNO+
                  "&checksum="+returnMD5(agentNO+agentPWD+dn+uemail+aemail)+
                  "&uname1="+WebUtility.UrlEncode(uname1)+"&uname2="+WebUtility.UrlEncode(uname2)+"&uname3="+WebUtility.UrlEncode(uname3)+"&uname4="+WebUtility.UrlEncode(uname4)+
                  "&location="+WebUtility.UrlEncode(location)+"&rname1="+WebUtility.UrlEncode(rname1)+"&rname2="+WebUtility.UrlEncode(rname2)+
                  "&ust="+WebUtility.UrlEncode(ust)+"&uprov="+WebUtility.UrlEncode(uprov)+"&ucity1="+WebUtility.UrlEncode(ucity1)+"&ucity2="+WebUtility.UrlEncode(ucity2)+
                  "&uaddr1="+WebUtility.UrlEncode(uaddr1)+"&uaddr2="+WebUtility.UrlEncode(uaddr2)+"&uzip="+uzip+
                  "&utelc="+WebUtility.UrlEncode(utelc)+"&utela="+WebUtility.UrlEncode(utela)+"&uteln="+WebUtility.UrlEncode(uteln)+"&utele="+WebUtility.UrlEncode(utele)+
                  "&ufaxc="+WebUtility.UrlEncode(ufaxc)+"&ufaxa="+WebUtility.UrlEncode(ufaxa)+"&ufaxn="+WebUtility.UrlEncode(ufaxn)+"&ufaxe="+WebUtility.UrlEncode(ufaxe)+
                  "&uemail="+WebUtility.UrlEncode(uemail)+"&trade="+trade+
                  "&aname1="+WebUtility.UrlEncode(aname1)+"&aname2="+WebUtility.UrlEncode(aname2)+
                  "&atelc="+WebUtility.UrlEncode(atelc)+"&atela="+WebUtility.UrlEncode(atela)+"&ateln="+WebUtility.UrlEncode(ateln)+"&atele="+WebUtility.UrlEncode(atele)+
                  "&afaxc="+WebUtility.UrlEncode(afaxc)+"&afaxa="+WebUtility.UrlEncode(afaxa)+"&afaxn="+WebUtility.UrlEncode(afaxn)+"&afaxe="+WebUtility.UrlEncode(afaxe)+
                  "&aemail="+WebUtility.UrlEncode(aemail)+
                  "&tname1="+WebUtility.UrlEncode(tname1)+"&tname2="+WebUtility.UrlEncode(tname2)+"&tunit1="+WebUtility.UrlEncode(tunit1)+"&tunit2="+WebUtility.UrlEncode(tunit2)+
                  "&tst="+WebUtility.UrlEncode(tst)+"&tprov="+WebUtility.UrlEncode(tprov)+"&tcity1="+WebUtility.UrlEncode(tcity1)+"&tcity2="+WebUtility.UrlEncode(tcity2)+
                  "&taddr1="+WebUtility.UrlEncode(taddr1)+"&taddr2="+WebUtility.UrlEncode(taddr2)+"&tzip="+tzip+"&temail="+WebUtility.UrlEncode(temail)+
                  "&ttelc="+WebUtility.UrlEncode(ttelc)+"&ttela="+WebUtility.UrlEncode(ttela)+"&tteln="+WebUtility.UrlEncode(tteln)+"&ttele="+WebUtility.UrlEncode(ttele)+
                  "&tfaxc="+WebUtility.UrlEncode(tfaxc)+"&tfaxa="+WebUtility.UrlEncode(tfaxa)+"&tfaxn="+WebUtility.UrlEncode(tfaxn)+"&tfaxe="+WebUtility.UrlEncode(tfaxe)+ 
                  "&fname1="+WebUtility.UrlEncode(fname1)+"&fname2="+WebUtility.UrlEncode(fname2)+"&funit1="+WebUtility.UrlEncode(funit1)+"&funit2="+WebUtility.UrlEncode(funit2)+
                  "&fst="+WebUtility.UrlEncode(fst)+"&fprov="+WebUtility.UrlEncode(fprov)+"&fcity1="+WebUtility.UrlEncode(fcity1)+"&fcity2="+WebUtility.UrlEncode(fcity2)+
                  "&faddr1="+WebUtility.UrlEncode(faddr1)+"&faddr2="+WebUtility.UrlEncode(faddr2)+"&fzip="+fzip+"&femail="+WebUtility.UrlEncode(femail)+
                  "&ftelc="+WebUtility.UrlEncode(ftelc)+"&ftela="+WebUtility.UrlEncode(ftela)+"&fteln="+WebUtility.UrlEncode(fteln)+"&ftele="+WebUtility.UrlEncode(ftele)+
                  "&ffaxc="+WebUtility.UrlEncode(ffaxc)+"&ffaxa="+WebUtility.UrlEncode(ffaxa)+"&ffaxn="+WebUtility.UrlEncode(ffaxn)+"&ffaxe="+WebUtility.UrlEncode(ffaxe);

			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			if (Regex.IsMatch(retstr, "ret=100"))
				return true;
			else
			{
				string strRegex = "err=[-0-9A-Za-z]*";
				Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
				Match m = r.Match(retstr);
				errStr=m.Value.Replace("err=","");
				return false;
			}
		}

		public bool ModPwd(string enc,string dn,
			  string newkey,string oldkey)
		{

			string cgipath = "/cgi-bin/ChangeProductKey";
			string query;
			// The domain travels as name rather than dn. The checksum covers "ChangeProductKey",
			// agentNO, agentPWD, dn and enc; newkey and oldkey are URL-encoded and left out of it.
			query="name="+dn+"&enc="+enc+"&client="+agentNO+
                  "&checksum="+returnMD5("ChangeProductKey"+agentNO+agentPWD+dn+enc)+
                  "&newkey="+WebUtility.UrlEncode(newkey)+"&oldkey="+WebUtility.UrlEncode(oldkey);

			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			// Success is any succkey= in the raw reply. ret codes are not consulted here.
			if (Regex.IsMatch(retstr, "succkey="))
				return true;
			else
			{
				string strRegex = "err=[-0-9A-Za-z]*";
				Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
				Match m = r.Match(retstr);
				errStr=m.Value.Replace("err=","");
				return false;
			}
		}

		public bool  Delete()
		{
			return true;
		}

		public string GetPwd(string enc, string name,
			      string keyname)
		{

			string cgipath = "/cgi-bin/GetProductKey";
		
			string query;
			// Returns the key text itself rather than a bool. The checksum covers "GetProductKey",
			// agentNO, agentPWD, name and enc; keyname is sent raw and left out of the checksum.
			query="enc="+enc+"&client="+agentNO+
                  "&name="+name+"&keyname="+keyname+"&checksum="+returnMD5("GetProductKey"+agentNO+agentPWD+name+enc);

			sendStr=query;

			string retstr;
            retstr = HttpPost(serverURL, serverPORT, cgipath, query);

			receiveStr=retstr;
			// "key=" also matches inside longer field names such as succkey=. The extraction keeps
			// whichever key= comes first in the raw reply, and the value stops at the first
			// character that is not a letter, digit or hyphen: "key=Ab12-Cd&x=1" gives "Ab12-Cd".
			if (Regex.IsMatch(retstr, "key="))
			{
                string strRegex = "key=[-0-9A-Za-z]*";

				Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);

				Match m = r.Match(retstr);

				return m.Value.Replace("key=","");
			}
			else
			{
				string strRegex = "err=[-0-9A-Za-z]*";
				Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
				Match m = r.Match(retstr);
				errStr=m.Value.Replace("err=","");
				// On failure this returns the literal "fail" and puts the code in errStr. Callers
				// must compare the result against that text; testing for an empty string won't
				// detect failure.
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
