using System.Linq;
using PLCModule;
using Xunit;

namespace Tests
{
    [Collection("Plc")]
    public class HslModbusTcpObjTests
    {
        public HslModbusTcpObjTests()
        {
            Assert.True(HslModbusTcpObj.ConnectPlc("127.0.0.1", 502, "1", false));
        }

        private static string Read(bool ok)
        {
            Assert.True(ok);
            return HslModbusTcpObj.strReadResult;
        }

        [Fact]
        public void EachKindOfValueReadsBackEqual()
        {
            Assert.True(HslModbusTcpObj.WriteBool("7", true));
            Assert.Equal("True", Read(HslModbusTcpObj.ReadBool("7")));
            Assert.True(HslModbusTcpObj.WriteShort("100", -1234));
            Assert.Equal("-1234", Read(HslModbusTcpObj.ReadShort("100")));
            Assert.True(HslModbusTcpObj.WriteUshort("101", 65000));
            Assert.Equal("65000", Read(HslModbusTcpObj.ReadUshort("101")));
            // Addresses are spaced by register width so values don't overlap: int 102-103, uint
            // 104-105, long 106-109, ulong 110-113, float 114-115, double 116-119.
            Assert.True(HslModbusTcpObj.WriteInt("102", -123456789));
            Assert.Equal("-123456789", Read(HslModbusTcpObj.ReadInt("102")));
            Assert.True(HslModbusTcpObj.WriteUint("104", 4000000000));
            Assert.Equal("4000000000", Read(HslModbusTcpObj.ReadUint("104")));
            Assert.True(HslModbusTcpObj.WriteLong("106", -1234567890123L));
            Assert.Equal("-1234567890123", Read(HslModbusTcpObj.ReadLong("106")));
            Assert.True(HslModbusTcpObj.WriteUlong("110", 18000000000000000000UL));
            Assert.Equal("18000000000000000000", Read(HslModbusTcpObj.ReadUlong("110")));
            Assert.True(HslModbusTcpObj.WriteFloat("114", 3.5f));
            Assert.Equal("3.5", Read(HslModbusTcpObj.ReadFloat("114")));
            Assert.True(HslModbusTcpObj.WriteDouble("116", -2.25));
            Assert.Equal("-2.25", Read(HslModbusTcpObj.ReadDouble("116")));
        }

        [Fact]
        public void RegistersGoOnTheWireHighWordAndHighByteFirst()
        {
            // 0x01020304 goes into register 120 as 0x0102 and into register 121 as 0x0304.
            Assert.True(HslModbusTcpObj.WriteInt("120", 0x01020304));
            byte[] copy = null;
            Assert.True(HslModbusTcpObj.ReadDatas("120", 2, ref copy));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, copy);
            Assert.True(HslModbusTcpObj.ReadDatas("121", 1));
            // Only the first two bytes come from register 121; bytes 2 and 3 are also expected to
            // be 3 and 4, which the two-register read above returned there.
            Assert.Equal(new byte[] { 3, 4, 3, 4 }, HslModbusTcpObj.ReadDataBytes.Take(4));
        }

        [Fact]
        public void StringsWithAndWithoutLength()
        {
            Assert.True(HslModbusTcpObj.WriteString("130", "ABC"));
            Assert.Equal("ABC\0", Read(HslModbusTcpObj.ReadString("130", 2)));
            // The length counts registers: 1 writes only WX over AB and leaves C and the zero,
            // while 2 below pads Q with zeros to four bytes.
            Assert.True(HslModbusTcpObj.WriteString("130", "WXYZ", 1));
            Assert.Equal("WXC\0", Read(HslModbusTcpObj.ReadString("130", 2)));
            Assert.True(HslModbusTcpObj.WriteString("130", "Q", 2));
            Assert.Equal("Q\0\0\0", Read(HslModbusTcpObj.ReadString("130", 2)));
        }

        [Fact]
        public void RefusedRequestsAndDeadPortsReturnFalse()
        {
            Assert.False(HslModbusTcpObj.ReadShort("20000"));
            Assert.False(HslModbusTcpObj.WriteFloat("9999", 1f));
            Assert.False(HslModbusTcpObj.ReadDatas("9990", 20));
            // Port 1 has no listener, and the failed connect leaves the object disconnected, so
            // the earlier connection no longer serves reads.
            Assert.False(HslModbusTcpObj.ConnectPlc("127.0.0.1", 1, "1", false));
            Assert.False(HslModbusTcpObj.GetConnectStatus());
            Assert.False(HslModbusTcpObj.ReadShort("100"));
        }
    }
}
