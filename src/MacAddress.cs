using System;
using System.Globalization;

namespace PAlpha
{
    /// <summary>
    /// A six byte network adaptor address
    /// </summary>
    public class MacAddress
    {
        private byte[] theBytes = new byte[6];

        /// <summary>
        /// The address as "XX-XX-XX-XX-XX-XX"; set parses the text.
        /// </summary>
        public string Text
        {
            get { return BitConverter.ToString(theBytes); }
            set { theBytes = Parse(value).theBytes; }
        }

        public byte this[int index]
        {
            get { return theBytes[index]; }
        }

        /// <summary>
        /// Takes six '-'-separated hex groups that each fit a byte, or twelve hex digits with no
        /// separator.
        /// </summary>
        public static MacAddress Parse(string text)
        {
            string[] groups = text.Split('-');
            if (groups.Length == 1 && text.Length == 12)
            {
                groups = new string[6];
                for (int i = 0; i < 6; i++)
                    groups[i] = text.Substring(2 * i, 2);
            }
            if (groups.Length != 6)
                throw new FormatException("invalid MAC address: " + text);

            MacAddress mac = new MacAddress();
            try
            {
                for (int i = 0; i < 6; i++)
                    mac.theBytes[i] = Byte.Parse(groups[i], NumberStyles.AllowHexSpecifier);
            }
            catch (OverflowException)
            {
                throw new FormatException("invalid MAC address: " + text);
            }
            return mac;
        }
    }
}
