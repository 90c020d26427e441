/*
 * Announces a TCP port by UDP broadcast on the local network and records who answers.
 * StartBroadcasting starts ListenLoop on its own thread, sends one ASCII datagram carrying
 * ListenPort and the given identifier from each IPv4 address of each network interface to
 * BroadcastPort, waits three seconds, then closes the listener. Each accepted connection is
 * handled on the thread pool by HandleClient, which reads the peer's text, parses it as a port
 * number and stores it with the peer's IP under syncRoot. Every step is logged to a list that
 * GetMessagesCopy and GetLogText read under the same lock Log uses. ListenPort and BroadcastPort
 * must be set before StartBroadcasting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

using Resources3;

namespace Networking
{
    /////////////////////////////////////////////////////////////
    // LAN DISCOVERY + RAW TCP TRANSPORT
    /////////////////////////////////////////////////////////////

    internal class BroadcastService
    {
        /// <summary>
        /// Set by HandleClient to the IP of the last peer that sent data; read back through
        /// RemoteAddress.
        /// </summary>
        private object remoteAddress;
        /// <summary>
        /// Port parsed from the last peer's text, or 0 when that text is not an integer.
        /// </summary>
        private int clientPort;

        /// <summary>
        /// Guards remoteAddress and clientPort while a handler updates them.
        /// </summary>
        private object syncRoot;
        private int broadcastPort;
        private int listenPort;

        private TcpListener listener;
        private Thread listenerThread;
        private bool running;
        /// <summary>
        /// Log lines, locked on the list itself by both Log and GetMessagesCopy.
        /// </summary>
        private List<string> messages;

        //*******************************************************************74
        static BroadcastService()
        {
            ResourceStrings.xhr();
        }

        //*******************************************************************74
        internal string RemoteAddress
        {
            get { return (string)remoteAddress; }
        }

        //*******************************************************************74
        internal int ClientPort
        {
            get { return clientPort; }
        }

        //*******************************************************************74
        internal int BroadcastPort
        {
            get { return broadcastPort; }
            set { broadcastPort = value; }
        }

        //*******************************************************************74
        internal int ListenPort
        {
            get { return listenPort; }
            set { listenPort = value; }
        }

        //*******************************************************************74
        internal BroadcastService()
        {
            syncRoot = new object();
            messages = new List<string>();
        }

        //*******************************************************************74
        internal void StartBroadcasting(string identifier)
        {
            // The listener takes all local addresses on ListenPort, the port announced in every
            // datagram, so peers can connect back to it.
            listener = new TcpListener(IPAddress.Any, listenPort);
            listenerThread = new Thread(ListenLoop);
            running = true;
            listenerThread.Start();

            // Gives the listener thread time to start accepting before any announcement goes out.
            Thread.Sleep(500);

            System.Net.NetworkInformation.NetworkInterface[] interfaces;

            interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            foreach (var networkInterface in interfaces)
            {
                foreach (var unicast in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    try
                    {
                        var address = unicast.Address;

                        if (address.AddressFamily != AddressFamily.InterNetwork)
                            continue;

                        Log(string.Format(ResourceStrings.xhw(232648), unicast.Address));

                        var udp = new UdpClient(address.AddressFamily);
                        udp.EnableBroadcast = true;

                        // Binding to the interface's own address with port 0 sends the datagram
                        // out from that address, with the system choosing the source port.
                        udp.Client.Bind(new IPEndPoint(address, 0));

                        var target = new IPEndPoint(IPAddress.Broadcast, broadcastPort);

                        Log(string.Format(ResourceStrings.xhw(232696), target.Address, target.Port));

                        var message = string.Format(ResourceStrings.xhw(232794), listenPort, identifier);

                        var payload = Encoding.ASCII.GetBytes(message);

                        udp.Send(payload, payload.Length, target);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure on one address is logged and the loops move on to the
                        // remaining addresses.
                        Log(ResourceStrings.xhw(232812));
                        Log(ex.ToString());
                    }
                }
            }

            // Three-second window in which peers can connect and reply before the listener is
            // shut.
            Thread.Sleep(3000);

            try
            {
                running = false;
                // Closing the underlying socket makes the blocking AcceptTcpClient in ListenLoop
                // throw, which ends that loop through its catch; clearing running alone would not
                // wake it. Handlers already queued on the thread pool keep running.
                listener.Server.Close();
            }
            catch (System.Exception)
            {
            }
        }

        //*******************************************************************74
        private void ListenLoop()
        {
            try
            {
                listener.Start();

                Log(ResourceStrings.xhw(232922));

                while (true)
                {
                    // running is checked only between accepts, so the loop mostly ends through the
                    // exception raised when the socket is closed.
                    if (!running)
                        break;

                    TcpClient added;

                    // ACCEPT IS BLOCKING
                    added = listener.AcceptTcpClient();

                    // HANDLE CLIENT ON THE THREAD POOL
                    ThreadPool.QueueUserWorkItem(HandleClient, added);
                }
            }
            catch (System.Exception)
            {
            }
        }

        //*******************************************************************74
        private void HandleClient(object state)
        {
            // Reads from one connection until the peer closes it or a read fails, then closes the
            // client.
            try
            {
                Log(ResourceStrings.xhw(233038));

                TcpClient client = (TcpClient)state;
                NetworkStream stream = client.GetStream();

                byte[] buffer = new byte[1024];
                StringBuilder received = new StringBuilder();
                int read = 0;

                while (true)
                {
                    read = 0;

                    // read request
                    try
                    {
                        // Keeps reading while bytes are still waiting, so text that arrives in
                        // several packets is gathered before it is parsed.
                        do
                        {
                            read = stream.Read(buffer, 0, buffer.Length);

                            received.AppendFormat(ResourceStrings.xhw(15170), Encoding.ASCII.GetString(buffer, 0, read));
                        }
                        while (stream.DataAvailable);
                    }
                    catch
                    {
                        Log(ResourceStrings.xhw(233146));
                        break;
                    }

                    Log(string.Format(ResourceStrings.xhw(233212), received.ToString()));

                    // A read of zero bytes means the peer has closed its side.
                    if (read == 0)
                    {
                        Log(ResourceStrings.xhw(233266));
                        break;
                    }

                    object lockObject = syncRoot;
                    bool lockTaken = false;

                    try
                    {
                        // Holding syncRoot keeps one handler's port and address written together
                        // when several clients answer at once; the last handler to run wins.
                        Monitor.Enter(lockObject, ref lockTaken);

                        // received is not cleared between rounds, so it holds all text from this
                        // connection; int.TryParse sets clientPort to 0 when that text is not a
                        // plain integer, so "5000" gives 5000 but "port 5000" gives 0.
                        int.TryParse(received.ToString(), out clientPort);

                        // get remote endpoint IP
                        IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
                        remoteAddress = remote.Address.ToString();

                        Log(string.Format(ResourceStrings.xhw(233364), remoteAddress, clientPort));
                    }
                    finally
                    {
                        if (lockTaken)
                            Monitor.Exit(lockObject);
                    }
                }

                client.Close();
            }
            catch (System.Exception ex)
            {
                Log(ResourceStrings.xhw(233498));
                Log(ex.ToString());
            }
        }

        //*******************************************************************74
        private void Log(string message)
        {
            // Locks the list itself, the same object GetMessagesCopy locks, so lines added from
            // the listener, handler and broadcasting threads never overlap with a copy being
            // taken.
            object lockObject = messages;
            bool lockTaken = false;

            try
            {
                Monitor.Enter(lockObject, ref lockTaken);
                {
                        messages.Add(message);
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(lockObject);
            }
        }

        //*******************************************************************74
        public List<string> GetMessagesCopy()
        {
            List<string> copy;

            // Copies under the lock so callers can enumerate the snapshot while other threads keep
            // logging.
            lock (messages)
                copy = new List<string>(messages);

            return copy;
        }

        //*******************************************************************74
        public string GetLogText()
        {
            var text = new System.Text.StringBuilder();

            // Each entry is followed by the separator string, the last one included.
            foreach (var evt in GetMessagesCopy())
                text.Append(evt).Append(ResourceStrings.xhw(53070));

            return text.ToString();
        }

        //*******************************************************************74
    }
}
