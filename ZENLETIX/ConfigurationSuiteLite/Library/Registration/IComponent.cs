namespace ZENLETIX.ConfigurationSuiteLite.Library.Registration
{
    using AlvaTia.Data;

    /// <summary>
    /// Describes the interface for a component.
    /// </summary>
    public interface IComponent
    {
        #region Properties

        /// <summary>
        /// Gets the Processor ID that this componet is a member of.
        /// </summary>
        ushort ProcessorId { get; }

        /// <summary>
        /// Gets the category number that the component is a member of.
        /// </summary>
        ushort Category { get; }

        /// <summary>
        /// Gets or sets the SymbolID of the component on the Web Configuration interface.
        /// </summary>
        string SymbolID { get; set; }

        /// <summary>
        /// Gets the Position of the component within the Configuration Body.
        /// </summary>
        long Position { get; }

        /// <summary>
        /// Gets the configuration paramenter that this component manages.
        /// </summary>
        ConfigItem State { get; }

        /// <summary>
        /// Gets the processor that this component is a member of.
        /// </summary>
        IProcessor Processor { get; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Refreshes the state of this component.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Updates the component from the passed parameter.
        /// </summary>
        /// <param name="item">The parameter to be compared and set for the component.</param>
        void UpdateItem(PelraRio.WebConfigItem item);

        /// <summary>
        /// Updates the component from the passed parameter.
        /// </summary>
        /// <param name="item">The parameter to be compared and set for the component.</param>
        void UpdateItem(ConfigItem item);

        /// <summary>
        /// Updates the processor.
        /// </summary>
        /// <param name="processor">The new processor.</param>
        void UpdateProcessor(IProcessor processor);

        #endregion Methods
    }
}
