/*
 * Describes one alarm entry, holding its code, number, type, time stamp, byte code and client
 * flag, plus a read-only ALARMControler reference.
 */
using System;

namespace IxleNo
{
    public interface IALARM
    {
        public enum AlarmType
        {
            NoAlarm, Alarm,
            Notification
        }

        ALARMControler ALARMControler { get; }
        byte Code { get; set; }
        AlarmType Type { get; set; }
        DateTime DateTime { get; set; }
        bool ClientEnabled { get; set; }
        byte Number { get; set; }
        string ByteCode { get; set; }
    }
}
