namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    using ZENLETIX.ConfigurationSuiteLite.Library.Events;
    using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
    using ZENLETIX.SimplSharp.Library.IO.Utilities;
    using AlvaTia.Data;
    using global::System;

    /// <summary>
    /// A component to manage a boolean value.
    /// </summary>
    public class BooleanComponent : Component
    {
        #region Events

        /// <summary>
        /// Occurs when the state has been updated.
        /// </summary>
        public event UInt16EventHandler OnStateUpdate;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BooleanComponent.
        /// </summary>
        public BooleanComponent()
        {
            // The item is created with a placeholder argument; its identifier, default and labels
            // are filled in later by Configure.
            State = new ConfigBooleanItem(0);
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
        /// <param name="TrueText">The text that represents true in this boolean.</param>
        /// <param name="FalseText">The text that represents false in this boolean.</param>
        public void Configure(ushort ProcessorId, string Id, ushort Category, string Description, ushort DefaultValue, string TrueText, string FalseText)
        {
            this.ProcessorId = ProcessorId;
            this.Category = Category;
            var item = (ConfigBooleanItem)State;
            item.Id = Id;
            item.Description = Description;
            // The incoming ushort is turned into a bool by the helper, so the stored default is a
            // true/false value rather than a number.
            item.DefaultValue = CrestronSimplPlusHelper.FromCrestronBool(DefaultValue);
            // The value starts out equal to the default, so the program receives a defined state
            // before any update arrives.
            item.Value = item.DefaultValue;
            item.TrueText = TrueText;
            item.FalseText = FalseText;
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
                UInt16EventArgs args = null;
                var item = (ConfigBooleanItem)State;
                // When no value has been set, the default is reported instead, so the program
                // always receives a state.
                if (State.IsValueSet())
                {
                    // The bool is turned back into a ushort by the helper, because the event
                    // carries a UInt16 rather than a bool.
                    args = new UInt16EventArgs(CrestronSimplPlusHelper.ToCrestronBool(item.Value));
                }
                else
                {
                    args = new UInt16EventArgs(CrestronSimplPlusHelper.ToCrestronBool(item.DefaultValue));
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
                // bool.Parse accepts only "True" or "False", in any case and with surrounding
                // spaces; any other text, including "1", throws, and the value is left unchanged.
                bool value = bool.Parse(item.Value.ToString());
                // The change notification is raised only when the parsed state differs.
                if (!this.State.Equals(value))
                {
                    ((ConfigBooleanItem)this.State).Value = value;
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
            // Items of another type that share this identifier are ignored; a matching item always
            // triggers a refresh.
            if (this.State.Id == item.Id && item is ConfigBooleanItem)
            {
                ((ConfigBooleanItem)this.State).Value = ((ConfigBooleanItem)item).Value;
                Refresh();
            }
        }

        #endregion Methods
    }
}
