/*
 * Tests AppConfigRepository against a config file written for each test. It covers typed reads of
 * app settings, connection strings and a declared custom section, and writes that persist to the
 * file. It also covers what each reader does on a missing or unparsable key, and number parsing
 * under a comma culture. Checks after a write open a new repository on the same file, so the value
 * must have reached the file and not only the instance.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using Xunit;
using ZendeBex.Configuration;
using ZendeBex.Log;

namespace Octave.Tests.ZendeBex
{
    // AppConfigRepository over an exe's .config.
    public class ConfigurationTests
    {
        /// <summary>
        /// The settings give each reader something to parse: an int, a double, an enum name, an ISO
        /// 8601 duration of 30 seconds, a plain string, an empty value and an unparsable one. The
        /// section entry declares a section of type AppSettingsSection, so GetSection and
        /// TryGetSection can find it.
        /// </summary>
        private static string WriteConfig() => TestConfig.Write(
            new Dictionary<string, string>
            {
                ["Port"] = "8080", ["Ratio"] = "2.5", ["Day"] = "Friday", ["Wait"] = "PT30S",
                ["Name"] = "octave", ["Empty"] = "", ["Bad"] = "x"
            },
            "<connectionStrings><add name=\"Db\" connectionString=\"Server=db\"/></connectionStrings>" +
            "<AppSettingsSection><add key=\"inner\" value=\"v\"/></AppSettingsSection>",
            "<section name=\"AppSettingsSection\" type=\"System.Configuration.AppSettingsSection, System.Configuration, " +
            "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\"/>");

        private static IConfigRepository Open(string exe) => new AppConfigRepository(exe, new LoggerFactory());

        [Fact]
        public void Repository_ReadsTypedValuesAndSections_AndWritesAValueBack()
        {
            var exe = WriteConfig();
            var repository = Open(exe);

            Assert.True(repository.TryGetValue("Port", out int port));
            Assert.Equal(8080, port);
            Assert.True(repository.TryGetValue("Day", out DayOfWeek day));
            Assert.Equal(DayOfWeek.Friday, day);
            Assert.True(repository.TryGetValue("Wait", out TimeSpan wait));
            Assert.Equal(TimeSpan.FromSeconds(30), wait);
            Assert.Equal(2.5, repository.ReadPrimitiveValue<double>("Ratio"));
            // The tuple readers return the value together with whether it was read from the file,
            // here true for both.
            Assert.Equal(Tuple.Create(DayOfWeek.Friday, true), repository.ReadEnumValue("Day", null, DayOfWeek.Monday));
            Assert.Equal(Tuple.Create(TimeSpan.FromSeconds(30), true), repository.ReadTimespan("Wait", null, TimeSpan.Zero));
            // These keys live only in the file the repository was opened on, not in the test host's own config.
            Assert.Equal("octave", repository.ReadString("Name"));
            Assert.Equal(Tuple.Create("", true), repository.ReadStringValue("Empty", null));
            Assert.Equal(Tuple.Create("Server=db", true), repository.ReadConnectionString("Db"));
            Assert.Equal("v", repository.GetSection<AppSettingsSection>().Settings["inner"].Value);
            Assert.True(repository.TryGetSection(out AppSettingsSection section));
            Assert.Equal("v", section.Settings["inner"].Value);

            Assert.True(repository.WriteValue("Name", "changed", false, null));
            Assert.Equal("changed", Open(exe).ReadString("Name"));
            // The write changes only the opened file; the test host's own app settings still lack
            // the key.
            Assert.Null(ConfigurationManager.AppSettings["Name"]);
            Assert.True(repository.WriteConnectionString("Db", "Server=other", null));
            Assert.Equal(Tuple.Create("Server=other", true), Open(exe).ReadConnectionString("Db"));
        }

        [Fact]
        public void MissingOrBadValues_FallBackOrThrowAsEachReaderPromises()
        {
            var repository = Open(WriteConfig());

            Assert.False(repository.TryGetValue("Nope", out int value, 7));
            Assert.Equal(7, value);
            // TryGetValue returns false with the given default for a missing key, but throws for a
            // present value that does not parse.
            Assert.Throws<FormatException>(() => repository.TryGetValue("Bad", out int _));
            Assert.Throws<MissingFieldException>(() => repository.ReadPrimitiveValue<int>("Nope"));
            // Without a default, ReadPrimitiveValue throws MissingFieldException for an absent key
            // and an ArgumentException wrapping the FormatException for a bad value. With a
            // default, both cases return the default and false.
            Assert.IsType<FormatException>(Assert.Throws<ArgumentException>(() => repository.ReadPrimitiveValue<int>("Bad")).InnerException);
            Assert.Equal(Tuple.Create(5, false), repository.ReadPrimitiveValue("Bad", 5));
            Assert.Equal(Tuple.Create(5, false), repository.ReadPrimitiveValue("Nope", 5));
            Assert.Equal(Tuple.Create(DayOfWeek.Monday, false), repository.ReadEnumValue("Bad", new LoggerFactory().GetLogger("cfg", null), DayOfWeek.Monday));
            // ReadString has no default and throws for a missing key, while ReadStringValue and
            // ReadConnectionString fall back to the default they are given.
            Assert.Throws<ArgumentException>(() => repository.ReadString("Nope"));
            Assert.Equal(Tuple.Create("def", false), repository.ReadStringValue("Nope", null, "def"));
            Assert.Equal(Tuple.Create("def", false), repository.ReadConnectionString("Nope", "def"));
            // "8080" does not parse as a time span, so the reader returns the one-second default
            // with false.
            Assert.Equal(Tuple.Create(TimeSpan.FromSeconds(1), false), repository.ReadTimespan("Port", new LoggerFactory().GetLogger("cfg", null), TimeSpan.FromSeconds(1)));
            Assert.False(repository.TryGetSection(out AppSettingsSection section, null, "NoSuchSection"));
        }

        /// <summary>The file's numbers are read the same whatever the machine's culture.</summary>
        [Fact]
        public void DecimalSettings_AreReadTheSameUnderACommaCulture()
        {
            var repository = Open(WriteConfig());
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as decimal separator, so parsing "2.5" with the current culture
            // would not give 2.5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(repository.TryGetValue("Ratio", out double ratio));
                Assert.Equal((2.5, 2.5, Tuple.Create(2.5, true)), (ratio, repository.ReadPrimitiveValue<double>("Ratio"), repository.ReadPrimitiveValue("Ratio", null, 0.0)));
            }
            finally
            {
                // CurrentCulture belongs to the thread, so it is restored even when an assertion
                // fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// An existing key is updated whatever createIfNotExist says. A new key is added only when
        /// it is true; otherwise WriteValue returns false and the key stays absent.
        /// </summary>
        [Theory]
        [InlineData("Name", false, true, "changed")]
        [InlineData("New", true, true, "changed")]
        [InlineData("New", false, false, null)]
        public void WriteValue_UpdatesOrAddsOnlyWhenAllowed(string key, bool createIfNotExist, bool written, string expected)
        {
            var exe = WriteConfig();

            Assert.Equal(written, Open(exe).WriteValue(key, "changed", createIfNotExist, null));
            // For the key that was never added, ReadStringValue returns null with false.
            Assert.Equal(Tuple.Create(expected, written), Open(exe).ReadStringValue(key, null));
        }
    }
}
