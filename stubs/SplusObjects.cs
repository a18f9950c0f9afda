// Stand-in for the Crestron control processor's runtime (Crestron.Logos.SplusObjects): only what the module calls.
// The processor side (example/, tests/) reaches the signals through m_StringInputList and m_StringOutputList.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII }

    public class SignalEventArgs : EventArgs
    {
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    public abstract class SplusObject
    {
        public readonly string InstanceName;
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        public readonly Dictionary<uint, BufferInput> m_StringInputList = new Dictionary<uint, BufferInput>();
        public SplusStructureBase NVRAM;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
            this.InstanceName = InstanceName;
        }

        public virtual object FunctionMain(object __obj__) { return __obj__; }
        public virtual void LogosSplusInitialize() { }
        public virtual void LogosSimplSharpInitialize() { }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }

        // The processor has run both initializers before it calls FunctionMain, so nothing is left to wait for.
        protected void WaitForInitializationComplete() { }

        public void ObjectCatchHandler(Exception e)
        {
            Console.Error.WriteLine(InstanceName + ": " + e.Message);
        }

        protected void ObjectFinallyHandler() { }
        protected void ObjectFinallyHandler(SignalEventArgs args) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) { }

        public void PopulateCustomAttributeList(bool value) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int number, bool first, bool second) { }
    }

    public class SocketInfo
    {
        public readonly bool ResolveHostName;

        public SocketInfo(int resolveHostName, SplusObject owner) { ResolveHostName = resolveHostName != 0; }
    }

    public static class InitialParametersClass
    {
        public static bool ResolveHostName;
    }

    // The module constructs it in its loop's catch and goes on, so the error is reported here.
    public class SimplPlusException : Exception
    {
        public SimplPlusException(Exception inner, SplusObject owner) : base(inner.Message, inner)
        {
            owner.ObjectCatchHandler(inner);
        }
    }

    public class CrestronString
    {
        readonly uint maxLength;
        internal string Text = "";

        public CrestronString(CrestronStringEncoding encoding, uint maxLength, SplusObject owner) { this.maxLength = maxLength; }

        public void UpdateValue(string value)
        {
            Text = value.Length > maxLength ? value.Substring(0, (int)maxLength) : value;
        }
    }

    public class StringOutput
    {
        readonly uint signal;

        // What the processor side subscribed: the signal number and the text sent.
        public event Action<uint, string> Changed;

        public StringOutput(uint signal, SplusObject owner) { this.signal = signal; }

        public void UpdateValue(string value) { Changed?.Invoke(signal, value); }
    }

    // Indexed 1 to count; any other index throws.
    public class InOutArray<T>
    {
        readonly T[] items;

        public InOutArray(int count, SplusObject owner) { items = new T[count]; }

        public T this[uint index]
        {
            get { return items[index - 1]; }
            set { items[index - 1] = value; }
        }
    }

    public class BufferInput
    {
        readonly int capacity;
        string text = "";
        bool gathering;
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public BufferInput(uint signal, int capacity, SplusObject owner) { this.capacity = capacity; }

        // The processor side's delivery: appends the text, keeping the newest capacity characters, fires
        // OnSerialChange and returns once the module waits in Gather with no complete line left.
        public void Deliver(string serial)
        {
            lock (this)
            {
                text += serial;
                if (text.Length > capacity)
                    text = text.Substring(text.Length - capacity);
                gathering = false;
                Monitor.PulseAll(this);
            }
            foreach (InputChangeHandlerWrapper wrapper in OnSerialChange)
                wrapper.Run(new SignalEventArgs());
            lock (this)
                while (!gathering)
                    Monitor.Wait(this);
        }

        internal string Gather(string delimiter)
        {
            lock (this)
            {
                int position;
                while ((position = text.IndexOf(delimiter, StringComparison.Ordinal)) < 0)
                {
                    gathering = true;
                    Monitor.PulseAll(this);
                    Monitor.Wait(this);
                }
                string line = text.Substring(0, position + delimiter.Length);
                text = text.Substring(line.Length);
                return line;
            }
        }
    }

    // Runs the handler on a background thread of its own; a change while it still runs starts no second one.
    public class InputChangeHandlerWrapper
    {
        readonly Func<object, object> handler;
        Thread running;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool option) { this.handler = handler; }

        internal void Run(SignalEventArgs args)
        {
            lock (this)
            {
                if (running != null && running.IsAlive)
                    return;
                running = new Thread(() => handler(args)) { IsBackground = true };
                running.Start();
            }
        }
    }
}
