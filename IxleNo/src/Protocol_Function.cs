/*
 * Function codes 0x01–0x07 and command bytes 0xFC–0xFF. BGCP.ChangeNewParametrsWhithPage writes
 * the 0xFF page byte and the 0xFE size byte as the chars ÿ and þ.
 */
namespace IxleNo
{
    public class Protocol_Function
    {
        public const byte BGCP_FUNC_R = 0x01;
        public const byte BGCP_FUNC_W = 0x02;
        public const byte BGCP_FUNC_RW = 0x03;
        public const byte BGCP_FUNC_INC_RW = 0x04;
        public const byte BGCP_FUNC_DEC_RW = 0x05;
        public const byte BGCP_FUNC_RESP = 0x06;
        public const byte BGCP_FUNC_RESP_ERR = 0x07;
        public const byte BGCP_CMD_PAGE = 0xFF;
        public const byte BGCP_CMD_FUNC = 0xFC;
        public const byte BGCP_CMD_SIZE = 0xFE;
        public const byte BGCP_CMD_NOT_SUP = 0xFD;

    }
}
