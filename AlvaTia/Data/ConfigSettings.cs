/*
 * Abstract base for settings tied to a program slot, which starts as ProgramSlots.Unknown until it
 * is assigned.
 */
using static AlvaTia.CrestronToolBoxUtil.ToolBoxComm;

namespace AlvaTia.Data
{
    public abstract class ConfigSettings : ConfigItem
    {
        public ConfigSettings(int AddedVersion) : base(AddedVersion)
        {
            this.ProgramSlot = ProgramSlots.Unknown;
        }

        public ProgramSlots ProgramSlot { get; set; }
    }
}
