/*
 * Runs TorveTor.Domain against the registrar stub, which takes Operation requests and, through the
 * product-key form, ModPwd and GetPwd. The tests read results from the returned bool and from
 * ErrStr. After Register, ErrStr is expected to carry the new password, and after Status it
 * carries Creation|Expiry|Password.
 */
using RegistrarStub;
using Xunit;

namespace Tests
{
	public class TorveTorJobs
	{
		/// <summary>
		/// The stub compares each request's Key with the agent password, so the same value serves
		/// as both here.
		/// </summary>
		private const string Key = Registrar.Password;

		private static TorveTor.Domain Client(string password = Registrar.Password)
		{
			TorveTor.Domain domain = new TorveTor.Domain();
			domain.Server("127.0.0.1");
			domain.Port(Registrar.Server.Port);
			domain.agentName(Registrar.Agent);
			domain.agentPassword(password);
			return domain;
		}

		private static bool Register(TorveTor.Domain domain, string dn, string period)
		{
			return (bool)Registrar.Call(domain, "Register", "domain", dn, "encode", "E", "period", period,
				"primaryservername", "ns1.example.net", "secondaryservername", "ns2.example.net", "key", Key);
		}

		[Fact]
		public void CheckIsFreeUntilRegistered()
		{
			TorveTor.Domain domain = Client();
			Assert.True(domain.Check("tt-check.example", "", "E", Key));
			Assert.True(Register(domain, "tt-check.example", "1"));
			// The stub's Add reply carries the generated ten-character password, and the test
			// expects ErrStr to hold it.
			Assert.Equal(Registrar.Server.Find("tt-check.example").Password, domain.ErrStr);
			Assert.False(domain.Check("tt-check.example", "", "E", Key));
		}

		[Fact]
		public void StatusShowsDatesAndPassword()
		{
			TorveTor.Domain domain = Client();
			Register(domain, "tt-status.example", "2");
			string password = domain.ErrStr;
			Assert.True(domain.Status("tt-status.example", "E", Key));
			// Creation is the registration day and expiry is two years on. Both come in yyyy-MM-dd
			// and are joined with | ahead of the password saved from Register.
			Assert.Equal(Registrar.Year(0) + "|" + Registrar.Year(2) + "|" + password, domain.ErrStr);
		}

		[Fact]
		public void ModDnsChangesServers()
		{
			TorveTor.Domain domain = Client();
			Register(domain, "tt-dns.example", "1");
			Assert.True((bool)Registrar.Call(domain, "ModDns", "domain", "tt-dns.example", "encode", "E",
				"primaryservername", "ns5.example.net", "secondaryservername", "ns6.example.net",
				"thirdservername", "ns7.example.net", "fourthservername", "", "fifthservername", "",
				"sixthservername", "", "key", Key));
			// The stub keeps only non-empty server names, in Primary to Sixth order, so the three
			// blank ones drop out.
			Assert.Equal(new[] { "ns5.example.net", "ns6.example.net", "ns7.example.net" }, Registrar.Server.Find("tt-dns.example").Dns);
		}

		[Fact]
		public void RenewMovesExpiryOn()
		{
			TorveTor.Domain domain = Client();
			Register(domain, "tt-renew.example", "1");
			Assert.True(domain.Renew("tt-renew.example", "domain", "E", "2", Key));
			// The stub's Renew checks no begin date and just adds the period to the expiry: one
			// year plus two gives Year(3).
			Assert.Equal(Registrar.Year(3), domain.ErrStr);
		}

		[Fact]
		public void ContactStoresFields()
		{
			TorveTor.Domain domain = Client();
			Register(domain, "tt-contact.example", "1");
			Assert.True((bool)Registrar.Call(domain, "Contact", "domain", "tt-contact.example", "encode", "E",
				"regemail", "owner@example.net", "regnamezh", "张三", "regstreeten", "1 Main St & 2nd Ave", "key", Key));
			DomainRecord record = Registrar.Server.Find("tt-contact.example");
			// The stub stores fields under case-insensitive keys, so regEmail finds the field
			// whatever casing the client sent.
			Assert.Equal("owner@example.net", record.Fields["regEmail"]);
			Assert.Equal("张三", record.Fields["regNameZH"]);
			Assert.Equal("1 Main St & 2nd Ave", record.Fields["regStreetEN"]);
		}

		[Fact]
		public void ModPwdThenGetPwdGivesNewKey()
		{
			TorveTor.Domain domain = Client();
			Register(domain, "tt-key.example", "1");
			// The stub answers this through ChangeKey, which requires the old key from Register.
			// It changes the same password that GetPwd and Status report afterwards.
			Assert.True(domain.ModPwd("tt-key.example", "NewKey43", domain.ErrStr));
			Assert.Equal("NewKey43", domain.GetPwd("tt-key.example", "Password"));
			domain.Status("tt-key.example", "E", Key);
			Assert.EndsWith("|NewKey43", domain.ErrStr);
		}

		[Fact]
		public void WrongKeyOrAgentPasswordIsRefused()
		{
			TorveTor.Domain domain = Client();
			Register(domain, "tt-wrong.example", "1");
			Assert.False(domain.Status("tt-wrong.example", "E", "wrong"));
			// A wrong per-call key fails the stub's Key comparison with Errno 548. The second case
			// goes through ChangeKey, where the wrong agent password breaks the checksum.
			Assert.Equal("认证不通过", domain.ErrStr);

			domain = Client(password: "wrong");
			Assert.False(domain.ModPwd("tt-wrong.example", "NewKey43", "NotTheKey"));
			Assert.Equal("bad-checksum", domain.ErrStr);
		}

		[Fact]
		public void EmptyTakenOrUnregisteredDomainIsRefused()
		{
			TorveTor.Domain domain = Client();
			// In the stub, an empty Domain gives Errno 503, an unregistered one gives 587, and a
			// second Add of a name already held gives 584.
			Assert.False(domain.Status("", "E", Key));
			Assert.Equal("无域名", domain.ErrStr);
			Assert.False(domain.Status("tt-none.example", "E", Key));
			Assert.Equal("域名尚未注册", domain.ErrStr);
			Register(domain, "tt-taken.example", "1");
			Assert.False(Register(domain, "tt-taken.example", "1"));
			Assert.Equal("域名不可注册", domain.ErrStr);
		}
	}
}
