namespace ALTEVEL.Common.Extensions
{
    public static class ShortExtensions
    {
        /// <summary>
        /// get the high byte from a short value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte HighByte(this short value)
        {
            // Sign bits are kept in the high byte. For example, -1 (0xFFFF) gives 255.
            return (byte)((value & 0xFF00) >> 0x08);
        }
    }
}
