/*
 * Holds one shared first-in, first-out queue of pending PLC write requests, each with an address,
 * a value and a data type. The static WritePlc packs its arguments into a request and appends it
 * to the lazily created single instance. Requests come out from the front through OutQueue, which
 * returns null when the queue is empty. Every method that touches the list locks on the instance,
 * so threads can add and take requests concurrently.
 */
using HslCommunication;
using HslCommunication.Core;
using HslCommunication.ModBus;
using PLCModule;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace LansaTec
{
    // 单例模式
    public class PlcWriteManager
    {
        private static readonly object sync = new object();
        private static PlcWriteManager _this = null;
        public static PlcWriteManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops
                // two threads that both saw null from each creating an instance.
                if (_this == null)
                {
                    lock (sync)
                    {
                        if (_this == null)
                        {
                            _this = new PlcWriteManager();

                        }
                    }
                }
                return _this;
            }
        }
        List<PlcWriteObj> LstPlcWrite = new List<PlcWriteObj>();

        public PlcWriteManager()
        {
          
        }

        public PlcWriteObj OutQueue()
        {
            try
            {
                PlcWriteObj plcWriteObj = null;
                // Reading and removing the front item under one lock keeps two callers from
                // receiving the same request.
                lock (this)
                {
                    if (LstPlcWrite != null && LstPlcWrite.Count > 0)
                    {
                        plcWriteObj = LstPlcWrite[0];
                        LstPlcWrite.RemoveAt(0);
                    }
                }
                return plcWriteObj;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Drops the oldest request without returning it, and does nothing when the queue is empty.
        /// </summary>
        public void RemoveQueueTop()
        {
            lock (this)
            {
                if (LstPlcWrite != null && LstPlcWrite.Count > 0)
                { LstPlcWrite.RemoveAt(0); }
            }
        }
        public void InsertQueue(PlcWriteObj data)
        {
            lock (this)
            {
                LstPlcWrite.Add(data);
            }
        }
        public bool isExitData()
        {
            lock (this)
            {
                return LstPlcWrite.Count > 0;
            }
        }


        // 调通用函数 写PLC值。
        public static void WritePlc(object Addr, object Value,int DataType)
        {
            // Only queues the request; nothing is sent to the PLC here.
            PlcWriteObj plcWriteobj = new PlcWriteObj();
            plcWriteobj.WriteAddr = Addr;
            plcWriteobj.WriteValue = Value;
            plcWriteobj.DataType = DataType;
            PlcWriteManager.Instance.InsertQueue(plcWriteobj);
        }
    }
}
