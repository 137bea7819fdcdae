/*
 * Exposes an IP address and port, held by an IPAddressComponent, as outputs of an S+ module
 * instance. The initialization hooks create the component and register the outputs and parameters
 * under fixed indices. FunctionMain then waits for initialization to finish, subscribes to the
 * component's state updates, tags the component with the symbol instance name and configures it
 * from the parameters. Each state update event is copied to the string and analog outputs. The
 * subscription comes before Configure, so any update that Configure raises still reaches the
 * outputs.
 */
using System;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

using ZENLETIX.ConfigurationSuiteLite.Library.Components;
using ZENLETIX.ConfigurationSuiteLite.Library.Events;

namespace UserModule_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE
{
    public class UserModuleClass_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE : SplusObject
    {
        /// <summary>
        /// Static, so every instance of this module class shares one lock; it guards only the event
        /// subscription in FunctionMain.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();

        private IPAddressComponent ITEM;

        private SplusNVRAM _SplusNVRAM;

        /// <summary>
        /// Outputs and parameters are looked up through separate lists, so output indices start at
        /// 0 and parameter indices start at 10.
        /// </summary>
        private const uint IPADDRESS__AnalogSerialOutput__ = 0;
        private const uint PORT__AnalogSerialOutput__ = 1;
        private const uint PROCESSORID__Parameter__ = 10;
        private const uint UNIQUEID__Parameter__ = 11;
        private const uint CATEGORY__Parameter__ = 12;
        private const uint DESCRIPTION__Parameter__ = 13;
        private const uint DEFAULTADDRESS__Parameter__ = 14;
        private const uint DEFAULTPORT__Parameter__ = 15;

        private StringOutput IPADDRESS;
        private AnalogOutput PORT;

        private UShortParameter PROCESSORID;
        private StringParameter UNIQUEID;
        private UShortParameter CATEGORY;
        private StringParameter DESCRIPTION;
        private StringParameter DEFAULTADDRESS;
        private UShortParameter DEFAULTPORT;

        /// <summary>
        /// Runs when the component raises a state update. It copies the address to the string
        /// output and the port to the analog output, casting the port to ushort, the analog
        /// output's value type.
        /// </summary>
        public void ONSTATEUPDATE(object __sender__, IPAddressEventArgs ARGS)
        {
            try
            {
                // The SourceCodeLine assignments record the matching S+ source line for the error
                // handlers.
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 134;
                IPADDRESS.UpdateValue(ARGS.IPAddress);
                __context__.SourceCodeLine = 135;
                PORT.Value = (ushort)(ARGS.IPPort);
            }
            finally { ObjectFinallyHandler(); }
        }

        public override object FunctionMain(object __obj__)
        {
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                __context__.SourceCodeLine = 149;
                // Blocks until framework initialization completes, so the parameters hold their
                // values before Configure reads them.
                WaitForInitializationComplete();

                __context__.SourceCodeLine = 151;
                try {
                    // The lock is held only for the +=; Leave sits in a finally so a throwing
                    // subscription still releases it.
                    g_criticalSection.Enter();
                    ITEM.OnStateUpdate += new IPAddressEventHandler(ONSTATEUPDATE);
                }
                finally {
                    g_criticalSection.Leave();
                }

                __context__.SourceCodeLine = 153;
                // SymbolID is set before Configure, so the component already carries the instance
                // name when it is configured.
                ITEM.SymbolID = GetSymbolInstanceName().ToString();
                __context__.SourceCodeLine = 154;
                // The string parameters are passed as text through ToString, and the ushort
                // parameters are passed through Value.
                ITEM.Configure(PROCESSORID.Value, UNIQUEID.ToString(), CATEGORY.Value, DESCRIPTION.ToString(), DEFAULTADDRESS.ToString(), DEFAULTPORT.Value);

            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            // Returns the argument unchanged, even after the catch handler has run.
            return __obj__;
        }

        public override void LogosSplusInitialize()
        {
            
            // The NVRAM structure declares no fields; it is created first and assigned to NVRAM
            // only after the attribute list is populated.
            _SplusNVRAM = new SplusNVRAM(this);
            
            PORT = new Crestron.Logos.SplusObjects.AnalogOutput( PORT__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( PORT__AnalogSerialOutput__, PORT );
            
            IPADDRESS = new Crestron.Logos.SplusObjects.StringOutput( IPADDRESS__AnalogSerialOutput__, this );
            m_StringOutputList.Add( IPADDRESS__AnalogSerialOutput__, IPADDRESS );
            
            PROCESSORID = new Crestron.Logos.SplusObjects.UShortParameter( PROCESSORID__Parameter__, this );
            m_ParameterList.Add( PROCESSORID__Parameter__, PROCESSORID );
            
            CATEGORY = new Crestron.Logos.SplusObjects.UShortParameter( CATEGORY__Parameter__, this );
            m_ParameterList.Add( CATEGORY__Parameter__, CATEGORY );
            
            DEFAULTPORT = new Crestron.Logos.SplusObjects.UShortParameter( DEFAULTPORT__Parameter__, this );
            m_ParameterList.Add( DEFAULTPORT__Parameter__, DEFAULTPORT );
            
            UNIQUEID = new Crestron.Logos.SplusObjects.StringParameter( UNIQUEID__Parameter__, this );
            m_ParameterList.Add( UNIQUEID__Parameter__, UNIQUEID );
            
            DESCRIPTION = new Crestron.Logos.SplusObjects.StringParameter( DESCRIPTION__Parameter__, this );
            m_ParameterList.Add( DESCRIPTION__Parameter__, DESCRIPTION );
            
            DEFAULTADDRESS = new Crestron.Logos.SplusObjects.StringParameter( DEFAULTADDRESS__Parameter__, this );
            m_ParameterList.Add( DEFAULTADDRESS__Parameter__, DEFAULTADDRESS );
            
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
            // FunctionMain dereferences ITEM, so it depends on this hook having created the
            // component first.
            ITEM  = new IPAddressComponent();
            
        }
        
        public UserModuleClass_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE (string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType) : base(InstanceName, ReferenceID, nEncodingType) {}
        
        /// <summary>
        /// Returns 1 for null and 0 otherwise, giving S+ an integer instead of a bool.
        /// </summary>
        public int IsNull(object obj)
        {
            
            if (obj != null)
            {
                return 0;
            }
            return 1;
            
        }
        
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        /// <summary>
        /// These wrappers turn each bool result of the base class into 1 or 0, so S+ code can use
        /// integer results.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        
        public class __CMutex__ : CMutex
        {
            public __CMutex__() : base() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
   }
}
