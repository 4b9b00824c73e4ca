// Stand-in for a Modbus TCP PLC: coils and holding registers, functions 1, 3, 5, 6 and 16, and an
// exception reply for any other function or an address out of range.
namespace PlcSimulator
{
    public class ModbusTcpServer : TcpServer
    {
        public const int Size = 10000;
        private readonly bool[] coils = new bool[Size];
        private readonly ushort[] registers = new ushort[Size];

        public ModbusTcpServer(int port = 502) : base(port) { }

        protected override int HeaderLength => 6;
        protected override int BodyLength(byte[] header) => header[4] * 256 + header[5];

        protected override byte[] Answer(byte[] request)
        {
            byte function = request[7];
            if (request.Length < 12) return Exception(request, 3);
            int address = request[8] * 256 + request[9];
            int value = request[10] * 256 + request[11];
            byte[] pdu;
            // This stub answers a quantity out of range, a coil value other than 0 or 0xFF00 and a
            // byte count that disagrees with exception code 2. The Modbus specification gives code
            // 3 (illegal data value) for these and keeps code 2 for addresses out of range.
            switch (function)
            {
                case 1:
                    if (value < 1 || value > 2000 || address + value > Size) return Exception(request, 2);
                    pdu = new byte[2 + (value + 7) / 8];
                    pdu[1] = (byte)(pdu.Length - 2);
                    for (int i = 0; i < value; i++)
                        if (coils[address + i]) pdu[2 + i / 8] |= (byte)(1 << (i % 8));
                    break;
                case 3:
                    if (value < 1 || value > 125 || address + value > Size) return Exception(request, 2);
                    pdu = new byte[2 + value * 2];
                    pdu[1] = (byte)(value * 2);
                    for (int i = 0; i < value; i++)
                    {
                        pdu[2 + i * 2] = (byte)(registers[address + i] >> 8);
                        pdu[3 + i * 2] = (byte)registers[address + i];
                    }
                    break;
                case 5:
                    if (address >= Size || (value != 0xFF00 && value != 0)) return Exception(request, 2);
                    coils[address] = value == 0xFF00;
                    pdu = new byte[5];
                    System.Array.Copy(request, 8, pdu, 1, 4);
                    break;
                case 6:
                    if (address >= Size) return Exception(request, 2);
                    registers[address] = (ushort)value;
                    pdu = new byte[5];
                    System.Array.Copy(request, 8, pdu, 1, 4);
                    break;
                case 16:
                    if (value < 1 || value > 123 || address + value > Size || request[12] != value * 2 || request.Length != 13 + value * 2) return Exception(request, 2);
                    for (int i = 0; i < value; i++)
                        registers[address + i] = (ushort)(request[13 + i * 2] * 256 + request[14 + i * 2]);
                    pdu = new byte[5];
                    System.Array.Copy(request, 8, pdu, 1, 4);
                    break;
                default:
                    return Exception(request, 1);
            }
            pdu[0] = function;
            return Frame(request, pdu);
        }

        private static byte[] Exception(byte[] request, byte code)
        {
            return Frame(request, new byte[] { (byte)(request[7] | 0x80), code });
        }

        /// <summary> MBAP header of the request (transaction, protocol, unit) around the reply PDU. </summary>
        private static byte[] Frame(byte[] request, byte[] pdu)
        {
            byte[] reply = new byte[7 + pdu.Length];
            System.Array.Copy(request, reply, 7);
            reply[4] = (byte)((pdu.Length + 1) >> 8);
            reply[5] = (byte)(pdu.Length + 1);
            pdu.CopyTo(reply, 7);
            return reply;
        }
    }
}
