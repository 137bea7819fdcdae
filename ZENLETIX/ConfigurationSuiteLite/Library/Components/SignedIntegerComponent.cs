namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    using ZENLETIX.ConfigurationSuiteLite.Library.Events;
    using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
    using AlvaTia.Data;
    using global::System;

    /// <summary>
    /// A component to manage an signed integer value.
    /// </summary>
    public class SignedIntegerComponent : Component
    {
        #region Events

        /// <summary>
        /// Occurs when the state has been updated.
        /// </summary>
        public event Int16EventHandler OnStateUpdate;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SignedIntegerComponent.
        /// </summary>
        public SignedIntegerComponent()
        {
            // The item is created with a placeholder argument; its identifier, default and limits
            // are filled in later by Configure.
            State = new ConfigIntegerRangeItem(0);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Configures the component with the passed values.
        /// </summary>
        /// <param name="ProcessorId">The logical ID of the processor this component is a member of.</param>
        /// <param name="Id">The identifier of this component.</param>
        /// <param name="Category">The numerical identifier for the category this component belongs to.</param>
        /// <param name="Description">The description of the component.</param>
        /// <param name="DefaultValue">The default value of the component's State property.</param>
        /// <param name="MinValue">The minimum value this component's State property will accept.</param>
        /// <param name="MaxValue">The maximum value this component's State property will accept.</param>
        public void Configure(ushort ProcessorId, string Id, ushort Category, string Description, short DefaultValue, short MinValue, short MaxValue)
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;
            var item = (ConfigIntegerRangeItem)State;
            item.Id = Id;
            item.Description = Description;
            item.DefaultValue = DefaultValue;
            // The value starts out equal to the default, so the program receives a defined number
            // before any update arrives.
            item.Value = item.DefaultValue;
            // The limits are stored here only; nothing in this method checks that the default lies
            // between them.
            item.Min = MinValue;
            item.Max = MaxValue;
            // Registration comes last, so the registrar sees the component only after its item is
            // fully configured.
            Registrar.Register(this);
        }

        /// <summary>
        /// Refreshes the component.
        /// </summary>
        public override void Refresh()
        {
            if (OnStateUpdate != null)
            {
                Int16EventArgs args = null;
                var item = (ConfigIntegerRangeItem)State;
                // When no value has been set, the default is reported instead, so the program
                // always receives a number.
                if (State.IsValueSet())
                {
                    // The cast narrows to a signed 16-bit value, matching the range of the short
                    // limits passed to Configure.
                    args = new Int16EventArgs((short)item.Value);
                }
                else
                {
                    args = new Int16EventArgs((short)item.DefaultValue);
                }
                OnStateUpdate(this, args);
            }
        }

        /// <summary>
        /// Updates the component from the passed parameter.
        /// </summary>
        /// <param name="item">The parameter to be compared and set for the component.</param>
        public override void UpdateItem(PelraRio.WebConfigItem item)
        {
            if (this.State.Id == item.Id)
            {
                // short.Parse throws on empty or non-numeric text, or on text outside -32768 to
                // 32767, so the value is left unchanged in that case.
                short value = short.Parse(item.Value.ToString());
                // The change notification is raised only when the parsed number differs, so an
                // unchanged value causes no event.
                if (!this.State.Equals(value))
                {
                    ((ConfigIntegerRangeItem)this.State).Value = value;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Updates the component from the passed parameter.
        /// </summary>
        /// <param name="item">The parameter to be compared and set for the component.</param>
        public override void UpdateItem(ConfigItem item)
        {
            // Items of another type that share this identifier are ignored.
            if (this.State.Id == item.Id && item is ConfigIntegerRangeItem)
            {
                ((ConfigIntegerRangeItem)this.State).Value = ((ConfigIntegerRangeItem)item).Value;
                Refresh();
            }
        }

        #endregion Methods
    }
}
