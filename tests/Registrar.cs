using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using RegistrarStub;

namespace Tests
{
	// The registrar stand-in from stubs/, started once in-process on a free port for every test
	public static class Registrar
	{
		public const string Agent = "agent7";
		public const string Password = "secret7";
		public static readonly RegistrarServer Server = Start();

		private static RegistrarServer Start()
		{
			RegistrarServer server = new RegistrarServer(0, Agent, Password);
			server.Start();
			return server;
		}

		// a date as both registrar APIs write it, this many years from today
		public static string Year(int years)
		{
			return DateTime.Today.AddYears(years).ToString("yyyy-MM-dd");
		}

		public static int ClosedPort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// Calls a job by name, as a late-bound COM caller does: each parameter not given in
		// values (name, value, name, value...) gets its own name as sample data
		public static object Call(object domain, string job, params string[] values)
		{
			Dictionary<string, string> given = new Dictionary<string, string>();
			for (int i = 0; i < values.Length; i += 2)
				given[values[i]] = values[i + 1];
			var method = domain.GetType().GetMethod(job);
			object[] args = method.GetParameters().Select(p => given.ContainsKey(p.Name) ? given[p.Name] : p.Name).ToArray();
			return method.Invoke(domain, args);
		}
	}
}
