/*
 * Runs SolviVio.Domain against the in-memory registrar stub, checking both the returned value and
 * what the stub replies or holds afterwards. Every call except Check refuses a name the stub
 * doesn't hold, so most tests register first. The stub refuses a name it already holds, so each
 * test uses its own sv- name.
 */
using System;
using RegistrarStub;
using Xunit;

namespace Tests
{
	public class SolviVioJobs
	{
		private static SolviVio.Domain Client(string agent = Registrar.Agent, string password = Registrar.Password)
		{
			SolviVio.Domain domain = new SolviVio.Domain();
			domain.Server("127.0.0.1");
			domain.Port(Registrar.Server.Port);
			domain.agentName(agent);
			domain.agentPassword(password);
			return domain;
		}

		/// <summary>
		/// The stub checks the checksum over dn, aemail and uname2, and it needs a period that
		/// parses to a whole number above zero, so "0" or "x" gets bad-period.
		/// </summary>
		private static bool Register(SolviVio.Domain domain, string dn, string period)
		{
			return (bool)Registrar.Call(domain, "Register", "enc", "E", "dn", dn, "period", period,
				"dns1", "ns1.example.net", "dns2", "ns2.example.net");
		}

		[Fact]
		public void CheckIsFreeUntilRegistered()
		{
			SolviVio.Domain domain = Client();
			Assert.True(domain.Check("sv-check", "example", "E"));
			Assert.True(Register(domain, "sv-check.example", "1"));
			// The stub's Check answers chk1=100 for an unknown name and 200 once it holds the
			// name, and the test expects true and then false.
			Assert.False(domain.Check("sv-check", "example", "E"));
		}

		[Fact]
		public void StatusShowsExpiryAndDns()
		{
			SolviVio.Domain domain = Client();
			Register(domain, "sv-status.example", "2");
			Assert.True(domain.Status("sv-status.example", "E"));
			// A two-year registration makes the stub's expiry today plus two years in yyyy-MM-dd.
			// The two servers given at registration follow it, in order.
			Assert.EndsWith("expiry=" + Registrar.Year(2) + "\ndns1=ns1.example.net\ndns2=ns2.example.net\n", domain.ReceiveLog, StringComparison.Ordinal);
		}

		[Fact]
		public void ModDnsChangesServers()
		{
			SolviVio.Domain domain = Client();
			Register(domain, "sv-dns.example", "1");
			Assert.True(domain.ModDns("sv-dns.example", "ns3.example.net", "ns4.example.net", "E"));
			domain.Status("sv-dns.example", "E");
			Assert.Contains("dns1=ns3.example.net\ndns2=ns4.example.net", domain.ReceiveLog);
		}

		[Fact]
		public void RenewMovesExpiryOn()
		{
			SolviVio.Domain domain = Client();
			Register(domain, "sv-renew.example", "1");
			// Renew must start from the current expiry, which is Registrar.Year(1) after a
			// one-year registration. Adding two more years gives Year(3).
			Assert.True(domain.Renew("sv-renew.example", Registrar.Year(1), "2", "E"));
			domain.Status("sv-renew.example", "E");
			Assert.Contains("expiry=" + Registrar.Year(3), domain.ReceiveLog);
		}

		[Fact]
		public void ContactStoresFields()
		{
			SolviVio.Domain domain = Client();
			Register(domain, "sv-contact.example", "1");
			// The stub splits the body on & before URL-decoding. The ampersand in the address
			// therefore survives only if the client percent-encodes it, and the non-Latin name
			// only if it is encoded as UTF-8.
			Assert.True((bool)Registrar.Call(domain, "Contact", "enc", "E", "dn", "sv-contact.example", "uemail", "new@example.net",
				"uname1", "张三", "uaddr1", "1 Main St & 2nd Ave"));
			DomainRecord record = Registrar.Server.Find("sv-contact.example");
			Assert.Equal("new@example.net", record.Fields["uemail"]);
			Assert.Equal("张三", record.Fields["uname1"]);
			Assert.Equal("1 Main St & 2nd Ave", record.Fields["uaddr1"]);
		}

		[Fact]
		public void ModPwdThenGetPwdGivesNewKey()
		{
			SolviVio.Domain domain = Client();
			Register(domain, "sv-key.example", "1");
			string old = domain.GetPwd("E", "sv-key.example", "Password");
			Assert.True(domain.ModPwd("E", "sv-key.example", "NewKey42", old));
			Assert.Equal("NewKey42", domain.GetPwd("E", "sv-key.example", "Password"));
		}

		[Fact]
		public void WrongAgentIsRefused()
		{
			SolviVio.Domain domain = Client(password: "wrong");
			Assert.False(Register(domain, "sv-wrong.example", "1"));
			Assert.Equal("bad-checksum", domain.ErrStr);
			// The stub checks the checksum before it looks the name up. The wrong password
			// therefore gives fail whether or not sv-check.example is registered.
			Assert.Equal("fail", domain.GetPwd("E", "sv-check.example", "Password"));

			domain = Client(agent: "nobody");
			Assert.False(domain.Check("sv-wrong", "example", "E"));
			Assert.Equal("auth-failure", domain.ErrStr);
		}

		[Fact]
		public void EmptyOrUnregisteredDomainIsRefused()
		{
			SolviVio.Domain domain = Client();
			Assert.False(Register(domain, "", "1"));
			Assert.Equal("no-domain", domain.ErrStr);
			Assert.False(domain.Status("sv-none.example", "E"));
			Assert.Equal("not-registered", domain.ErrStr);
		}

		[Fact]
		public void RenewAndModPwdNeedTheCurrentValues()
		{
			SolviVio.Domain domain = Client();
			Register(domain, "sv-current.example", "1");
			Assert.False(domain.Renew("sv-current.example", Registrar.Year(2), "1", "E"));
			Assert.Equal("bad-begindate", domain.ErrStr);
			Assert.False(domain.ModPwd("E", "sv-current.example", "NewKey42", "NotTheKey"));
			Assert.Equal("wrong-old-key", domain.ErrStr);
		}
	}
}
