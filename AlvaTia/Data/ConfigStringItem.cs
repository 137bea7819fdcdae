using System;

namespace AlvaTia.Data
{
    /// <summary>
    /// This is a Config that is a string
    /// </summary>
    public class ConfigStringItem : ConfigItem
    {

        public ConfigStringItem(int AddedVersion) : base(AddedVersion)
        {
            DefaultValue = String.Empty;
            // MaxStringSize is a byte, so 255 is the largest limit it can hold.
            MaxStringSize = 255;
            IsPassword = false;
        }

        public override ConfigItem CreateCopy()
        {
            ConfigStringItem ret = new ConfigStringItem(0);
            // We don't copy the Value, that may have been set in a previous project
            ret.Description = Description;
            ret.MaxStringSize = MaxStringSize;
            ret.DefaultValue = DefaultValue;
            ret.IsPassword = IsPassword;
            ret.IsValueOptional = IsValueOptional;
            return ret;
        }

        // Not changeable in the Config Tool
        public byte MaxStringSize { get; set; }


        // These two are changeable in the Config Tool
        public string DefaultValue { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Marks the value as a password
        /// </summary>
        public bool IsPassword { get; set; }

        public override bool IsValueSet()
        {
            // Optional entries always report set, even when Value is null or empty.
            if (this.IsValueOptional)
                return true;                                // Doesn't have to be set, so we either have a value or it doesn't, all good
            // Null and empty both count as unset; DefaultValue is ignored here.
            return (this.Value != null && this.Value != String.Empty);
        }
    }
}
