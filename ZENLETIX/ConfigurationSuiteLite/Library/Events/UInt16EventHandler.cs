namespace ZENLETIX.ConfigurationSuiteLite.Library.Events
{
    using global::System;

    /// <summary>
    /// Represents the method that handles an event that has a UInt16EventArgs. 
    /// </summary>
    /// <param name="args">The event data.</param>
    /// <param name="sender">The source of the event.</param>
    public delegate void UInt16EventHandler(object sender, UInt16EventArgs args);
}
