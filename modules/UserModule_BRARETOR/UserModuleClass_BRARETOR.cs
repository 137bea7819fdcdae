/*
 * Links a BooleanComponent to an S+ module: parameters set on the symbol are passed to
 * ITEM.Configure, and each state update the component raises is written to the one digital output.
 * LogosSimplSharpInitialize creates ITEM, and LogosSplusInitialize creates the output and seven
 * parameters and registers them under fixed indices. FunctionMain then waits for initialization,
 * subscribes the handler under a lock shared by every instance, sets the symbol ID and configures
 * the component. The handler is attached before Configure, so updates raised from Configure onward
 * reach the output.
 */
using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using Crestron.SimplSharpPro;                       	// For Basic SIMPL#Pro classes
using Crestron.SimplSharpPro.CrestronThread;        	// For Threading
using Crestron.SimplSharpPro.Diagnostics;		    	// For System Monitor Access
using Crestron.SimplSharpPro.DeviceSupport;         	// For Generic Device Support
using Crestron.SimplSharpPro.UI;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro.Keypads;
using ZENLETIX;
using System.IO.Ports;
using Crestron.SimplSharpPro.DM.Cards;
using Crestron.SimplSharpPro.CrestronThread;
using Crestron.SimplSharpPro.EthernetCommunication;
using ZENLETIX.ConfigurationSuiteLite.Library.Components;
using ZENLETIX.ConfigurationSuiteLite.Library.Events;

namespace UserModule_BRARETOR
{
    public class UserModuleClass_BRARETOR : SplusObject
    {
        /// <summary>
        /// Static, so one lock is shared by all instances of this module and event subscriptions
        /// from several instances run one at a time.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// The only output, set only in ONSTATEUPDATE.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalOutput VALUE;
        UShortParameter PROCESSORID;
        StringParameter UNIQUEID;
        UShortParameter CATEGORY;
        StringParameter DESCRIPTION;
        UShortParameter DEFAULTVALUE;
        StringParameter TRUETEXT;
        StringParameter FALSETEXT;
        /// <summary>
        /// Created in LogosSimplSharpInitialize and subscribed and configured in FunctionMain.
        /// </summary>
        ZENLETIX.ConfigurationSuiteLite.Library.Components.BooleanComponent ITEM;
        
        /// <summary>
        /// Runs on the thread that raises the event, so the S+ context is set up before the output
        /// is touched. The payload is cast to ushort and written as-is, so 1 writes 1 and 0 writes
        /// 0. ObjectFinallyHandler runs even if the write throws.
        /// </summary>
        public void ONSTATEUPDATE(object __sender__, UInt16EventArgs ARGS)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                VALUE  .Value = (ushort) ( ARGS.Payload ) ; 
            }
            finally { ObjectFinallyHandler(); }
            
        }
        
        public override object FunctionMain (object __obj__)
        { 
            try
            {
                
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                // Blocks until S+ initialization finishes, so the parameters below hold their set
                // values when Configure reads them.
                WaitForInitializationComplete();
                
                
                try 
                {
                    g_criticalSection.Enter();
                    // Attached once per FunctionMain run; a second run would attach the handler a
                    // second time.
                    ITEM.OnStateUpdate += ONSTATEUPDATE;
                }
                finally
                {
                    g_criticalSection.Leave();
                }
                // Set before Configure so the component already carries the symbol's instance name
                // when it is configured.
                ITEM . SymbolID = GetSymbolInstanceName ( ) ; 
                // Arguments go in Configure's order: processor ID, unique ID, category,
                // description, default value, true text, false text. String parameters are passed
                // as their ToString text.
                ITEM . Configure ( PROCESSORID. Value , UNIQUEID . ToString ( ) , CATEGORY. Value , DESCRIPTION . ToString ( ) , DEFAULTVALUE. Value , TRUETEXT . ToString ( ) , FALSETEXT . ToString ( ) ) ; 
                
                
                
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            // The argument is returned unchanged.
            return __obj__; 
        }
        
        public override void LogosSplusInitialize()
        {
            SocketInfo __socketinfo__ = new SocketInfo( 1, this );
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM( this );
            
            // Each signal is built with its index constant and added to its list under that same
            // key, so the keys must match the constants declared below.
            VALUE = new Crestron.Logos.SplusObjects.DigitalOutput( VALUE__DigitalOutput__, this );
            m_DigitalOutputList.Add( VALUE__DigitalOutput__, VALUE );
            
            
            PROCESSORID = new Crestron.Logos.SplusObjects.UShortParameter( PROCESSORID__Parameter__, this );
            m_ParameterList.Add( PROCESSORID__Parameter__, PROCESSORID );
            
            CATEGORY = new Crestron.Logos.SplusObjects.UShortParameter( CATEGORY__Parameter__, this );
            m_ParameterList.Add( CATEGORY__Parameter__, CATEGORY );
            
            DEFAULTVALUE = new Crestron.Logos.SplusObjects.UShortParameter( DEFAULTVALUE__Parameter__, this );
            m_ParameterList.Add( DEFAULTVALUE__Parameter__, DEFAULTVALUE );
            
            UNIQUEID = new Crestron.Logos.SplusObjects.StringParameter( UNIQUEID__Parameter__, this );
            m_ParameterList.Add( UNIQUEID__Parameter__, UNIQUEID );
            
            DESCRIPTION = new Crestron.Logos.SplusObjects.StringParameter( DESCRIPTION__Parameter__, this );
            m_ParameterList.Add( DESCRIPTION__Parameter__, DESCRIPTION );
            
            TRUETEXT = new Crestron.Logos.SplusObjects.StringParameter( TRUETEXT__Parameter__, this );
            m_ParameterList.Add( TRUETEXT__Parameter__, TRUETEXT );
            
            FALSETEXT = new Crestron.Logos.SplusObjects.StringParameter( FALSETEXT__Parameter__, this );
            m_ParameterList.Add( FALSETEXT__Parameter__, FALSETEXT );
            
            
            // The NVRAM struct declares no members, so its attribute list is empty.
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
        }
        
        /// <summary>
        /// ITEM must exist before FunctionMain subscribes to and configures it.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            ITEM  = new ZENLETIX.ConfigurationSuiteLite.Library.Components.BooleanComponent();
            
            
        }
        
        public UserModuleClass_BRARETOR ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        
        
        /// <summary>
        /// The output uses index 0 and the parameters use 10 to 16, each constant serving as the
        /// list key for one signal.
        /// </summary>
        const uint VALUE__DigitalOutput__ = 0;
        const uint PROCESSORID__Parameter__ = 10;
        const uint UNIQUEID__Parameter__ = 11;
        const uint CATEGORY__Parameter__ = 12;
        const uint DESCRIPTION__Parameter__ = 13;
        const uint DEFAULTVALUE__Parameter__ = 14;
        const uint TRUETEXT__Parameter__ = 15;
        const uint FALSETEXT__Parameter__ = 16;
        
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Hides the base methods so their bool results come back as 1 or 0; for example, a Wait
        /// that returns true gives 1.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
        		
        	public new void Close()
        	{
        		base.Close();
        	}
        	
            public new int Reset() { return base.Reset() ? 1 : 0; }
            public new int Set() { return base.Set() ? 1 : 0; }
            public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        
        /// <summary>
        /// Same bool-to-int wrapping as above; WaitForMutex returns 1 on success and 0 otherwise.
        /// </summary>
        public class __CMutex__ : Crestron.SimplSharp.CMutex
        {
            public __CMutex__() : base() {}
            
        	public new void Close()
        	{
        		base.Close();
        	}
        	
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        /// <summary>
        /// Returns 1 for null and 0 for any other object.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
        
    }
    
}
