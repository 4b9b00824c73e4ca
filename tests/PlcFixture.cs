using System;
using System.IO;
using LansaTec;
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
            // Tests run in the test host's own domain, whose base directory is the host's folder:
            // point the settings at the Config.ini shipped beside BaseFunction.dll.
            ConfigDfn.strConfigFile = Path.Combine(Path.GetDirectoryName(typeof(ConfigDfn).Assembly.Location), "Config", "Config.ini");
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
