// Stand-in for the Crestron control processor's SIMPL+ runtime (Crestron.Logos.SplusObjects and
// Crestron.Logos.SplusLibrary), which the compiled SIMPL+ modules derive from and call. SimplProgram,
// in Host.cs, plays the SIMPL program's part.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII, eEncodingUTF16 }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    public abstract class SplusObject
    {
        private readonly string instanceName;
        private readonly string referenceName;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
            instanceName = InstanceName;
            referenceName = ReferenceID;
        }

        /// <summary>The program this module was added to, which tells it when initialization is complete.</summary>
        internal SimplProgram Program { get; set; }

        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, SplusParameter> m_ParameterList = new Dictionary<uint, SplusParameter>();

        internal Dictionary<uint, DigitalInput> DigitalInputs { get { return m_DigitalInputList; } }
        internal Dictionary<uint, SplusParameter> Parameters { get { return m_ParameterList; } }

        /// <summary>
        /// Nothing here is kept from one run to the next, unlike NVRAM on a control processor,
        /// which keeps its values through a restart.
        /// </summary>
        protected SplusStructureBase NVRAM { get; set; }

        public abstract object FunctionMain(object __obj__);

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        protected SplusExecutionContext SplusFunctionMainStartCode()
        {
            return new SplusExecutionContext();
        }

        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode()
        {
            return new SplusExecutionContext();
        }

        protected void ObjectCatchHandler(Exception e)
        {
            Console.WriteLine("{0}: {1}", instanceName, e);
        }

        protected void ObjectFinallyHandler()
        {
        }

        /// <summary>Blocks until every module of the program is loaded.</summary>
        protected void WaitForInitializationComplete()
        {
            if (Program != null) Program.WaitForInitialization();
        }

        public string GetSymbolInstanceName()
        {
            return instanceName;
        }

        public string GetSymbolReferenceName()
        {
            return referenceName;
        }

        protected void Trace(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        internal void OutputChanged(SplusOutput output)
        {
            if (Program != null) Program.OutputChanged(this, output);
        }
    }

    public class DigitalInput
    {
        public DigitalInput(uint index, SplusObject owner) { }

        /// <summary>
        /// Setting Value here only stores it and raises no event. In the SIMPL+ runtime, a change
        /// on a digital input runs the module's PUSH, RELEASE or CHANGE handlers.
        /// </summary>
        public ushort Value { get; set; }
    }

    /// <summary>An output signal; the host names it after the module's field and is told of each change.</summary>
    public abstract class SplusOutput
    {
        private readonly SplusObject owner;
        private object latest;

        protected SplusOutput(SplusObject owner, object initial)
        {
            this.owner = owner;
            latest = initial;
        }

        internal string Name { get; set; }

        internal object Latest { get { return latest; } }

        protected void Update(object value)
        {
            latest = value;
            owner.OutputChanged(this);
        }
    }

    public class DigitalOutput : SplusOutput
    {
        public DigitalOutput(uint index, SplusObject owner) : base(owner, (ushort)0) { }

        public ushort Value
        {
            get { return (ushort)Latest; }
            set { Update(value == 0 ? (ushort)0 : (ushort)1); }
        }
    }

    public class AnalogOutput : SplusOutput
    {
        public AnalogOutput(uint index, SplusObject owner) : base(owner, (ushort)0) { }

        public ushort Value
        {
            get { return (ushort)Latest; }
            set { Update(value); }
        }
    }

    public class CrestronString
    {
        private string value = string.Empty;

        public virtual void UpdateValue(string text)
        {
            value = text ?? string.Empty;
        }

        public override string ToString()
        {
            return value;
        }
    }

    public class StringOutput : CrestronString
    {
        private readonly Output output;

        public StringOutput(uint index, SplusObject owner)
        {
            output = new Output(owner);
        }

        internal SplusOutput Signal { get { return output; } }

        public override void UpdateValue(string text)
        {
            base.UpdateValue(text);
            output.Set(ToString());
        }

        private class Output : SplusOutput
        {
            public Output(SplusObject owner) : base(owner, string.Empty) { }

            public void Set(string text) { Update(text); }
        }
    }

    public abstract class SplusParameter
    {
        internal abstract void Set(object value);
    }

    public class UShortParameter : SplusParameter
    {
        public UShortParameter(uint index, SplusObject owner) { }

        public ushort Value { get; private set; }

        internal override void Set(object value) { Value = Convert.ToUInt16(value); }
    }

    public class ShortParameter : SplusParameter
    {
        public ShortParameter(uint index, SplusObject owner) { }

        public short Value { get; private set; }

        internal override void Set(object value) { Value = Convert.ToInt16(value); }
    }

    public class StringParameter : SplusParameter
    {
        private string value = string.Empty;

        public StringParameter(uint index, SplusObject owner) { }

        public StringParameter(uint index, uint arrayBaseIndex, SplusObject owner) { }

        internal override void Set(object value) { this.value = Convert.ToString(value); }

        public override string ToString() { return value; }
    }

    /// <summary>An array of signals or parameters, indexed from 1.</summary>
    public class InOutArray<T> : IInOutArray
    {
        private readonly T[] items;

        public InOutArray(int size, SplusObject owner)
        {
            items = new T[size + 1];
        }

        public T this[uint index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        int IInOutArray.Count { get { return items.Length - 1; } }

        object IInOutArray.Get(int index) { return items[index]; }
    }

    internal interface IInOutArray
    {
        int Count { get; }

        object Get(int index);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool isNvram, bool isArray) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject __caller__) { }

        /// <summary>The NVRAM structures here declare no fields, so there is nothing to collect.</summary>
        public void PopulateCustomAttributeList(bool isNvram) { }
    }

    public class SocketInfo
    {
        public SocketInfo(int count, SplusObject owner) { }

        public string ResolveHostName(string hostName)
        {
            var addresses = System.Net.Dns.GetHostAddresses(hostName);
            return addresses.Length > 0 ? addresses[0].ToString() : string.Empty;
        }
    }

    public static class InitialParametersClass
    {
        public static Func<string, string> ResolveHostName { get; set; }
    }
}

namespace Crestron.Logos.SplusLibrary
{
    using Crestron.Logos.SplusObjects;

    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        public static int Length(StringParameter text) { return text.ToString().Length; }

        /// <summary>Drives the output high and, time hundredths of a second later, low.</summary>
        public static void Pulse(int time, DigitalOutput output)
        {
            output.Value = 1;
            Task.Delay(time * 10).ContinueWith(t => output.Value = 0);
        }
    }
}
