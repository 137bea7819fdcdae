/*
 * An empty panel subtype that adds nothing to ConfigPanel except its own type.
 */
using AlvaTia.CrestronToolBoxUtil;

namespace AlvaTia.Data
{
    public class ConfigXPanel : ConfigPanel
    {
        public ConfigXPanel(int AddedVersion)
            : base(AddedVersion)
        {
        }
    }
}
