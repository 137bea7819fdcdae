/*
 * Checks the data model on its own: when each kind of item counts as set, the rules for the
 * program list, how publishing and copying treat a template, and the JSON settings that carry item
 * types through a round trip. Each test builds its objects in place and shares nothing with the
 * others.
 */
using AlvaTia.Data;
using AlvaTia.Json;
using System.Linq;
using static AlvaTia.CrestronToolBoxUtil.ToolBoxComm;
using Newtonsoft.Json;
using Xunit;

namespace ZENLETIX.Tests
{
    public class ModelTests
    {
        [Fact]
        public void EachItemSaysWhetherItsValueIsSet()
        {
            // An optional string counts as set without a value, while a required one needs a
            // non-empty value.
            Assert.True(new ConfigStringItem(0) { IsValueOptional = true }.IsValueSet());
            Assert.False(new ConfigStringItem(0) { Value = string.Empty }.IsValueSet());
            Assert.True(new ConfigStringItem(0) { Value = "x" }.IsValueSet());
            // A boolean or integer item with no value is unset, and false counts as a value.
            Assert.False(new ConfigBooleanItem(0).IsValueSet());
            Assert.True(new ConfigBooleanItem(0) { Value = false }.IsValueSet());
            Assert.False(new ConfigIntegerRangeItem(0).IsValueSet());
            // An address item also needs its port.
            Assert.False(new ConfigIPAddressItem(0) { Value = new IPAddressValue { IPAddress = "127.0.0.1" } }.IsValueSet());
            Assert.True(new ConfigIPAddressItem(0) { Value = new IPAddressValue { IPAddress = "127.0.0.1", IPPort = 23 } }.IsValueSet());
            // A list value needs its Index even when it has a Value.
            Assert.False(new ConfigListItem(0) { Value = new ListValue { Value = "A" } }.IsValueSet());
            Assert.True(new ConfigListItem(0) { Value = new ListValue { Value = "A", Index = 0 } }.IsValueSet());
            Assert.False(new ConfigSettingsVC4DeviceMapping(0).IsValueSet());
            // A MAC in three dash-separated groups is refused, while six colon-separated groups
            // pass even in mixed case.
            Assert.False(new ConfigSettingsVC4DeviceMapping(0) { MACAddress = "00-11-22" }.IsValueSet());
            Assert.True(new ConfigSettingsVC4DeviceMapping(0) { MACAddress = "00:11:22:aa:BB:55" }.IsValueSet());
        }

        [Fact]
        public void ProgramsNeedATokenForAnHttpAddressAndEverySettingAndProgramSet()
        {
            // An http address counts as set only once an AuthToken is given.
            var programs = new ConfigPrograms { IPAddress = "http://127.0.0.1" };
            Assert.False(programs.IsValueSet());
            programs.AuthToken = "token";
            Assert.True(programs.IsValueSet());
            programs.Settings.Add(new ConfigSettingsTimeZone(0));
            // A setting without a Value makes the settings unset.
            Assert.False(programs.IsSettingsSet());
            programs.Settings[0] = new ConfigSettingsTimeZone(0) { Value = 4 };
            programs.ProgramList.Add(new ConfigProgram(0));
            Assert.True(programs.IsSettingsSet());
            // The settings are now set, yet the empty ConfigProgram just added makes the programs
            // unset again despite the token.
            Assert.False(programs.IsValueSet());
            Assert.False(new ConfigPrograms { IPAddress = "0.0.0.0" }.IsValueSet());
        }

        [Fact]
        public void PublishingCopiesTheTemplateWithoutEnteredValues()
        {
            var template = new ConfigTemplate();
            var category = new ConfigCategory(0) { Description = "Room" };
            category.ItemList.Add(new ConfigIntegerRangeItem(0) { Description = "Count", DefaultValue = 4, Value = 9 });
            category.ItemList.Add(new ConfigStringItem(0) { Description = "Name", Value = "Lobby", IsPassword = true });
            var address = new ConfigIPAddressItem(0) { DefaultValue = new IPAddressValue { IPAddress = "127.0.0.1", IPPort = 23 } };
            category.ItemList.Add(address);
            template.CategoryList.Add(category);
            template.Programs.Settings.Add(new ConfigSettingsVC4DeviceMapping(0) { ProgramSlot = ProgramSlots.Program02 });
            template.Programs.Settings.Add(new ConfigSettingsTimeZone(0) { ProgramSlot = ProgramSlots.Program03 });
            // IncrementVersion before Publish makes the published version 1.
            template.IncrementVersion();
            template.Publish();
            Assert.Equal(1, template.PublishedVersion);

            var copy = template.CreateCopy();
            // The copy gets an Id of its own.
            Assert.NotEqual(template.Id, copy.Id);
            var count = (ConfigIntegerRangeItem)copy.CategoryList[0].ItemList[0];
            // The description and default survive the copy; the entered Value 9 does not.
            Assert.Equal(new object[] { "Count", 4, null }, new object[] { count.Description, count.DefaultValue, count.Value });
            var name = (ConfigStringItem)copy.CategoryList[0].ItemList[1];
            Assert.True(name.IsPassword);
            // IsPassword is copied, but the entered text Lobby is not.
            Assert.Null(name.Value);
            var addressCopy = (ConfigIPAddressItem)copy.CategoryList[0].ItemList[2];
            // Changing the copy's port leaves the original at 23, so the copy's default address is
            // a separate object.
            addressCopy.DefaultValue.IPPort = 80;
            Assert.Equal(new object[] { "127.0.0.1", (ushort)23 }, new object[] { addressCopy.DefaultValue.IPAddress, address.DefaultValue.IPPort });
            // Settings keep their order and their program slots.
            Assert.Equal(new[] { ProgramSlots.Program02, ProgramSlots.Program03 }, copy.Programs.Settings.Select(s => s.ProgramSlot));

            // The VC4 instance name joins the building and room names with no separator.
            Assert.Equal("North101", new ConfigProject { BuildingName = "North", RoomName = "101" }.GetVC4ProgramInstanceName());
        }

        [Fact]
        public void TheJsonSettingsKeepItemTypesOnARoundTrip()
        {
            var template = new ConfigTemplate();
            var category = new ConfigCategory(0);
            category.ItemList.Add(new ConfigBooleanItem(0) { Value = true });
            category.ItemList.Add(new ConfigListItem(0) { Value = new ListValue { Index = 1, Value = "B" } });
            category.ItemList.Add(new ConfigIPAddressItem(0));
            template.CategoryList.Add(category);
            template.Programs.Settings.Add(new ConfigSettingsVC4TimeZone(0) { Value = 3 });

            // The serializer and deserializer settings are used as a pair, so the items and
            // settings come back as their own classes, which the casts below need.
            string json = JsonConvert.SerializeObject(template, ConfigSerializerSettingsFactory.Create());
            var back = JsonConvert.DeserializeObject<ConfigTemplate>(json, ConfigDeserializerSettingsFactory.Create());

            var items = back.CategoryList[0].ItemList;
            Assert.True(((ConfigBooleanItem)items[0]).Value);
            Assert.Equal("B", ((ConfigListItem)items[1]).Value.Value);
            Assert.IsType<ConfigIPAddressItem>(items[2]);
            Assert.Equal((ushort)3, ((ConfigSettingsVC4TimeZone)back.Programs.Settings[0]).Value);
        }
    }
}
