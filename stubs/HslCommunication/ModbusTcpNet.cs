// Stand-in for HslCommunication's Modbus TCP client: holding registers (functions 3 and 16) and
// coils (functions 1 and 5) over a real socket, values put together in the chosen DataFormat.
using System;
using System.Text;
using HslCommunication.Core;

namespace HslCommunication.ModBus
{
    public class ModbusTcpNet : NetworkClient
    {
        private readonly byte station;
        private ushort transactionId;

        public ModbusTcpNet(string ipAddress, int port, byte station)
        {
            ip = ipAddress;
            this.port = port;
            this.station = station;
        }

        public bool AddressStartWithZero { get; set; } = true;
        public DataFormat DataFormat { get; set; } = DataFormat.ABCD;
        public bool IsStringReverse { get; set; }

        protected override int HeaderLength => 6;
        protected override int BodyLength(byte[] header) => header[4] * 256 + header[5];

        /// <summary> Sends one PDU and gives back the reply PDU, or the device's exception as a failure. </summary>
        private OperateResult<byte[]> Request(byte[] pdu)
        {
            byte[] frame = new byte[7 + pdu.Length];
            ushort id = ++transactionId;
            frame[0] = (byte)(id >> 8);
            frame[1] = (byte)id;
            frame[4] = (byte)((pdu.Length + 1) >> 8);
            frame[5] = (byte)(pdu.Length + 1);
            frame[6] = station;
            pdu.CopyTo(frame, 7);
            OperateResult<byte[]> reply = ReadFromCoreServer(frame);
            if (!reply.IsSuccess) return reply;
            byte[] answer = new byte[reply.Content.Length - 7];
            Array.Copy(reply.Content, 7, answer, 0, answer.Length);
            if ((answer[0] & 0x80) != 0)
                return new OperateResult<byte[]>(answer[1], "Modbus异常码 " + answer[1] + (answer[1] == 2 ? "：地址越界" : answer[1] == 1 ? "：不支持的功能码" : ""));
            return new OperateResult<byte[]>(answer);
        }

        private OperateResult<byte[]> Request(byte function, string address, ushort valueOrCount, byte[] data = null)
        {
            // Only a plain decimal register number parses here, and anything else fails with
            // 10003; HslCommunication also accepts addresses with a station prefix, such as
            // "s=2;100".
            if (!ushort.TryParse(address, out ushort start) || (!AddressStartWithZero && start == 0))
                return new OperateResult<byte[]>(10003, "地址格式不正确：" + address);
            if (!AddressStartWithZero) start--;
            byte[] pdu = new byte[5 + (data == null ? 0 : data.Length + 1)];
            pdu[0] = function;
            pdu[1] = (byte)(start >> 8);
            pdu[2] = (byte)start;
            pdu[3] = (byte)(valueOrCount >> 8);
            pdu[4] = (byte)valueOrCount;
            if (data != null)
            {
                pdu[5] = (byte)data.Length;
                data.CopyTo(pdu, 6);
            }
            return Request(pdu);
        }

        public OperateResult<byte[]> Read(string address, ushort length)
        {
            return Request(3, address, length).Then(pdu =>
            {
                byte[] data = new byte[pdu[1]];
                Array.Copy(pdu, 2, data, 0, data.Length);
                return data;
            });
        }

        public OperateResult<bool> ReadCoil(string address)
        {
            return Request(1, address, 1).Then(pdu => (pdu[2] & 1) == 1);
        }

        public OperateResult WriteCoil(string address, bool value)
        {
            return Request(5, address, (ushort)(value ? 0xFF00 : 0));
        }

        private OperateResult Write(string address, byte[] value)
        {
            return Request(16, address, (ushort)(value.Length / 2), value);
        }

        /// <summary> Reorders big-endian value bytes into the register order of DataFormat; applying it twice gives the bytes back. </summary>
        private byte[] Reorder(byte[] bytes)
        {
            byte[] result = (byte[])bytes.Clone();
            for (int i = 0; i < bytes.Length; i++)
            {
                switch (DataFormat)
                {
                    case DataFormat.BADC: result[i] = bytes[i ^ 1]; break;
                    case DataFormat.CDAB: result[i] = (i & ~3) + 3 < bytes.Length ? bytes[i ^ 2] : bytes[i]; break;
                    case DataFormat.DCBA: result[i] = bytes[bytes.Length - 1 - i]; break;
                }
            }
            return result;
        }

        private OperateResult<T> ReadValue<T>(string address, ushort registers, Func<byte[], int, T> convert)
        {
            return Read(address, registers).Then(bytes =>
            {
                byte[] value = Reorder(bytes);
                if (BitConverter.IsLittleEndian) Array.Reverse(value);
                return convert(value, 0);
            });
        }

        public OperateResult<short> ReadInt16(string address) => ReadValue(address, 1, BitConverter.ToInt16);
        public OperateResult<ushort> ReadUInt16(string address) => ReadValue(address, 1, BitConverter.ToUInt16);
        public OperateResult<int> ReadInt32(string address) => ReadValue(address, 2, BitConverter.ToInt32);
        public OperateResult<uint> ReadUInt32(string address) => ReadValue(address, 2, BitConverter.ToUInt32);
        public OperateResult<float> ReadFloat(string address) => ReadValue(address, 2, BitConverter.ToSingle);
        public OperateResult<long> ReadInt64(string address) => ReadValue(address, 4, BitConverter.ToInt64);
        public OperateResult<ulong> ReadUInt64(string address) => ReadValue(address, 4, BitConverter.ToUInt64);
        public OperateResult<double> ReadDouble(string address) => ReadValue(address, 4, BitConverter.ToDouble);

        public OperateResult<string> ReadString(string address, ushort length)
        {
            return Read(address, length).Then(bytes => Encoding.ASCII.GetString(SwapIfReverse(bytes)));
        }

        private byte[] SwapIfReverse(byte[] bytes)
        {
            if (IsStringReverse)
                for (int i = 0; i + 1 < bytes.Length; i += 2)
                {
                    byte b = bytes[i];
                    bytes[i] = bytes[i + 1];
                    bytes[i + 1] = b;
                }
            return bytes;
        }

        private OperateResult WriteValue(string address, byte[] littleEndian) => Write(address, Reorder(BigEndian(littleEndian)));

        public OperateResult Write(string address, short value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, ushort value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, int value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, uint value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, long value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, ulong value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, float value) => WriteValue(address, BitConverter.GetBytes(value));
        public OperateResult Write(string address, double value) => WriteValue(address, BitConverter.GetBytes(value));

        public OperateResult Write(string address, string value) => Write(address, value, -1);

        /// <summary> Writes the ASCII text in whole registers, zero padded or cut to length registers; a negative length keeps the text's own. </summary>
        public OperateResult Write(string address, string value, int length)
        {
            byte[] text = Encoding.ASCII.GetBytes(value);
            byte[] data = new byte[length < 0 ? (text.Length + 1) / 2 * 2 : length * 2];
            Array.Copy(text, data, Math.Min(text.Length, data.Length));
            return Write(address, SwapIfReverse(data));
        }
    }
}
