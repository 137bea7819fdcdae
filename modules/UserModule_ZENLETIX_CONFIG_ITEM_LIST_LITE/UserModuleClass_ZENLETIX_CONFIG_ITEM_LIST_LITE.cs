/*
 * Turns this module's parameters into a configured ListComponent and mirrors its selection on two
 * outputs. LogosSplusInitialize builds and registers the outputs and parameters, and
 * LogosSimplSharpInitialize creates ITEM. FunctionMain then collects the non-empty list parameters
 * into a StringList keyed by their index, subscribes to ITEM's state updates, names ITEM after the
 * symbol instance and configures it. After that, each state update ITEM raises is written out by
 * ONSTATEUPDATE as a numeric index and a string value.
 */
using System;
using System.Linq;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using ZENLETIX.ConfigurationSuiteLite.Library.Components;
using ZENLETIX.ConfigurationSuiteLite.Library.Model;
using ZENLETIX.ConfigurationSuiteLite.Library.Events;

namespace UserModule_ZENLETIX_CONFIG_ITEM_LIST_LITE
{
    public class UserModuleClass_ZENLETIX_CONFIG_ITEM_LIST_LITE : SplusObject
    {
        #region Event Handlers

        /// <summary>
        /// Handles ITEM's state updates by copying the event's index, cast to ushort, to
        /// SELECTEDINDEX and its value to SELECTEDVALUE.
        /// </summary>
        public void ONSTATEUPDATE(object __sender__, ListValueEventArgs ARGS)
        {
            try
            {
                // The context obtained here is paired with ObjectFinallyHandler in the finally
                // block, which runs even if an output update throws.
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 132;
                SELECTEDINDEX.Value = (ushort) (ARGS.Index);
                __context__.SourceCodeLine = 133;
                SELECTEDVALUE . UpdateValue ( ARGS.Value  )  ;
            }
            finally { ObjectFinallyHandler(); }
        } 
        #endregion
        
        #region FUNCTION_MAIN
        
        
        public override object FunctionMain ( object __obj__ )  
            { 
            try
            { 
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                ushort X = 0;
                StringList LIST = new StringList();
                
                
                __context__.SourceCodeLine = 151;
                ushort __FN_FORSTART_VAL__1 = (ushort) ( 1 ) ;
                ushort __FN_FOREND_VAL__1 = (ushort)( 100 ) ;
                int __FN_FORSTEP_VAL__1 = (int)1 ;
                // The step is positive, so the condition reduces to 1 <= X <= 100 and X runs from
                // 1 to 100. Only those slots are scanned, so entries above 100 in the 255-slot
                // LISTITEM array never reach LIST.
                for ( X  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (X  >= __FN_FORSTART_VAL__1) && (X  <= __FN_FOREND_VAL__1) ) : ( (X  <= __FN_FORSTART_VAL__1) && (X  >= __FN_FOREND_VAL__1) ) ; X  += (ushort)__FN_FORSTEP_VAL__1) 
                    { 
                    __context__.SourceCodeLine = 153;
                    // Empty parameters are skipped, so gaps leave keys out instead of adding blank
                    // items. For example, if only slots 2 and 5 hold text, LIST gets two entries
                    // keyed 2 and 5.
                    if ( Functions.TestForTrue  ( ( Functions.Length( LISTITEM [ X ] ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 154;
                        LIST . Add ( X , LISTITEM[ X ] .ToString() ) ; 
                        } 
                    
                    __context__.SourceCodeLine = 151;
                    } 
                
                __context__.SourceCodeLine = 157;
                // ITEM is subscribed and configured only after this call returns.
                WaitForInitializationComplete ( ) ; 
                __context__.SourceCodeLine = 159;
                // g_criticalSection is static and shared by every instance of this class, so
                // subscriptions from several instances are serialized.
                try { g_criticalSection.Enter(); 
                // Subscription comes before Configure, so any update ITEM raises while configuring
                // already reaches the outputs.
                ITEM.OnStateUpdate  += new ListValueEventHandler ( ONSTATEUPDATE ) ; } 
                finally { g_criticalSection.Leave(); }; 
                __context__.SourceCodeLine = 161;
                ITEM.SymbolID  = GetSymbolInstanceName().ToString() ; 
                __context__.SourceCodeLine = 162;
                // Numeric parameters are passed through Value and string parameters through
                // ToString(), together with the index-keyed LIST.
                ITEM . Configure ( PROCESSORID.Value, UNIQUEID.ToString(), CATEGORY.Value, DESCRIPTION.ToString(), DEFAULTINDEX.Value, LIST) ; 
                
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            return __obj__;
            }
            
        
        #endregion
        
        
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM( this );
            
            SELECTEDINDEX = new AnalogOutput( SELECTEDINDEX__AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( SELECTEDINDEX__AnalogSerialOutput__, SELECTEDINDEX );
            
            SELECTEDVALUE = new StringOutput( SELECTEDVALUE__AnalogSerialOutput__, this );
            m_StringOutputList.Add( SELECTEDVALUE__AnalogSerialOutput__, SELECTEDVALUE );
            
            PROCESSORID = new UShortParameter( PROCESSORID__Parameter__, this );
            m_ParameterList.Add( PROCESSORID__Parameter__, PROCESSORID );
            
            CATEGORY = new UShortParameter( CATEGORY__Parameter__, this );
            m_ParameterList.Add( CATEGORY__Parameter__, CATEGORY );
            
            DEFAULTINDEX = new UShortParameter( DEFAULTINDEX__Parameter__, this );
            m_ParameterList.Add( DEFAULTINDEX__Parameter__, DEFAULTINDEX );
            
            UNIQUEID = new StringParameter( UNIQUEID__Parameter__, this );
            m_ParameterList.Add( UNIQUEID__Parameter__, UNIQUEID );
            
            DESCRIPTION = new StringParameter( DESCRIPTION__Parameter__, this );
            m_ParameterList.Add( DESCRIPTION__Parameter__, DESCRIPTION );
            
            
            // LISTITEM is indexed from 1. Slot i+1 gets parameter ID LISTITEM__Parameter__ + i, so
            // slot 1 is ID 15 and slot 255 is ID 269.
            LISTITEM = new InOutArray<StringParameter>( 255, this );
            for( uint i = 0; i < 255; i++ )
            {
                LISTITEM[i+1] = new StringParameter( LISTITEM__Parameter__ + i, LISTITEM__Parameter__, this );
                m_ParameterList.Add( LISTITEM__Parameter__ + i, LISTITEM[i+1] );
            }
            
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            // FunctionMain dereferences ITEM without a null check, so it relies on this method
            // having run first.
            ITEM  = new ListComponent();
            
        }
        
        public UserModuleClass_ZENLETIX_CONFIG_ITEM_LIST_LITE ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        /// <summary>
        /// Static, so one lock is shared across all instances of the module class.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// IDs passed to the output and parameter constructors and used as keys in the base class
        /// lists. Outputs use 0 and 1, single parameters 10 to 14, and the list parameters start at
        /// 15.
        /// </summary>
        const uint SELECTEDINDEX__AnalogSerialOutput__ = 0;
        const uint SELECTEDVALUE__AnalogSerialOutput__ = 1;
        const uint PROCESSORID__Parameter__ = 10;
        const uint UNIQUEID__Parameter__ = 11;
        const uint CATEGORY__Parameter__ = 12;
        const uint DESCRIPTION__Parameter__ = 13;
        const uint DEFAULTINDEX__Parameter__ = 14;
        const uint LISTITEM__Parameter__ = 15;
        
        AnalogOutput SELECTEDINDEX;
        StringOutput SELECTEDVALUE;
        UShortParameter PROCESSORID;
        StringParameter UNIQUEID;
        UShortParameter CATEGORY;
        StringParameter DESCRIPTION;
        UShortParameter DEFAULTINDEX;
        InOutArray<StringParameter> LISTITEM;
        ListComponent ITEM;
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Wraps CEvent so that its Boolean results come back as 1 or 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        /// <summary>
        /// Wraps CMutex so that WaitForMutex returns 1 or 0 instead of a Boolean.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
         /// <summary>
         /// Returns 1 for null and 0 otherwise.
         /// </summary>
         public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    }
}
