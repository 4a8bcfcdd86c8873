/*
 * Declares a COM-visible contract, fixed by an interface GUID and numbered dispatch IDs, for a
 * component that performs operations named after domain tasks. The members taking server, port,
 * agent name and agent password accept plain values and return nothing. The domain operations take
 * every field as a string, and most end with a key argument and return a bool. Three read-only
 * string properties expose an error text and send and receive logs. The interface fixes no call
 * order between members.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace TorveTor
{
	/// <summary>
	/// COM clients locate the interface by this GUID, so changing it breaks callers registered
	/// against the current value.
	/// </summary>
	[GuidAttribute("DA7F4885-7820-4f3b-B2A0-A65E4E037234")]
	public interface TorveTor
	{
		/// <summary>
		/// Late-bound IDispatch callers bind to these numbers rather than names; IDs 1 to 25 are
		/// each used once, and renumbering one breaks compiled callers.
		/// </summary>
		[DispId(1)]
		void Server(string server);
		[DispId(2)]
		void Port(int port);
		[DispId(3)]
		void agentName(string agentno);
		[DispId(4)]
		void agentPassword(string agentpwd);
		[DispId(5)]
		bool Check(string domain,string suffix,string encode, string key);
		[DispId(6)]
		bool Register(string product, string domain, string encode, string period, 
			string primaryservername, string primaryservermodel, string primaryserveros, string primaryserverplace, 
			string secondaryservername, string secondaryservermodel, string secondaryserveros, string secondaryserverplace, 
			string regnamezh, string regnameen, string regcompanyzh ,string regcompanyen, string regcompanypy, string regcompanyab, string regcompanylocus, string regcompanytrade, 
			string regstreetzh, string regstreeten, string regcityzh, string regcityen, string regprovincezh,string regprovinceen, string regcountryzh, string regcountryen, 
			string regpostcode, string regphone, string regfax, string regemail,
			string adminnamezh, string adminnameen, string admincompanyzh, string admincompanyen, string admincompanytrade, 
			string adminstreetzh, string adminstreeten, string admincityzh, string admincityen, string adminprovincezh, string adminprovinceen, string admincountryzh, string admincountryen,
			string adminpostcode, string adminphone, string adminfax, string adminemail, string key);
		[DispId(7)]
		bool Status(string domain, string encode, string key);
		[DispId(8)]
		bool ModDns(string domain, string encode, string primaryservername, string primaryservermodel, string primaryserveros, string primaryserverplace, 
			string secondaryservername, string secondaryservermodel, string secondaryserveros, string secondaryserverplace, 
			string thirdservername, string thirdservermodel, string thirdserveros, string thirdserverplace,
			string fourthservername, string fourthservermodel, string fourthserveros, string fourthserverplace,
			string fifthservername, string fifthservermodel, string fifthserveros, string fifthserverplace,
			string sixthservername, string sixthservermodel, string sixthserveros, string sixthserverplace,
			string key);
		[DispId(9)]
		bool Renew(string domain, string product, string encode, string period, string key);
		[DispId(10)]
		bool Contact(string domain, string encode, 
			string regnamezh, string regnameen, string regcompanytrade, 
			string regstreetzh, string regstreeten, string regcityzh, string regcityen, string regprovincezh, string regprovinceen, string regcountryzh, string regcountryen,
			string regpostcode, string phone, string fax, string email,
			string adminnamezh, string adminnameen, string admincompanyzh, string admincompanyen, string admincompanytrade, 
			string adminstreetzh, string adminstreeten, string admincityzh, string admincityen, string adminprovincezh, string adminprovinceen, string admincountryzh, string admincountryen,
			string adminpostcode, string adminphone, string adminfax, string adminemail,
			string technamezh, string technameen, string techcompanyzh, string techcompanyen, string techcompanytrade, 
			string techstreetzh, string techstreeten, string techcityzh, string techcityen, string techprovincezh, string techprovinceen, string techcountryzh, string techcountryen,
			string techpostcode, string techphone, string techfax, string techemail,
			string billnamezh, string billnameen, string billcompanyzh, string billcompanyen, string billcompanytrade, string billstreetzh, string billstreeten, string billcityzh, string billcityen, string billprovincezh, string billprovinceen, string billcountryzh, string billcountryen,
			string billpostcode, string billphone, string billfax, string billemail, string key);
		[DispId(11)]
		bool ModPwd(string dn, string newkey, string oldkey);
		[DispId(12)]
		bool Delete();
		[DispId(13)]
		string GetPwd(string name, string keyname);

		/// <summary>
		/// These members take no arguments and return nothing, so the interface alone gives a
		/// caller no result to check.
		/// </summary>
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
		/// The interface exposes only getters for these values.
		/// </summary>
		[DispId(23)]
		string ErrStr{get;}
		[DispId(24)]
		string SendLog{get;}
		[DispId(25)]
		string ReceiveLog{get;}
	}

}
