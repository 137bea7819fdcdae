namespace ZENLETIX.ConfigurationSuiteLite.Library.Events
{
    using global::System;

    /// <summary>
    /// Represents the method that handles an event that has an IPAddressEventArgs. 
    /// </summary>
    /// <param name="args">The event data.</param>
    /// <param name="sender">The source of the event.</param>
    public delegate void IPAddressEventHandler(object sender, IPAddressEventArgs args);
}
