/*
 * Holds one alarm. The constructor sets every property except Number, which stays 0 until a caller
 * sets it, and ALARMControler can be set nowhere else.
 */
using System;

namespace IxleNo
{
    public class ALARM : IALARM
    {
        public string ByteCode { get; set; } = "";

        public ALARM(byte code, byte type, DateTime dateTime = new DateTime(), bool clientEnabled = false, ALARMControler aLARMControler = null, string byteCode = "")
        {
            this.Code = code;
            // A plain cast that accepts any byte, including values with no named AlarmType member.
            this.Type = (IALARM.AlarmType)type;
            this.DateTime = dateTime;
            this.ClientEnabled = clientEnabled;
            this.ALARMControler = aLARMControler;
            this.ByteCode = byteCode;
        }

        public byte Code { get; set; }
        public IALARM.AlarmType Type { get; set; }
        public DateTime DateTime { get; set; }
        public bool ClientEnabled { get; set; }
        public byte Number { get; set; }
        public ALARMControler ALARMControler { get; }
    }
}
