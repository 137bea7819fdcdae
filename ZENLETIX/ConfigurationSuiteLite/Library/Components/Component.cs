using Crestron.SimplSharp;
using System;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
using System.Text.RegularExpressions;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Components
{
    /// <summary>
    /// Base for configurable parts; subclasses supply State, whose Id is the registry key, and the
    /// refresh and update logic.
    /// </summary>
    public abstract class Component : IComponent
    {
        public AlvaTia.Data.ConfigItem State { get; protected set; }

        /// <summary>
        /// Component identifier that relates to the ID of the Processor within the 
        /// SIMPL# Pro program.  The purpose of this is to group components with their
        /// associated IP-ID's.  Useful for things like giving emulated NVX devices
        /// their own unique IP-ID so they can exchange static values with the common
        /// processor.
        /// </summary>
        public UInt16 ProcessorId { get; protected set; }
        
        /// <summary>
        /// A optional grouping identifier for further classifying a component.  
        /// For example: 0 = emulated devices, 1 = NVX devices, 2=Emulated Audio...and so on.  
        /// 
        /// The intent is to enumerate the UI based upon a known type.
        /// </summary>
        public UInt16 Category  { get; protected set; }

        public IProcessor Processor { get; protected set; }
        public string SymbolID { get; set; }
        public Int64 Position
        {
            get
            {
                // Takes the digits and dots after "S-" and drops the dots, so "S-1.12" gives 112,
                // which allows ordering by symbol.
                Match idmatch = Regex.Match(SymbolID, @"S-(?<nums>[0-9.]+)");
                if (idmatch.Success)
                {
                    string digits = idmatch.Groups["nums"].Value.Replace(".", "");
                    // A long run of digits can go past the Int64 range, and Parse then throws; a
                    // null SymbolID also throws in Regex.Match.
                    return Int64.Parse(digits);
                }
                else return Int64.MinValue;
            }
        }

        public Component()
        {
            // Defaults to processor 0 and category 0; a subclass must set ProcessorId to link to a
            // processor with another Id.
            ProcessorId = 0;
            Category = 0;
        }

        public abstract void Refresh();


        /// <summary>
        /// Only stores the reference; the Registrar does not call this, so the owner decides when
        /// to link.
        /// </summary>
        public void UpdateProcessor(IProcessor processor)
        {
            Processor = processor;
        }

        public abstract void UpdateItem(PelraRio.WebConfigItem item);

        public abstract void UpdateItem(AlvaTia.Data.ConfigItem item);
    }
}
