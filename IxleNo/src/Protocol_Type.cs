namespace IxleNo
{
    /// <summary>
    /// Values are given per field: local and BGCP_RS485_ADR are both 0x01 and cloud, so the field
    /// in use decides the meaning.
    /// </summary>
    public class Protocol_Type
    {
        public const byte local = 0x00;
        public const byte cloud = 0x01;
        public const byte BGCP_RS485_ADR = 0x01;           //Protocol type of BGCP for RS485 ADR
        public const byte BGCP_ETH = 0x02;
        public const byte BGCP_ETH_CLOUD = 0x03;
        public const byte BGCP_P2P = 0x04;           //Protocol type of BGCP for P2P connection
    }
}
