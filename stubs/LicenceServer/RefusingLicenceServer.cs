// Stand-in for the LAN licence server, which can't be had here. It listens on 127.0.0.1 only and
// refuses every licence: it reads each request up to its terminator and answers with the refusal
// it was given, then closes the connection. It holds no key and grants nothing.
// By hand: mono LicenceServer.exe PORT TERMINATOR REFUSAL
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
		private readonly TcpListener listener;
		private readonly string terminator;
		private readonly string refusal;
		private readonly Thread thread;

		public RefusingLicenceServer(int port, string terminator, string refusal)
		{
			this.terminator = terminator;
			this.refusal = refusal;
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
						byte[] answer = Encoding.ASCII.GetBytes(this.refusal + this.terminator);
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
			using (new RefusingLicenceServer(int.Parse(args[0]), args[1], args[2]))
			{
				Console.WriteLine("Refusing licences on 127.0.0.1:" + args[0] + "; Enter stops.");
				Console.ReadLine();
			}
		}
	}
}
