// Stand-in PLC: starts the Modbus TCP slave (port from the first argument, 502 when none) and the
// S7 server on port 102, both on 127.0.0.1, and runs until it is stopped.
using System;
using System.Threading;

namespace PlcSimulator
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 502;
            new ModbusTcpServer(port).Start();
            new S7Server().Start();
            Console.WriteLine("PLC stand-in: Modbus TCP on 127.0.0.1:" + port + ", S7 on 127.0.0.1:102");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
