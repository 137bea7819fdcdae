namespace ZENLETIX.SimplSharp.Library.IO.Utilities
{
    /// <summary>
    /// Converts between SIMPL+ digital values (0 or 1 in a ushort) and bool.
    /// </summary>
    public static class CrestronSimplPlusHelper
    {
        /// <summary>
        /// Any nonzero value is true.
        /// </summary>
        public static bool FromCrestronBool(ushort value)
        {
            return value != 0;
        }

        public static ushort ToCrestronBool(bool value)
        {
            return value ? (ushort)1 : (ushort)0;
        }

        /// <summary>
        /// A value that is not set is false.
        /// </summary>
        public static ushort ToCrestronBool(bool? value)
        {
            return ToCrestronBool(value == true);
        }
    }
}
