using LansaTec;
using Xunit;

namespace Tests
{
    [Collection("Plc")]
    public class PlcObjectTests
    {
        [Fact]
        public void NamesResolveThroughTheShippedConfig()
        {
            Assert.Equal(ConfigDfn.MODBUS_TCP_PLC, ConfigPlc.PlcType);
            Assert.Equal(2, PlcObject.GetAddr_W(PlcSignalDfn.CMMStatus));
            Assert.Equal(1, PlcObject.GetAddr_W(PlcSignalDfn.SoftLive));
            Assert.Equal(1, PlcObject.GetAddr_R(PlcSignalDfn.PlcLive));
            Assert.Equal(0, PlcObject.GetIndexLength_W(PlcSignalDfn.SoftLive));
            Assert.Equal(10, PlcObject.GetIndexLength_R(PlcSignalDfn.PartID));
            Assert.Equal(10, PlcObject.GetWriteStringLength(PlcSignalDfn.PartID));
            Assert.Equal(-2, PlcObject.GetWriteStringLength(PlcSignalDfn.CMMStatus));
        }

        [Fact]
        public void UnknownNamesGiveTheFailureValue()
        {
            Assert.Equal(-1, PlcObject.GetAddr_W("Nope"));
            Assert.Equal(-1, PlcObject.GetAddr_R("Nope"));
            Assert.Equal(-1, PlcObject.GetIndexLength_W(PlcSignalDfn.PlcLive));
            Assert.Equal(-1, PlcObject.GetIndexLength_R("Nope"));
            Assert.Equal(-3, PlcObject.GetWriteStringLength("Nope"));
        }
    }
}
