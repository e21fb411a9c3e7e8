/*
 * Exercises RegistryKeyHandle's hive-and-path calls on HKLM under the test key. The tests cover
 * case-insensitive value-name lookup, parsing a DWORD from a string of digits, and round-tripping
 * a value above int.MaxValue. They also cover the exception for deleting a missing value and the
 * defaults that empty key or value names give.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace LEDControlApp.Tests
{
    public class RegistryKeyHandleTests : CleanRegistry
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// handle.
        /// </summary>
        private readonly RegistryKeyHandle handle = new RegistryKeyHandle();

        [Fact]
        public void ValueNamesMatchIgnoringCase()
        {
            handle.WriteDwordValue(RegistryHive.LocalMachine, TestKey, "AudioLedMode", 2);

            Assert.True(handle.IsValueNameExist(RegistryHive.LocalMachine, TestKey, "audioledmode"));
            Assert.False(handle.IsValueNameExist(RegistryHive.LocalMachine, TestKey, "RearPanelLedMode"));
        }

        [Fact]
        public void ReadDwordValueParsesDigitsAndGivesZeroForAMissingValue()
        {
            // Stored as a string, so the DWORD read has to parse "42" into 42.
            handle.WriteStringValue(RegistryHive.LocalMachine, TestKey, "Digits", "42");
            uint value;

            handle.ReadDwordValue(RegistryHive.LocalMachine, TestKey, "Digits", out value);
            Assert.Equal(42u, value);

            // A missing name gives 0 instead of an exception.
            handle.ReadDwordValue(RegistryHive.LocalMachine, TestKey, "Missing", out value);
            Assert.Equal(0u, value);
        }

        [Fact]
        public void DwordValuesWithTheHighBitSetRoundTrip()
        {
            // 0xFFFFFFFE has the high bit set and is above int.MaxValue, yet it comes back as the
            // same uint.
            handle.WriteDwordValue(RegistryHive.LocalMachine, TestKey, "High", 0xFFFFFFFE);
            uint value;

            handle.ReadDwordValue(RegistryHive.LocalMachine, TestKey, "High", out value);

            Assert.Equal(0xFFFFFFFEu, value);
        }

        [Fact]
        public void DeleteValueOfAMissingNameThrows()
        {
            // The key exists but the value does not, so the ArgumentException comes from the
            // missing name.
            handle.CreateSubKey(RegistryHive.LocalMachine, TestKey);

            Assert.Throws<ArgumentException>(() => handle.DeleteValue(RegistryHive.LocalMachine, TestKey, "Missing"));
        }

        [Fact]
        public void EmptyNamesReturnTheDefaults()
        {
            handle.WriteStringValue(RegistryHive.LocalMachine, TestKey, "Text", "x");
            string text;
            uint value;

            // An empty value name gives string.Empty and an empty key path gives 0. Both existence
            // checks give false even though TestKey holds "Text".
            handle.ReadStringValue(RegistryHive.LocalMachine, TestKey, "", out text);
            handle.ReadDwordValue(RegistryHive.LocalMachine, "", "Text", out value);

            Assert.Equal(string.Empty, text);
            Assert.Equal(0u, value);
            Assert.False(handle.IsSubkeyExist(RegistryHive.LocalMachine, ""));
            Assert.False(handle.IsValueNameExist(RegistryHive.LocalMachine, TestKey, ""));
        }
    }
}
