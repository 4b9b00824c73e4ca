using System;
using PlcSimulator;
using Xunit;

// The PLC classes hold one static connection each, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary> The stand-in PLC on the ports the shipped settings name: Modbus TCP 502, S7 102. </summary>
    public sealed class PlcFixture : IDisposable
    {
        private readonly ModbusTcpServer modbus = new ModbusTcpServer(502);
        private readonly S7Server s7 = new S7Server(102);

        public PlcFixture()
        {
            modbus.Start();
            s7.Start();
        }

        public void Dispose()
        {
            modbus.Stop();
            s7.Stop();
        }
    }

    [CollectionDefinition("Plc")]
    public class PlcCollection : ICollectionFixture<PlcFixture> { }
}
