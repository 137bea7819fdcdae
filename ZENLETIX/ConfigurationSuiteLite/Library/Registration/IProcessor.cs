namespace ZENLETIX.ConfigurationSuiteLite.Library.Registration
{
    /// <summary>
    /// Describes the interface for the processor class.
    /// </summary>
    public interface IProcessor
    {
        #region Properties

        /// <summary>
        /// Gets the identifier of the processor.
        /// </summary>
        ushort Id { get; }

        /// <summary>
        /// Gets the system's file path.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets the root of the CWS system.
        /// </summary>
        string CWSRoot { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Signals that the system has finished configuring all of its components.
        /// </summary>
        void RegistrationFinished();

        /// <summary>
        /// Passes a debug message on to the program.
        /// </summary>
        void DebugMessage(string msg);

        #endregion Methods
    }
}
