/*
 * Holds a configuration category: a numeric index, name, id and its list of items.
 */
using System;
using System.Collections.Generic;

namespace PelraRio
{
    public class WebConfigCategory
    {
        public ushort Index { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public List<WebConfigItem> Items { get; set; }

        public WebConfigCategory()
        {
            this.Index = 0;
            this.Name = string.Empty;
            this.Id = string.Empty;
            // Starts empty, so items can be added without a null check.
            this.Items = new List<WebConfigItem>();
        }
    }
}
