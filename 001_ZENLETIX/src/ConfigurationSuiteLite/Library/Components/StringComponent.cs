using System;

using ZENLETIX.ConfigurationSuiteLite.Library.Events;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
using PelraRio;
using AlvaTia.Data;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    /// <summary>
    /// A configurable setting holding free text.
    /// </summary>
    public class StringComponent : Component
    {
        public event StringEventHandler OnStateUpdate;
        public StringComponent()
        {
            this.State = new ConfigStringItem(0);
        }

        public void Configure(ushort ProcessorId, String Id, ushort Category, String Description, String DefaultValue)
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;

            var state = (ConfigStringItem)this.State;
            state.Id = Id;
            state.Description = Description;
            state.DefaultValue = DefaultValue;
            state.Value = state.DefaultValue;

            Registrar.Register(this);
        }

        public override void Refresh()
        {
            if (OnStateUpdate != null)
            {
                StringEventArgs e = null;
                var state = (ConfigStringItem)this.State;
                if (this.State.IsValueSet())
                    e = new StringEventArgs(state.Value);
                else
                    e = new StringEventArgs(state.DefaultValue);

                OnStateUpdate(this, e);
            }
        }

        public override void UpdateItem(WebConfigItem item)
        {
            if (this.State.Id == item.Id)
            {
                // The web value is cast directly, so a non-string value throws rather than
                // converting.
                String val = ((String)item.Value);
                // Listeners are notified only when State.Equals reports that the text differs.
                if (!this.State.Equals(val)) //if values changed
                {
                    ((ConfigStringItem)State).Value = val;
                    Refresh();
                }

            }
        }

        /// <summary>
        /// Values from stored data are announced every time, even when unchanged.
        /// </summary>
        public override void UpdateItem(ConfigItem item)
        {
            if (this.State.Id == item.Id && item is ConfigStringItem)
            {
                ((ConfigStringItem)this.State).Value = ((ConfigStringItem)item).Value;
                Refresh();
            }
        }
    }
}
