/*
 * Treats a byte array as a bit string where position p is bit p % 8 of byte p / 8, counting from
 * the least significant bit. Fixed-width unsigned integers are packed into it with their most
 * significant bit at the lowest position of the field.
 */
using UnityEngine;

static public class BitArreyUtil
{
    static private readonly byte[] theBitTableP = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };
    static private readonly byte[] theBitTableN = new byte[] { 254, 253, 251, 247, 239, 223, 191, 127 };

    static public void SetBit(byte[] theByteArrey, int thePosition, bool theValue)
    {
        int index = thePosition / 8;
        int weight = thePosition % 8;
        // Positions past the end of the array are ignored here, and GetBit reads them as false.
        if (index < theByteArrey.Length)
        {
            if (theValue)
            {
                theByteArrey[index] |= theBitTableP[weight];
            }
            else
            {
                theByteArrey[index] &= theBitTableN[weight];
            }
        }
    }

    static public bool GetBit(byte[] theByteArrey, int thePosition)
    {
        bool sw = false;
        int index = thePosition / 8;
        int weight = thePosition % 8;
        if (index < theByteArrey.Length)
        {
            sw = (0 < (theByteArrey[index] & theBitTableP[weight]));
        }
        return sw;
    }

    static public void SetInt(byte[] theByteArrey, int thePosition, int theLength, int theValue)
    {
        // Writes from the last position backward, low bit first. For example, SetInt(data, 0, 16,
        // 5) sets positions 13 and 15, which makes byte 1 equal 160. Only the low theLength bits
        // of the value are kept.
        int posi = thePosition + theLength - 1;
        int num = theValue;
        for (int i = 0; i < theLength; i++)
        {
            SetBit(theByteArrey, posi - i, (0 < (num % 2)));
            num = num / 2;
        }
    }

    static public int GetInt(byte[] theByteArrey, int thePosition, int theLength)
    {
        int num = 0;
        for (int i = 0; i < theLength; i++)
        {
            // Shifting left before adding each bit reads the field back in the same order SetInt
            // wrote it.
            num = num * 2;
            if (GetBit(theByteArrey, (thePosition + i)))
            {
                num++;
            }
        }
        return num;
    }
}
