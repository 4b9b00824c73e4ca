// Stand-in for a PLC's network side: accepts clients on 127.0.0.1 and answers each framed request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PlcSimulator
{
    public abstract class TcpServer
    {
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        protected readonly object memory = new object();

        protected TcpServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary> Bytes before the length of a request is known, and the rest it announces. </summary>
        protected abstract int HeaderLength { get; }
        protected abstract int BodyLength(byte[] header);
        /// <summary> The reply to one whole request, or null to send none. </summary>
        protected abstract byte[] Answer(byte[] request);

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients)
            {
                clients.ForEach(c => c.Close());
                clients.Clear();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    byte[] header = ReadExactly(stream, HeaderLength);
                    byte[] body = ReadExactly(stream, BodyLength(header));
                    byte[] request = new byte[header.Length + body.Length];
                    header.CopyTo(request, 0);
                    body.CopyTo(request, header.Length);
                    byte[] reply;
                    lock (memory) reply = Answer(request);
                    if (reply != null) stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception) { }
            finally
            {
                client.Close();
                lock (clients) clients.Remove(client);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count;)
            {
                int n = stream.Read(buffer, got, count - got);
                if (n <= 0) throw new IOException("client closed");
                got += n;
            }
            return buffer;
        }
    }
}
