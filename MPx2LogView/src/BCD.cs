using System;

namespace MPx2LogView
{
    /// <summary>
    /// purpose: BCD conversion functions
    /// </summary>
    static internal class BCD
    {
        /// <summary>
        /// purpose: converts binary to BCD
        /// </summary>
        /// <param name="binValue">the binary byte</param>
        /// <returns>the BCD byte</returns>
        public static Byte ToBCD(Int32 binValue)
        {
            // One BCD byte holds only two decimal digits, so 0-99 is the valid input range.
            if (binValue < 0 || binValue > 99)
                throw new ArgumentOutOfRangeException("binValue",
                                                      "Must be in the range " +
                                                      "[0:99]" + ", is " + binValue);
            // Tens go in the high nibble and units in the low nibble, e.g. 42 gives 0x42.
            return Convert.ToByte(((binValue / 10) << 4) + binValue % 10);
        }

        /// <summary>
        /// purpose: converts BCD to binary
        /// </summary>
        /// <param name="bcdValue">the BCD byte</param>
        /// <returns>the binary byte</returns>
        public static Byte ToBinary(Byte bcdValue)
        {
            // Only the whole byte is range-checked, so a nibble above 9 (e.g. 0x1A) still
            // converts, giving 10 + 10 = 20.
            if (bcdValue > 0x99)
                throw new ArgumentOutOfRangeException("bcdValue",
                                                      "Must be in the range " +
                                                      "[0:153 (0x99)]" + ", is " + bcdValue);
            // For example, 0x59 gives 5 * 10 + 9 = 59.
            return Convert.ToByte(((bcdValue >> 4) * 10) + (bcdValue & 0x0F));
        }
    }
}
