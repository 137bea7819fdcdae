// The start: what a SIMPL program on the control processor does, here on the stand-in host. It creates
// the processor module and one module of each setting type, one StringComponent as a SIMPL# program
// would, prints each output as it changes and runs until Ctrl+C, when the program stops.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Crestron.Logos.SplusObjects;
using UserModule_BRARETOR;
using UserModule_ZENLETIX_CONFIG_ITEM_INTEGER_LITE;
using UserModule_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE;
using UserModule_ZENLETIX_CONFIG_ITEM_LIST_LITE;
using UserModule_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE;
using UserModule_ZENLETIX_CONFIG_PROCESSOR_LITE;
using ZENLETIX.ConfigurationSuiteLite.Library.Components;

const CrestronStringEncoding ascii = CrestronStringEncoding.eEncodingASCII;
var program = new SimplProgram();

// Parameters by index: 10 PROCESSORID, 11 FILEPATH, 12 CWSROOT, 13 VALUEUPDATETYPE, 14.. CATEGORY[1..].
var processor = program.Add(new UserModuleClass_ZENLETIX_CONFIG_PROCESSOR_LITE("S-1", "Config", ascii), new Dictionary<uint, object>
{
    [10] = 1, [11] = @"\USER\ZENLETIX\config.json", [12] = "zenletix", [13] = 1,
    [14] = "Room", [15] = "Audio", [16] = "Display",
});
if (args.Contains("--debug")) program.SetDigitalInput(processor, 0, 1);

// Item parameters: 10 PROCESSORID, 11 UNIQUEID, 12 CATEGORY, 13 DESCRIPTION, then the defaults.
program.Add(new UserModuleClass_BRARETOR("S-2.1", "Occupancy", ascii), new Dictionary<uint, object>
{
    [10] = 1, [11] = "room.occupancy", [12] = 1, [13] = "Occupancy sensor", [14] = 1, [15] = "Installed", [16] = "Not installed",
});
program.Add(new UserModuleClass_ZENLETIX_CONFIG_ITEM_INTEGER_LITE("S-2.2", "Volume", ascii), new Dictionary<uint, object>
{
    [10] = 1, [11] = "audio.volume", [12] = 2, [13] = "Start-up volume (%)", [14] = 40, [15] = 0, [16] = 100,
});
program.Add(new UserModuleClass_ZENLETIX_CONFIG_ITEM_SIGNED_INTEGER_LITE("S-2.3", "Trim", ascii), new Dictionary<uint, object>
{
    [10] = 1, [11] = "audio.trim", [12] = 2, [13] = "Microphone trim (dB)", [14] = -6, [15] = -20, [16] = 20,
});
program.Add(new UserModuleClass_ZENLETIX_CONFIG_ITEM_IP_ADDRESS_LITE("S-2.4", "Display", ascii), new Dictionary<uint, object>
{
    [10] = 1, [11] = "display.address", [12] = 3, [13] = "Display control address", [14] = "127.0.0.1", [15] = 23,
});
program.Add(new UserModuleClass_ZENLETIX_CONFIG_ITEM_LIST_LITE("S-2.5", "Input", ascii), new Dictionary<uint, object>
{
    [10] = 1, [11] = "display.input", [12] = 3, [13] = "Display input", [14] = 2, [15] = "HDMI 1", [16] = "HDMI 2", [17] = "DisplayPort",
});

program.Start();

// A string setting has no SIMPL+ module: a SIMPL# program creates and configures it directly.
var roomName = new StringComponent();
roomName.SymbolID = "S-2.6";
roomName.OnStateUpdate += (sender, e) => Console.WriteLine("StringComponent room.name = {0}", e.Payload);
roomName.Configure(1, "room.name", 1, "Room name", "Conference room", 0, 0, 40);

string port = Environment.GetEnvironmentVariable("CWS_PORT");
Console.WriteLine("The web page is at http://127.0.0.1:{0}/cws/zenletix/webconfig once INITIALIZED is 1. Ctrl+C stops.",
    string.IsNullOrEmpty(port) ? "8080" : port);

var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
stop.Wait();
program.Stop();
Console.WriteLine("Stopped.");
