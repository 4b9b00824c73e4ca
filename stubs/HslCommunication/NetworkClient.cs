// Stand-in for HslCommunication's TCP device base: one socket, request and reply under a lock, and
// every socket fault turned into a failed OperateResult.
using System;
using System.IO;
using System.Net.Sockets;

namespace HslCommunication.Core
{
    public enum DataFormat { ABCD, BADC, CDAB, DCBA }

    public abstract class NetworkClient
    {
        private TcpClient client;
        private NetworkStream stream;
        private readonly object sync = new object();

        protected string ip;
        protected int port;

        /// <summary> Bytes before the length field of a reply is known, and the rest it announces. </summary>
        protected abstract int HeaderLength { get; }
        protected abstract int BodyLength(byte[] header);

        /// <summary> Protocol handshake after the socket connects (S7 needs one, Modbus not). </summary>
        protected virtual OperateResult InitializationOnConnect() { return OperateResult.CreateSuccessResult(); }

        public OperateResult ConnectServer()
        {
            ConnectClose();
            try
            {
                client = new TcpClient();
                client.Connect(ip, port);
                client.ReceiveTimeout = 5000;
                client.SendTimeout = 5000;
                stream = client.GetStream();
            }
            catch (Exception ex)
            {
                ConnectClose();
                return new OperateResult(10000, "连接 " + ip + ":" + port + " 失败：" + ex.Message);
            }
            OperateResult init = InitializationOnConnect();
            if (!init.IsSuccess) ConnectClose();
            return init;
        }

        public OperateResult ConnectClose()
        {
            lock (sync)
            {
                client?.Close();
                client = null;
                stream = null;
            }
            return OperateResult.CreateSuccessResult();
        }

        /// <summary> Sends one request and reads back the whole reply it answers with. </summary>
        protected OperateResult<byte[]> ReadFromCoreServer(byte[] send)
        {
            lock (sync)
            {
                if (stream == null) return new OperateResult<byte[]>(10001, "未连接到PLC");
                try
                {
                    stream.Write(send, 0, send.Length);
                    byte[] header = ReadExactly(HeaderLength);
                    byte[] body = ReadExactly(BodyLength(header));
                    byte[] reply = new byte[header.Length + body.Length];
                    header.CopyTo(reply, 0);
                    body.CopyTo(reply, header.Length);
                    return new OperateResult<byte[]>(reply);
                }
                catch (Exception ex)
                {
                    client?.Close();
                    client = null;
                    stream = null;
                    return new OperateResult<byte[]>(10002, "通讯异常：" + ex.Message);
                }
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count;)
            {
                int n = stream.Read(buffer, got, count - got);
                if (n <= 0) throw new IOException("远程主机关闭了连接");
                got += n;
            }
            return buffer;
        }

        /// <summary> Big-endian bytes of a value, high byte first. </summary>
        protected static byte[] BigEndian(byte[] littleEndian)
        {
            if (BitConverter.IsLittleEndian) Array.Reverse(littleEndian);
            return littleEndian;
        }
    }
}
