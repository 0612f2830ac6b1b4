namespace Pritatro.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Xunit;

    /// <summary>
    /// Tests of the cipher, address, filter, formatting, command and platform helpers.
    /// </summary>
    public class UtilTests
    {
        private const string Delta = "9E3779B9";

        [Fact]
        public void EncipherMatchesKnownVectorAndDecipherReversesIt()
        {
            uint[] encrypted = new uint[2];
            Util.Encipher(new uint[] { 0, 0 }, ref encrypted, "0 0 0 0", Delta);
            Assert.Equal(new uint[] { 0x41EA3A0A, 0x94BAA940 }, encrypted);

            string key = "00112233 44556677 8899AABB CCDDEEFF";
            Util.Encipher(new uint[] { 0x01234567, 0x89ABCDEF }, ref encrypted, key, Delta);
            uint[] plain = new uint[2];
            Util.Decipher(encrypted, ref plain, key, Delta);
            Assert.Equal(new uint[] { 0x01234567, 0x89ABCDEF }, plain);
        }

        [Fact]
        public void CipherRefusesEmptyKey()
        {
            uint[] result = new uint[2];
            Assert.Throws<ArgumentException>(() => Util.Encipher(new uint[] { 1, 2 }, ref result, string.Empty, Delta));
        }

        [Fact]
        public void IPAddressArithmetic()
        {
            IPAddress ip = Util.GetIPAddress(200, 0x0102C8);
            Assert.Equal("200.1.2.200", ip.ToString());
            byte networkID;
            int garlevikID;
            Util.GetNetwordIDAndGarlevikID(ip, out networkID, out garlevikID);
            Assert.Equal(200, networkID);
            Assert.Equal(0x0102C8, garlevikID);

            Assert.Equal(0x0A010203, Util.IPInNumber("10.1.2.3"));
            Assert.Equal("10.1.1.255", Util.PreviousIP("10.1.2.0"));
            Assert.Equal("9.255.255.255", Util.PreviousIP("10.0.0.0"));
            Assert.Equal("0.0.0.0", Util.PreviousIP("0.0.0.0"));
            Assert.Equal("11.1.2.3", Util.IncreaseNetNumber("10.1.2.3"));
            Assert.Equal("10.1.2.4", Util.GetInterfaceFromRadioIP("10.1.2.3"));
        }

        [Fact]
        public void AddressValidation()
        {
            Assert.True(Util.IsValidIP("10.1.2.3"));
            Assert.False(Util.IsValidIP("10.01.2.3"));
            Assert.False(Util.IsValidIP("::1"));
            Assert.False(Util.IsValidIP("text"));

            Assert.True(Util.ValidIP("10.0.0.255"));
            Assert.False(Util.ValidIP("10.0.0.256"));
            Assert.False(Util.ValidIP(null));

            Assert.True(Util.ValidMaskIP("255.255.240.0"));
            Assert.False(Util.ValidMaskIP("255.255.255.1"));
            Assert.False(Util.ValidMaskIP(string.Empty));

            Assert.True(Util.ValidPartialIP("10.1.", 4));
            Assert.True(Util.ValidPartialIP("10.1", 2));
            Assert.False(Util.ValidPartialIP("10.1.2", 2));
            Assert.False(Util.ValidPartialIP("10.300", 4));

            Assert.True(Util.ValidRouteMetric("9999"));
            Assert.False(Util.ValidRouteMetric("0"));
            Assert.False(Util.ValidRouteMetric("x"));

            Assert.True(Util.ValidPortNumber("80"));
            Assert.False(Util.ValidPortNumber("0"));
            Assert.False(Util.ValidPortNumber("x"));
            Assert.False(Util.ValidPortNumber(null));
        }

        [Fact]
        public void InputFiltersDropTheLastInvalidCharacter()
        {
            Assert.Equal("12", Util.IntOnly("12a"));
            Assert.Equal("12", Util.IntOnly("12"));
            Assert.Equal("1F", Util.HexOnly("1Fg"));
            Assert.Equal("1f", Util.HexOnly("1f"));

            Assert.Equal("1677721", Util.ValidID("16777216"));
            Assert.Equal("16777215", Util.ValidID("16777215"));
            Assert.Equal("0", Util.ValidID("12a"));
            Assert.Equal("9999999999", Util.ValidID("99999999999"));
#pragma warning disable CS0618
            Assert.Equal("6553", Util.ValidPortRange("65536"));
            Assert.Equal("80", Util.ValidPortRange("80"));
#pragma warning restore CS0618
            Assert.Equal("12", Util.ValidNetID("127"));
            Assert.Equal("126", Util.ValidNetID("126"));
            Assert.Equal("30", Util.ValidNetID("300"));
            Assert.Equal("24", Util.ValidGrpNetID("240"));
            Assert.Equal("225", Util.ValidGrpNetID("225"));
            Assert.Equal("22", Util.ValidPartialGrpNetID("22"));
            Assert.Equal("22", Util.ValidPartialGrpNetID("224"));
            Assert.Equal("1", Util.ValidNetID("1a"));
            Assert.Equal("22", Util.ValidGrpNetID("22a"));
            Assert.Equal("2", Util.ValidPartialGrpNetID("2a"));
#pragma warning disable CS0618
            Assert.Equal("8", Util.ValidPortRange("8a"));
#pragma warning restore CS0618
        }

        [Fact]
        public void IDRangeAndHexChecks()
        {
            Assert.True(Util.ValidID(65534, false));
            Assert.False(Util.ValidID(65535, false));
            Assert.True(Util.ValidID(65535, true));
            Assert.False(Util.ValidID(1, true));
            Assert.True(Util.ValidHex("0A1F"));
            Assert.False(Util.ValidHex("0A1G"));
            Assert.False(Util.ValidHex("0A1FG"));
        }

        [Fact]
        public void HexAndDebugCodeDecoding()
        {
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0xFF }, Util.StringToHexVal("0a 1B ff"));
            Assert.Null(Util.StringToHexVal("0A1"));
            Assert.Null(Util.StringToHexVal("0A"));
            Assert.Null(Util.StringToHexVal("0G1B"));
            Assert.Null(Util.StringToHexVal("0A1B2G"));

            Assert.Equal("Hi", Util.byteArrayDecimalToString(Encoding.Unicode.GetBytes("48-00-69")));

            Assert.True(Util.Compare(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(Util.Compare(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            Assert.False(Util.Compare(new byte[] { 1, 2 }, new byte[] { 1 }));
            Assert.False(Util.Compare(new byte[] { 1 }, new byte[] { 1, 2 }));
        }

        [Fact]
        public void DisplayFormatting()
        {
            Assert.Equal("001 01.234", Util.FormatTime(61234));
            Assert.Equal("-001 01.234", Util.FormatTime(-61234));
            Assert.Equal("000 00.500", Util.FormatTime(500));
            Assert.Equal("-000 30.000", Util.FormatTime(-30000));
            Assert.Equal(string.Empty, Util.FormatTime(0));
            Assert.Equal("000 00.000", Util.FormatTime(0, true));

            Assert.Equal("12 ms", Util.FormatPingResult(12));
            Assert.Equal(2005, Util.GetMilliSeconds(2, 5000));
            Assert.Equal(1, Util.GetMilliSeconds(0, 0));
            Assert.Equal(0, Util.GetMilliSeconds(0, 0, true));
            Assert.Equal(328.084, Util.MeterToFeet(100), 3);
            Assert.Equal("1234.57", Util.DoubleToStr(1234.5678, 2));
            Assert.Equal("Hello world", Util.FormatAllStringsUpperCase("hELLO wORLD"));
        }

        [Fact]
        public void DegreesShowHemisphereOrSign()
        {
            Assert.Equal("45° 30' 0\" N", Util.DegreeToDegreeMinSec(45.5, true, false));
            Assert.Equal("45° 30' 0\" S", Util.DegreeToDegreeMinSec(-45.5, true, false));
            Assert.Equal("122° 15' 0\" W", Util.DegreeToDegreeMinSec(-122.25, false, false));
            Assert.Equal("-122° 15' 0\"", Util.DegreeToDegreeMinSec(-122.25, false, true));
        }

        [Fact]
        public void ExecuteCommandReturnsExitCodeAndOutput()
        {
            string result;
            Assert.Equal(0, Util.ExecuteCommand("echo", "hello", out result));
            Assert.Equal("hello\n", result);
            Assert.Equal(3, Util.ExecuteCommand("sh", "-c \"exit 3\"", out result));
            Assert.Equal(0, Util.ExecuteCommand("echo", "hi", true, out result));
            Assert.Equal("hi\n", result);

            // More output, or error output, than a pipe holds must not block the command
            Task<int> large = Task.Run(() => Util.ExecuteCommand("sh", "-c \"seq 20000\"", true, out result));
            Assert.True(large.Wait(10000));
            Assert.EndsWith("19999\n20000\n", result);
            Task<int> error = Task.Run(() => Util.ExecuteCommand("sh", "-c \"seq 20000 >&2; echo done\"", out result));
            Assert.True(error.Wait(10000));
            Assert.Equal("done\n", result);
        }

        [Fact]
        public void ExecuteCommandThatCannotStartGivesMinusOne()
        {
            string result;
            Assert.Equal(-1, Util.ExecuteCommand("no-such-command-here", string.Empty, out result));
            Assert.Contains("no-such-command-here", result);
        }

        [Fact]
        public void PlatformChecks()
        {
            Assert.Equal(OperatingSystem.IsWindows(), Util.IsWindows());
            Assert.False(Util.IsApplicationRunningOnMono());
        }

        [Fact]
        public void DriverCheckFindsTheInstalledProduct()
        {
            string file = Path.GetTempFileName();
            try
            {
                Environment.SetEnvironmentVariable("WMI_PRODUCTS", file);
                File.WriteAllLines(file, new[] { "Other Tool|Someone", "Multi Channel Device Driver|Pritatro Solutions Inc." });
                Assert.True(Util.IsMCDDInstalled());
                File.WriteAllLines(file, new[] { "Other Tool|Someone", "Multi Channel Device Driver|Someone Else" });
                Assert.False(Util.IsMCDDInstalled());
            }
            finally
            {
                Environment.SetEnvironmentVariable("WMI_PRODUCTS", null);
                File.Delete(file);
            }
        }

        [Fact]
        public void AudioPayloadLength()
        {
            int length = 0;
            Assert.True(Util.ValidAudioPayload(ref length, new byte[] { 0, 0, 2, 1, 2, 3, 4 }));
            Assert.Equal(7, length);
            Assert.False(Util.ValidAudioPayload(ref length, new byte[] { 0, 0, 2, 1, 2, 3 }));
            Assert.Equal(7, length);
            Assert.False(Util.ValidAudioPayload(ref length, new byte[] { 0, 0, 2 }));
            Assert.Equal(0, length);
            byte[] data = new byte[515];
            data[1] = 1;
            Assert.True(Util.ValidAudioPayload(ref length, data));
            Assert.Equal(515, length);
        }
    }
}
