namespace LastVersionUA.Views.AHU.Views
{
    /// <summary>
    /// Table of the most-significant-bit-first CRC-32 (polynomial 0x04C11DB7) that the firmware
    /// check steps through one byte at a time.
    /// </summary>
    public static class CRC32
    {
        public static readonly uint[] table = new uint[256];

        static CRC32()
        {
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i << 24;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
                table[i] = crc;
            }
        }
    }
}
