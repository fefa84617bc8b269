// Stand-in for Xamarin.Forms (not served here): a colour, made from a name or from #RRGGBB.
using System;
using System.Globalization;
using System.Reflection;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        readonly uint rgb;

        Color(uint rgb)
        {
            this.rgb = rgb;
        }

        public static Color Black => new Color(0x000000);
        public static Color Blue => new Color(0x0000FF);
        public static Color Green => new Color(0x008000);
        public static Color GreenYellow => new Color(0xADFF2F);
        public static Color LightSeaGreen => new Color(0x20B2AA);
        public static Color Orange => new Color(0xFFA500);
        public static Color Red => new Color(0xFF0000);
        public static Color White => new Color(0xFFFFFF);

        /// <summary>
        /// FromHex reads all the digits as one number, so the #RGB and #AARRGGBB forms are not
        /// split into channels as they are in Xamarin.Forms, and no alpha is kept.
        /// </summary>
        public static Color FromHex(string hex)
        {
            return new Color(uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber));
        }

        internal static Color Parse(string text)
        {
            if (text.StartsWith("#"))
                return FromHex(text);
            var named = typeof(Color).GetProperty(text, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (named == null)
                throw new FormatException("Unknown colour " + text);
            return (Color)named.GetValue(null);
        }

        public bool Equals(Color other) => rgb == other.rgb;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => (int)rgb;
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => "#" + rgb.ToString("X6");
    }
}
