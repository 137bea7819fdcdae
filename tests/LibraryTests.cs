/*
 * Exercises the library directly, without a SIMPL program: the static Registrar's pairing of one
 * processor with its components, component state updates from web items, and a ConfigProcessor
 * loading its file. Components register themselves when they are configured, so each Registrar
 * test unregisters what it made in a finally block, leaving the shared Registrar empty for the
 * tests after it. Each ConfigProcessor test runs in a fresh temporary directory and configures the
 * processor before RegistrationFinished, the call after which it has loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlvaTia.Data;
using Newtonsoft.Json.Linq;
using PelraRio;
using Xunit;
using ZENLETIX.ConfigurationSuiteLite.Library;
using ZENLETIX.ConfigurationSuiteLite.Library.Components;
using ZENLETIX.ConfigurationSuiteLite.Library.Model;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;

namespace ZENLETIX.Tests
{
    public class RegistrarTests
    {
        /// <summary>
        /// Configures a StringComponent in category 1 whose description is its id and whose default
        /// text is empty; configuring it is what registers it with the Registrar.
        /// </summary>
        private static StringComponent Text(ushort processorId, string id)
        {
            var component = new StringComponent();
            component.Configure(processorId, id, 1, id, string.Empty);
            return component;
        }

        private static ConfigProcessor Processor(ushort id)
        {
            var processor = new ConfigProcessor();
            processor.Configure(id, "x.json", string.Empty, new StringList());
            return processor;
        }

        [Fact]
        public void OneProcessorAndThirtyComponentsAtMost()
        {
            // Thirty-one components for processor 60, one more than the thirty the test expects
            // the Registrar to keep.
            var components = Enumerable.Range(0, 31).Select(i => Text(60, "c" + i)).ToList();
            var first = Processor(60);
            // The second processor, with id 61, shows that only the first is kept: a lookup for a
            // component of id 61 finds nothing, and the second is never unregistered.
            var second = Processor(61);
            try
            {
                Assert.Equal(30, Registrar.GetMyComponents(first).Count);
                Assert.Same(first, Registrar.GetMyProcessor(components[0]));
                Assert.Null(Registrar.GetMyProcessor(Text(61, "c0")));
            }
            finally
            {
                // Unregister is called for all 31 components, including the one that was not kept.
                components.ForEach(Registrar.Unregister);
                Registrar.Unregister(first);
            }
        }

        [Fact]
        public void DuplicateOrEmptyIdsAreNotAddedAndComponentsAreFoundByProcessorId()
        {
            var kept = Text(62, "same");
            var duplicate = Text(62, "same");
            var empty = Text(62, string.Empty);
            var other = Text(63, "other");
            // The processor is configured after its components, yet the lookup finds them by
            // processor id 62, while the component under id 63 stays out of its list.
            var processor = Processor(62);
            try
            {
                // Of the two components with the same id only the first is listed, and the one
                // with the empty id is not listed at all.
                Assert.Equal(new IComponent[] { kept }, Registrar.GetMyComponents(processor));
                Registrar.Unregister(kept);
                Assert.Empty(Registrar.GetMyComponents(processor));
            }
            finally
            {
                // The duplicate and the empty-id component were never added, so only the other
                // component and the processor need unregistering.
                Registrar.Unregister(other);
                Registrar.Unregister(processor);
            }
        }

        [Fact]
        public void PositionComesFromTheSymbolName()
        {
            // The test expects 112 from S-1.12, which is its digits with the dot dropped, and
            // long.MinValue for a symbol that has no digits.
            Assert.Equal(112, new BooleanComponent { SymbolID = "S-1.12" }.Position);
            Assert.Equal(long.MinValue, new BooleanComponent { SymbolID = "Processor" }.Position);
        }
    }

    public class ComponentTests
    {
        [Fact]
        public void ListDefaultIndexIsOneBased()
        {
            var list = new ListComponent();
            list.Configure(64, "list", 1, "List", 1, new StringList { { 1, "A" }, { 2, "B" } });
            // Unregistered at once, because only the state set by Configure is checked and the
            // static Registrar must not keep it into later tests.
            Registrar.Unregister(list);
            var value = ((ConfigListItem)list.State).Value;
            // The default 1 counts from one, so it picks the first entry: index 0, value A.
            Assert.Equal(0, value.Index);
            Assert.Equal("A", value.Value);
        }

        [Fact]
        public void AnIPOrListValueLackingAKeyLeavesTheValue()
        {
            var address = new IPAddressComponent();
            var addressState = (ConfigIPAddressItem)address.State;
            addressState.Id = "host";
            addressState.Value = new IPAddressValue { IPAddress = "127.0.0.1", IPPort = 23 };
            // The JSON lacks IPPort, so the whole value stays as it was, address included.
            address.UpdateItem(new WebConfigItem { Id = "host", Value = JObject.Parse("{\"IPAddress\":\"127.0.0.2\"}") });
            Assert.Equal("127.0.0.1", addressState.Value.IPAddress);

            var list = new ListComponent();
            var listState = (ConfigListItem)list.State;
            listState.Id = "input";
            listState.Value = new ListValue { Index = 1, Value = "B" };
            // Without a Value beside the Index, the stored Index 1 is kept.
            list.UpdateItem(new WebConfigItem { Id = "input", Value = JObject.Parse("{\"Index\":0}") });
            Assert.Equal(1, listState.Value.Index);
        }

        [Fact]
        public void AStoredItemOfAnotherTypeIsIgnored()
        {
            var count = new IntegerComponent();
            var state = (ConfigIntegerRangeItem)count.State;
            state.Id = "count";
            state.Value = 5;
            // The Id matches, but a string item sent to an integer component must leave the stored
            // 5 in place.
            count.UpdateItem(new ConfigStringItem(0) { Id = "count", Value = "7" });
            Assert.Equal(5, state.Value);
        }
    }

    public class ConfigProcessorTests
    {
        /// <summary>
        /// Configures a processor (id 70, root zenletix) in a directory of its own, where User/x.json holds
        /// the contents when they are given, and lets it load.
        /// </summary>
        private static void Load(string file, string contents, StringList categories, Action<string, ConfigProcessor> check)
        {
            string previous = Environment.CurrentDirectory;
            // Files are written and read relative to the current directory, so a fresh directory
            // for each load keeps runs apart.
            Environment.CurrentDirectory = Directory.CreateTempSubdirectory("zenletix").FullName;
            if (contents != null)
            {
                Directory.CreateDirectory("User");
                File.WriteAllText("User/x.json", contents);
            }
            // Sets the same port variable that Rig sets for the web service.
            Environment.SetEnvironmentVariable("CWS_PORT", "18089");
            var processor = new ConfigProcessor();
            try
            {
                processor.Configure(70, file, "zenletix", categories);
                ((IProcessor)processor).RegistrationFinished();
                check(Environment.CurrentDirectory, processor);
            }
            finally
            {
                processor.Dispose();
                Environment.CurrentDirectory = previous;
            }
        }

        [Fact]
        public void TenCategoriesAreKeptAndAComponentOfAnotherIsInNone()
        {
            // Registered before the processor exists, one in category 10 and one in category 11.
            new IntegerComponent { SymbolID = "S-3.1" }.Configure(70, "kept", 10, "Kept", 1, 0, 9);
            new IntegerComponent { SymbolID = "S-3.2" }.Configure(70, "dropped", 11, "Dropped", 1, 0, 9);
            var categories = new StringList();
            for (ushort i = 1; i <= 12; i++) categories.Add(i, "C" + i);

            Load("config.json", null, categories, (root, processor) =>
            {
                var template = ((IWebConfigListener)processor).GetData();
                // Of the twelve category names, only ids 1 to 10 reach the template, so the
                // component in category 11 belongs to no category.
                Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), template.CategoryList.Select(c => c.Id));
                Assert.Equal(new[] { "kept" }, template.CategoryList.SelectMany(c => c.ItemList).Select(i => i.Id));
                Assert.True(processor.Ready);
            });
        }

        [Fact]
        public void AnUnreadableFileGivesTheDefaultsAndAUserPathLandsUnderUser()
        {
            var seen = new List<ushort>();
            var count = new IntegerComponent { SymbolID = "S-3.1" };
            // Subscribed before Configure so that every state update is recorded.
            count.OnStateUpdate += (sender, e) => seen.Add(e.Payload);
            count.Configure(70, "count", 1, "Count", 40, 0, 100);

            // A backslash path with an upper-case USER, and a file whose text is not JSON.
            Load(@"\USER\x.json", "not a template", new StringList { { 1, "Room" } }, (root, processor) =>
            {
                // Exactly one update arrives, carrying the default 40, because the file gave no
                // values.
                Assert.Equal(new ushort[] { 40 }, seen);
                string text = File.ReadAllText(Path.Combine(root, "User", "x.json"));
                // The unreadable file has been replaced by the default template.
                Assert.Equal(40, (int)JObject.Parse(text)["CategoryList"][0]["ItemList"][0]["DefaultValue"]);
            });
        }
    }
}
