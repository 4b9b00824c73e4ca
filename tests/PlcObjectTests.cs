/*
 * Drives PlcObject against the simulated PLC from the Plc fixture, writing signals by name (queued
 * or direct) and reading them back by name. Names resolve through address tables loaded from
 * config, by default the shipped Modbus table. The S7 test swaps in its own table and PLC type,
 * then restores both in finally.
 */
using System;
using System.IO;
using System.Threading;
using LansaTec;
using PLCModule;
using Xunit;

namespace Tests
{
    [Collection("Plc")]
    public class PlcObjectTests
    {
        /// <summary>
        /// Starts the writer thread and polls up to 200 times, 10 ms apart, while the queue still
        /// holds data. It then clears the run flag and waits 200 ms before asserting that the queue
        /// is empty.
        /// </summary>
        private static void WriteQueueWithThread()
        {
            PlcObject.InitWritePlcThread();
            for (int i = 0; i < 200 && PlcWriteManager.Instance.isExitData(); i++) Thread.Sleep(10);
            PlcObject.bStartPlcThread = false;
            Thread.Sleep(200);
            Assert.False(PlcWriteManager.Instance.isExitData());
        }

        [Fact]
        public void NamesResolveThroughTheShippedConfig()
        {
            Assert.Equal(ConfigDfn.MODBUS_TCP_PLC, ConfigPlc.PlcType);
            // SoftLive's write address and PlcLive's read address are both 1, which is why writing
            // SoftLive later reads back as PlcLive.
            Assert.Equal(2, PlcObject.GetAddr_W(PlcSignalDfn.CMMStatus));
            Assert.Equal(1, PlcObject.GetAddr_W(PlcSignalDfn.SoftLive));
            Assert.Equal(1, PlcObject.GetAddr_R(PlcSignalDfn.PlcLive));
            Assert.Equal(0, PlcObject.GetIndexLength_W(PlcSignalDfn.SoftLive));
            Assert.Equal(10, PlcObject.GetIndexLength_R(PlcSignalDfn.PartID));
            // Gives the length for a string signal, -2 for a known signal that is not a string,
            // and -3 for an unknown name.
            Assert.Equal(10, PlcObject.GetWriteStringLength(PlcSignalDfn.PartID));
            Assert.Equal(-2, PlcObject.GetWriteStringLength(PlcSignalDfn.CMMStatus));
        }

        [Fact]
        public void UnknownNamesGiveTheFailureValue()
        {
            Assert.Equal(-1, PlcObject.GetAddr_W("Nope"));
            Assert.Equal(-1, PlcObject.GetAddr_R("Nope"));
            // PlcLive looked up on the write side gives -1, the same as an unknown name.
            Assert.Equal(-1, PlcObject.GetIndexLength_W(PlcSignalDfn.PlcLive));
            Assert.Equal(-1, PlcObject.GetIndexLength_R("Nope"));
            Assert.Equal(-3, PlcObject.GetWriteStringLength("Nope"));
            Assert.Equal(-1, PlcObject.GetData_R("Nope"));
            Assert.Equal("", PlcObject.GetString_R("Nope"));
        }

        [Fact]
        public void ModbusSignalsWrittenByNameReadBack()
        {
            Assert.True(PlcObject.ConnectPlc(false));
            // The int, float and string values are only sent when WriteQueueWithThread drains the
            // queue.
            PlcObject.InsertWriteQueue(PlcSignalDfn.SoftLive, 1);
            PlcObject.InsertWriteQueue(PlcSignalDfn.CMMStatus, 321);
            PlcObject.InsertWriteQueue(PlcSignalDfn.CoordX, -7.25f);
            PlcObject.InsertWriteQueue(PlcSignalDfn.PartID, "Q-42");
            WriteQueueWithThread();

            Assert.True(PlcObject.PlcReadBuffer(PlcAddrSetup.StartAddr, PlcAddrSetup.Length));
            Assert.Equal(1, PlcObject.GetData_R(PlcSignalDfn.PlcLive));
            Assert.Equal(321, PlcObject.GetData_R(PlcSignalDfn.CMMStatus));
            Assert.Equal("Q-42", PlcObject.GetString_R(PlcSignalDfn.PartID));
            // Reads the float at CoordX's read address straight from the PLC. The result comes
            // back as text in strReadResult.
            Assert.True(HslModbusTcpObj.ReadFloat(PlcObject.GetAddr_R(PlcSignalDfn.CoordX).ToString()));
            Assert.Equal("-7.25", HslModbusTcpObj.strReadResult);

            // WritePlcValue writes at once, bypassing the queue. The 1.5 passed as a double comes
            // back from address 4 read as a double.
            Assert.True(PlcObject.WritePlcValue(PlcSignalDfn.PartID, "DIRECT"));
            Assert.True(PlcObject.WritePlcValue(PlcSignalDfn.CoordX, 1.5));
            Assert.True(PlcObject.PlcReadBuffer(PlcAddrSetup.StartAddr, PlcAddrSetup.Length));
            Assert.Equal("DIRECT", PlcObject.GetString_R(PlcSignalDfn.PartID));
            Assert.True(HslModbusTcpObj.ReadDouble("4"));
            Assert.Equal("1.5", HslModbusTcpObj.strReadResult);
            Assert.False(PlcObject.PlcReadBuffer(0, 200));
        }

        [Fact]
        public void UnknownNamesAndLostConnectionsWriteNothing()
        {
            Assert.True(PlcObject.ConnectPlc(false));
            Assert.False(PlcObject.WritePlcValue("Nope", "x"));
            // An unknown name still goes into the queue. WriteIntoPLC then shows a box and drops
            // the entry, leaving the queue empty.
            PlcObject.InsertWriteQueue("Nope", 5);
            bool warned = false;
            Dialogs.Answer(box => { warned = true; box.Close(); });
            PlcObject.WriteIntoPLC();
            Assert.True(warned);
            Assert.False(PlcWriteManager.Instance.isExitData());

            PlcObject.ClosePlc();
            Assert.False(PlcObject.WritePlcValue(PlcSignalDfn.PartID, "x"));
            // While the connection is closed the entry stays queued. After reconnecting, the next
            // WriteIntoPLC delivers it.
            PlcObject.InsertWriteQueue(PlcSignalDfn.CMMStatus, 9);
            PlcObject.WriteIntoPLC();
            Assert.True(PlcWriteManager.Instance.isExitData());
            Assert.True(PlcObject.ConnectPlc(false));
            PlcObject.WriteIntoPLC();
            Assert.True(PlcObject.PlcReadBuffer(PlcAddrSetup.StartAddr, PlcAddrSetup.Length));
            Assert.Equal(9, PlcObject.GetData_R(PlcSignalDfn.CMMStatus));
        }

        [Fact]
        public void S7SignalsWrittenByNameReadBackDirectlyAndFromTheBuffer()
        {
            string config = Path.Combine(Path.GetTempPath(), "plc-s7.ini");
            File.WriteAllText(config, "[PLC]\nStartAddr=0\nLength=16\nS7ReadOffsetAddr=0\nS7DB=DB5\n" +
                "[PlcAddr_Write]\nSoftLive=bool,0,1\nCallTray=byte,1,\nCMMStatus=word,2,\nCoordX=single,4,\nPartID=string,8,\n" +
                "[PlcAddr_Read]\nPlcLive=bool,DB5.0.1,\nCMMStatus=word,DB5.2,\nPartID=string,DB5.8,6\n" +
                "CmmError=bool,0,1\nCallTray=byte,1,0\nCoordX=single,4,0\nMachineID=string,8,6\n");
            // Kept so the finally block can restore the Modbus table for the other tests.
            PlcAddrSetup modbusTable = PlcObject.m_FormPlcAddr;
            ConfigPlc.PlcType = ConfigDfn.S7_1200_PLC;
            PlcObject.m_FormPlcAddr = new PlcAddrSetup(ConfigDfn.S7_1200_PLC, config);
            try
            {
                Assert.True(PlcObject.ConnectPlc(false));
                // For S7 the write address is the byte.bit text from the table, "0.1" for
                // bool,0,1.
                Assert.Equal("0.1", PlcObject.GetAddr_W(PlcSignalDfn.SoftLive));
                PlcObject.InsertWriteQueue(PlcSignalDfn.SoftLive, true);
                PlcObject.InsertWriteQueue(PlcSignalDfn.CallTray, (byte)7);
                PlcObject.InsertWriteQueue(PlcSignalDfn.CMMStatus, 300);
                PlcObject.InsertWriteQueue(PlcSignalDfn.CoordX, 2.5f);
                PlcObject.InsertWriteQueue(PlcSignalDfn.PartID, "ABC", 6);
                WriteQueueWithThread();

                // Direct reads use the table's DB addresses. DB5.0.1 is the bit that SoftLive
                // wrote, and PartID read over 6 bytes keeps its space padding.
                Assert.Equal(1, PlcObject.GetS7Data_R(PlcSignalDfn.PlcLive));
                Assert.Equal(300, PlcObject.GetS7Data_R(PlcSignalDfn.CMMStatus));
                Assert.Equal("ABC   ", PlcObject.GetS7String_R(PlcSignalDfn.PartID));

                // Buffered reads use plain offsets. MachineID covers the same bytes as PartID but
                // comes back without the padding.
                Assert.True(PlcObject.PlcReadBuffer(PlcAddrSetup.StartAddr, PlcAddrSetup.Length));
                Assert.Equal(1, PlcObject.GetS7ByteData(PlcSignalDfn.CmmError));
                Assert.Equal(7, PlcObject.GetS7ByteData(PlcSignalDfn.CallTray));
                Assert.Equal(2.5f, PlcObject.GetS7Float_R(PlcSignalDfn.CoordX));
                Assert.Equal("ABC", PlcObject.GetS7StringData(PlcSignalDfn.MachineID));
                Assert.Equal(-1, PlcObject.GetS7Data_R("Nope"));
                PlcObject.ClosePlc();
            }
            finally
            {
                ConfigPlc.PlcType = ConfigDfn.MODBUS_TCP_PLC;
                PlcObject.m_FormPlcAddr = modbusTable;
            }
        }
    }
}
