/*
 * Keeps panel configurations in a list and reports the group as set only when every listed panel
 * reports set.
 */
using System.Collections.Generic;

namespace AlvaTia.Data
{
    public class ConfigPanels : ConfigValueSet
    {
        public ConfigPanels()
            : base()
        {
            this.PanelList = new List<ConfigPanel>();
        }

        public List<ConfigPanel> PanelList { get; set; }

        /// <summary>
        /// Returns false at the first unset panel. An empty list returns true.
        /// </summary>
        public override bool IsValueSet()
        {
            foreach (ConfigPanel configPanel in this.PanelList)
            {
                if (!configPanel.IsValueSet())
                    return false;
            }

            return true;
        }
    }
}
