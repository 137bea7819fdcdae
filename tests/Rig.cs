/*
 * Provides the harness the program tests share. Output collects console text so tests can read
 * what was written after a mark. Rig builds a SIMPL program of the processor module and five item
 * modules in a temporary directory, starts it, and reads module outputs and the web service. Calls
 * go in a set order: the constructor changes the current directory and adds the modules; Start
 * starts the program, configures the two StringComponents and waits for INITIALIZED; Dispose stops
 * the program and restores the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UserModule_BRARETOR;
using UserModule_ZENLETIX_CONFIG_ITEM_INTEGER_LITE;
using UserModule_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE;
using UserModule_ZENLETIX_CONFIG_ITEM_LIST_LITE;
using UserModule_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE;
using UserModule_ZENLETIX_CONFIG_PROCESSOR_LITE;
using Xunit;
using ZENLETIX.ConfigurationSuiteLite.Library.Components;

// The Registrar is static and the program's files live in the current directory: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLETIX.Tests
{
    /// <summary>Everything written to the console while the tests run.</summary>
    public class Output : TextWriter
    {
        private static readonly StringBuilder text = new StringBuilder();

        /// <summary>
        /// Runs on the first use of Output, at the latest when a Rig's StartMark is taken; console
        /// text written before that is not captured.
        /// </summary>
        static Output()
        {
            Console.SetOut(new Output());
        }

        public override Encoding Encoding { get { return Encoding.UTF8; } }

        public override void Write(char value)
        {
            // Locked so that Mark and Since never read the buffer while a write is under way.
            lock (text) text.Append(value);
        }

        public override void Write(string value)
        {
            lock (text) text.Append(value);
        }

        public static int Mark()
        {
            lock (text) return text.Length;
        }

        public static string Since(int mark)
        {
            // A mark is a past length and the buffer only grows, so the requested range always
            // fits.
            lock (text) return text.ToString(mark, text.Length - mark);
        }
    }

    /// <summary>
    /// A SIMPL program on the stand-in host, in a directory of its own: the processor module (id 1, file
    /// \USER\ZENLETIX\config.json, root zenletix, update type 1), one module of each setting type and two
    /// StringComponents, configured the two ways.
    /// </summary>
    public sealed class Rig : IDisposable
    {
        public const string Page = "http://127.0.0.1:18089/cws/zenletix/webconfig";
        /// <summary>
        /// One client serves every request, each with a 20-second timeout.
        /// </summary>
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private const CrestronStringEncoding Ascii = CrestronStringEncoding.eEncodingASCII;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory from
        /// before the Rig moves into Root.
        /// </summary>
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly Dictionary<string, SplusObject> modules = new Dictionary<string, SplusObject>();

        public readonly SimplProgram Program = new SimplProgram();
        public readonly UserModuleClass_ZENLETIX_CONFIG_PROCESSOR_LITE Processor;
        public readonly string Root = Directory.CreateTempSubdirectory("zenletix").FullName;
        /// <summary>
        /// Taken before any module is added, so startup output lies after it.
        /// </summary>
        public readonly int StartMark = Output.Mark();
        /// <summary>Each output change: module, output, value.</summary>
        public readonly List<string[]> History = new List<string[]>();
        /// <summary>Each OnStateUpdate of the StringComponents, as "id=text".</summary>
        public readonly List<string> Texts = new List<string>();

        static Rig()
        {
            // Set once, before any Rig starts, to the port Page uses.
            Environment.SetEnvironmentVariable("CWS_PORT", "18089");
        }

        public Rig(string[] categories, bool debug)
        {
            Environment.CurrentDirectory = Root;
            Program.OnOutputChange += (module, output, value) => { lock (History) History.Add(new[] { module, output, value.ToString() }); };

            // Keys 10 to 13 hold the id, file, root and update type named in the summary above.
            var parameters = new Dictionary<uint, object> { [10] = 1, [11] = @"\USER\ZENLETIX\config.json", [12] = "zenletix", [13] = 1 };
            // Category names take keys from 14 upward, so three names fill 14, 15 and 16.
            for (uint i = 0; i < categories.Length; i++) parameters[14 + i] = categories[i];
            Processor = Program.Add(new UserModuleClass_ZENLETIX_CONFIG_PROCESSOR_LITE("S-1", "Config", Ascii), parameters);
            // Input 0 is DEBUG.
            if (debug) Program.SetDigitalInput(Processor, 0, 1);

            // Parameters from 11: UNIQUEID, CATEGORY, DESCRIPTION, then the defaults.
            Item(new UserModuleClass_BRARETOR("S-2.1", "Flag", Ascii), "flag", 1, "Flag", 1, "On", "Off");
            Item(new UserModuleClass_ZENLETIX_CONFIG_ITEM_INTEGER_LITE("S-2.2", "Count", Ascii), "count", 1, "Count", 40, 0, 100);
            Item(new UserModuleClass_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE("S-2.3", "Offset", Ascii), "offset", 2, "Offset", -6, -20, 20);
            Item(new UserModuleClass_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE("S-2.4", "Host", Ascii), "host", 2, "Host", "127.0.0.1", 23);
            // The default 2 among A, B and C picks B, counting from one.
            Item(new UserModuleClass_ZENLETIX_CONFIG_ITEM_LIST_LITE("S-2.5", "Input", Ascii), "input", 3, "Input", 2, "A", "B", "C");
        }

        private void Item(SplusObject module, params object[] values)
        {
            // Key 10 is 1, as on the processor, and the values follow from key 11 in order.
            var parameters = new Dictionary<uint, object> { [10] = 1 };
            for (uint i = 0; i < values.Length; i++) parameters[11 + i] = values[i];
            // Stored under the symbol name so that Out can look the module up.
            modules[module.GetSymbolInstanceName()] = Program.Add(module, parameters);
        }

        private void Text(string symbol, Action<StringComponent> configure)
        {
            var component = new StringComponent { SymbolID = symbol };
            // Subscribed before Configure so the initial text is recorded too.
            component.OnStateUpdate += (sender, e) => { lock (Texts) Texts.Add(component.State.Id + "=" + e.Payload); };
            configure(component);
        }

        /// <summary>Starts the program and waits until the processor's INITIALIZED output is 1.</summary>
        public Rig Start()
        {
            Program.Start();
            // The StringComponents are not SIMPL modules, so they are configured here directly,
            // after Program.Start.
            Text("S-2.6", c => c.Configure(1, "name", 1, "Name", "Room", 0, 1, 40));
            Text("S-2.7", c => c.Configure(1, "note", 3, "Note", "Hello"));
            Wait(() => Out("S-1", "INITIALIZED").Equals((ushort)1));
            return this;
        }

        public object Out(string module, string output)
        {
            // S-1 is the processor; any other name must be one of the item modules, or the lookup
            // throws.
            return Program.Output(module == "S-1" ? Processor : modules[module], output);
        }

        public string File(string path)
        {
            return Path.Combine(Root, path);
        }

        public static void Wait(Func<bool> condition)
        {
            // Polls every 50 ms for up to 20 seconds, then throws TimeoutException.
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                if (DateTime.UtcNow > until) throw new TimeoutException();
                Thread.Sleep(50);
            }
        }

        public static string Get(string route)
        {
            // Blocks on the task, so an error status or a closed service surfaces as an exception.
            return http.GetStringAsync(Page + route).Result;
        }

        public static JToken Data()
        {
            return JObject.Parse(Get("/data"))["Payload"];
        }

        /// <summary>Sends a request; gives the JSON answer, or null when the answer is empty.</summary>
        public static JObject Send(HttpMethod method, string route, string content)
        {
            // Unlike Get, an error status does not throw here; the body is still parsed, which is
            // how refusals reach the tests.
            var request = new HttpRequestMessage(method, Page + route) { Content = new StringContent(content) };
            string text = http.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
            return text.Length == 0 ? null : JObject.Parse(text);
        }

        public static JObject Post(string route, object body)
        {
            // The body is wrapped in an object with the single property body, as in
            // {"body":{"Id":"flag","Value":false}}.
            return Send(HttpMethod.Post, route, JsonConvert.SerializeObject(new { body }));
        }

        public void Dispose()
        {
            Program.Stop();
            Environment.CurrentDirectory = previousDirectory;
        }
    }
}
