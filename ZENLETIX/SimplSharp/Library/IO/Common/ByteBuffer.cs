namespace ZENLETIX.SimplSharp.Library.IO.Common
{
    using global::System.Collections.Generic;
    using global::System.Text;

    /// <summary>
    /// A growing buffer of bytes.
    /// </summary>
    public class ByteBuffer
    {
        private readonly List<byte> bytes = new List<byte>();

        public void Append(byte value)
        {
            bytes.Add(value);
        }

        public byte[] ToArray()
        {
            return bytes.ToArray();
        }

        /// <summary>
        /// Gives each byte back as the character of that code.
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder(bytes.Count);
            foreach (byte value in bytes) text.Append((char)value);
            return text.ToString();
        }
    }
}
