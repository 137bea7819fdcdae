/*
 * Holds one IP address and port setting: Configure fills in the defaults and registers the
 * component, and updates then arrive either as JSON from a web item or as a typed item. Refresh
 * reports the current value to OnStateUpdate subscribers. Configure has to run before any update,
 * because both UpdateItem methods match on the Id that Configure sets.
 */
using System;
using System.Collections.Generic;

using ZENLETIX.ConfigurationSuiteLite.Library.Events;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
using PelraRio;
using AlvaTia.Data;
using AlvaTia.Json;
using Newtonsoft.Json;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    public class IPAddressComponent : Component
    {
        public event IPAddressEventHandler OnStateUpdate;
        public IPAddressComponent()
        {
            // The state starts with a constructor argument of 0, and Configure later fills in its
            // Id, description and values.
            this.State = new ConfigIPAddressItem(0);
        }

        public void Configure(ushort ProcessorId, String Id, ushort Category, String Description, String DefaultAddress, ushort DefaultPort)
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;

            var temp = new IPAddressValue();
            temp.IPAddress = DefaultAddress;
            temp.IPPort = DefaultPort;

            var state = (ConfigIPAddressItem)this.State;
            state.Id = Id;
            state.Description = Description;
            state.DefaultValue = temp;
            state.Value = state.DefaultValue;

            Registrar.Register(this);
        }

        public override void Refresh()
        {
            // Nothing is built without subscribers; otherwise the event carries Value when
            // IsValueSet reports it set, and DefaultValue when it does not.
            if (OnStateUpdate != null)
            {
                IPAddressEventArgs e = null;
                var state = (ConfigIPAddressItem)this.State;
                if (this.State.IsValueSet())
                    e = new IPAddressEventArgs(state.Value);
                else
                    e = new IPAddressEventArgs(state.DefaultValue);

                OnStateUpdate(this, e);
            }
        }

        public override void UpdateItem(WebConfigItem item)
        {
            if (this.State.Id == item.Id)
            {
                var state = (ConfigIPAddressItem)this.State;
                // item.Value is read as a JSON object whose IPAddress and IPPort keys hold the
                // setting; a null parse result skips both the change and the Refresh.
                var value = JsonConvert.DeserializeObject<Dictionary<String, Object>>(item.Value.ToString(), ConfigDeserializerSettingsFactory.Create());
                if (value != null)
                {
                    // The value changes only when both keys are present, but Refresh still runs
                    // and re-sends the current value; ushort.Parse throws for a port outside 0 to
                    // 65535.
                    if (value.ContainsKey("IPAddress") && value.ContainsKey("IPPort"))
                    {
                        state.Value.IPAddress = value["IPAddress"].ToString();
                        state.Value.IPPort = ushort.Parse(value["IPPort"].ToString());
                    }
                    Refresh();
                }
            }
        }

        public override void UpdateItem(ConfigItem item)
        {
            // Only an item of the same type and Id is copied, and a match always refreshes;
            // anything else is ignored.
            if (this.State.Id == item.Id && item is ConfigIPAddressItem)
            {
                ((ConfigIPAddressItem)this.State).Value = ((ConfigIPAddressItem)item).Value;
                Refresh();
            }
        }
    }
}
