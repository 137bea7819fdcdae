namespace ZENLETIX.ConfigurationSuiteLite.Library.Events
{
    using global::System;

    /// <summary>
    /// Represents the method that handles an event that has a ListValueEventArgs. 
    /// </summary>
    /// <param name="args">The event data.</param>
    /// <param name="sender">The source of the event.</param>
    public delegate void ListValueEventHandler(object sender, ListValueEventArgs args);
}
