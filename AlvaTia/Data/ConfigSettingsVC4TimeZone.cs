/*
 * Holds a program slot's time zone as an optional Value alongside a DefaultValue of 0. The setting
 * counts as set only after Value is assigned.
 */
namespace AlvaTia.Data
{
    public class ConfigSettingsVC4TimeZone : ConfigSettings
    {
        public ConfigSettingsVC4TimeZone(int AddedVersion) : base(AddedVersion)
        {
            this.Description = "Timezone";
            this.DefaultValue = 0;
        }

        public ushort DefaultValue { get; set; }
        public ushort? Value { get; set; }

        /// <summary>
        /// Value is not copied, so the copy reports unset until a Value is given to it.
        /// </summary>
        public override ConfigItem CreateCopy()
        {
            ConfigSettingsVC4TimeZone newObj = new ConfigSettingsVC4TimeZone(0);
            newObj.Description = this.Description;
            newObj.ProgramSlot = this.ProgramSlot;
            newObj.DefaultValue = this.DefaultValue;
            return newObj;
        }

        public override bool IsValueSet()
        {
            return this.Value != null;
        }
    }
}
