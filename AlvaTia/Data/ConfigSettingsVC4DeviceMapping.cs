/*
 * Maps a device MAC address to a program IP ID and a device IP ID within a program slot. Both IDs
 * default to 3, and the mapping counts as set once a non-placeholder MAC address in standard form
 * is entered.
 */
using System;
using System.Text.RegularExpressions;

namespace AlvaTia.Data
{
    public class ConfigSettingsVC4DeviceMapping : ConfigSettings
    {
        public ConfigSettingsVC4DeviceMapping(int AddedVersion) : base(AddedVersion)
        {
            this.Description = String.Empty;
            this.MACAddress = "00:00:00:00:00:00";
            this.ProgramIPID = 3;
            this.DeviceIPID = 3;
        }

        public string MACAddress { get; set; }
        public ushort ProgramIPID { get; set; }
        public ushort DeviceIPID { get; set; }

        public override ConfigItem CreateCopy()
        {
            ConfigSettingsVC4DeviceMapping newObj = new ConfigSettingsVC4DeviceMapping(0);
            newObj.Description = this.Description;
            newObj.ProgramSlot = this.ProgramSlot;
            newObj.MACAddress = this.MACAddress;
            newObj.ProgramIPID = this.ProgramIPID;
            newObj.DeviceIPID = this.DeviceIPID;
            return newObj;
        }

        public override bool IsValueSet()
        {
            if (this.MACAddress.Equals("00:00:00:00:00:00"))
                return false;
            // Requires six two-digit hex pairs separated by colons or dashes, and the two
            // separators may be mixed. For example, "01:23:45:67:89:AB" and "01-23:45-67:89-AB"
            // both pass, while "0123.4567.89AB" fails.
            Match m = Regex.Match(this.MACAddress, "^([0-9A-Fa-f]{2}[:-]){5}([0-9A-Fa-f]{2}){1}$");
            return m.Success;
        }
    }
}
