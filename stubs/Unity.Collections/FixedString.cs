// Stand-in for Unity.Collections' fixed-size strings, not the real package: they hold at most 29 and 125 bytes of UTF-8.
using System;
using System.Text;

namespace Unity.Collections
{
    public struct FixedString32Bytes
    {
        readonly string value;
        public FixedString32Bytes(string source) { value = FixedString.Fit(source, 29); }
        public static implicit operator FixedString32Bytes(string source) { return new FixedString32Bytes(source); }
        public override string ToString() { return value ?? ""; }
    }

    public struct FixedString128Bytes
    {
        readonly string value;
        public FixedString128Bytes(string source) { value = FixedString.Fit(source, 125); }
        public static implicit operator FixedString128Bytes(string source) { return new FixedString128Bytes(source); }
        public override string ToString() { return value ?? ""; }
    }

    static class FixedString
    {
        internal static string Fit(string source, int capacity)
        {
            if (Encoding.UTF8.GetByteCount(source) > capacity) throw new ArgumentException("Truncation: \"" + source + "\" is over " + capacity + " bytes");
            return source;
        }
    }
}
