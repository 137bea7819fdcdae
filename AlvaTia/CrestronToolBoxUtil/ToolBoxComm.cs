/*
 * Slot numbers for up to ten programs, with Unknown as the default when no slot has been chosen.
 */
namespace AlvaTia.CrestronToolBoxUtil
{
    public class ToolBoxComm
    {
        public enum ProgramSlots
        {
            Unknown,
            Program01,
            Program02,
            Program03,
            Program04,
            Program05,
            Program06,
            Program07,
            Program08,
            Program09,
            Program10
        }
    }
}
