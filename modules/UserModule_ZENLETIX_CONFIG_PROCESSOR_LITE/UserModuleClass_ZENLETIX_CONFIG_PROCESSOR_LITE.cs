/*
 * Connects a Crestron module to a ConfigProcessor object. At startup, FunctionMain gathers the
 * non-empty names among ten category string parameters and waits for program initialization. It
 * then clears the status outputs, subscribes handlers to the processor's events, and configures
 * the processor with the processor id, file path, web root and category list. After that the
 * processor drives the module. Its initialized and busy updates are copied to two digital outputs,
 * its debug messages are traced only while DEBUG is high, and each category submission pulses one
 * of ten outputs. FunctionMain depends on both Logos initialization methods having already created
 * the signals and the processor.
 */
using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using ZENLETIX.ConfigurationSuiteLite.Library.Events;     // For ZENLETIX Configuration Suite
using ZENLETIX.ConfigurationSuiteLite.Library;            // For ZENLETIX Configuration Suite
using ZENLETIX.ConfigurationSuiteLite.Library.Model;      // For ZENLETIX Configuration Suite
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

namespace UserModule_ZENLETIX_CONFIG_PROCESSOR_LITE
{
    public class UserModuleClass_ZENLETIX_CONFIG_PROCESSOR_LITE : SplusObject
    {
        /// <summary>
        /// Static, so one lock is shared by every instance of this class; it serializes the event
        /// subscriptions made in FunctionMain.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Signal numbers. Inputs, outputs and parameters go into separate lists, so DEBUG and
        /// INITIALIZED can both be 0. The ten CATEGORYSUBMITTED outputs take 2 through 11, and the
        /// ten CATEGORY parameters take 14 through 23.
        /// </summary>
        private const uint DEBUG__DigitalInput__ = 0;
        private const uint INITIALIZED__DigitalOutput__ = 0;
        private const uint BUSY__DigitalOutput__ = 1;
        private const uint CATEGORYSUBMITTED__DigitalOutput__ = 2;
        private const uint PROCESSORID__Parameter__ = 10;
        private const uint FILEPATH__Parameter__ = 11;
        private const uint CWSROOT__Parameter__ = 12;
        private const uint VALUEUPDATETYPE__Parameter__ = 13;
        private const uint CATEGORY__Parameter__ = 14;
        
        /// <summary>
        /// The structure declares no members, so it holds no persisted values.
        /// </summary>
        private UserModuleClass_ZENLETIX_CONFIG_PROCESSOR_LITE.SplusNVRAM _SplusNVRAM = null;
        
        
        
        Crestron.Logos.SplusObjects.DigitalInput DEBUG;
        Crestron.Logos.SplusObjects.DigitalOutput INITIALIZED;
        Crestron.Logos.SplusObjects.DigitalOutput BUSY;
        /// <summary>
        /// Indexed 1 through 10, matching the slot numbers the processor reports in
        /// ONCATEGORYSUBMITTED.
        /// </summary>
        InOutArray<DigitalOutput> CATEGORYSUBMITTED;
        UShortParameter PROCESSORID;
        StringParameter FILEPATH;
        StringParameter CWSROOT;
        UShortParameter VALUEUPDATETYPE;
        /// <summary>
        /// Indexed 1 through 10; each slot number becomes the key of its name in the list passed to
        /// Configure.
        /// </summary>
        InOutArray<StringParameter> CATEGORY;
        /// <summary>
        /// Created in LogosSimplSharpInitialize and only configured later in FunctionMain.
        /// </summary>
        ConfigProcessor PROCESSOR;
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) { }
            
        }
        
        /// <summary>
        /// Mirrors the processor's initialized state: a payload of 0 drives INITIALIZED low and any
        /// other value drives it high.
        /// </summary>
        public void ONINITIALIZEDUPDATE (object __sender__, UInt16EventArgs ARGS) 
            {
            try
            {
                // Each handler opens with this start call and runs ObjectFinallyHandler in
                // finally, so the pair completes even when the body throws.
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                
                __context__.SourceCodeLine = 127;
                INITIALIZED  .Value = (ushort) ( ARGS.Payload ) ; 
                
                
            }
            finally { ObjectFinallyHandler(); }
            
            }
            
        /// <summary>
        /// Mirrors the processor's busy state onto BUSY, the same way ONINITIALIZEDUPDATE treats
        /// INITIALIZED.
        /// </summary>
        public void ONBUSYUPDATE (object __sender__, UInt16EventArgs ARGS) 
            {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                
                __context__.SourceCodeLine = 132;
                BUSY  .Value = (ushort) ( ARGS.Payload ) ; 
                
                
            }
            finally { ObjectFinallyHandler(); }
            
            }
            
        /// <summary>
        /// Messages that arrive while DEBUG is low are dropped, not held, so raising DEBUG later
        /// shows only new messages.
        /// </summary>
        public void ONDEBUGMESSAGE (object __sender__, StringEventArgs ARGS) 
            {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                
                __context__.SourceCodeLine = 137;
                if ( Functions.TestForTrue  ( ( DEBUG  .Value)  ) ) 
                    { 
                    __context__.SourceCodeLine = 138;
                    Trace( "{0}", ARGS.Payload ) ; 
                    } 
                
                
            }
            finally { ObjectFinallyHandler(); }
            
            }
            
        /// <summary>
        /// Only payloads 1 through 10 produce a pulse; 0 or anything above 10 is ignored, which
        /// keeps the index inside the 1-based array. For example, payload 3 pulses
        /// CATEGORYSUBMITTED[3], which is output signal 4.
        /// </summary>
        public void ONCATEGORYSUBMITTED (object __sender__, UInt16EventArgs ARGS) 
            {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                
                __context__.SourceCodeLine = 143;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt ( (ARGS.Payload > 0) ) ) && Functions.TestForTrue ( Functions.BoolToInt ( (ARGS.Payload <= 10) ) ) ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 144;
                    // A SIMPL+ pulse time is in hundredths of a second, so the output stays high
                    // for about a tenth of a second.
                    Functions.Pulse ( 10, CATEGORYSUBMITTED [ ARGS.Payload] ) ; 
                    } 
                
                
            }
            finally { ObjectFinallyHandler(); }
            
            }
            
        /// <summary>
        /// Steps run in this order: collect categories, wait for initialization, reset outputs,
        /// name the processor, subscribe to events, then Configure and SetValueUpdateType.
        /// </summary>
        public override object FunctionMain (  object __obj__ ) 
            { 
            ushort __FN_FCV_i__ = 0;
            
            // The list is keyed by category slot number.
            StringList __STRLI_Categories = new StringList();
            
            
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                __context__.SourceCodeLine = 162;
                {
                    ushort __FN_FOREND_VAL__1 = (ushort)(10); 
                    int __FN_FORSTEP_VAL__1 = (int)(1); 
                    // The step is fixed at +1, so the condition reduces to 1 <= i <= 10 and the
                    // loop visits each slot once.
                    for ( __FN_FCV_i__ = (ushort)(1) ; (__FN_FORSTEP_VAL__1 > 0  && __FN_FCV_i__ >= (ushort)(1) && __FN_FCV_i__ <= __FN_FOREND_VAL__1) || (__FN_FORSTEP_VAL__1 < 0  && __FN_FCV_i__ <= (ushort)(1) && __FN_FCV_i__ >= __FN_FOREND_VAL__1)  ; __FN_FCV_i__ += (ushort)(__FN_FORSTEP_VAL__1) )
                        { 
                        __context__.SourceCodeLine = 164;
                        // Empty slots are skipped, so the keys can have gaps. If only slots 2 and
                        // 5 are filled, the list holds exactly keys 2 and 5.
                        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Length( CATEGORY[ __FN_FCV_i__ ] ) > 0))  ) ) 
                            { 
                            __context__.SourceCodeLine = 165;
                            __STRLI_Categories . Add( __FN_FCV_i__, CATEGORY [ __FN_FCV_i__ ].ToString()) ; 
                            } 
                        
                        __context__.SourceCodeLine = 162;
                        } 
                    
                    }
                
                __context__.SourceCodeLine = 168;
                // Outputs and the processor are not touched until the program signals
                // initialization is complete.
                WaitForInitializationComplete ( ) ; 
                __context__.SourceCodeLine = 170;
                // Both outputs start low and stay low until the processor reports otherwise
                // through its events.
                INITIALIZED  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 171;
                BUSY  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 173;
                PROCESSOR . ReferenceName = GetSymbolReferenceName ( ) . ToString() ; 
                __context__.SourceCodeLine = 175;
                try {
                    g_criticalSection.Enter();
                    // Handlers are attached before Configure runs, so any update raised while
                    // Configure runs still reaches the outputs.
                    PROCESSOR . OnInitializedUpdate  += new UInt16EventHandler ( ONINITIALIZEDUPDATE ) ; 
                    }
                finally { g_criticalSection.Leave(); }
                __context__.SourceCodeLine = 176;
                try {
                    g_criticalSection.Enter();
                    PROCESSOR . OnBusyUpdate  += new UInt16EventHandler ( ONBUSYUPDATE ) ; 
                    }
                finally { g_criticalSection.Leave(); }
                __context__.SourceCodeLine = 177;
                try {
                    g_criticalSection.Enter();
                    PROCESSOR . OnDebugMessage  += new StringEventHandler ( ONDEBUGMESSAGE ) ; 
                    }
                finally { g_criticalSection.Leave(); }
                __context__.SourceCodeLine = 178;
                try {
                    g_criticalSection.Enter();
                    PROCESSOR . OnCategorySubmitted  += new UInt16EventHandler ( ONCATEGORYSUBMITTED ) ; 
                    }
                finally { g_criticalSection.Leave(); }
                __context__.SourceCodeLine = 180;
                // Parameter values are read here, after initialization, and handed over together
                // with the category list built above.
                PROCESSOR . Configure ( PROCESSORID .Value, FILEPATH .ToString(), CWSROOT .ToString(), __STRLI_Categories) ; 
                __context__.SourceCodeLine = 181;
                // Called only after Configure has given the processor its id, file path and
                // categories.
                PROCESSOR . SetValueUpdateType ( VALUEUPDATETYPE.Value ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            // Returns the argument unchanged.
            return __obj__;
            }
            
        /// <summary>
        /// Builds every input, output and parameter object, and registers each one in its kind's
        /// list under its constant number.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            SocketInfo __socketinfo__ = new SocketInfo( 1, this );
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM( this );
            
            DEBUG = new Crestron.Logos.SplusObjects.DigitalInput( DEBUG__DigitalInput__, this );
            m_DigitalInputList.Add( DEBUG__DigitalInput__, DEBUG );
            
            INITIALIZED = new Crestron.Logos.SplusObjects.DigitalOutput( INITIALIZED__DigitalOutput__, this );
            m_DigitalOutputList.Add( INITIALIZED__DigitalOutput__, INITIALIZED );
            
            BUSY = new Crestron.Logos.SplusObjects.DigitalOutput( BUSY__DigitalOutput__, this );
            m_DigitalOutputList.Add( BUSY__DigitalOutput__, BUSY );
            
            // The array is filled from index 1. For example, i = 0 sets CATEGORYSUBMITTED[1] as
            // signal 2, and i = 9 sets CATEGORYSUBMITTED[10] as signal 11.
            CATEGORYSUBMITTED = new InOutArray<DigitalOutput>( 10, this );
            for( uint i = 0; i < 10; i++ )
            {
                CATEGORYSUBMITTED[i+1] = new Crestron.Logos.SplusObjects.DigitalOutput( CATEGORYSUBMITTED__DigitalOutput__ + i, this );
                m_DigitalOutputList.Add( CATEGORYSUBMITTED__DigitalOutput__ + i, CATEGORYSUBMITTED[i+1] );
            }
            
            
            PROCESSORID = new Crestron.Logos.SplusObjects.UShortParameter( PROCESSORID__Parameter__, this );
            m_ParameterList.Add( PROCESSORID__Parameter__, PROCESSORID );
            
            VALUEUPDATETYPE = new Crestron.Logos.SplusObjects.UShortParameter( VALUEUPDATETYPE__Parameter__, this );
            m_ParameterList.Add( VALUEUPDATETYPE__Parameter__, VALUEUPDATETYPE );
            
            FILEPATH = new Crestron.Logos.SplusObjects.StringParameter( FILEPATH__Parameter__, this );
            m_ParameterList.Add( FILEPATH__Parameter__, FILEPATH );
            
            CWSROOT = new Crestron.Logos.SplusObjects.StringParameter( CWSROOT__Parameter__, this );
            m_ParameterList.Add( CWSROOT__Parameter__, CWSROOT );
            
            CATEGORY = new InOutArray<StringParameter>( 10, this );
            for( uint i = 0; i < 10; i++ )
            {
                // Each parameter gets its own number, CATEGORY__Parameter__ + i, plus the array's
                // base number 14 as a second argument.
                CATEGORY[i+1] = new Crestron.Logos.SplusObjects.StringParameter( CATEGORY__Parameter__ + i, CATEGORY__Parameter__, this );
                m_ParameterList.Add( CATEGORY__Parameter__ + i, CATEGORY[i+1] );
            }
            
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            // Installs the empty structure as this module's NVRAM after its attribute list is
            // filled.
            NVRAM = _SplusNVRAM;
            
        }
        
        /// <summary>
        /// Creates the processor that FunctionMain names, subscribes to and configures.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            PROCESSOR = new ConfigProcessor();
            
        }
        
        public UserModuleClass_ZENLETIX_CONFIG_PROCESSOR_LITE ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 for true and 0 for false instead of a
        /// bool.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() == true ? 1 : 0; }
            public int Set() { return base.Set() == true ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) == true ? 1 : 0; }
        }
        /// <summary>
        /// Wraps CMutex the same way, with WaitForMutex returning 1 or 0.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() : base() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() == true ? 1 : 0; }
        }
        /// <summary>
        /// Returns 1 when obj is null and 0 otherwise.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    }
}
