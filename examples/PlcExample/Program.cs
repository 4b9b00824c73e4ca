// Example caller of the two libraries: connects to the PLC that Config/Config.ini names (Modbus TCP on
// this machine), writes signals by name through the write queue and directly, and reads them back.
using System;
using System.Threading;
using LansaTec;
using PLCModule;

namespace PlcExample
{
    static class Program
    {
        static int Main()
        {
            if (!PlcObject.ConnectPlc(false))
            {
                Console.WriteLine("PLC connection failed: is the PLC stand-in running?");
                return 1;
            }
            PlcObject.InitWritePlcThread();

            PlcObject.InsertWriteQueue(PlcSignalDfn.CMMStatus, 123);
            PlcObject.InsertWriteQueue(PlcSignalDfn.CoordX, 12.5f);
            PlcObject.InsertWriteQueue(PlcSignalDfn.PartID, "P-001");
            while (PlcWriteManager.Instance.isExitData())
                Thread.Sleep(10);
            // The writer thread takes an item off the queue before it sends it.
            Thread.Sleep(100);

            PlcObject.PlcReadBuffer(PlcAddrSetup.StartAddr, PlcAddrSetup.Length);
            Console.WriteLine("CMMStatus = " + PlcObject.GetData_R(PlcSignalDfn.CMMStatus));
            Console.WriteLine("PartID    = " + PlcObject.GetString_R(PlcSignalDfn.PartID));
            HslModbusTcpObj.ReadFloat(PlcObject.GetAddr_R(PlcSignalDfn.CoordX).ToString());
            Console.WriteLine("CoordX    = " + HslModbusTcpObj.strReadResult);

            Console.WriteLine("WritePlcValue(PartID, \"P-002\") = " + PlcObject.WritePlcValue(PlcSignalDfn.PartID, "P-002"));
            PlcObject.PlcReadBuffer(PlcAddrSetup.StartAddr, PlcAddrSetup.Length);
            Console.WriteLine("PartID    = " + PlcObject.GetString_R(PlcSignalDfn.PartID));

            PlcObject.ClosePlc();
            return 0;
        }
    }
}
