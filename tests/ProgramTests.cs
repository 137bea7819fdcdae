/*
 * Runs the whole program on a Rig and checks it from the outside through module outputs, the text
 * the StringComponents give, the files under User, the web service's routes and the rendered page.
 * ProgramTests share one running program through the Running fixture, and their tests change its
 * values in no fixed order. Where another test may have changed a value, assertions compare the
 * output with the stored value read back through /data rather than with a constant. RestartTests
 * start from a saved file written before Start, and StopTests build a Rig of their own to stop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;
using ZENLETIX.ConfigurationSuiteLite.Library.Components;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;

namespace ZENLETIX.Tests
{
    /// <summary>One program, started with DEBUG high and no config file, for the start and the web page.</summary>
    public sealed class Running : IDisposable
    {
        /// <summary>
        /// Three named categories and DEBUG high; Start returns only once INITIALIZED is 1.
        /// </summary>
        public readonly Rig Rig = new Rig(new[] { "Room", "Audio", "Display" }, true).Start();

        public void Dispose()
        {
            Rig.Dispose();
        }
    }

    public class ProgramTests : IClassFixture<Running>
    {
        private readonly Rig rig;

        public ProgramTests(Running running)
        {
            rig = running.Rig;
        }

        private string[] Changes(string module, string output)
        {
            // The output handler appends to History under the same lock; the result lists the
            // values in the order they were set.
            lock (rig.History) return rig.History.Where(h => h[0] == module && h[1] == output).Select(h => h[2]).ToArray();
        }

        private static JToken Item(string id)
        {
            // Reads the current template through /data and finds the item by Id across all
            // categories; Single throws when none or several match.
            return Rig.Data()["template"]["CategoryList"].SelectMany(c => c["ItemList"]).Single(i => (string)i["Id"] == id);
        }

        [Fact]
        public void StartLoadsDefaultsWritesTheFileAndInitializes()
        {
            // BUSY rises for the load and falls again.
            Assert.Equal(new[] { "0", "1", "0" }, Changes("S-1", "BUSY"));
            Assert.Equal("1", Changes("S-1", "INITIALIZED").Last());
            // The first value count gives is its default 40, because there was no file.
            Assert.Equal("40", Changes("S-2.2", "VALUE").First());

            // The file given as \USER\ZENLETIX\config.json lands under User in the Rig's
            // directory.
            var file = JObject.Parse(System.IO.File.ReadAllText(rig.File("User/ZENLETIX/config.json")));
            var categories = file["CategoryList"];
            Assert.Equal(new[] { "1", "2", "3" }, categories.Select(c => (string)c["Id"]));
            // name is configured after Program.Start, yet it appears in the file beside the
            // modules of category 1.
            Assert.Equal(new[] { "flag", "count", "name" }, categories[0]["ItemList"].Select(i => (string)i["Id"]));
            Assert.Equal(new[] { "input", "note" }, categories[2]["ItemList"].Select(i => (string)i["Id"]));
        }

        [Fact]
        public void EachItemModuleOutputFollowsItsSetting()
        {
            // The list's one-based default 2 first gives index 1 and value B.
            Assert.Equal(new[] { "1", "B" }, new[] { Changes("S-2.5", "SELECTEDINDEX")[0], Changes("S-2.5", "SELECTEDVALUE")[0] });

            // Compared with the stored value, because other tests in this class may have changed
            // it.
            Assert.Equal((bool)Item("flag")["Value"] ? (ushort)1 : (ushort)0, rig.Out("S-2.1", "VALUE"));
            Assert.Equal((ushort)Item("count")["Value"], rig.Out("S-2.2", "VALUE"));
            // A signed value reaches the module as its 16-bit two's complement: the default -6
            // gives 65536 - 6 = 65530.
            Assert.Equal(unchecked((ushort)(short)Item("offset")["Value"]), rig.Out("S-2.3", "VALUE"));
            var host = Item("host")["Value"];
            Assert.Equal((string)host["IPAddress"], rig.Out("S-2.4", "IPADDRESS"));
            Assert.Equal((ushort)host["IPPort"], rig.Out("S-2.4", "PORT"));
            var input = Item("input")["Value"];
            Assert.Equal((ushort)input["Index"], rig.Out("S-2.5", "SELECTEDINDEX"));
            Assert.Equal((string)input["Value"], rig.Out("S-2.5", "SELECTEDVALUE"));
        }

        [Fact]
        public void StringComponentsGiveTheirText()
        {
            // The two initial texts may come in either order, so the first two are sorted before
            // comparing.
            lock (rig.Texts) Assert.Equal(new[] { "name=Room", "note=Hello" }, rig.Texts.Take(2).OrderBy(t => t));
            var name = Item("name");
            Assert.True((bool)name["IsPassword"]);
            // Both the password flag and the size of 40 come from the longer Configure call for
            // name in Rig.Start.
            Assert.Equal(40, (int)name["MaxStringSize"]);

            Assert.True((bool)Rig.Post("/update", new { Id = "name", Value = "Lobby" })["Success"]);
            lock (rig.Texts) Assert.Equal("name=Lobby", rig.Texts.Last());
        }

        [Fact]
        public void DebugTracesOnlyWhileHigh()
        {
            // This trace was written at registration, while DEBUG was already high from the
            // constructor.
            Assert.Contains("Config(Config)[IProcess.RegistrationFinished: 7]", Output.Since(rig.StartMark));
            try
            {
                // Input 0 of the processor is DEBUG; while it is low, a /data request leaves no
                // WebConfig trace.
                rig.Program.SetDigitalInput(rig.Processor, 0, 0);
                int mark = Output.Mark();
                Rig.Get("/data");
                Assert.DoesNotContain("WebConfig.", Output.Since(mark));
            }
            finally
            {
                // Set high again even on failure, so the other tests keep the same debug setting.
                rig.Program.SetDigitalInput(rig.Processor, 0, 1);
            }
            int high = Output.Mark();
            Rig.Get("/data");
            Assert.Contains("WebConfig.Path: /cws/zenletix/webconfig/data", Output.Since(high));
        }

        [Fact]
        public void ThePageListsEachCategoryAndSettingWithItsValue()
        {
            // The served page refers to the webconfig/data route.
            Assert.Contains("webconfig/data", Rig.Get(""));

            string profile = Directory.CreateTempSubdirectory("chromium").FullName;
            // Headless Chromium, which must be on the PATH, loads the page against the live
            // service and prints the resulting DOM; the virtual time budget gives the page's
            // script time to fill it in first.
            var chromium = Process.Start(new ProcessStartInfo("chromium",
                "--headless --no-sandbox --disable-gpu --disable-quic --no-first-run --disable-background-networking " +
                "--disable-component-update --disable-sync --user-data-dir=" + profile + " --virtual-time-budget=5000 --dump-dom " + Rig.Page)
            { RedirectStandardOutput = true });
            // Output is read to the end before WaitForExit, so a full output pipe cannot stall the
            // browser.
            string dom = chromium.StandardOutput.ReadToEnd();
            chromium.WaitForExit();

            foreach (var heading in new[] { "<h2>Room</h2>", "<h2>Audio</h2>", "<h2>Display</h2>", "<span>Flag</span>", "<span>Host</span>", "<span>Note</span>" })
                Assert.Contains(heading, dom);
            // Input values must show what /data holds now, whichever test changed it last.
            Assert.Contains("value=\"" + (string)Item("count")["Value"] + "\"", dom);
            Assert.Contains("value=\"" + (string)Item("host")["Value"]["IPAddress"] + "\"", dom);
        }

        [Fact]
        public void DataGivesTheTemplateUsersAndSettings()
        {
            // auth.json is written straight to disk before the request, so the users in the answer
            // come from the file.
            System.IO.File.WriteAllText(rig.File("User/auth.json"), "{\"entries\":[{\"username\":\"tech\",\"password\":\"x\",\"administrator\":false}]}");
            var data = Rig.Data();
            Assert.False((bool)data["isPremium"]);
            Assert.False((bool)data["enableAuth"]);
            // 1 is the update type the Rig gives the processor.
            Assert.Equal(1, (int)data["valueUpdateType"]);
            Assert.Equal("tech", (string)data["users"]["entries"][0]["username"]);
            Assert.Equal(new[] { "Room", "Audio", "Display" }, data["template"]["CategoryList"].Select(c => (string)c["Description"]));
        }

        [Fact]
        public void UpdateChangesTheSettingAndItsOutput()
        {
            // Each update is checked against the matching module output.
            Assert.True((bool)Rig.Post("/update", new { Id = "flag", Value = false })["Success"]);
            Assert.Equal((ushort)0, rig.Out("S-2.1", "VALUE"));
            Rig.Post("/update", new { Id = "flag", Value = true });
            Assert.Equal((ushort)1, rig.Out("S-2.1", "VALUE"));
            Rig.Post("/update", new { Id = "count", Value = 55 });
            Assert.Equal((ushort)55, rig.Out("S-2.2", "VALUE"));
            Rig.Post("/update", new { Id = "offset", Value = -12 });
            // -12 as 16 bits is 65536 - 12 = 65524.
            Assert.Equal((ushort)65524, rig.Out("S-2.3", "VALUE"));
            Rig.Post("/update", new { Id = "host", Value = new { IPAddress = "127.0.0.9", IPPort = 9000 } });
            Assert.Equal(new object[] { "127.0.0.9", (ushort)9000 }, new[] { rig.Out("S-2.4", "IPADDRESS"), rig.Out("S-2.4", "PORT") });
            Rig.Post("/update", new { Id = "input", Value = new { Index = 0, Value = "A" } });
            Assert.Equal(new object[] { (ushort)0, "A" }, new[] { rig.Out("S-2.5", "SELECTEDINDEX"), rig.Out("S-2.5", "SELECTEDVALUE") });
            Rig.Post("/update", new { Id = "note", Value = "Bye" });
            lock (rig.Texts) Assert.Equal("note=Bye", rig.Texts.Last());
            // The template holds the last value posted for count.
            Assert.Equal(55, (int)Item("count")["Value"]);
        }

        [Fact]
        public void SubmitAppliesEveryItemThenPulsesItsCategory()
        {
            // Counted first, so that only the changes from this submit are checked.
            int before = Changes("S-1", "CATEGORYSUBMITTED[2]").Length;
            var items = new object[] { new { Id = "count", Value = 66 }, new { Id = "offset", Value = -3 } };
            // Index 2 is the Audio category, which holds count and offset.
            Assert.True((bool)Rig.Post("/submit", new { Index = 2, Id = "2", Name = "Audio", Items = items })["Success"]);
            Assert.Equal((ushort)66, rig.Out("S-2.2", "VALUE"));
            Assert.Equal((ushort)65533, rig.Out("S-2.3", "VALUE"));
            // Waits for both edges of the pulse, 1 then 0, which may arrive after the answer.
            Rig.Wait(() => Changes("S-1", "CATEGORYSUBMITTED[2]").Length == before + 2);
            Assert.Equal(new[] { "1", "0" }, Changes("S-1", "CATEGORYSUBMITTED[2]").Skip(before));
            // Only the submitted category is pulsed.
            Assert.Empty(Changes("S-1", "CATEGORYSUBMITTED[1]"));
        }

        [Fact]
        public void SaveWritesTheCurrentValues()
        {
            // count is set to 77 and /save writes it; it is the second item of category 1, after
            // flag.
            Rig.Post("/update", new { Id = "count", Value = 77 });
            Assert.True((bool)JObject.Parse(Rig.Get("/save"))["Success"]);
            var file = JObject.Parse(System.IO.File.ReadAllText(rig.File("User/ZENLETIX/config.json")));
            Assert.Equal(77, (int)file["CategoryList"][0]["ItemList"][1]["Value"]);
        }

        [Fact]
        public void UsersAreSavedAndAccessChecksThePassword()
        {
            var users = new { entries = new[] { new { username = "admin", password = "secret", administrator = true } } };
            // With no administrator in the stored list, the list is replaced without credentials.
            Assert.True((bool)Rig.Post("/users", users)["Success"]);
            Assert.Equal("admin", (string)JObject.Parse(System.IO.File.ReadAllText(rig.File("User/auth.json")))["entries"][0]["username"]);

            var granted = Rig.Post("/access", new { username = "admin", password = "secret" });
            Assert.True((bool)granted["Success"]);
            Assert.Equal("admin", (string)granted["Payload"]["username"]);
            // A known user with a wrong password and an unknown user get different messages.
            Assert.Equal("Incorrect password!", (string)Rig.Post("/access", new { username = "admin", password = "guess" })["ErrorMessage"]);
            Assert.Equal("User does not exist!", (string)Rig.Post("/access", new { username = "guest", password = "secret" })["ErrorMessage"]);

            // With an administrator in the list, only an administrator's username and password change it.
            var other = new { entries = new[] { new { username = "guest", password = "x", administrator = true } } };
            Assert.Equal("Access denied!", (string)Rig.Post("/users", other)["ErrorMessage"]);
            Assert.Equal("admin", (string)JObject.Parse(System.IO.File.ReadAllText(rig.File("User/auth.json")))["entries"][0]["username"]);
            // The administrator's username and password go beside the entries in the same body.
            Assert.True((bool)Rig.Post("/users", new { username = "admin", password = "secret", other.entries })["Success"]);
            Assert.Equal("guest", (string)JObject.Parse(System.IO.File.ReadAllText(rig.File("User/auth.json")))["entries"][0]["username"]);
        }

        [Fact]
        public void RefusalsAnswerAnErrorAndChangeNothing()
        {
            int mark = Output.Mark();
            // An empty body is refused, and the refusal is logged as a PelraRio.Exception.
            Assert.Equal("No Content Found", (string)Rig.Send(HttpMethod.Post, "/update", "")["ErrorMessage"]);
            Assert.Contains("PelraRio.Exception: No Content Found", Output.Since(mark));
            // PUT is refused even with a well-formed body.
            Assert.Equal("PUT is not Allowed!", (string)Rig.Send(HttpMethod.Put, "/update", "{\"body\":{}}")["ErrorMessage"]);
            Assert.Contains("PelraRio.Exception: PUT is not Allowed!", Output.Since(mark));

            object before = rig.Out("S-2.1", "VALUE");
            bool stored = (bool)Item("flag")["Value"];
            // A string where a boolean is expected fails, leaving both the output and the stored
            // value as they were.
            Assert.False((bool)Rig.Post("/update", new { Id = "flag", Value = "maybe" })["Success"]);
            Assert.Equal(before, rig.Out("S-2.1", "VALUE"));
            Assert.Equal(stored, (bool)Item("flag")["Value"]);
        }
    }

    /// <summary>A program started with the file of an earlier run, and its second category slot empty.</summary>
    public sealed class Restarted : IDisposable
    {
        /// <summary>
        /// An empty name for slot 2 and DEBUG low; Start waits until the saved file is in place.
        /// </summary>
        public readonly Rig Rig = new Rig(new[] { "Room", "", "Display" }, false);

        public Restarted()
        {
            // The saved file has to exist before Start, in the directory the processor reads from.
            Directory.CreateDirectory(Rig.File("User/ZENLETIX"));
            System.IO.File.WriteAllText(Rig.File("User/ZENLETIX/config.json"), Saved);
            Rig.Start();
        }

        /// <summary>A file as SaveConfig writes it, with values other than the defaults.</summary>
        public const string Saved = "{\"CategoryList\":[{\"ItemList\":[" +
            "{\"$type\":\"AlvaTia.Data.ConfigBooleanItem, ZENLETIX.ConfigurationSuiteLite\",\"Value\":false,\"Id\":\"flag\"}," +
            "{\"$type\":\"AlvaTia.Data.ConfigIntegerRangeItem, ZENLETIX.ConfigurationSuiteLite\",\"Value\":7,\"Id\":\"count\"}," +
            "{\"$type\":\"AlvaTia.Data.ConfigIntegerRangeItem, ZENLETIX.ConfigurationSuiteLite\",\"Value\":-3,\"Id\":\"offset\"}," +
            "{\"$type\":\"AlvaTia.Data.ConfigIPAddressItem, ZENLETIX.ConfigurationSuiteLite\",\"Value\":{\"IPAddress\":\"127.0.0.5\",\"IPPort\":8000},\"Id\":\"host\"}," +
            "{\"$type\":\"AlvaTia.Data.ConfigListItem, ZENLETIX.ConfigurationSuiteLite\",\"Value\":{\"Value\":\"C\",\"Index\":2},\"Id\":\"input\"}," +
            "{\"$type\":\"AlvaTia.Data.ConfigStringItem, ZENLETIX.ConfigurationSuiteLite\",\"Value\":\"Saved\",\"Id\":\"name\"}]}]}";

        public void Dispose()
        {
            Rig.Dispose();
        }
    }

    public class RestartTests : IClassFixture<Restarted>
    {
        private readonly Rig rig;

        public RestartTests(Restarted restarted)
        {
            rig = restarted.Rig;
        }

        [Fact]
        public void SavedValuesComeBack()
        {
            // Values are restored by Id: flag false gives 0, and offset -3 gives 65536 - 3 =
            // 65533.
            Assert.Equal((ushort)0, rig.Out("S-2.1", "VALUE"));
            Assert.Equal((ushort)7, rig.Out("S-2.2", "VALUE"));
            Assert.Equal((ushort)65533, rig.Out("S-2.3", "VALUE"));
            Assert.Equal("127.0.0.5", rig.Out("S-2.4", "IPADDRESS"));
            Assert.Equal((ushort)8000, rig.Out("S-2.4", "PORT"));
            // The list gives index 2 and value C as stored, not the default.
            Assert.Equal((ushort)2, rig.Out("S-2.5", "SELECTEDINDEX"));
            Assert.Equal("C", rig.Out("S-2.5", "SELECTEDVALUE"));
            lock (rig.Texts) Assert.Contains("name=Saved", rig.Texts);
        }

        [Fact]
        public void EmptySlotsAreSkippedAndKeysKeepSlotNumbers()
        {
            var categories = Rig.Data()["template"]["CategoryList"];
            // Slot 2 is left out, and slot 3 keeps id 3 rather than moving up to 2.
            Assert.Equal(new[] { "1", "3" }, categories.Select(c => (string)c["Id"]));
            Assert.Equal(new[] { "Room", "Display" }, categories.Select(c => (string)c["Description"]));
            var ids = categories.SelectMany(c => c["ItemList"]).Select(i => (string)i["Id"]).ToArray();
            // offset and host, which sit in slot 2, are absent; note is listed even though the
            // saved file lacks it.
            Assert.Equal(new[] { "flag", "count", "name", "input", "note" }, ids);
        }
    }

    public class StopTests
    {
        /// <summary>Any processor with the program's id, to ask the Registrar for its components.</summary>
        private class Probe : IProcessor
        {
            /// <summary>
            /// Id 1 is the processor id the Rig gives its program.
            /// </summary>
            public ushort Id { get { return 1; } }
            public string FilePath { get { return string.Empty; } }
            public string CWSRoot { get { return string.Empty; } }
            public void RegistrationFinished() { }
            public void DebugMessage(string msg) { }
        }

        [Fact]
        public void StoppingUnregistersEverythingAndClosesTheWebService()
        {
            // A Rig of its own, since this test stops it; Dispose stops it once more at the end of
            // the using block.
            using (var rig = new Rig(new[] { "Room" }, false).Start())
            {
                // Five item modules and two StringComponents are registered under processor 1.
                Assert.Equal(7, Registrar.GetMyComponents(new Probe()).Count);
                rig.Program.Stop();

                Assert.Empty(Registrar.GetMyComponents(new Probe()));
                var component = new StringComponent();
                component.Configure(1, "probe", 1, "Probe", "");
                // A component configured after Stop finds no processor for id 1.
                Assert.Null(Registrar.GetMyProcessor(component));
                Registrar.Unregister(component);
                // With the web service closed, the request fails.
                Assert.ThrowsAny<Exception>(() => Rig.Get("/data"));
            }
        }
    }
}
