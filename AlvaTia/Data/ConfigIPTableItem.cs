using System;
using System.Collections.Generic;
using AlvaTia.CrestronToolBoxUtil;

namespace AlvaTia.Data
{
    public class ConfigSettingsIPTableEntry:ConfigSettings  
    {
        /// <summary>
        /// Newtonsoft.Json writes enums as integers unless told otherwise, so these numbers stand
        /// for the type in stored data.
        /// </summary>
        public enum IPTableTypes { Slave = 0, Master = 1 };

        public ConfigSettingsIPTableEntry(int AddedVersion) : base(AddedVersion)
        {
            this.ProgramSlot = ToolBoxComm.ProgramSlots.Unknown;
            this.IPTableType = IPTableTypes.Slave;                                      // 0 = Slave, 1 = Master
            this.DefaultValue = new IPAddressValue();
            this.DefaultValue.IPAddress = "0.0.0.0";                                    // Changeable in the Config Tool, default displayed to user
            // Value starts as an object rather than null, so IsValueSet can read its address
            // directly.
            this.Value = new IPAddressValue();
        }

        public IPTableTypes IPTableType { get; set; }

        public IPAddressValue DefaultValue { get; set; }                                // Changeable in the Config Tool, default displayed to user

        public IPAddressValue Value { get; set; }                                       // Takes precedence when writing IP Table

        public byte IpId { get; set; }

        /// <summary>
        /// Create a copy to support the Atomic Publish function
        /// </summary>
        /// <returns></returns>
        public override ConfigItem CreateCopy()
        {
            // The new entry has its own DefaultValue and a fresh Value from the constructor. Only
            // the address and port are copied into it, so editing one entry's default does not
            // change the other.
            ConfigSettingsIPTableEntry ret = new ConfigSettingsIPTableEntry(0);

            ret.Description = Description;
            ret.ProgramSlot = ProgramSlot;
            ret.IpId = IpId;
            ret.IPTableType = IPTableType;
            ret.DefaultValue.IPAddress = this.DefaultValue.IPAddress; 
            ret.DefaultValue.IPPort = this.DefaultValue.IPPort;
            
            return ret;        
        }

        public override bool IsValueSet()
        {
            return (this.Value.IPAddress != string.Empty && Value.IPAddress != "0.0.0.0");
        }
    }
 

    public class ConfigIPAddressItem :ConfigItem
    {
        
        public ConfigIPAddressItem(int AddedVersion)
            : base(AddedVersion)
        {
            this.DefaultValue = new IPAddressValue();
            this.DefaultValue.IPAddress = "0.0.0.0";
            // Value starts non-null so IsValueSet can read it directly.
            this.Value = new IPAddressValue();
        }

        /// <summary>
        /// Changeable in the Config Tool
        /// </summary>
        public IPAddressValue DefaultValue { get; set; }                                

        /// <summary>
        /// Takes precedence when writing an IP Address
        /// </summary>
        public IPAddressValue Value { get; set; }                       

        /// <summary>
        /// Create a copy to support the Atomic Publish function
        /// </summary>
        /// <returns></returns>
        public override ConfigItem CreateCopy()
        {
            ConfigIPAddressItem ret = new ConfigIPAddressItem(0);

            ret.Description = this.Description;            
            // We don't copy the Value, that will have been set in a previous project
            ret.DefaultValue.IPAddress = this.DefaultValue.IPAddress;
            ret.DefaultValue.IPPort = this.DefaultValue.IPPort;
            return ret;        
        }

        public override bool IsValueSet()
        {
            // We don't validate the entire IP Address here, assume that the GUI is doing that
            return (this.Value.IPAddress != String.Empty && Value.IPPort > 0);
        }

    }

    public class ConfigSettingsTimeserver : ConfigSettings
    {

        public ConfigSettingsTimeserver(int AddedVersion) : base(AddedVersion)
        {
            // Fixed at construction; CreateCopy still copies it, so a changed description carries
            // over.
            this.Description = "Timeserver";
            this.DefaultValue = "TOCK.USNO.NAVY.MIL";
        }

        // These two are changeable in the Config Tool
        public string DefaultValue { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Create a copy to support the Atomic Publish function
        /// </summary>
        /// <returns></returns>
        public override ConfigItem CreateCopy()
        {
            ConfigSettingsTimeserver ret = new ConfigSettingsTimeserver(0);
            // We don't copy the Value, that may have been set in a previous project
            ret.Description = this.Description;
            ret.ProgramSlot = this.ProgramSlot;
            ret.DefaultValue = this.DefaultValue;
            return ret;
        }

        public override bool IsValueSet()
        {
            // Only Value counts; the DefaultValue server name does not make the entry set.
            return (this.Value != null && this.Value != String.Empty);
        }
    }


    public class ConfigListItem : ConfigItem
    {
        public ConfigListItem(int AddedVersion) : base(AddedVersion)
        {
            this.Items = new List<string>();
            this.DefaultValue = new ListValue();
            this.Value = new ListValue();
        }

        public List<string> Items { get; set; }
        public ListValue DefaultValue { get; set; }
        public ListValue Value { get; set; }

        /// <summary>
        /// Create a copy to support the Atomic Publish function
        /// </summary>
        /// <returns></returns>
        public override ConfigItem CreateCopy()
        {
            ConfigListItem ret = new ConfigListItem(0);
            // We don't copy the Value, that may have been set in a previous project
            ret.Description = Description;
            ret.Items = new List<string>(Items);
            ret.DefaultValue.Value = DefaultValue.Value;
            ret.DefaultValue.Index = DefaultValue.Index;
            return ret;
        }

        public override bool IsValueSet()
        {
            // All three must hold: a non-null Value, non-empty text and an index of zero or more.
            // A fresh ListValue has index -32768 and so reads as unset.
            return (this.Value != null && this.Value.Value != String.Empty && this.Value.Index >= 0);
        }
    }

    public class ListValue
    {
        public ListValue()
        {
            this.Value = String.Empty;
            // Int16.MinValue (-32768) marks no selection; any valid list position is 0 or more.
            this.Index = Int16.MinValue;
        }

        public string Value { get; set; }
        public int Index { get; set; }
    }
}
