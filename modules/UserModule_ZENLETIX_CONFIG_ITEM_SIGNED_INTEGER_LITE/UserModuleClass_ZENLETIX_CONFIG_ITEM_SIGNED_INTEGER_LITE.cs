/*
 * Links a signed-integer configuration component to this symbol: it builds the component,
 * configures it from the symbol's parameters, and mirrors every state update onto one analog
 * output. LogosSplusInitialize registers the output and seven parameters, and
 * LogosSimplSharpInitialize creates ITEM. FunctionMain then waits for initialization, subscribes
 * ONSTATEUPDATE, stamps the instance name and calls Configure. Later, each update the component
 * raises passes through ONSTATEUPDATE, which writes its Int16 payload to VALUE.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;

namespace UserModule_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE
{
    public class UserModuleClass_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE : Crestron.Logos.SplusObjects.SplusObject
    {
        /// <summary>
        /// Static, so a single lock is shared by every instance of this module class; it guards the
        /// event subscription in FunctionMain.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Output index 0 and parameter indexes 10 through 16 are the keys under which
        /// LogosSplusInitialize registers each object in m_AnalogOutputList and m_ParameterList.
        /// </summary>
        private const uint VALUE__AnalogSerialOutput__ = 0;
        private const uint PROCESSORID__Parameter__ = 10;
        private const uint UNIQUEID__Parameter__ = 11;
        private const uint CATEGORY__Parameter__ = 12;
        private const uint DESCRIPTION__Parameter__ = 13;
        private const uint DEFAULTVALUE__Parameter__ = 14;
        private const uint MINVALUE__Parameter__ = 15;
        private const uint MAXVALUE__Parameter__ = 16;
        private Crestron.Logos.SplusObjects.AnalogOutput VALUE;
        private Crestron.Logos.SplusObjects.UShortParameter PROCESSORID;
        private Crestron.Logos.SplusObjects.StringParameter UNIQUEID;
        private Crestron.Logos.SplusObjects.UShortParameter CATEGORY;
        private Crestron.Logos.SplusObjects.StringParameter DESCRIPTION;
        private Crestron.Logos.SplusObjects.ShortParameter DEFAULTVALUE;
        private Crestron.Logos.SplusObjects.ShortParameter MINVALUE;
        private Crestron.Logos.SplusObjects.ShortParameter MAXVALUE;
        ZENLETIX.ConfigurationSuiteLite.Library.Components.SignedIntegerComponent ITEM;
        private SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Runs on each state update the component raises. It has no catch, so an exception still
        /// runs ObjectFinallyHandler and then propagates to the raiser.
        /// </summary>
        public void ONSTATEUPDATE( object __sender__, ZENLETIX.ConfigurationSuiteLite.Library.Events.Int16EventArgs ARGS )
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 140;
                // The signed payload is cast to ushort, which keeps its 16 bits in the default
                // unchecked context. A payload of -1 therefore appears as 65535, and 100 stays
                // 100.
                VALUE.Value = (ushort) ( ARGS.Payload ) ; 
                
            }
            finally
            {
                ObjectFinallyHandler();
                }
            
        }
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 154;
            // Blocks until initialization is complete, so the parameter values read by Configure
            // below are available.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 156;
            
                {
                try
                    {
                    g_criticalSection.Enter();
                    // Subscribing before Configure means any state update the component raises
                    // from Configure onward reaches ONSTATEUPDATE.
                    ITEM . OnStateUpdate += new ZENLETIX.ConfigurationSuiteLite.Library.Events.Int16EventHandler( ONSTATEUPDATE ) ;
                    }
                finally
                    {
                    g_criticalSection.Leave();
                    }
                
                }
                
            __context__.SourceCodeLine = 158;
            // SymbolID is set before Configure, so the component has the instance name when it is
            // configured.
            ITEM.SymbolID = GetSymbolInstanceName ( ) .ToString ( ) ; 
            __context__.SourceCodeLine = 159;
            // Arguments in order: processor id, unique id, category, description, then the
            // default, minimum and maximum as signed 16-bit values.
            ITEM . Configure (PROCESSORID  .Value, UNIQUEID  .ToString ( ), CATEGORY  .Value, DESCRIPTION  .ToString ( ), DEFAULTVALUE  .Value, MINVALUE  .Value, MAXVALUE  .Value) ; 
            
            
        }
            catch(System.Exception __splusExceptionCatchVar__)
            {
                // An exception at any startup step stops the remaining steps; for example, a
                // failed subscription means Configure is never called.
                ObjectCatchHandler(__splusExceptionCatchVar__);
            }
            finally
            {
                ObjectFinallyHandler();
                }
            // Returns the passed-in object unchanged.
            return __obj__; 
        
        }
        
        public override void LogosSplusInitialize()
        {
            // The NVRAM structure declares no fields, so nothing is kept in nonvolatile memory for
            // this symbol.
            _SplusNVRAM = new SplusNVRAM( this );
            
            VALUE  = new Crestron.Logos.SplusObjects.AnalogOutput( VALUE__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( VALUE__AnalogSerialOutput__, VALUE );
            
            PROCESSORID = new Crestron.Logos.SplusObjects.UShortParameter( PROCESSORID__Parameter__, this );
            m_ParameterList.Add( PROCESSORID__Parameter__, PROCESSORID );
            
            CATEGORY = new Crestron.Logos.SplusObjects.UShortParameter( CATEGORY__Parameter__, this );
            m_ParameterList.Add( CATEGORY__Parameter__, CATEGORY );
            
            DEFAULTVALUE = new Crestron.Logos.SplusObjects.ShortParameter( DEFAULTVALUE__Parameter__, this );
            m_ParameterList.Add( DEFAULTVALUE__Parameter__, DEFAULTVALUE );
            
            MINVALUE = new Crestron.Logos.SplusObjects.ShortParameter( MINVALUE__Parameter__, this );
            m_ParameterList.Add( MINVALUE__Parameter__, MINVALUE );
            
            MAXVALUE = new Crestron.Logos.SplusObjects.ShortParameter( MAXVALUE__Parameter__, this );
            m_ParameterList.Add( MAXVALUE__Parameter__, MAXVALUE );
            
            UNIQUEID = new Crestron.Logos.SplusObjects.StringParameter( UNIQUEID__Parameter__, this );
            m_ParameterList.Add( UNIQUEID__Parameter__, UNIQUEID );
            
            DESCRIPTION = new Crestron.Logos.SplusObjects.StringParameter( DESCRIPTION__Parameter__, this );
            m_ParameterList.Add( DESCRIPTION__Parameter__, DESCRIPTION );
            
            
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            // ITEM is created here and must exist before FunctionMain subscribes to it and
            // configures it.
            ITEM  = new ZENLETIX.ConfigurationSuiteLite.Library.Components.SignedIntegerComponent();
            
            
        }
        
        public UserModuleClass_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName , ReferenceID, nEncodingType ) {}
        
        /// <summary>
        /// Returns 1 for null and 0 otherwise, an integer result instead of a bool.
        /// </summary>
        public int IsNull (object obj ) 
            { 
            if ( (obj == null) ) 
                {
                return 1 ;
                }
                
            return 0 ; 
            
            }
            
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
        }
        
        /// <summary>
        /// Thin wrappers that turn the base class's bool results into 1 or 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            /// <summary>
            /// Returns 1 if the event was signalled within timeOutInMs milliseconds, else 0.
            /// </summary>
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            /// <summary>
            /// Returns 1 when the mutex was acquired and 0 otherwise.
            /// </summary>
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        
    }
    
    
}
