/*
 * Keeps one choice from a fixed list of strings: Configure turns a 1-based default index into a
 * 0-based index plus its text, stores the whole list and registers the component. Updates come
 * from the web as JSON with Index and Value keys, or as a typed ConfigListItem. Refresh sends the
 * current selection, or the default when none is set, to OnStateUpdate subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENLETIX.ConfigurationSuiteLite.Library.Events;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
using ZENLETIX.ConfigurationSuiteLite.Library.Model;
using PelraRio;
using AlvaTia.Data;
using AlvaTia.Json;
using Newtonsoft.Json;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    public class ListComponent : Component
    {
        public event ListValueEventHandler OnStateUpdate;
        public ListComponent()
        {
            this.State = new ConfigListItem(0);
        }

        public void Configure(ushort ProcessorId, String Id, ushort Category, String Description, ushort DefaultIndex, StringList Values) 
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;

            var temp = new ListValue();
            // DefaultIndex is 1-based, so a DefaultIndex of 2 becomes index 1 and picks the second
            // entry of Values.Values; a result outside the list throws, including a DefaultIndex
            // of 0, which wraps to 65535.
            temp.Index = DefaultIndex -= 1;
            temp.Value = Values.Values.ToList()[DefaultIndex];

            var state = (ConfigListItem)this.State;
            state.Id = Id;
            state.Description = Description;
            state.DefaultValue = temp;
            state.Value = state.DefaultValue;
            // Items keeps the values in the order Values.Values returns them, the same order used
            // for the default lookup above.
            state.Items = Values.Values.ToList();

            Registrar.Register(this);
        }

        public override void Refresh()
        {
            if (OnStateUpdate != null)
            {
                ListValueEventArgs e = null;
                var state = (ConfigListItem)this.State;
                if (this.State.IsValueSet())
                    e = new ListValueEventArgs(state.Value);
                else
                    e = new ListValueEventArgs(state.DefaultValue);

                OnStateUpdate(this, e);
            }
        }

        public override void UpdateItem(WebConfigItem item)
        {
            if (this.State.Id == item.Id)
            {
                var value = JsonConvert.DeserializeObject<Dictionary<String, Object>>(item.Value.ToString(), ConfigDeserializerSettingsFactory.Create());
                var state = (ConfigListItem)this.State;
                if (value != null)
                {
                    // Both keys must be present for the selection to change, and Index and Value
                    // are copied as sent; Refresh runs whenever the JSON parsed to a non-null
                    // object.
                    if (value.ContainsKey("Index") && value.ContainsKey("Value"))
                    {
                        state.Value.Index = ushort.Parse(value["Index"].ToString());
                        state.Value.Value = value["Value"].ToString();
                    }
                    Refresh();
                }
            }
        }

        public override void UpdateItem(ConfigItem item)
        {
            // Only a same-typed item with a matching Id replaces the selection.
            if (this.State.Id == item.Id && item is ConfigListItem)
            {
                ((ConfigListItem)this.State).Value = ((ConfigListItem)item).Value;
                Refresh();
            }
        }
    }
}
