/*
 * A configuration entry for a program that records a program slot and an instance name, on top of
 * the folder data it inherits. CreateCopy carries the description, slot, instance name and Folder
 * into a new entry. IsValueSet looks only at SelectedFile.
 */
namespace AlvaTia.Data
{
    public class ConfigProgram : ConfigFolder
    {
        //fields
        private CrestronToolBoxUtil.ToolBoxComm.ProgramSlots _ProgramSlot;
        private string _ProgramInstanceName;

        //public
        #region Public Properties

        public CrestronToolBoxUtil.ToolBoxComm.ProgramSlots ProgramSlot { get => _ProgramSlot; set => _ProgramSlot = value; }

        public string ProgramInstanceName { get => _ProgramInstanceName; set => _ProgramInstanceName = value; }

        #endregion Public Properties

        //constructor
        #region Constructor

        public ConfigProgram(int AddedVersion)
            : base(AddedVersion)
        {
            // New programs start with no slot chosen.
            this.ProgramSlot = CrestronToolBoxUtil.ToolBoxComm.ProgramSlots.Unknown;
        }

        #endregion Constructor

        //public
        #region Public Methods

        public override ConfigItem CreateCopy()
        {
            // The copy is built with 0 as AddedVersion and is always a plain ConfigProgram, even
            // when copying a subclass.
            ConfigProgram ret = new ConfigProgram(0);

            ret.Description = this.Description;
            ret.ProgramSlot = this.ProgramSlot;
            ret.ProgramInstanceName = this.ProgramInstanceName;
            ret.Folder = this.Folder;

            return ret;
        }

        //overrides IsValueSet
        public override bool IsValueSet()
        {
            // Only an exactly empty SelectedFile counts as unset; slot and instance name play no
            // part.
            return (this.SelectedFile != string.Empty);
        }

        #endregion Public Methods
    }
}
