/*
 * A time zone setting held as a nullable unsigned number beside a default of 0. It follows the
 * same pattern as the boolean item: Value stays null until assigned, IsValueSet checks for that,
 * and CreateCopy copies description, slot and default.
 */
namespace AlvaTia.Data
{
    public class ConfigSettingsTimeZone : ConfigSettings
    {
        //fields
        private ushort _defaultValue;
        private ushort? _value;

        //public
        #region Public Properties
        public ushort DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public ushort? Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion Public Properties

        //constructor
        #region Constructor

        public ConfigSettingsTimeZone(int AddedVersion)
            : base(AddedVersion)
        {
            // Every time zone entry starts with this fixed description.
            this.Description = "Timezone";
            this.DefaultValue = 0;
        }

        #endregion Constructor

        //public
        #region Public Methods

        public override ConfigItem CreateCopy()
        {
            // Value is left out of the copy, so the new entry reports unset.
            ConfigSettingsTimeZone ret = new ConfigSettingsTimeZone(0);

            ret.Description = this.Description;
            ret.ProgramSlot = this.ProgramSlot;
            ret.DefaultValue = this.DefaultValue;

            return ret;
        }

        public override bool IsValueSet()
        {
            // Only Value is checked; a DefaultValue of 0 does not count as set.
            return (this.Value != null);
        }

        #endregion Public Methods
    }
}
