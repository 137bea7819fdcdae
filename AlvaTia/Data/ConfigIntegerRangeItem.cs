using System;

namespace AlvaTia.Data
{
    /// <summary>
    /// This is a Config that is an integer range
    /// </summary>
    public class ConfigIntegerRangeItem : ConfigItem
    {

        public ConfigIntegerRangeItem(int AddedVersion) : base(AddedVersion)
        {
            // The default span is -32768 to 65535, covering both signed and unsigned 16-bit
            // values.
            Min = Int16.MinValue;
            Max = UInt16.MaxValue;
            DefaultValue = 0;
        }

        // Not changeable in the Config Tool
        public int Min { get; set; }
        public int Max { get; set; }

        // These two are changeable in the Config Tool
        public int DefaultValue { get; set; }
        /// <summary>
        /// Null means nothing entered; IsValueSet checks only this, so DefaultValue never counts as
        /// set.
        /// </summary>
        public int? Value { get; set; }

        public override ConfigItem CreateCopy()
        {
            ConfigIntegerRangeItem ret = new ConfigIntegerRangeItem(0);
            // We don't copy the Value, that may have been set in a previous project
            ret.Description = Description;
            ret.Max = Max;
            ret.Min = Min;
            ret.DefaultValue = DefaultValue;
            return ret;
        }

        public override bool IsValueSet()
        {
            return this.Value.HasValue;
        }

    }
}
