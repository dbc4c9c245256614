/*
 * Serializable 24-bit RGB color that converts to and from a packed int, a byte array and a
 * "#rrggbb" string. Equality compares the packed 24-bit value. An all-zero color counts as Empty,
 * so black and Empty cannot be told apart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public struct RgbColor
    {
        private static readonly string colorFormat = "#{0:x2}{1:x2}{2:x2}";

        private static Dictionary<string, RgbColor> colors =
            new Dictionary<string, RgbColor>();

        public static readonly RgbColor Empty =
            new RgbColor(0, 0, 0);

        private static byte GetR(int n)
        {
            return (byte)((n >> 16) & 0xFF);
        }

        private static byte GetG(int n)
        {
            return (byte)((n >> 8) & 0xFF);
        }

        private static byte GetB(int n)
        {
            return (byte)((n) & 0xFF);
        }

        /// <summary>
        /// Reads red from bits 16–23, green from bits 8–15 and blue from bits 0–7. The top byte is
        /// dropped, so 0x7F102030 gives (0x10, 0x20, 0x30).
        /// </summary>
        public RgbColor(int colorCode)
            : this()
        {
            Red = GetR(colorCode);
            Green = GetG(colorCode);
            Blue = GetB(colorCode);
        }

        /// <summary>
        /// Chaining to this() zeroes every field first, which the language requires before a struct
        /// constructor may call an instance method such as Set.
        /// </summary>
        public RgbColor(byte r, byte g, byte b)
            : this()
        {
            this.Set(r, g, b);
        }

        /// <summary>
        /// Uses the first three elements as red, green and blue. Extra elements are ignored, and
        /// fewer than three throws.
        /// </summary>
        public RgbColor(byte[] array)
            : this()
        {
            this.Set(array[0], array[1], array[2]);
        }

        public static RgbColor RedColor
        {
            get { return new RgbColor(0xFF, 0, 0); }
        }

        public static RgbColor GreenColor
        {
            get { return new RgbColor(0, 0xFF, 0); }
        }

        public static RgbColor BlueColor
        {
            get { return new RgbColor(0, 0, 0xFF); }
        }

        public static RgbColor WhiteColor
        {
            get { return new RgbColor(0xFF, 0xFF, 0xFF); }
        }

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }

        public bool IsEmpty
        {
			get { return this.Red == 0 && this.Green == 0 && this.Blue == 0; }
        }

        public static string ConvertToStringFormat(RgbColor color)
        {
            return ConvertToStringFormat(color.Red, color.Green, color.Blue);
        }

        public static string ConvertToStringFormat(byte r, byte g, byte b)
        {
            return string.Format(colorFormat, r, g, b);
        }

        /// <summary>
        /// Skips the first character without checking it, then parses three two-digit hex pairs, so
        /// "#ff8000" gives (255, 128, 0). Any failure, such as a null or short string or a non-hex
        /// digit, returns Empty instead of throwing.
        /// </summary>
        public static RgbColor ConvertFromStringFormat(string color)
        {
            try
            {
                byte r = byte.Parse(color.Substring(1, 2), NumberStyles.AllowHexSpecifier);
                byte g = byte.Parse(color.Substring(3, 2), NumberStyles.AllowHexSpecifier);
                byte b = byte.Parse(color.Substring(5, 2), NumberStyles.AllowHexSpecifier);

                return new RgbColor(r, g, b);

            }
            catch 
            {
                return RgbColor.Empty;
            }
        }

        public void Set(byte r, byte g, byte b)
        {
            this.Red = r;
            this.Green = g;
            this.Blue = b;
        }

        public byte[] ToByteArray()
        {
            return new byte[] { this.Red, this.Green, this.Blue };
        }

        /// <summary>
        /// Matches only another RgbColor with an equal packed value. GetHashCode packs all 24 bits
        /// without overlap, so this is exact equality of all three channels.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is RgbColor && GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            return (this.Red << 16) + (this.Green << 8) + this.Blue;
        }
    }
}
