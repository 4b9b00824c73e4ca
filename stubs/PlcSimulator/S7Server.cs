// Stand-in for a Siemens S7 PLC: answers the COTP connection and setup communication, and serves
// read-var and write-var items (byte and bit) on DB areas, M, I and Q.
using System;
using System.Collections.Generic;

namespace PlcSimulator
{
    public class S7Server : TcpServer
    {
        public const int AreaSize = 1024;
        /// <summary> Memory per area code (0x81 I, 0x82 Q, 0x83 M) and per DB number (0x84 area). </summary>
        private readonly Dictionary<int, byte[]> areas = new Dictionary<int, byte[]>();

        public S7Server(int port = 102) : base(port) { }

        protected override int HeaderLength => 4;
        protected override int BodyLength(byte[] header) => header[2] * 256 + header[3] - 4;

        protected override byte[] Answer(byte[] request)
        {
            if (request[5] == 0xE0)
            {
                // Connection confirm, echoing the caller's reference and the requested parameters.
                byte[] cc = (byte[])request.Clone();
                cc[5] = 0xD0;
                cc[6] = request[8];
                cc[7] = request[9];
                cc[8] = 0;
                cc[9] = 1;
                return cc;
            }
            if (request[5] != 0xF0 || request[7] != 0x32) return null;
            byte[] parameter = new byte[request[13] * 256 + request[14]];
            Array.Copy(request, 17, parameter, 0, parameter.Length);
            int dataStart = 17 + parameter.Length;
            switch (parameter[0])
            {
                case 0xF0:
                    return Ack(request, parameter, new byte[0]);
                case 0x04:
                    return Ack(request, new byte[] { 4, 1 }, ReadVar(parameter));
                case 0x05:
                    return Ack(request, new byte[] { 5, 1 }, new byte[] { WriteVar(parameter, request, dataStart) });
                default:
                    return Ack(request, new byte[] { parameter[0] }, new byte[0], 0x81, 0x04);
            }
        }

        /// <summary> Finds the memory and byte offset an item names; false when it is out of range. </summary>
        private bool Locate(byte[] parameter, out byte[] memory, out int offset, out int bit, out int count, out bool isBit)
        {
            isBit = parameter[5] == 1;
            count = parameter[6] * 256 + parameter[7];
            int db = parameter[8] * 256 + parameter[9];
            int area = parameter[10];
            int bitAddress = (parameter[11] << 16) + (parameter[12] << 8) + parameter[13];
            offset = bitAddress / 8;
            bit = bitAddress % 8;
            memory = null;
            if (area < 0x81 || area > 0x84) return false;
            int key = area == 0x84 ? 0x10000 + db : area;
            if (!areas.TryGetValue(key, out memory)) areas[key] = memory = new byte[AreaSize];
            return offset + (isBit ? 1 : count) <= AreaSize && (!isBit || count == 1);
        }

        private byte[] ReadVar(byte[] parameter)
        {
            if (!Locate(parameter, out byte[] memory, out int offset, out int bit, out int count, out bool isBit))
                return new byte[] { 0x05, 0, 0, 0 };
            if (isBit)
                return new byte[] { 0xFF, 3, 0, 1, (byte)((memory[offset] >> bit) & 1) };
            byte[] item = new byte[4 + count];
            item[0] = 0xFF;
            item[1] = 4;
            item[2] = (byte)((count * 8) >> 8);
            item[3] = (byte)(count * 8);
            Array.Copy(memory, offset, item, 4, count);
            return item;
        }

        private byte WriteVar(byte[] parameter, byte[] request, int dataStart)
        {
            if (!Locate(parameter, out byte[] memory, out int offset, out int bit, out int count, out bool isBit))
                return 0x05;
            if (request.Length < dataStart + 4 + count) return 0x07;
            if (isBit)
            {
                if (request[dataStart + 4] != 0) memory[offset] |= (byte)(1 << bit);
                else memory[offset] &= (byte)~(1 << bit);
            }
            else
                Array.Copy(request, dataStart + 4, memory, offset, count);
            return 0xFF;
        }

        /// <summary> Ack-data reply to a job: TPKT, COTP, S7 header with the job's reference and an error class and code. </summary>
        private static byte[] Ack(byte[] request, byte[] parameter, byte[] data, byte errorClass = 0, byte errorCode = 0)
        {
            byte[] reply = new byte[19 + parameter.Length + data.Length];
            reply[0] = 3;
            reply[2] = (byte)(reply.Length >> 8);
            reply[3] = (byte)reply.Length;
            reply[4] = 2;
            reply[5] = 0xF0;
            reply[6] = 0x80;
            reply[7] = 0x32;
            reply[8] = 3;
            reply[11] = request[11];
            reply[12] = request[12];
            reply[13] = (byte)(parameter.Length >> 8);
            reply[14] = (byte)parameter.Length;
            reply[15] = (byte)(data.Length >> 8);
            reply[16] = (byte)data.Length;
            reply[17] = errorClass;
            reply[18] = errorCode;
            parameter.CopyTo(reply, 19);
            data.CopyTo(reply, 19 + parameter.Length);
            return reply;
        }
    }
}
