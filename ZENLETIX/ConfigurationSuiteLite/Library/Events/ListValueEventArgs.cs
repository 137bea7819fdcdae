using System;
using AlvaTia.Data;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Events
{
	/// <summary>
	/// Class can be used either for notification from the control surface to the processor
	/// or vice versa.
	/// </summary>
	public class ListValueEventArgs
	{
	    /// <summary>
	    /// Index into UI element's list
	    /// </summary>
	    public ushort Index { get; private set; }

	    /// <summary>
	    /// List element to add/update
	    /// </summary>
	    public String Value { get; private set; }

	    /// <summary>
	    /// Constructor
	    /// </summary>
	    public ListValueEventArgs()
	    {
	        Index = 0;
	        // A default entry starts at position zero with empty text rather than null text.
	        Value = String.Empty;
	    }

        /// <summary>
        /// Constructor
        /// </summary>
	    /// <param name="payload">List value record to update on new processor</param>
	    public ListValueEventArgs(ListValue payload)
        {
	        // A null payload throws here. The cast narrows the record's index to ushort to match
	        // the panel list's index type.
	        Index = (ushort) payload.Index;
            Value = payload.Value;
        }
	}
}
