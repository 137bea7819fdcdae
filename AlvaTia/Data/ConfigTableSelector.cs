/*
 * List item that offers three fixed table choices, appended in this order to the inherited Items
 * list.
 */
using System;

namespace AlvaTia.Data
{
    public class ConfigTableSelector : ConfigListItem
    {
        public ConfigTableSelector(int AddedVersion) : base(AddedVersion)
        {
            this.Items.Add("Table Type 1");
            this.Items.Add("Table Type 2");
            this.Items.Add("Table Type 3");
        }
    }
}
