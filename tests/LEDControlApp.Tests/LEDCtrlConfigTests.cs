/*
 * Checks that LEDCtrlConfig stores the audio and rear-panel LED modes as DWORD values under the
 * LED key and reads them back. It also checks that construction on an empty key writes LedOn for
 * both modes. A write equal to the cached mode leaves the registry alone until Refresh rereads it.
 */
using Microsoft.Win32;
using Xunit;

namespace LEDControlApp.Tests
{
    public class LEDCtrlConfigTests : CleanRegistry
    {
        /// <summary>
        /// Fails the test unless the value is stored as a DWORD, then returns the boxed value so
        /// callers can compare it with an int.
        /// </summary>
        private static object Stored(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(LedKey))
            {
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind(name));
                return key.GetValue(name);
            }
        }

        [Fact]
        public void AudioLedModeIsWrittenAndReadBack()
        {
            // Separate instances write and read, so the mode has to pass through the registry
            // rather than an instance field.
            new LEDCtrlConfig().WriteAudioLedMode(AudioLedMode.LedTempo);

            // The start value differs from the written one, so the assert cannot pass by the read
            // leaving the argument untouched.
            AudioLedMode mode = AudioLedMode.LedOn;
            new LEDCtrlConfig().ReadAudioLedMode(ref mode);

            Assert.Equal(AudioLedMode.LedTempo, mode);
            Assert.Equal((int)AudioLedMode.LedTempo, Stored("AudioLedMode"));
        }

        [Fact]
        public void RearPanelLedModeIsWrittenAndReadBack()
        {
            new LEDCtrlConfig().WriteRearPanelLedMode(RearPanelLedMode.LedOff);

            RearPanelLedMode mode = RearPanelLedMode.LedOn;
            new LEDCtrlConfig().ReadRearPanelLedMode(ref mode);

            Assert.Equal(RearPanelLedMode.LedOff, mode);
            Assert.Equal((int)RearPanelLedMode.LedOff, Stored("RearPanelLedMode"));
        }

        [Fact]
        public void EmptyRegistryReadsBothModesOnAndWritesThem()
        {
            LEDCtrlConfig config = new LEDCtrlConfig();

            // Only construction runs here, yet both values end up in the registry, stored as 1 for
            // LedOn.
            Assert.Equal(AudioLedMode.LedOn, config.audioLedMode);
            Assert.Equal(RearPanelLedMode.LedOn, config.rearPanelLedMode);
            Assert.Equal(1, Stored("AudioLedMode"));
            Assert.Equal(1, Stored("RearPanelLedMode"));
        }

        [Fact]
        public void WritingTheCachedModeSkipsTheRegistryUntilRefresh()
        {
            LEDCtrlConfig config = new LEDCtrlConfig();
            // The registry is changed behind the config's back, so its cached audio mode is still
            // the LedOn it wrote on construction.
            SetValue(LedKey, "AudioLedMode", (int)AudioLedMode.LedBreath);

            // Equal to the cached mode, so the write is skipped and LedBreath stays stored.
            config.WriteAudioLedMode(AudioLedMode.LedOn);
            Assert.Equal((int)AudioLedMode.LedBreath, Stored("AudioLedMode"));

            config.Refresh();
            Assert.Equal(AudioLedMode.LedBreath, config.audioLedMode);
        }
    }
}
