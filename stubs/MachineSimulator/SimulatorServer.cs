// Stands in for the machine control: the TCP end of the simulator link that MySocket dials.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// Listens on 127.0.0.1 and serves any number of connections, one thread each, all on the same
    /// SimulatedMachine. Lines are ASCII, split on '\n' or '\r'; a tail without a terminator is
    /// taken as a line when the client closes (the client's "99 9999 Disconnect" has none).
    /// </summary>
    public class SimulatorServer
    {
        #region Fields
        private TcpListener m_listener;
        private Thread m_acceptThread;
        private volatile bool m_running;
        private SimulatedMachine m_machine;
        private List<TcpClient> m_clients = new List<TcpClient>();
        #endregion

        #region Constructor
        public SimulatorServer(SimulatedMachine machine)
        {
            m_machine = machine;
        }
        #endregion

        #region Properties
        /// <summary>The port listened on (useful when started on port 0).</summary>
        public int Port { get; private set; }
        #endregion

        #region Public
        /// <summary>
        /// Starts listening on 127.0.0.1:port (0 picks a free port, see Port).
        /// </summary>
        public void Start(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            m_running = true;
            m_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "MachineSimulator accept" };
            m_acceptThread.Start();
        }

        /// <summary>
        /// Stops listening and closes every open connection.
        /// </summary>
        public void Stop()
        {
            m_running = false;
            try { m_listener.Stop(); } catch (SocketException) { }
            lock (m_clients)
            {
                foreach (TcpClient c in m_clients)
                    c.Close();
                m_clients.Clear();
            }
            m_acceptThread.Join(1000);
        }
        #endregion

        #region Connections
        private void AcceptLoop()
        {
            while (m_running)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    if (!m_running)
                        return;
                    continue;
                }
                lock (m_clients)
                    m_clients.Add(client);
                Thread t = new Thread(() => Serve(client)) { IsBackground = true, Name = "MachineSimulator connection" };
                t.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                if (m_machine.Verbose)
                    Console.WriteLine("-- connection from {0}", client.Client.RemoteEndPoint);
                Send(stream, m_machine.Greeting());
                StringBuilder pending = new StringBuilder();
                byte[] buffer = new byte[4096];
                bool close = false;
                while (m_running && !close)
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0)
                    {
                        // End of stream: an unterminated tail is the last line.
                        if (pending.Length > 0)
                            m_machine.Handle(pending.ToString(), out close);
                        break;
                    }
                    for (int i = 0; i < n && !close; i++)
                    {
                        char ch = (char)buffer[i];
                        if (ch == '\n' || ch == '\r')
                        {
                            if (pending.Length > 0)
                            {
                                List<string> replies = m_machine.Handle(pending.ToString(), out close);
                                pending.Length = 0;
                                Send(stream, replies);
                            }
                        }
                        else
                        {
                            pending.Append(ch);
                        }
                    }
                    // The client's disconnect line comes without a terminator: act on it at once.
                    if (!close && pending.ToString().StartsWith(((int)CommFunc.disconnectServer).ToString() + " ", StringComparison.Ordinal)
                        && !stream.DataAvailable)
                    {
                        m_machine.Handle(pending.ToString(), out close);
                        pending.Length = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_machine.Verbose)
                    Console.WriteLine("-- connection ended: {0}", ex.Message);
            }
            finally
            {
                lock (m_clients)
                    m_clients.Remove(client);
                client.Close();
            }
        }

        /// <summary>
        /// Writes reply lines, each ended by "\n".
        /// </summary>
        private static void Send(NetworkStream stream, List<string> lines)
        {
            if (lines.Count == 0)
                return;
            StringBuilder sb = new StringBuilder();
            foreach (string l in lines)
                sb.Append(l).Append('\n');
            byte[] bytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
        #endregion
    }
}
