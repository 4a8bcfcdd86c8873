// Example: checks a domain with TorveTor.Domain, registers it when it is free, then reads its status and product key.
// Usage: TorveTorExample SERVER PORT AGENT PASSWORD DOMAIN
using System;

namespace TorveTorExample
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// Arguments follow the usage line by position, so fewer than five throws
			// IndexOutOfRangeException.
			TorveTor.Domain domain = new TorveTor.Domain();
			domain.Server(args[0]);
			domain.Port(int.Parse(args[1]));
			domain.agentName(args[2]);
			domain.agentPassword(args[3]);
			// These calls take the whole domain name and a per-call key, and here the key is the
			// agent password again.
			string dn = args[4], key = args[3];

			bool free = domain.Check(dn, "", "E", key);
			Show("Check " + dn + (free ? ": free" : ": taken"), free, domain);
			// Register runs only when Check reported free, and it gets the same key as its last
			// argument.
			if (free)
				Show("Register", domain.Register("domain", dn, "E", "1",
					"ns1.example.net", "server", "Linux", "Beijing", "ns2.example.net", "server", "Linux", "Shanghai",
					"Li Lei", "Li Lei", "Example Co", "Example Co", "EC", "EC", "Beijing", "IT", "1 Main St", "1 Main St",
					"Beijing", "Beijing", "Beijing", "Beijing", "China", "China", "100000", "+86.1012345678", "+86.1012345679",
					"owner@example.net",
					"Li Lei", "Li Lei", "Example Co", "Example Co", "IT", "1 Main St", "1 Main St", "Beijing", "Beijing",
					"Beijing", "Beijing", "China", "China", "100000", "+86.1012345678", "+86.1012345679", "admin@example.net",
					key), domain);
			Show("Status", domain.Status(dn, "E", key), domain);
			// GetPwd returns the key as a string and is printed directly rather than through Show,
			// so no reply log follows it.
			Console.WriteLine("GetPwd -> " + domain.GetPwd(dn, "Password") + ", ErrStr: " + domain.ErrStr);
		}

		/// <summary>
		/// Prints the result, then ErrStr, then the reply with every later line indented two
		/// spaces.
		/// </summary>
		private static void Show(string call, object result, TorveTor.Domain domain)
		{
			Console.WriteLine(call + " -> " + result + ", ErrStr: " + domain.ErrStr);
			Console.WriteLine("  reply: " + domain.ReceiveLog.Replace("\n", "\n  "));
		}
	}
}
