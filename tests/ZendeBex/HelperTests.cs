/*
 * Pins the observable rules of shared helpers with plain in-memory calls. These cover checksums
 * over a fixed input, string parsing that returns null or throws on bad input, Json.NET attribute
 * converters, switch-style argument parsing, query appending, retry with growing delays, a bounded
 * queue and hex-length constants. Each test builds its own helper objects and checks exact
 * outputs, so a changed rule shows up as a precise mismatch.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;
using ZendeBex.CommonTools;
using ZendeBex.NetUtilities;
using ZendeBex.NetUtilities.Convert;

namespace Octave.Tests.ZendeBex
{
    // The helpers whose rules the jobs rest on.
    public class HelperTests
    {
        /// <summary>
        /// Each case pairs an initial register value with the expected 16-bit result over the ASCII
        /// bytes of "123456789".
        /// </summary>
        [Theory]
        [InlineData(InitialCrcValue.Zeros, 0x31C3)]
        [InlineData(InitialCrcValue.NonZero1, 0x29B1)]
        [InlineData(InitialCrcValue.NonZero2, 0xE5CC)]
        public void Crc16Ccitt_MatchesTheStandardCheckValues(InitialCrcValue initial, int check)
        {
            var crc = new Crc16Ccitt(initial);
            var data = Encoding.ASCII.GetBytes("123456789");

            Assert.Equal((ushort)check, crc.ComputeChecksum(data));
            // The byte form must equal BitConverter's bytes of the same value, so it follows the
            // host's byte order.
            Assert.Equal(BitConverter.GetBytes((ushort)check), crc.ComputeChecksumBytes(data));
        }

        [Fact]
        public void ConvertString_ParsesAndFormatsByItsRules()
        {
            // Hex digits are accepted in either case.
            Assert.Equal(new byte[] { 0x0A, 0xFF }, ConvertString.ConverHexStringToBytes("0aFF"));
            // With an odd length, the trailing lone digit is dropped, so "ABC" yields the single
            // byte 0xAB.
            Assert.Equal(new byte[] { 0xAB }, ConvertString.ConverHexStringToBytes("ABC"));
            // Non-hex text gives null instead of an exception.
            Assert.Null(ConvertString.ConverHexStringToBytes("ZZ"));
            // Formatting writes lowercase hex.
            Assert.Equal("0aff", ConvertString.ConvertBytesToHexString(new byte[] { 0x0A, 0xFF }));
            Assert.Equal(true, ConvertString.ConvertToBoolean("True"));
            // Only boolean text is accepted; "yes" gives null.
            Assert.Null(ConvertString.ConvertToBoolean("yes"));
            Assert.Equal(-12, ConvertString.ConvertToInt("-12"));
            // A value beyond the int range gives null rather than an overflow.
            Assert.Null(ConvertString.ConvertToInt("99999999999"));
            // With the HexNumber style, "1F" reads as 31.
            Assert.Equal(0x1F, ConvertString.ConvertToInt("1F", System.Globalization.NumberStyles.HexNumber));
            Assert.Equal(new[] { 1, 2 }, ConvertString.ToIntegers(new[] { "1", "2" }));
            // One bad element makes the whole result null, not a partial array.
            Assert.Null(ConvertString.ToIntegers(new[] { "1", "x" }));
            // Enum names are matched without regard to case.
            Assert.Equal(DayOfWeek.Friday, ConvertString.ParseEnum<DayOfWeek>("friday"));
            // A numeric string that is not a defined member throws OverflowException, while an
            // unknown name throws ArgumentException.
            Assert.Throws<OverflowException>(() => ConvertString.ParseEnum<DayOfWeek>("99"));
            Assert.Throws<ArgumentException>(() => ConvertString.ParseEnum<DayOfWeek>("Someday"));
            // Nested lists are written as nested brackets, and a null element is written as null.
            Assert.Equal("[[1,2],3,null]", ConvertString.ArrayToString(new List<object> { new List<int> { 1, 2 }, 3, null }));
            Assert.Equal("[]", ConvertString.ArrayToString(new string[0]));
            // Keys and values are trimmed, so "a = 1" gives key a. The repeated key a collects
            // both values, and the indexer joins them as "1,3".
            var pairs = ConvertString.GetNameValueCollection("a = 1,b=2,a=3", new[] { ',' });
            Assert.Equal(new[] { "1,3", "2" }, new[] { pairs["a"], pairs["b"] });
            // An item without '=' makes the whole parse return null.
            Assert.Null(ConvertString.GetNameValueCollection("a=1,b", new[] { ',' }));
            // JSON integers come back as long, hence 2L.
            Assert.Equal(2L, ConvertString.JsonStringToDictionary("{\"n\":2}")["n"]);
            // A JSON null document throws InvalidOperationException, while blank input throws
            // ArgumentNullException.
            Assert.Throws<InvalidOperationException>(() => ConvertString.JsonStringToDictionary("null"));
            Assert.Throws<ArgumentNullException>(() => ConvertString.JsonStringToDictionary(" "));
        }

        /// <summary>
        /// Each field uses one converter and a fixed value, so the serialized text can be compared
        /// exactly.
        /// </summary>
        private class Record
        {
            /// <summary>
            /// This converter writes uppercase hex, unlike ConvertBytesToHexString above.
            /// </summary>
            [JsonConverter(typeof(ByteArrayToHexStringJsonConvertor))] public byte[] Bytes = { 0x0A, 0xFF };
            [JsonConverter(typeof(TypeJsonConverter))] public Type Kind = typeof(string);
            /// <summary>
            /// The format string reaches the converter through the attribute, so only the date part
            /// is written and the 10:00 time is dropped.
            /// </summary>
            [JsonConverter(typeof(DateTimeJsonConverter), "yyyy-MM-dd")] public DateTime Day = new DateTime(2024, 3, 9, 10, 0, 0);
            [JsonConverter(typeof(NameValueCollectionConverter))] public NameValueCollection Pairs = new NameValueCollection { { "a", "1" }, { "b", "2" } };
        }

        /// <summary>
        /// A generic type checks that the converter writes Type.FullName. That name contains
        /// quotes-free but bracketed, assembly-qualified type arguments, which JsonConvert.ToString
        /// escapes for the expected text.
        /// </summary>
        private class GenericRecord
        {
            [JsonConverter(typeof(TypeJsonConverter))] public Type Kind = typeof(List<int>);
        }

        [Fact]
        public void JsonConverters_WriteTheirFormats_AndReadBackNameValuePairs()
        {
            Assert.Equal("{\"Bytes\":\"0AFF\",\"Kind\":\"System.String\",\"Day\":\"2024-03-09\",\"Pairs\":{\"a\":\"1\",\"b\":\"2\"}}",
                JsonConvert.SerializeObject(new Record()));
            Assert.Equal("{\"Kind\":" + JsonConvert.ToString(typeof(List<int>).FullName) + "}", JsonConvert.SerializeObject(new GenericRecord()));
            // The numeric value "n" is skipped, and the string pairs keep their order.
            var pairs = JsonConvert.DeserializeObject<NameValueCollection>("{\"a\":\"1\",\"n\":5,\"b\":\"2\"}", new NameValueCollectionConverter());
            Assert.Equal(new[] { "a=1", "b=2" }, pairs.AllKeys.Select(k => k + "=" + pairs[k]));
            // Reading a Record back fails with NotSupportedException, so at least one of its
            // converters only writes.
            Assert.Throws<NotSupportedException>(() => JsonConvert.DeserializeObject<Record>("{\"Bytes\":\"0AFF\"}"));
        }

        /// <summary>
        /// An empty expected string marks a parse that must fail. A switch without a following
        /// value gets "". In the second case, "stray" follows 8080, which is already port's value,
        /// and that rejects the whole line.
        /// </summary>
        [Theory]
        [InlineData("/port 8080 /verbose /name meter /last", "port=8080;verbose=;name=meter;last=")]
        [InlineData("/port 8080 stray", "")]
        public void CommandLineArguments_PairsSwitchesWithValues(string commandLine, string expected)
        {
            var arguments = new CommandLineArguments();

            // ParseCommandLine reports success as a boolean.
            Assert.Equal(expected != "", arguments.ParseCommandLine(commandLine.Split(' ')));
            foreach (var pair in expected.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
                Assert.Equal(pair[1], arguments.GetArgumentValue(pair[0]));
            // A failed parse keeps no arguments at all, not even the port that came before the
            // stray token.
            Assert.Equal(expected != "", arguments.ContainsArgument("port"));
        }

        [Fact]
        public void CommandLineArguments_TypedReadsRejectMissingOrBadValues()
        {
            var arguments = new CommandLineArguments();
            // "/flag" has no value, and "80x" is not a number.
            arguments.ParseCommandLine(new[] { "/port", "80x", "/count", "3", "/flag" });

            Assert.Equal(3, arguments.GetTypedArgumentValue<int>("count"));
            // A switch that is present with an empty value falls back to the given default.
            Assert.Equal(9, arguments.GetTypedArgumentValue("flag", 9));
            Assert.Equal(9, arguments.GetOptionalTypedArgumentValue("missing", 9));
            Assert.Throws<ArgumentException>(() => arguments.GetTypedArgumentValue<int>("missing"));
            // A value that cannot be converted throws in both the required and the optional read;
            // the optional form defaults only when the switch is absent.
            Assert.Throws<ArgumentException>(() => arguments.GetTypedArgumentValue<int>("port"));
            Assert.Throws<ArgumentException>(() => arguments.GetOptionalTypedArgumentValue<int>("port"));
        }

        [Fact]
        public void UriQueryHelper_AppendsOneQueryParameter()
        {
            // The single parameter is appended after '?'.
            Assert.Equal("http://meter/read?id=7", new UriQueryHelper().AddQueryString("http://meter/read", "id", "7"));
        }

        /// <summary>
        /// Cases: with failures 2 and retries 3, two throws are followed by success on the third
        /// call, which returns "abc".Length = 3. With 5 and 3, all three calls throw and their
        /// messages are gathered. With retries 0, the action never runs and the AggregateException
        /// has no inner exceptions.
        /// </summary>
        [Theory]
        [InlineData(2, 3, 3, true)]
        [InlineData(5, 3, 3, false)]
        [InlineData(0, 0, 0, false)]
        public async Task RetryHelper_RetriesUntilSuccessOrGivesAllFailures(int failures, int retries, int expectedCalls, bool succeeds)
        {
            var calls = 0;
            // The first `failures` calls throw messages numbered from 1; after that, the call
            // returns the input's length.
            Func<string, int> action = s => ++calls <= failures ? throw new InvalidOperationException("try " + calls) : s.Length;

            // A 1 ms starting delay with factor 2 keeps the waits between attempts short.
            var task = RetryHelper.RetryAction(action, "abc", TimeSpan.FromMilliseconds(1), retries, 2);

            if (succeeds)
                Assert.Equal(3, await task);
            else
                Assert.Equal(Enumerable.Range(1, expectedCalls).Select(i => "try " + i),
                    (await Assert.ThrowsAsync<AggregateException>(() => task)).InnerExceptions.Select(e => e.Message));
            Assert.Equal(expectedCalls, calls);
        }

        /// <summary>
        /// With size 3, enqueuing 1 to 5 keeps 3,4,5. With size 0, nothing is kept.
        /// </summary>
        [Theory]
        [InlineData(3u, "3,4,5")]
        [InlineData(0u, "")]
        public void FixedSizedConcurrentQueue_DropsTheOldestItemsBeyondItsSize(uint size, string kept)
        {
            var queue = new FixedSizedConcurrentQueue<int>(size);
            for (var i = 1; i <= 5; i++) queue.Enqueue(i);

            Assert.Equal(kept, string.Join(",", queue));
        }

        [Theory]
        [InlineData(1, HexSizeToByteSize.ONE_BYTE_HEX_SIZE, HexSizeToByteSize.BYTE_SIZE_HEX)]
        [InlineData(2, HexSizeToByteSize.TWO_BYTE_HEX_SIZE, HexSizeToByteSize.SHORT_SIZE_HEX)]
        [InlineData(4, HexSizeToByteSize.FOUR_BYTE_HEX_SIZE, HexSizeToByteSize.INT_SIZE_HEX)]
        [InlineData(8, HexSizeToByteSize.EIGHT_BYTE_HEX_SIZE, HexSizeToByteSize.ULONG_SIZE_HEX)]
        public void HexSizeToByteSize_IsTheHexTextLengthOfThatManyBytes(int bytes, int hexSize, int typeHexSize)
        {
            // 0xFF bytes keep every byte at two hex characters, so the length is exactly 2 ×
            // bytes.
            var hex = ConvertString.ConvertBytesToHexString(Enumerable.Repeat((byte)0xFF, bytes).ToArray());

            Assert.Equal(hex.Length, hexSize);
            Assert.Equal(hex.Length, typeHexSize);
            // Parsing that many hex characters must give back exactly `bytes` bytes.
            Assert.Equal(bytes, ConvertString.ConverHexStringToBytes(hex.Substring(0, hexSize)).Length);
        }
    }
}
