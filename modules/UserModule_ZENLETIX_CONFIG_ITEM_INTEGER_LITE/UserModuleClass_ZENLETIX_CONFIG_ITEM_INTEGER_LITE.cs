/*
 * Bridges one integer configuration item to the control program. Parameters supplied to the module
 * instance configure an IntegerComponent, and each state update the component reports is written
 * to the VALUE analog output. LogosSimplSharpInitialize creates the component.
 * LogosSplusInitialize builds the output and parameter objects and registers each one in the
 * base-class lists under its index constant. FunctionMain then waits for initialization,
 * subscribes ONSTATEUPDATE to the component's event, tags the component with this instance's
 * symbol name and calls Configure with the parameter values. Within this class, VALUE is written
 * only by that event handler.
 */
namespace UserModule_ZENLETIX_CONFIG_ITEM_INTEGER_LITE
{
    using Crestron.Logos.SplusObjects;
    using Crestron.Logos.SplusLibrary;
    using System;
    using Crestron.SimplSharp;

	public class UserModuleClass_ZENLETIX_CONFIG_ITEM_INTEGER_LITE : SplusObject
	{

        
        /// <summary>
        /// Static, so one lock is shared by every instance of this module in the program, and it
        /// serializes the event subscriptions made in FunctionMain across instances.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Handler attached to ITEM.OnStateUpdate in FunctionMain. It starts an S+ delegate
        /// execution context before touching VALUE. There is no catch, so an exception propagates
        /// to whoever raised the event after the finally has run ObjectFinallyHandler.
        /// </summary>
        public void ONSTATEUPDATE ( object __sender__, ZENLETIX.ConfigurationSuiteLite.Library.Events.UInt16EventArgs ARGS )
        { 
            try
            {
                
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 141;
                // The payload is cast to ushort to match the 16-bit analog output, so a payload of
                // 250 drives VALUE to 250.
                VALUE  .Value = (ushort) ( ARGS.Payload ) ; 
                
                
            }
            finally { ObjectFinallyHandler(); }
            
        }
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        // Any exception from the steps below goes to ObjectCatchHandler, so a failure in Configure
        // does not escape FunctionMain. ObjectFinallyHandler runs either way.
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 155;
            // Waits for the runtime's initialization before the parameters below are read.
            WaitForInitializationComplete ( ); 
            __context__.SourceCodeLine = 157;
            // The handler is attached before Configure is called. If Configure raises
            // OnStateUpdate, the value therefore already reaches VALUE.
            try { g_criticalSection.Enter(); ITEM . OnStateUpdate  += new ZENLETIX.ConfigurationSuiteLite.Library.Events.UInt16EventHandler ( ONSTATEUPDATE ) ; }
                finally { g_criticalSection.Leave(); }; 
            __context__.SourceCodeLine = 159;
            // Tags the component with this module instance's symbol name before Configure is
            // called.
            ITEM .SymbolID = GetSymbolInstanceName().ToString() ; 
            __context__.SourceCodeLine = 160;
            // Argument order is processor id, unique id, category, description, then default,
            // minimum and maximum. String parameters are passed via ToString and numeric ones as
            // their ushort Value.
            ITEM . Configure ( PROCESSORID  .Value , UNIQUEID .ToString() , CATEGORY  .Value , DESCRIPTION .ToString() , DEFAULTVALUE  .Value , MINVALUE  .Value , MAXVALUE  .Value ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
        return __obj__; 
        }
        
    
    
    /// <summary>
    /// Holds no fields, so nothing is kept in NVRAM. An instance is still created and assigned to
    /// NVRAM in LogosSplusInitialize.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
        
    }
    
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Each object is constructed with its index constant and then added to the matching
        // base-class list under that same constant.
        VALUE  = new Crestron.Logos.SplusObjects.AnalogOutput( VALUE__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( VALUE__AnalogSerialOutput__, VALUE );
        
        PROCESSORID = new Crestron.Logos.SplusObjects.UShortParameter( PROCESSORID__Parameter__, this );
        m_ParameterList.Add( PROCESSORID__Parameter__, PROCESSORID );
        
        CATEGORY = new Crestron.Logos.SplusObjects.UShortParameter( CATEGORY__Parameter__, this );
        m_ParameterList.Add( CATEGORY__Parameter__, CATEGORY );
        
        DEFAULTVALUE = new Crestron.Logos.SplusObjects.UShortParameter( DEFAULTVALUE__Parameter__, this );
        m_ParameterList.Add( DEFAULTVALUE__Parameter__, DEFAULTVALUE );
        
        MINVALUE = new Crestron.Logos.SplusObjects.UShortParameter( MINVALUE__Parameter__, this );
        m_ParameterList.Add( MINVALUE__Parameter__, MINVALUE );
        
        MAXVALUE = new Crestron.Logos.SplusObjects.UShortParameter( MAXVALUE__Parameter__, this );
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
        
        
        // FunctionMain uses ITEM without a null check, so the component must be created here
        // before FunctionMain runs.
        ITEM = new ZENLETIX.ConfigurationSuiteLite.Library.Components.IntegerComponent();
        
    }
    
    public UserModuleClass_ZENLETIX_CONFIG_ITEM_INTEGER_LITE ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    
    
        
        /// <summary>
        /// Index keys: the single analog output is 0 and the seven parameters use 10 through 16.
        /// </summary>
        const uint VALUE__AnalogSerialOutput__ = 0;
        const uint PROCESSORID__Parameter__ = 10;
        const uint UNIQUEID__Parameter__ = 11;
        const uint CATEGORY__Parameter__ = 12;
        const uint DESCRIPTION__Parameter__ = 13;
        const uint DEFAULTVALUE__Parameter__ = 14;
        const uint MINVALUE__Parameter__ = 15;
        const uint MAXVALUE__Parameter__ = 16;
        
        Crestron.Logos.SplusObjects.AnalogOutput VALUE;
        Crestron.Logos.SplusObjects.UShortParameter PROCESSORID;
        Crestron.Logos.SplusObjects.StringParameter UNIQUEID;
        Crestron.Logos.SplusObjects.UShortParameter CATEGORY;
        Crestron.Logos.SplusObjects.StringParameter DESCRIPTION;
        Crestron.Logos.SplusObjects.UShortParameter DEFAULTVALUE;
        Crestron.Logos.SplusObjects.UShortParameter MINVALUE;
        Crestron.Logos.SplusObjects.UShortParameter MAXVALUE;
        ZENLETIX.ConfigurationSuiteLite.Library.Components.IntegerComponent ITEM;
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Turns the bool results of Reset, Set and Wait into 1 or 0, so a Wait that times out
        /// returns 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public new void Close() { base.Close(); } 
            public new int Reset() { return base.Reset() ? 1 : 0; } 
            public new int Set() { return base.Set() ? 1 : 0; } 
            public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; } 
        }
        
        /// <summary>
        /// Applies the same bool-to-int conversion to WaitForMutex.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public new void Close() { base.Close(); } 
            public new void ReleaseMutex() { base.ReleaseMutex(); } 
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; } 
        }
        
        /// <summary>
        /// Returns 1 for null and 0 otherwise, giving an integer result rather than a bool.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
        
    }
}
