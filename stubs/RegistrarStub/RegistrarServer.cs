// Stand-in for the domain registrar's HTTP server that SolviVio.Domain and TorveTor.Domain post to.
// The real server can't be had here. This one listens on 127.0.0.1, knows one agent and its password,
// keeps the domains in memory and computes every reply from the request and that state.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace RegistrarStub
{
	public class DomainRecord
	{
		public string Agent;
		public DateTime Creation;
		public DateTime Expiry;
		public int Period;
		public string Password;
		public List<string> Dns = new List<string>();
		public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	public class RegistrarServer
	{
		private const string EppPath = "/cgi-bin/epp2/EPP2Domain";
		private static readonly string[] Operations = { "Check", "Add", "Status", "DNS", "Renew", "Contact" };
		private static readonly string[] Servers = { "Primary", "Secondary", "Third", "Fourth", "Fifth", "Sixth" };
		private static readonly Encoding Latin = Encoding.GetEncoding(1252);

		private readonly TcpListener listener;
		private readonly string agent;
		private readonly string password;
		private readonly Dictionary<string, DomainRecord> domains = new Dictionary<string, DomainRecord>(StringComparer.OrdinalIgnoreCase);
		private readonly Random random = new Random();

		public RegistrarServer(int port, string agent, string password)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			this.agent = agent;
			this.password = password;
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public DomainRecord Find(string domain)
		{
			lock (domains)
			{
				DomainRecord record;
				domains.TryGetValue(domain, out record);
				return record;
			}
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				NetworkStream ns = client.GetStream();
				string path;
				Dictionary<string, string> fields;
				if (!ReadRequest(ns, out path, out fields))
					return;
				string body;
				lock (domains)
					body = Answer(path, fields);
				string head = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length +
					"\r\nConnection: close\r\n\r\n";
				Write(ns, head + body);
				client.Client.Shutdown(SocketShutdown.Send);
			}
		}

		private static void Write(NetworkStream ns, string text)
		{
			byte[] bytes = Latin.GetBytes(text);
			ns.Write(bytes, 0, bytes.Length);
		}

		// Header lines up to the blank line, then Content-Length characters of body split on & and the first =, URL-decoded
		private static bool ReadRequest(NetworkStream ns, out string path, out Dictionary<string, string> fields)
		{
			path = null;
			fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			byte[] buffer = new byte[8192];
			string text = "";
			int start = -1, length = 0;
			while (start < 0 || text.Length < start + length)
			{
				int n = ns.Read(buffer, 0, buffer.Length);
				if (n <= 0)
					return false;
				text += Latin.GetString(buffer, 0, n);
				Match end = Regex.Match(text, "\r?\n\r?\n");
				if (start >= 0 || !end.Success)
					continue;
				start = end.Index + end.Length;
				string[] lines = text.Substring(0, end.Index).Split('\n');
				string[] requestLine = lines[0].Split(' ');
				path = requestLine.Length > 1 ? requestLine[1] : "";
				foreach (string line in lines)
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
						length = int.Parse(line.Substring(15).Trim());
			}
			// what the client sends after the body is read too, so that closing doesn't reset the connection
			while (ns.DataAvailable)
				ns.Read(buffer, 0, buffer.Length);
			foreach (string pair in text.Substring(start, length).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return true;
		}

		private string Answer(string path, Dictionary<string, string> f)
		{
			switch (path)
			{
				case "/cgi-bin/Check": return Check(f);
				case "/cgi-bin/Register": return Register(f);
				case "/cgi-bin/Status": return Status(f);
				case "/cgi-bin/ModifyDns": return ModifyDns(f);
				case "/cgi-bin/DomainRenew": return Renew(f);
				case "/cgi-bin/ModifyContactor": return ModifyContact(f);
				case "/cgi-bin/ChangeProductKey": return ChangeKey(f);
				case "/cgi-bin/GetProductKey": return GetKey(f);
				case EppPath: return Epp(f);
				default: return Refuse("unknown-path");
			}
		}

		private static string Get(Dictionary<string, string> f, string name)
		{
			string value;
			return f.TryGetValue(name, out value) ? value : "";
		}

		private static string Refuse(string word)
		{
			return "ret=200\nerr=" + word + "\n";
		}

		private static string Day(DateTime date)
		{
			return date.ToString("yyyy-MM-dd");
		}

		private static int Years(string period)
		{
			int years;
			return int.TryParse(period, out years) && years > 0 ? years : 0;
		}

		private static string Md5(string text)
		{
			byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Latin.GetBytes(text));
			return BitConverter.ToString(hash).Replace("-", "").ToLower();
		}

		private DomainRecord Create(string dn, int years, Dictionary<string, string> f)
		{
			string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			string key = "";
			for (int i = 0; i < 10; i++)
				key += chars[random.Next(chars.Length)];
			DomainRecord record = new DomainRecord
			{
				Agent = agent, Creation = DateTime.Today, Expiry = DateTime.Today.AddYears(years),
				Period = years, Password = key
			};
			Store(record, f);
			domains[dn] = record;
			return record;
		}

		private static void Store(DomainRecord record, Dictionary<string, string> f)
		{
			foreach (KeyValuePair<string, string> field in f)
				record.Fields[field.Key] = field.Value;
		}

		// SolviVio's requests: the client must be the agent and the checksum made with the agent's password
		private string Refusal(Dictionary<string, string> f, string prefix, string rest)
		{
			string client = Get(f, "client");
			if (client != agent)
				return Refuse("unknown-client");
			return Get(f, "checksum") == Md5(prefix + client + password + rest) ? null : Refuse("bad-checksum");
		}

		private DomainRecord Owned(string dn, string client, out string refusal)
		{
			DomainRecord record = Find(dn);
			refusal = record == null ? Refuse("not-registered") : record.Agent != client ? Refuse("not-yours") : null;
			return refusal == null ? record : null;
		}

		private DomainRecord Authorized(Dictionary<string, string> f, string dn, string prefix, string rest, out string refusal)
		{
			refusal = Refusal(f, prefix, rest);
			return refusal == null ? Owned(dn, agent, out refusal) : null;
		}

		private string Check(Dictionary<string, string> f)
		{
			if (Get(f, "client") != agent)
				return Refuse("unknown-client");
			string dn = Get(f, "name") + "." + Get(f, "suffix").TrimStart('.');
			return "ret=100\nchk1=" + (Find(dn) == null ? "100" : "200") + "\n";
		}

		private string Register(Dictionary<string, string> f)
		{
			string dn = Get(f, "dn");
			string refusal = Refusal(f, "Register", dn + Get(f, "aemail") + Get(f, "uname2"));
			if (refusal != null)
				return refusal;
			if (dn == "")
				return Refuse("no-domain");
			if (Find(dn) != null)
				return Refuse("taken");
			int years = Years(Get(f, "period"));
			if (years == 0)
				return Refuse("bad-period");
			DomainRecord record = Create(dn, years, f);
			record.Dns = new List<string> { Get(f, "dns1"), Get(f, "dns2") };
			return "ret=100\ndn=" + dn + "\nexpiry=" + Day(record.Expiry) + "\n";
		}

		private string Status(Dictionary<string, string> f)
		{
			string refusal;
			DomainRecord record = Owned(Get(f, "dn"), Get(f, "client"), out refusal);
			if (record == null)
				return refusal;
			string reply = "ret=100\nexpiry=" + Day(record.Expiry) + "\n";
			for (int i = 0; i < record.Dns.Count; i++)
				reply += "dns" + (i + 1) + "=" + record.Dns[i] + "\n";
			return reply;
		}

		private string ModifyDns(Dictionary<string, string> f)
		{
			string dn = Get(f, "dn"), dns1 = Get(f, "dns1"), dns2 = Get(f, "dns2"), refusal;
			DomainRecord record = Authorized(f, dn, "ModDns", dn + dns1 + dns2, out refusal);
			if (record == null)
				return refusal;
			record.Dns = new List<string> { dns1, dns2 };
			return "ret=100\n";
		}

		private string Renew(Dictionary<string, string> f)
		{
			string dn = Get(f, "dn"), begindate = Get(f, "begindate"), refusal;
			DomainRecord record = Authorized(f, dn, "DomainRenew", dn + Get(f, "enc") + begindate, out refusal);
			if (record == null)
				return refusal;
			if (begindate != Day(record.Expiry))
				return Refuse("bad-begindate");
			int years = Years(Get(f, "period"));
			if (years == 0)
				return Refuse("bad-period");
			record.Expiry = record.Expiry.AddYears(years);
			return "ret=100\nexpiry=" + Day(record.Expiry) + "\n";
		}

		private string ModifyContact(Dictionary<string, string> f)
		{
			string dn = Get(f, "dn"), refusal;
			DomainRecord record = Authorized(f, dn, "", dn + Get(f, "uemail") + Get(f, "aemail"), out refusal);
			if (record == null)
				return refusal;
			Store(record, f);
			return "ret=100\n";
		}

		private string ChangeKey(Dictionary<string, string> f)
		{
			string name = Get(f, "name"), refusal;
			DomainRecord record = Authorized(f, name, "ChangeProductKey", name + Get(f, "enc"), out refusal);
			if (record == null)
				return refusal;
			if (Get(f, "oldkey") != record.Password)
				return Refuse("wrong-old-key");
			record.Password = Get(f, "newkey");
			return "ret=100\nsucckey=" + record.Password + "\n";
		}

		private string GetKey(Dictionary<string, string> f)
		{
			string name = Get(f, "name"), refusal;
			DomainRecord record = Authorized(f, name, "GetProductKey", name + Get(f, "enc"), out refusal);
			return record == null ? refusal : "ret=100\nkey=" + record.Password + "\n";
		}

		private static string Fail(string errno)
		{
			return "Status:Failure\nErrno:" + errno + "\n";
		}

		// TorveTor's path: Operation with Agent and Key, or the older product key form with no Operation
		private string Epp(Dictionary<string, string> f)
		{
			string op = Get(f, "Operation");
			if (op == "" && f.ContainsKey("name"))
				return f.ContainsKey("newkey") ? ChangeKey(f) : GetKey(f);
			string agentNo = Get(f, "Agent"), key = Get(f, "Key"), dn = Get(f, "Domain");
			if (agentNo == "") return Fail("501");
			if (key == "") return Fail("502");
			if (agentNo != agent) return Fail("549");
			if (key != password) return Fail("548");
			if (Array.IndexOf(Operations, op) < 0) return Fail("603");
			if (dn == "") return Fail("503");
			DomainRecord record = Find(dn);
			if (op == "Check")
				return "Status:Success\nResult:" + (record == null ? "Available" : "Registered") + "\n";
			int years = Years(Get(f, "Period"));
			if (op == "Add" || op == "Renew")
			{
				if (Get(f, "Product") == "") return Fail("504");
				if (years == 0) return Fail("505");
			}
			if (op == "Add")
			{
				if (record != null)
					return Fail("584");
				record = Create(dn, years, f);
				record.Dns = ServerNames(f);
				return "Status:Success\nPassword:" + record.Password + "\n";
			}
			if (record == null) return Fail("587");
			if (record.Agent != agentNo) return Fail("576");
			switch (op)
			{
				case "Status":
					return "Status:Success\nCreation:" + Day(record.Creation) + "\nExpiry:" + Day(record.Expiry) +
						"\nPassword:" + record.Password + "\n";
				case "Renew":
					record.Expiry = record.Expiry.AddYears(years);
					return "Status:Success\nExpiry:" + Day(record.Expiry) + "\n";
				case "DNS":
					record.Dns = ServerNames(f);
					break;
			}
			Store(record, f);
			return "Status:Success\n";
		}

		private static List<string> ServerNames(Dictionary<string, string> f)
		{
			List<string> names = new List<string>();
			foreach (string server in Servers)
			{
				string name = Get(f, server + "ServerName");
				if (name != "")
					names.Add(name);
			}
			return names;
		}
	}
}
