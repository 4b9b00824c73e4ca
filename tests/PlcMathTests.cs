/*
 * Checks the PlcMath and MyMath decoders against small buffers whose expected values can be worked
 * out by hand. Most calls read at an address minus a start address. MyMath reads after a nine-byte
 * reply header.
 */
using System;
using System.Text;
using BaseFunction;
using Xunit;

namespace Tests
{
    public class PlcMathTests
    {
        [Fact]
        public void ModbusBufferDecoding()
        {
            byte[] buffer = { 0, 0, 0x80, 0x05, 0x41, 0x42, 0x43, 0, 0, 0, 0xC0, 0x3F };
            // 11 minus 10 is register 1, which is bytes 2 and 3 read high byte first: 0x80 and
            // 0x05 give 0x8005. The two-argument form takes the register index directly.
            Assert.Equal(0x8005, PlcMath.GetPlcData(buffer, 11, 10));
            Assert.Equal(0x8005, PlcMath.GetPlcData(buffer, 1));
            // Bit 15 of 0x8005 is set and bit 1 is clear. The H2Low form finds bit 7 set, which
            // matches bit 7 of the first byte, 0x80.
            Assert.True(PlcMath.GetPlcBit(buffer, 11, 15, 10));
            Assert.False(PlcMath.GetPlcBit(buffer, 11, 1, 10));
            Assert.True(PlcMath.GetPlcBitH2Low(buffer, 11, 7, 10));
            // Register 2 starts at byte 4, so two registers give A, B, C and a zero byte, read as
            // "ABC". With radix 16, one register is printed as hex pairs.
            Assert.Equal("ABC", PlcMath.GetPlcString(buffer, 12, 10, 2));
            Assert.Equal("4142", PlcMath.GetPlcString(buffer, 12, 10, 1, 16));
            // Bytes 8 to 11 are 00 00 C0 3F, which is 1.5f in little-endian order. The byte reader
            // treats 14 minus 10 as a byte offset, so it returns byte 4, 0x41.
            Assert.Equal(1.5f, PlcMath.GetPlcSingle(buffer, 14, 10, true));
            Assert.Equal(0x41, PlcMath.GetPlcByteData(buffer, 14, 10));
        }

        [Fact]
        public void S7BufferDecoding()
        {
            byte[] buffer = { 0x05, 0x48, 0x49, 0x3F, 0xC0, 0, 0 };
            Assert.Equal(0x48, PlcMath.GetS7ByteData(buffer, 11, 10));
            Assert.Equal(0x49, PlcMath.GetS7ByteData(buffer, 2));
            // Byte 0 is 0x05, so bit 2 is set and bit 1 is clear.
            Assert.True(PlcMath.GetS7BoolData(buffer, 10, 10, 2));
            Assert.False(PlcMath.GetS7BoolData(buffer, 10, 10, 1));
            Assert.Equal("HI", PlcMath.GetS7StringData(buffer, 11, 10, 2));
            // With false, bytes 3 to 6 (3F C0 00 00) are read high byte first as 1.5f.
            Assert.Equal(1.5f, PlcMath.GetPlcSingleS7(buffer, 13, 10, false));
            Assert.Equal(0x0548, PlcMath.GetS7WordData(buffer, 0, 0));
        }

        [Fact]
        public void BadBuffersAndAddressesGiveTheFailureValue()
        {
            // Failures give -1 for numbers, "" for text, 0 for the S7 byte reader and false for
            // bits. The cases are a null buffer, an address below the start, a read past the four
            // bytes and bit 8 of a byte.
            byte[] buffer = { 1, 2, 3, 4 };
            Assert.Equal(-1, PlcMath.GetPlcData(null, 0, 0));
            Assert.Equal(-1, PlcMath.GetPlcData(buffer, 1, 2));
            Assert.Equal(-1, PlcMath.GetPlcData(buffer, 2));
            Assert.Equal(-1, PlcMath.GetPlcSingle(buffer, 1, 0, true));
            Assert.Equal("", PlcMath.GetPlcString(buffer, 1, 0, 4));
            Assert.Equal(0, PlcMath.GetS7ByteData(null, 0, 0));
            Assert.Equal(-1, PlcMath.GetS7WordData(buffer, 5, 0));
            Assert.Equal(-1, PlcMath.GetPlcSingleS7(buffer, 2, 0, true));
            Assert.False(PlcMath.GetS7BoolBit(0xFF, 8));
            Assert.False(PlcMath.GetPlcBit(buffer, 5, 0, 0));
            Assert.False(PlcMath.GetPlcBitH2Low(buffer, 5, 0, 0));
        }

        [Fact]
        public void MyMathDecodesAfterTheNineByteHeader()
        {
            byte[] reply = new byte[9 + 8];
            reply[9] = 0x12; reply[10] = 0x34; reply[11] = 0x00; reply[12] = 0x01;
            byte[] single = BitConverter.GetBytes(2.5f);
            Array.Copy(single, 0, reply, 13, 4);
            Assert.Equal(0x1234, MyMath.GetPlcData(reply, 0));
            Assert.Equal(0x0001, MyMath.GetPlcData(reply, 4, 3));
            Assert.True(MyMath.GetPlcBit(reply, 4, 0, 3));
            Assert.True(MyMath.GetPlcBitH2Low(reply, 3, 12, 3));
            // Register 2 is bytes 13 to 16, filled by BitConverter. Register 8 would need bytes 25
            // and 26 of a 17-byte reply, so it gives -1.
            Assert.Equal(2.5f, MyMath.GetPlcSingle(reply, 2, 0));
            Assert.Equal("\u0012\u0034", MyMath.GetPlcString(reply, 0, 0, 1));
            Assert.Equal(-1, MyMath.GetPlcData(reply, 8));
            Assert.Equal(-1, MyMath.GetPlcData(reply, 1, 2));
            Assert.False(MyMath.GetPlcBit(reply, 8, 0, 0));
            Assert.False(MyMath.GetPlcBitH2Low(reply, 8, 0, 0));
            // Empty arrays give -9999 and 9999, yet -10000 and 10000 are still returned. So these
            // values are not used as starting bounds.
            Assert.Equal(7.0, MyMath.GetMax(new[] { 3.0, 7.0, -2.0 }));
            Assert.Equal(-2.0, MyMath.GetMin(new[] { 3.0, 7.0, -2.0 }));
            Assert.Equal(-9999.0, MyMath.GetMax(new double[0]));
            Assert.Equal(9999.0, MyMath.GetMin(new double[0]));
            Assert.Equal(-10000.0, MyMath.GetMax(new[] { -10000.0, -20000.0 }));
            Assert.Equal(10000.0, MyMath.GetMin(new[] { 10000.0, 20000.0 }));
            // Bytes are paired low byte first: 0x41 and 0x42 make 0x4241, and the odd last byte
            // stands alone. An int splits into its low word, then its high word.
            Assert.Equal(new ushort[] { 0x4241, 0x43 }, MyMath.GetushortsFromValue(Encoding.ASCII.GetBytes("ABC")));
            Assert.Equal(new short[] { 1, 0 }, MyMath.GetshortsFromValue(1));
        }
    }
}
