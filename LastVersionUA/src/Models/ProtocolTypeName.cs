using IxleNo;

namespace LastVersionUA.Models
{
    /// <summary>
    /// Names of the ProtocolType values a device can carry.
    /// </summary>
    public enum ProtocolTypeName : byte
    {
        RS_Only = Protocol_Type.BGCP_RS485_ADR,
    }
}
