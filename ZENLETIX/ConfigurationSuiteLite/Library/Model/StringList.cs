/*
 * Maps ushort keys to strings; ListComponent uses its values as choices.
 */
using System;
using System.Collections.Generic;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Model
{
    public class StringList : Dictionary<ushort, String>
    {
        public StringList()
        { }
    }
}
