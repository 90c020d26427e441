// Stand-in for the LAN licence server, which can't be had here. It listens on 127.0.0.1 only and
// refuses every licence: it reads each request up to its terminator and answers with its own
// one-character refusal code (the program's id 47272, shaped "0" by its string table stand-in)
// and the terminator, then closes the connection. It holds no key, grants nothing and answers
// nothing else; only the port and the terminator are the caller's.
// By hand: mono LicenceServer.exe PORT TERMINATOR
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicenceServer
{
	public sealed class RefusingLicenceServer : IDisposable
	{
		private const string Refusal = "0";

		private readonly TcpListener listener;
		private readonly string terminator;
		private readonly Thread thread;

		public RefusingLicenceServer(int port, string terminator)
		{
			this.terminator = terminator;
			this.listener = new TcpListener(IPAddress.Loopback, port);
			this.listener.Start();
			this.thread = new Thread(this.Serve) { IsBackground = true };
			this.thread.Start();
		}

		/// <summary>The requests received, as text.</summary>
		public List<string> Requests { get; } = new List<string>();

		private void Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = this.listener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StringBuilder request = new StringBuilder();
						byte[] buffer = new byte[1024];
						int read;
						while (!request.ToString().Contains(this.terminator) && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
						{
							request.Append(Encoding.ASCII.GetString(buffer, 0, read));
						}
						lock (this.Requests)
						{
							this.Requests.Add(request.ToString());
						}
						byte[] answer = Encoding.ASCII.GetBytes(Refusal + this.terminator);
						stream.Write(answer, 0, answer.Length);
					}
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		public void Dispose()
		{
			this.listener.Stop();
		}

		public static void Main(string[] args)
		{
			using (new RefusingLicenceServer(int.Parse(args[0]), args[1]))
			{
				Console.WriteLine("Refusing licences on 127.0.0.1:" + args[0] + "; Enter stops.");
				Console.ReadLine();
			}
		}
	}
}
