// Stand-in for HslCommunication's Siemens S7 client: ISO-on-TCP (TPKT/COTP) on port 102, S7 setup
// communication, then read-var and write-var jobs on DB, M, I and Q addresses.
using System;
using System.Text;
using HslCommunication.Core;

namespace HslCommunication.Profinet.Siemens
{
    public enum SiemensPLCS { S1200 }

    public class SiemensS7Net : NetworkClient
    {
        private ushort pduReference;

        /// <summary>
        /// The PLC model argument is ignored, so every connection uses the fixed handshake below;
        /// HslCommunication uses the model to choose the connection settings.
        /// </summary>
        public SiemensS7Net(SiemensPLCS siemens)
        {
            port = 102;
        }

        public string IpAddress { get => ip; set => ip = value; }

        protected override int HeaderLength => 4;
        protected override int BodyLength(byte[] header) => header[2] * 256 + header[3] - 4;

        /// <summary> TPKT header and COTP data header in front of an S7 message. </summary>
        private static byte[] Tpkt(byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 4];
            frame[0] = 3;
            frame[2] = (byte)(frame.Length >> 8);
            frame[3] = (byte)frame.Length;
            payload.CopyTo(frame, 4);
            return frame;
        }

        protected override OperateResult InitializationOnConnect()
        {
            // COTP connection request: source TSAP 0x0100, destination TSAP rack 0 slot 0, TPDU size 1024.
            OperateResult<byte[]> cc = ReadFromCoreServer(Tpkt(new byte[] {
                0x11, 0xE0, 0, 0, 0, 1, 0, 0xC0, 1, 0x0A, 0xC1, 2, 1, 0, 0xC2, 2, 1, 0 }));
            if (!cc.IsSuccess) return cc;
            if (cc.Content[5] != 0xD0) return new OperateResult(10004, "PLC拒绝了COTP连接请求");
            // Setup communication: one job at a time each way, PDU length 960.
            OperateResult<byte[]> setup = Job(new byte[] { 0xF0, 0, 0, 1, 0, 1, 0x03, 0xC0 }, new byte[0]);
            return setup.IsSuccess ? OperateResult.CreateSuccessResult() : setup;
        }

        /// <summary> Sends an S7 job and gives back the reply from its parameter part on, or the header error as a failure. </summary>
        private OperateResult<byte[]> Job(byte[] parameter, byte[] data)
        {
            byte[] message = new byte[3 + 10 + parameter.Length + data.Length];
            message[0] = 2;
            message[1] = 0xF0;
            message[2] = 0x80;
            message[3] = 0x32;
            message[4] = 1;
            ushort reference = ++pduReference;
            message[7] = (byte)(reference >> 8);
            message[8] = (byte)reference;
            message[9] = (byte)(parameter.Length >> 8);
            message[10] = (byte)parameter.Length;
            message[11] = (byte)(data.Length >> 8);
            message[12] = (byte)data.Length;
            parameter.CopyTo(message, 13);
            data.CopyTo(message, 13 + parameter.Length);
            OperateResult<byte[]> reply = ReadFromCoreServer(Tpkt(message));
            if (!reply.IsSuccess) return reply;
            byte[] r = reply.Content;
            if (r.Length < 19 || r[8] != 3) return new OperateResult<byte[]>(10005, "PLC的应答格式不正确");
            if (r[17] != 0 || r[18] != 0) return new OperateResult<byte[]>(r[17] * 256 + r[18], "PLC返回错误：类别 " + r[17] + "，代码 " + r[18]);
            byte[] rest = new byte[r.Length - 19];
            Array.Copy(r, 19, rest, 0, rest.Length);
            return new OperateResult<byte[]>(rest);
        }

        /// <summary> Item spec of "DB1.10", "DB1.10.3", "M5", "I0.1" or "Q2": area, DB number and bit address. </summary>
        private static OperateResult<byte[]> ItemSpec(string address, bool bit, int length)
        {
            string text = (address ?? "").Trim().ToUpper();
            byte area;
            int db = 0;
            if (text.StartsWith("DB"))
            {
                area = 0x84;
                int dot = text.IndexOf('.');
                if (dot < 0 || !int.TryParse(text.Substring(2, dot - 2), out db)) return BadAddress(address);
                text = text.Substring(dot + 1);
            }
            else if (text.StartsWith("M")) { area = 0x83; text = text.Substring(1); }
            else if (text.StartsWith("I")) { area = 0x81; text = text.Substring(1); }
            else if (text.StartsWith("Q")) { area = 0x82; text = text.Substring(1); }
            else return BadAddress(address);
            string[] parts = text.Split('.');
            int offset = 0, bitIndex = 0;
            if (parts.Length > 2 || !int.TryParse(parts[0], out offset) || (parts.Length == 2 && (!int.TryParse(parts[1], out bitIndex) || bitIndex > 7)))
                return BadAddress(address);
            int bitAddress = offset * 8 + bitIndex;
            return new OperateResult<byte[]>(new byte[] { 0x12, 0x0A, 0x10, (byte)(bit ? 1 : 2),
                (byte)(length >> 8), (byte)length, (byte)(db >> 8), (byte)db, area,
                (byte)(bitAddress >> 16), (byte)(bitAddress >> 8), (byte)bitAddress });
        }

        private static OperateResult<byte[]> BadAddress(string address)
        {
            return new OperateResult<byte[]>(10003, "地址格式不正确：" + address);
        }

        private static OperateResult<byte[]> ItemError(byte code)
        {
            return new OperateResult<byte[]>(code, "PLC拒绝了数据项，返回码 " + code + (code == 5 ? "：地址越界" : code == 10 ? "：对象不存在" : ""));
        }

        private OperateResult<byte[]> ReadItem(string address, bool bit, ushort length)
        {
            OperateResult<byte[]> spec = ItemSpec(address, bit, length);
            if (!spec.IsSuccess) return spec;
            byte[] parameter = new byte[2 + spec.Content.Length];
            parameter[0] = 4;
            parameter[1] = 1;
            spec.Content.CopyTo(parameter, 2);
            OperateResult<byte[]> reply = Job(parameter, new byte[0]);
            if (!reply.IsSuccess) return reply;
            // Reply: function and item count, then return code, transport size, length and data.
            byte[] r = reply.Content;
            if (r[2] != 0xFF) return ItemError(r[2]);
            int count = bit ? 1 : (r[4] * 256 + r[5]) / 8;
            byte[] data = new byte[count];
            Array.Copy(r, 6, data, 0, count);
            return new OperateResult<byte[]>(data);
        }

        private OperateResult WriteItem(string address, bool bit, byte[] value)
        {
            OperateResult<byte[]> spec = ItemSpec(address, bit, value.Length);
            if (!spec.IsSuccess) return spec;
            byte[] parameter = new byte[2 + spec.Content.Length];
            parameter[0] = 5;
            parameter[1] = 1;
            spec.Content.CopyTo(parameter, 2);
            int bits = bit ? 1 : value.Length * 8;
            byte[] data = new byte[4 + value.Length];
            data[1] = (byte)(bit ? 3 : 4);
            data[2] = (byte)(bits >> 8);
            data[3] = (byte)bits;
            value.CopyTo(data, 4);
            OperateResult<byte[]> reply = Job(parameter, data);
            if (!reply.IsSuccess) return reply;
            return reply.Content[2] == 0xFF ? OperateResult.CreateSuccessResult() : ItemError(reply.Content[2]);
        }

        public OperateResult<byte[]> Read(string address, ushort length) => ReadItem(address, false, length);
        public OperateResult<bool> ReadBool(string address) => ReadItem(address, true, 1).Then(b => b[0] != 0);
        public OperateResult<byte> ReadByte(string address) => Read(address, 1).Then(b => b[0]);
        public OperateResult<short> ReadInt16(string address) => Read(address, 2).Then(b => BitConverter.ToInt16(BigEndian(b), 0));
        public OperateResult<ushort> ReadUInt16(string address) => Read(address, 2).Then(b => BitConverter.ToUInt16(BigEndian(b), 0));
        public OperateResult<float> ReadFloat(string address) => Read(address, 4).Then(b => BitConverter.ToSingle(BigEndian(b), 0));
        public OperateResult<string> ReadString(string address, ushort length) => Read(address, length).Then(b => Encoding.ASCII.GetString(b));

        public OperateResult Write(string address, bool value) => WriteItem(address, true, new byte[] { (byte)(value ? 1 : 0) });
        public OperateResult Write(string address, byte value) => WriteItem(address, false, new byte[] { value });
        public OperateResult Write(string address, short value) => WriteItem(address, false, BigEndian(BitConverter.GetBytes(value)));
        public OperateResult Write(string address, int value) => WriteItem(address, false, BigEndian(BitConverter.GetBytes(value)));
        public OperateResult Write(string address, float value) => WriteItem(address, false, BigEndian(BitConverter.GetBytes(value)));
        public OperateResult Write(string address, double value) => WriteItem(address, false, BigEndian(BitConverter.GetBytes(value)));
        public OperateResult Write(string address, string value) => Write(address, value, -1);

        /// <summary> Writes the ASCII text zero padded or cut to length bytes; a negative length keeps the text's own. </summary>
        public OperateResult Write(string address, string value, int length)
        {
            byte[] text = Encoding.ASCII.GetBytes(value);
            byte[] data = new byte[length < 0 ? text.Length : length];
            Array.Copy(text, data, Math.Min(text.Length, data.Length));
            return WriteItem(address, false, data);
        }
    }
}
