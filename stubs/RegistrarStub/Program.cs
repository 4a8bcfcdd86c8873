// Starts the stand-in for the registrar's server (RegistrarServer.cs): RegistrarStub PORT AGENT PASSWORD
using System;
using System.Threading;

namespace RegistrarStub
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			RegistrarServer server = new RegistrarServer(int.Parse(args[0]), args[1], args[2]);
			server.Start();
			Console.WriteLine("RegistrarStub listening on 127.0.0.1:" + server.Port + " for agent " + args[1]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
