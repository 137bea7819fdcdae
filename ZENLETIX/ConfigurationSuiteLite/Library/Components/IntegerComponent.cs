/*
 * Keeps one 16-bit integer setting with a default and min and max bounds, registers it in
 * Configure, and pushes the current or default value to OnStateUpdate subscribers whenever Refresh
 * runs. Web items carry the number as text and typed items carry a ConfigIntegerRangeItem; either
 * must match the Id that Configure set.
 */
using System;

using ZENLETIX.ConfigurationSuiteLite.Library.Events;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
using PelraRio;
using AlvaTia.Data;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    public class IntegerComponent : Component
    {
        public event UInt16EventHandler OnStateUpdate;
        public IntegerComponent()
        {
            this.State = new ConfigIntegerRangeItem(0);
        }

        public void Configure(ushort ProcessorId, String Id, ushort Category, String Description, ushort DefaultValue, ushort MinValue, ushort MaxValue)
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;

            var state = (ConfigIntegerRangeItem)this.State;
            state.Id = Id;
            state.Description = Description;
            state.DefaultValue = DefaultValue;
            state.Value = state.DefaultValue;
            state.Min = MinValue;
            state.Max = MaxValue;

            Registrar.Register(this);
        }

        public override void Refresh()
        {
            if (OnStateUpdate != null)
            {
                UInt16EventArgs e = null;
                var state = (ConfigIntegerRangeItem)this.State;
                // The casts pass the stored value or default to the 16-bit event arguments.
                if (this.State.IsValueSet())
                    e = new UInt16EventArgs((ushort)state.Value);
                else
                    e = new UInt16EventArgs((ushort)state.DefaultValue);

                OnStateUpdate(this, e);
            }
        }

        public override void UpdateItem(WebConfigItem item)
        {
            if (this.State.Id == item.Id)
            {
                
                    // The text must be a whole number from 0 to 65535, so "42" becomes 42;
                    // anything else makes ushort.Parse throw before the state is touched.
                    ushort val = ushort.Parse(item.Value.ToString());
                    if (!this.State.Equals(val)) //if values changed
                    {
                        ((ConfigIntegerRangeItem)State).Value = val;
                        Refresh();
                    }
                
            }
        }

        public override void UpdateItem(ConfigItem item)
        {
            // Items of another type or Id are ignored; a match replaces Value and refreshes even
            // when the value is unchanged.
            if (this.State.Id == item.Id && item is ConfigIntegerRangeItem)
            {
                ((ConfigIntegerRangeItem)this.State).Value = ((ConfigIntegerRangeItem)item).Value;
                Refresh();
            }
        }
    }
}
