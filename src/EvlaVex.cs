/*
 * Splits a serial text stream into lines and routes each one: a line ending in "]\r\n" goes to one
 * of 32 numbered string outputs, picked by the number after a "RS232Zone" or "#*PORT" prefix, and
 * any other line goes to a single main output. LogosSplusInitialize builds the 256-character
 * buffered input, the main output and the 1-based output array, then hooks the input's change
 * event to the handler. The handler loops without end, taking one CRLF-terminated line at a time
 * out of the buffer. Small wrappers at the end turn event and mutex boolean results into 1 or 0.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_EVLAVEX
{
    public class UserModuleClass_EVLAVEX : SplusObject
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance of this module.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Signal slot numbers: the port outputs start at slot 1 because the main output holds slot
        /// 0.
        /// </summary>
        private const uint FM_SWT_MOD___DOLLAR____AnalogSerialInput__ = 0;
        private const uint TO_MAIN___DOLLAR____AnalogSerialOutput__ = 0;
        private const uint TO_COMPORT_MOD___DOLLAR____AnalogSerialOutput__ = 1;
        
        private Crestron.Logos.SplusObjects.BufferInput FM_SWT_MOD___DOLLAR__;
        private StringOutput TO_MAIN___DOLLAR__;
        /// <summary>
        /// Indexed 1 to 32 by the port number parsed from each tagged line.
        /// </summary>
        private InOutArray<StringOutput> TO_COMPORT_MOD___DOLLAR__;
        private SplusNVRAM _SplusNVRAM;
        
        object FM_SWT_MOD___DOLLAR___OnChange_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __InEvent__ = (SignalEventArgs)__EventInfo__;
            
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__InEvent__);
                CrestronString TEMPPREFIXTXT;
                CrestronString TEMPTAGTXT;
                CrestronString TEMPSTRING;
                // These are set once per event and keep their values between loop passes, so a
                // tagged line that matches neither prefix reuses the previous tagged line's prefix
                // length (0 on the first).
                ushort TEMPTAGLENGTH = 0;
                ushort TEMPPREFIXLENGTH = 0;
                ushort TEMPCHANNEL = 0;
                
                // Fixed capacities for the working strings; a gathered line must fit in
                // TEMPSTRING's 512 characters.
                const uint TEMPPREFIXTXT_MAXLEN = 12;const uint TEMPTAGTXT_MAXLEN = 12;const uint TEMPSTRING_MAXLEN = 512;
                TEMPPREFIXTXT  = new CrestronString( CrestronStringEncoding.eEncodingASCII, TEMPPREFIXTXT_MAXLEN, this );
                TEMPTAGTXT  = new CrestronString( CrestronStringEncoding.eEncodingASCII, TEMPTAGTXT_MAXLEN, this );
                TEMPSTRING  = new CrestronString( CrestronStringEncoding.eEncodingASCII, TEMPSTRING_MAXLEN, this );
                
                
                __context__.SourceCodeLine = 32;
                // Never exits by itself; each pass handles exactly one line.
                while ( Functions.TestForTrue  ( ( 1)) ) 
                    { 
                    __context__.SourceCodeLine = 34;
                    // An exception while handling one line is wrapped and reported in the catch
                    // below, and the loop then goes on to the next line.
                    try 
                        { 
                        __context__.SourceCodeLine = 36;
                        // Gather waits until "\r\n" is in the buffer and takes everything up to
                        // and including it, so TEMPSTRING holds one whole line with its
                        // terminator.
                        TEMPSTRING  .UpdateValue ( Functions.Gather ( "\r\n" , FM_SWT_MOD___DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 37;
                        // Find returns a 1-based position or 0, so any nonzero result means the
                        // line carries a port tag.
                        if ( Functions.TestForTrue  ( ( Functions.Find( "]\r\n" , TEMPSTRING ))  ) ) 
                            { 
                            __context__.SourceCodeLine = 39;
                            // Case-insensitive, and tested first, so a line containing both
                            // markers uses the nine-character prefix.
                            if ( Functions.TestForTrue  ( ( Functions.FindNoCase( "RS232Zone" , TEMPSTRING ))  ) ) 
                                {
                                __context__.SourceCodeLine = 40;
                                TEMPPREFIXLENGTH = 9 ; 
                                }
                            
                            else 
                                {
                                __context__.SourceCodeLine = 41;
                                if ( Functions.TestForTrue  ( ( Functions.FindNoCase( "#*PORT" , TEMPSTRING ))  ) ) 
                                    {
                                    __context__.SourceCodeLine = 42;
                                    TEMPPREFIXLENGTH = 6 ; 
                                    }
                                
                                }
                            
                            __context__.SourceCodeLine = 44;
                            // Example: for "RS232Zone3[on]\r\n" the "[" is at position 11, so the
                            // tag length is 10 and TEMPTAGTXT becomes "RS232Zone3".
                            TEMPTAGLENGTH = (ushort) ( (Functions.Find( "[" , TEMPSTRING ) - 1) ) ; 
                            __context__.SourceCodeLine = 45;
                            TEMPTAGTXT  .UpdateValue ( Functions.Left ( TEMPSTRING ,  TEMPTAGLENGTH ) ) ; 
                            __context__.SourceCodeLine = 46;
                            // Remove with a count cuts the prefix off the front of TEMPTAGTXT,
                            // leaving just the number. In the example the prefix is nine
                            // characters, so "3" remains.
                            TEMPPREFIXTXT  .UpdateValue ( Functions.Remove ( TEMPPREFIXLENGTH ,  TEMPTAGTXT )) ; 
                            __context__.SourceCodeLine = 47;
                            // Atoi reads the digits left in TEMPTAGTXT, so "3" gives 3 and selects
                            // output 3 of the 1-to-32 array.
                            TEMPCHANNEL = (ushort) ( Functions.Atoi( TEMPTAGTXT ) ) ; 
                            __context__.SourceCodeLine = 49;
                            // Removing up to and including "]\r\n" returns the whole line, tag and
                            // terminator included, and that text is sent on the chosen port
                            // output.
                            TO_COMPORT_MOD___DOLLAR__ [ TEMPCHANNEL] . UpdateValue ( Functions.Remove ( "]\r\n" ,  TEMPSTRING )) ; 
                            } 
                        
                        else 
                            {
                            __context__.SourceCodeLine = 51;
                            // Gather always stops at "\r\n", so every untagged line passes this
                            // test and is sent, terminator included, on the main output.
                            if ( Functions.TestForTrue  ( ( Functions.Find( "\r\n" , TEMPSTRING ))  ) ) 
                                { 
                                __context__.SourceCodeLine = 53;
                                TO_MAIN___DOLLAR__ . UpdateValue ( Functions.Remove ( "\r\n" ,  TEMPSTRING )) ; 
                                } 
                            
                            } 
                        
                        } 
                    
                    catch (Exception __splus_exception_stdtry__)
                    { new SimplPlusException(__splus_exception_stdtry__, this);
                        
                        } 
                    __context__.SourceCodeLine = 32;
                    } 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __InEvent__); }
            return this;
            
        }
        
    /// <summary>
    /// Only waits for initialization to finish; all routing happens in the input change handler.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 66;
            WaitForInitializationComplete ( ) ; 
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
    /// <summary>
    /// Creates every signal in slot order and registers each with the base class lists under its
    /// slot number.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM( this );
        
        InitialParametersClass.ResolveHostName = new SocketInfo( 1, this ).ResolveHostName;
        
        TO_MAIN___DOLLAR__ = new StringOutput( TO_MAIN___DOLLAR____AnalogSerialOutput__, this );
        m_StringOutputList.Add( TO_MAIN___DOLLAR____AnalogSerialOutput__, TO_MAIN___DOLLAR__ );
        
        TO_COMPORT_MOD___DOLLAR__ = new InOutArray<StringOutput>( 32, this );
        // Loop index 0 fills array position 1 at slot 1, up to position 32 at slot 32, so position
        // 0 is never filled.
        for( uint i = 0; i < 32; i++ )
        {
            TO_COMPORT_MOD___DOLLAR__[i+1] = new StringOutput( TO_COMPORT_MOD___DOLLAR____AnalogSerialOutput__ + i, this );
            m_StringOutputList.Add( TO_COMPORT_MOD___DOLLAR____AnalogSerialOutput__ + i, TO_COMPORT_MOD___DOLLAR__[i+1] );
        }
        
        
        // Incoming text collects in this 256-character buffer until the handler gathers a full
        // line.
        FM_SWT_MOD___DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( FM_SWT_MOD___DOLLAR____AnalogSerialInput__, 256, this );
        m_StringInputList.Add( FM_SWT_MOD___DOLLAR____AnalogSerialInput__, FM_SWT_MOD___DOLLAR__ );
        
        
        // Each change on the input runs the routing handler.
        FM_SWT_MOD___DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( FM_SWT_MOD___DOLLAR___OnChange_0, true ) );
        
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    public UserModuleClass_EVLAVEX ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Holds no fields, so nothing is kept in nonvolatile memory.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    /// <summary>
    /// Returns 1 for null and 0 for any other object, as an int rather than a bool.
    /// </summary>
    public int IsNull (  object obj  ) 
        { 
        if ( obj == null ) 
            {
            return 1;
            }
        
        return 0;
        }
        
    /// <summary>
    /// Exposes the event's boolean results as 1 for true and 0 for false.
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
    /// Same 1-or-0 mapping for the mutex wait result.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() {}
        public void Close() { base.Close(); }
        public void ReleaseMutex() { base.ReleaseMutex(); }
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
    }
}
