/*
 * Holds a six-byte Ethernet address, converts it to and from the dash-separated hex text form, and
 * compares addresses by byte value.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace PAlpha
{
    public class MacAddress
    {
        public static readonly MacAddress Empty = new MacAddress();
        public static MacAddress Broadcast = new MacAddress(255, 255, 255, 255, 255, 255);

        #region Regular Expression to parse MacAddress strings
        /// <summary>
        /// Anchored at the start and case-insensitive: the address must begin the string, and '-'
        /// and ':' may be mixed.
        /// </summary>
        static Regex theRegex = new Regex("^[A-F0-9][A-F0-9][-:]"
                                     + "[A-F0-9][A-F0-9][-:]"
                                     + "[A-F0-9][A-F0-9][-:]"
                                     + "[A-F0-9][A-F0-9][-:]"
                                     + "[A-F0-9][A-F0-9][-:]"
                                     + "[A-F0-9][A-F0-9]",
                                    RegexOptions.Compiled | RegexOptions.IgnoreCase);
        #endregion

        /// <summary>
        /// Always exactly six bytes. The indexer exposes them directly, so an index outside 0 to 5
        /// throws IndexOutOfRangeException.
        /// </summary>
        private byte[] value = new byte[6];

        #region Constructors
        public MacAddress()
        {
        }

        /// <summary>
        /// Copies the first six bytes of the given array and ignores any extra bytes; a shorter
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public MacAddress(byte[] value)
        {
            for (uint i = 0; i < 6; i++)
                this.value[i] = value[i];
        }

        public MacAddress(byte x0, byte x1, byte x2, byte x3, byte x4, byte x5)
        {
            value[0] = x0;
            value[1] = x1;
            value[2] = x2;
            value[3] = x3;
            value[4] = x4;
            value[5] = x5;
        }
        #endregion

        public byte this[int index]
        {
            set
            {
                this.value[index] = value;
            }

            get
            {
                return value[index];
            }
        }

        public string Text
        {
            get
            {
                return ToString();
            }

            set
            {
                FromString(value);
            }
        }

        public override string ToString()
        {
            object[] args = new object[6];
            for (uint i = 0; i < 6; i++)
                args[i] = value[i];
            // X02 pads each byte to two uppercase hex digits, so bytes 0 and 26 print as 00-1A.
            return string.Format("{0:X02}-{1:X02}-{2:X02}-{3:X02}-{4:X02}-{5:X02}", args);
        }

        public void FromString(string str)
        {
            if (!theRegex.IsMatch(str))
                throw new ArgumentException();

            // Each pair starts at i*3 because every separator is one character, whether - or : is
            // used. For 00:1A-2B:3C-4D:5E, i=1 reads 1A, which is 26. The regex check above
            // ensures all six pairs are hex, so byte.Parse cannot fail here.
            for (int i = 0; i < 6; i++)
                value[i] = byte.Parse(str.Substring(i * 3, 2), NumberStyles.HexNumber);
        }

        public static MacAddress Parse(string str)
        {
            MacAddress rtn = new MacAddress();
            rtn.FromString(str);
            return rtn;
        }

        private bool IsZero()
        {
            for (int i = 0; i < 6; i++)
                if (value[i] != 0)
                    return false;
            return true;
        }

        private bool IsUnicast()
        {
            // The low bit of the first byte is the group bit. When it is set the address is
            // multicast, broadcast included; when it is clear and the address is nonzero, it is
            // unicast.
            return !IsZero() && ((value[0] & 0x1) == 0);
        }

        private bool IsMulticast()
        {
            return (value[0] & 0x1) != 0;
        }

        private bool IsBroadcast()
        {
            for (int i = 0; i < 6; i++)
                if (value[i] != 0xFF)
                    return false;
            return true;
        }

        public override bool Equals(object obj) 
		{
			// Requires the exact same runtime type, so a derived-class instance never equals a
			// plain MacAddress, even with the same bytes.
			if (obj == null || obj.GetType() != GetType())
				return false;
			MacAddress other = (MacAddress)obj;
			return other[0] == this[0] && other[1] == this[1] 
				&& other[2] == this[2] && other[3] == this[3] 
				&& other[4] == this[4] && other[5] == this[5];
        }

        public override int GetHashCode() {
            // Returns the sum of the bytes, from 0 to 1530 (broadcast gives 6*255). Equal
            // addresses always give equal sums, which keeps this consistent with Equals.
            return this[0] + this[1] + this[2] + this[3] + this[4] + this[5];
        }
    }
}
