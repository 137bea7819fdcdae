namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    using ZENLETIX.ConfigurationSuiteLite.Library.Events;
    using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
    using ZENLETIX.SimplSharp.Library.IO.Utilities;
    using AlvaTia.Data;
    using global::System;

    /// <summary>
    /// A component to manage a string value.
    /// </summary>
    public class StringComponent : Component
    {
        #region Events

        /// <summary>
        /// Occurs when the state has been updated.
        /// </summary>
        public event StringEventHandler OnStateUpdate;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StringComponent.
        /// </summary>
        public StringComponent()
        {
            // The item is created with a placeholder argument; its identifier, description and
            // limits are filled in later by Configure.
            State = new ConfigStringItem(0);
        }

        #endregion Constructors

        #region Methods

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

        /// <summary>
        /// Configures the component with the passed values.
        /// </summary>
        /// <param name="ProcessorId">The logical ID of the processor this component is a member of.</param>
        /// <param name="Id">The identifier of this component.</param>
        /// <param name="Category">The numerical identifier for the category this component belongs to.</param>
        /// <param name="Description">The description of the component.</param>
        /// <param name="DefaultValue">The default value of the component's State property.</param>
        /// <param name="IsOptional">Specifies whether or not this string component's value must be populated for a valid configuration. </param>
        /// <param name="IsPassword">Specifies whether or not this string component's value is a password.</param>
        /// <param name="MaxSize">The maximum number of characters the component's State property will support.</param>
        public void Configure(ushort ProcessorId, string Id, ushort Category, string Description, string DefaultValue, ushort IsOptional, ushort IsPassword, ushort MaxSize)
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;
            // State is always a ConfigStringItem, created in the constructor, so this cast holds
            // for the life of the component.
            var item = (ConfigStringItem)State;
            item.Id = Id;
            item.Description = Description;
            item.DefaultValue = DefaultValue;
            // The value starts out equal to the default, so a component that is never updated
            // still reports a defined string.
            item.Value = item.DefaultValue;
            item.IsValueOptional = CrestronSimplPlusHelper.FromCrestronBool(IsOptional);
            item.IsPassword = CrestronSimplPlusHelper.FromCrestronBool(IsPassword);
            // Convert.ToByte throws an OverflowException for sizes above 255, so the limit a
            // caller can pass is at most 255 characters.
            item.MaxStringSize = Convert.ToByte(MaxSize);
            // Registration comes last, so the registrar only ever sees a component whose item is
            // fully configured.
            Registrar.Register(this);
        }

        /// <summary>
        /// Refreshes the component.
        /// </summary>
        public override void Refresh()
        {
            // With no subscriber there is nothing to notify, and no event arguments are built.
            if (OnStateUpdate != null)
            {
                StringEventArgs args = null;
                var item = (ConfigStringItem)State;
                // When no value has been set, the default is reported instead, so the program
                // always receives a string.
                if (item.IsValueSet())
                {
                    args = new StringEventArgs(item.Value);
                }
                else
                {
                    args = new StringEventArgs(item.DefaultValue);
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
                string value = item.Value.ToString();
                // The change notification is raised only when the incoming text differs, so
                // re-sending an unchanged page causes no event.
                if (!this.State.Equals(value))
                {
                    ((ConfigStringItem)this.State).Value = value;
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
            // Items of another type that share this identifier are ignored, so a stored item of
            // the wrong kind cannot overwrite this value.
            if (this.State.Id == item.Id && item is ConfigStringItem)
            {
                ((ConfigStringItem)this.State).Value = ((ConfigStringItem)item).Value;
                // A stored item always triggers a refresh, even when its value matches the current
                // one.
                Refresh();
            }
        }

        #endregion Methods
    }
}
