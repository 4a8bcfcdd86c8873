// Example: checks a domain with SolviVio.Domain, registers it when it is free, then reads its status and product key.
// Usage: SolviVioExample SERVER PORT AGENT PASSWORD NAME SUFFIX
using System;

namespace SolviVioExample
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// Arguments are read by position as in the usage line, so fewer than six throws
			// IndexOutOfRangeException, and a port that is not a whole number makes int.Parse
			// throw.
			SolviVio.Domain domain = new SolviVio.Domain();
			domain.Server(args[0]);
			domain.Port(int.Parse(args[1]));
			domain.agentName(args[2]);
			domain.agentPassword(args[3]);
			// Check takes the name and suffix apart, while Register, Status and GetPwd take the
			// joined name: "shop" and "example" give "shop.example".
			string dn = args[4] + "." + args[5];

			bool free = domain.Check(args[4], args[5], "E");
			Show("Check " + dn + (free ? ": free" : ": taken"), free, domain);
			// Register runs only when Check reported the domain free, but Status and GetPwd run
			// either way, so a taken domain is still queried.
			if (free)
				Show("Register", domain.Register("E", dn, "1", "", "ns1.example.net", "ns2.example.net",
					"Example Co", "Example Co", "Example Co", "EC", "CN", "Li", "Lei", "CN", "Beijing", "Beijing", "Beijing",
					"1 Main St", "1 Main St", "100000", "86", "10", "12345678", "", "86", "10", "12345679", "",
					"owner@example.net", "IT",
					"Li", "Lei", "86", "10", "12345678", "", "86", "10", "12345679", "", "admin@example.net",
					"Wang", "Fang", "Example Co", "Example Co", "CN", "Beijing", "Beijing", "Beijing", "1 Main St", "1 Main St",
					"100000", "tech@example.net", "86", "10", "12345678", "", "86", "10", "12345679", "",
					"Zhao", "Min", "Example Co", "Example Co", "CN", "Beijing", "Beijing", "Beijing", "1 Main St", "1 Main St",
					"100000", "bill@example.net", "86", "10", "12345678", "", "86", "10", "12345679", ""), domain);
			Show("Status", domain.Status(dn, "E"), domain);
			Show("GetPwd", domain.GetPwd("E", dn, "Password"), domain);
		}

		/// <summary>
		/// Every reply line after the first is indented two spaces, so a reply of several lines
		/// reads under the call it belongs to.
		/// </summary>
		private static void Show(string call, object result, SolviVio.Domain domain)
		{
			Console.WriteLine(call + " -> " + result + ", ErrStr: " + domain.ErrStr);
			Console.WriteLine("  reply: " + domain.ReceiveLog.Replace("\n", "\n  "));
		}
	}
}
