using HslCommunication.Profinet.Siemens;
using PLCModule;
using Xunit;

namespace Tests
{
    [Collection("Plc")]
    public class HslSiemensS7ObjTests
    {
        public HslSiemensS7ObjTests()
        {
            Assert.True(HslSiemensS7Obj.ConnectPlc(SiemensPLCS.S1200, "127.0.0.1", false));
        }

        [Fact]
        public void EachKindOfValueReadsBackEqual()
        {
            Assert.True(HslSiemensS7Obj.WriteBool("M3.5", true));
            Assert.True(HslSiemensS7Obj.ReadBool("M3.5", out bool b) && b);
            // M3.5 is bit 5 of M byte 3, so the byte reads 1 << 5 = 0x20.
            Assert.True(HslSiemensS7Obj.ReadByte("M3", out byte m) && m == 0x20);
            Assert.True(HslSiemensS7Obj.WriteBool("M3.5", false));
            Assert.True(HslSiemensS7Obj.ReadBool("M3.5", out b) && !b);
            Assert.True(HslSiemensS7Obj.WriteByte("Q4", 200));
            Assert.True(HslSiemensS7Obj.ReadByte("Q4", out byte q) && q == 200);
            Assert.True(HslSiemensS7Obj.WriteShort("DB2.10", -300));
            Assert.True(HslSiemensS7Obj.ReadShort("DB2.10", out short s) && s == -300);
            // The same two bytes read unsigned give 65536 - 300 = 65236.
            Assert.True(HslSiemensS7Obj.ReadUshort("DB2.10", out ushort u) && u == 65236);
            Assert.True(HslSiemensS7Obj.WriteFloat("DB2.20", 1.5f));
            Assert.True(HslSiemensS7Obj.ReadFloat("DB2.20", out float f) && f == 1.5f);
            Assert.True(HslSiemensS7Obj.WriteInt32("DB2.30", 0x01020304));
            Assert.True(HslSiemensS7Obj.WriteDouble("DB2.40", 2.0));
            byte[] copy = null;
            Assert.True(HslSiemensS7Obj.ReadDatas("DB2.30", 12, ref copy));
            // These are bytes 30 to 41, high byte first. The int fills 30-33, bytes 34-39 were
            // never written and read zero, and 2.0 as a double starts with 0x40 0x00 at byte 40.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0, 0, 0, 0, 0, 0, 0x40, 0 }, copy);
            Assert.True(HslSiemensS7Obj.ReadDatas("I0", 3));
            Assert.Equal(3, HslSiemensS7Obj.ReadDataBytes.Length);
        }

        [Fact]
        public void StringsWithAndWithoutLength()
        {
            Assert.True(HslSiemensS7Obj.WriteString("DB3.0", "HELLO"));
            Assert.True(HslSiemensS7Obj.ReadString("DB3.0", 5, out string text));
            Assert.Equal("HELLO", text);
            Assert.True(HslSiemensS7Obj.WriteString("DB3.0", "ABCDEFG", 3));
            // A length limits or pads the write: three letters of ABCDEFG replace HEL, then Z and
            // a zero replace LO.
            Assert.True(HslSiemensS7Obj.WriteString("DB3.3", "Z", 2));
            Assert.True(HslSiemensS7Obj.ReadString("DB3.0", 5, out text));
            Assert.Equal("ABCZ\0", text);
        }

        [Fact]
        public void RefusedRequestsAndDeadPortsReturnFalse()
        {
            Assert.False(HslSiemensS7Obj.ReadShort("DB1.5000", out _));
            Assert.False(HslSiemensS7Obj.WriteByte("DB1.5000", 1));
            Assert.False(HslSiemensS7Obj.ReadDatas("X9", 1));
            Assert.False(HslSiemensS7Obj.ConnectPlc(SiemensPLCS.S1200, "127.0.0.2", false));
            Assert.False(HslSiemensS7Obj.GetConnectStatus());
        }
    }
}
