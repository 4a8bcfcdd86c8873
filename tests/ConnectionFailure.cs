/*
 * Points a SolviVio and a TorveTor client at the port from Registrar.ClosedPort. Status must then
 * return false, SendLog must still hold the exact query string, and ReceiveLog must read
 * "connection fail".
 */
using Xunit;

namespace Tests
{
	public class ConnectionFailure
	{
		[Fact]
		public void ClosedPortFailsWithTheQueryLogged()
		{
			SolviVio.Domain solvivio = new SolviVio.Domain();
			solvivio.Server("127.0.0.1");
			solvivio.Port(Registrar.ClosedPort());
			solvivio.agentName(Registrar.Agent);
			Assert.False(solvivio.Status("closed.example", "E"));
			Assert.Equal("dn=closed.example&enc=E&client=" + Registrar.Agent, solvivio.SendLog);
			Assert.Equal("connection fail", solvivio.ReceiveLog);

			TorveTor.Domain torvetor = new TorveTor.Domain();
			torvetor.Server("127.0.0.1");
			torvetor.Port(Registrar.ClosedPort());
			torvetor.agentName(Registrar.Agent);
			// No agent password is set here, so the Key in the expected body comes from the third
			// argument to Status.
			Assert.False(torvetor.Status("closed.example", "E", "key"));
			Assert.Equal("Operation=Status&Agent=" + Registrar.Agent + "&Key=key&Domain=closed.example&Encode=E", torvetor.SendLog);
			Assert.Equal("connection fail", torvetor.ReceiveLog);
		}
	}
}
