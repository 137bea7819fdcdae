// Stand-in for the SIMPL program and the control processor that runs it: it creates nothing itself,
// but takes the modules a caller made, sets their parameters and digital inputs by index, starts them
// as the SIMPL+ runtime does, prints each output change and raises the program's Stopping event.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Crestron.SimplSharp;

namespace Crestron.Logos.SplusObjects
{
    public class SimplProgram
    {
        private readonly List<SplusObject> modules = new List<SplusObject>();
        private readonly Dictionary<SplusObject, Dictionary<uint, object>> parameters = new Dictionary<SplusObject, Dictionary<uint, object>>();
        private readonly Dictionary<SplusObject, Dictionary<uint, ushort>> inputs = new Dictionary<SplusObject, Dictionary<uint, ushort>>();
        private readonly ManualResetEventSlim initialized = new ManualResetEventSlim(false);
        private bool started;

        /// <summary>Raised on each output change with the module's instance name, the output's name and its value.</summary>
        public event Action<string, string, object> OnOutputChange;

        /// <summary>Adds a module with its parameter values by index (numbers for analog, text for string parameters).</summary>
        public T Add<T>(T module, IDictionary<uint, object> parameterValues) where T : SplusObject
        {
            module.Program = this;
            modules.Add(module);
            parameters[module] = new Dictionary<uint, object>(parameterValues);
            inputs[module] = new Dictionary<uint, ushort>();
            return module;
        }

        public void SetDigitalInput(SplusObject module, uint index, ushort value)
        {
            lock (modules)
            {
                if (started) module.DigitalInputs[index].Value = value;
                else inputs[module][index] = value;
            }
        }

        /// <summary>The latest value of a module's output: a ushort for digital and analog outputs, else text.</summary>
        public object Output(SplusObject module, string name)
        {
            foreach (var output in Outputs(module))
                if (output.Key == name) return output.Value.Latest;
            throw new ArgumentException("No output " + name);
        }

        /// <summary>Initializes each module, sets its parameters, starts each FunctionMain on its own thread and then
        /// releases WaitForInitializationComplete.</summary>
        public void Start()
        {
            lock (modules)
            {
                foreach (var module in modules)
                {
                    module.LogosSplusInitialize();
                    foreach (var output in Outputs(module))
                        output.Value.Name = output.Key;
                    foreach (var parameter in parameters[module])
                        module.Parameters[parameter.Key].Set(parameter.Value);
                    foreach (var input in inputs[module])
                        module.DigitalInputs[input.Key].Value = input.Value;
                    module.LogosSimplSharpInitialize();
                }
                foreach (var module in modules)
                {
                    var main = new Thread(() => module.FunctionMain(null)) { IsBackground = true };
                    main.Start();
                }
                started = true;
            }
            initialized.Set();
        }

        /// <summary>Stops the program: the Stopping event reaches whatever listens for it.</summary>
        public void Stop()
        {
            CrestronEnvironment.RaiseProgramStatus(eProgramStatusEventType.Stopping);
        }

        internal void WaitForInitialization()
        {
            initialized.Wait();
        }

        internal void OutputChanged(SplusObject module, SplusOutput output)
        {
            string moduleName = module.GetSymbolInstanceName();
            CrestronConsole.PrintLine("{0} {1} = {2}", moduleName, output.Name, output.Latest);
            var handler = OnOutputChange;
            if (handler != null) handler(moduleName, output.Name, output.Latest);
        }

        private static IEnumerable<FieldInfo> Fields(SplusObject module)
        {
            for (var type = module.GetType(); type != typeof(SplusObject); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }

        private static SplusOutput Signal(object value)
        {
            var text = value as StringOutput;
            return text != null ? text.Signal : value as SplusOutput;
        }

        /// <summary>Each output with its name: the module's field that holds it, with [i] for arrays.</summary>
        private static IEnumerable<KeyValuePair<string, SplusOutput>> Outputs(SplusObject module)
        {
            foreach (var field in Fields(module))
            {
                object value = field.GetValue(module);
                var output = Signal(value);
                if (output != null) yield return new KeyValuePair<string, SplusOutput>(field.Name, output);
                var array = value as IInOutArray;
                if (array == null) continue;
                for (int i = 1; i <= array.Count; i++)
                {
                    var item = Signal(array.Get(i));
                    if (item != null) yield return new KeyValuePair<string, SplusOutput>(string.Format("{0}[{1}]", field.Name, i), item);
                }
            }
        }
    }
}
