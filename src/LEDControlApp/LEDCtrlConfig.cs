/*
 * Keeps two LED modes in step with DWORD values under one key in HKEY_LOCAL_MACHINE, caching them
 * in the audioLedMode and rearPanelLedMode properties. The constructor and Refresh create the key
 * if it is absent and load both modes, and a value that does not exist yet is written with the
 * default 1 while it is read. Write methods compare with the cached mode and touch the registry
 * only when it differs, so writes depend on the cache matching the registry. Registry errors, such
 * as lacking rights to write the machine hive, surface as exceptions from RegistryKeyHandle.
 */
using System;
using System.Linq;
using Microsoft.Win32;

//+++++++++++++++++++++++++++++++++++++
// 自訂的namespace
//+++++++++++++++++++++++++++++++++++++
namespace LEDControlApp
{
    //**********************************************
    // LED Control Config Class
    //**********************************************
    public class LEDCtrlConfig
    {
        /// <summary>
        /// The one handler is shared by every helper. It uses RegistryView.Default, so the key is
        /// read in the view that matches the process bitness.
        /// </summary>
        private RegistryKeyHandle m_regMgr = null;
        //----- Registry Base----------------
        const string REG_PROJECT_ROOT_KEY      = @"SOFTWARE\Norrano\AmbientLED";
        /// <summary>
        /// These are value names under the root key, and lookups match them ignoring case.
        /// </summary>
        const string REG_AUDIOLEDMODE_NAME     = "AudioLedMode";
        const string REG_REARPANELLEDMODE_NAME = "RearPanelLedMode";

        //*********************************************
        // Initialize Method
        //*********************************************
        public LEDCtrlConfig()
        {
            //--- check regMgr initial
            if (m_regMgr == null)
            {
                // The handler is created before RenewMemberVariables runs, because that method
                // needs it for every lookup.
                m_regMgr = new RegistryKeyHandle();
            }

            //--- renew member variables
            RenewMemberVariables();
        }

        //++++++++++++++++++++++++++++++++++++++++
        // 物件屬性
        //++++++++++++++++++++++++++++++++++++++++
        public AudioLedMode audioLedMode { get; protected set; }
        public RearPanelLedMode rearPanelLedMode { get; protected set; }

        //*********************************************
        // 公開對外方法
        //*********************************************
        //-------------------------------------
        // 從registry更新LED模式屬性(外部介面)
        //--------------------------------------
        public void Refresh()
        {
            // Rereads both modes, picking up changes made by other programs since the last load.
            RenewMemberVariables();
        }

        //-------------------------------------
        // read audio led mode
        //-------------------------------------
        public void ReadAudioLedMode(ref AudioLedMode pMode)
        {
            try
            {
                // Reading still writes the default when the value is missing, so this call can
                // change the registry.
                RetrieveAudioLedMode(ref pMode);
                // Keeping the cache equal to what was read lets later write calls skip modes that
                // have not changed.
                this.audioLedMode = pMode;
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //-------------------------------------
        // read rear panel led mode
        //-------------------------------------
        public void ReadRearPanelLedMode(ref RearPanelLedMode pMode)
        {
            try
            {
                RetrieveRearPanelLedMode(ref pMode);
                this.rearPanelLedMode = pMode;
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //-------------------------------------
        // write audio led mode
        //-------------------------------------
        public void WriteAudioLedMode(AudioLedMode mode)
        {
            //--- if new mode equals to current mode, then exit function
            if (mode == this.audioLedMode)
            {
                return;
            }

            try
            {
                UpdateAudioLedMode(mode);
                // The cache is updated only after the registry write succeeds, so a write that
                // throws leaves it unchanged.
                this.audioLedMode = mode;
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //-------------------------------------
        // write rear panel led mode
        //-------------------------------------
        public void WriteRearPanelLedMode(RearPanelLedMode mode)
        {
            //--- if new mode equals to current mode, then exit function
            if (mode == this.rearPanelLedMode)
            {
                return;
            }

            try
            {
                // Same order as for the audio mode: the registry is written first and the cache
                // after.
                UpdateRearPanelLedMode(mode);
                this.rearPanelLedMode = mode;
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //*********************************************
        // 其他輔助方法
        //*********************************************
        protected void RenewMemberVariables()
        {
            // Both starting values are overwritten, because each Retrieve method assigns pMode
            // before doing anything else.
            AudioLedMode               enum_audioLedMode          = AudioLedMode.LedOn;
            RearPanelLedMode           enum_rearPanelLedMode      = RearPanelLedMode.LedOff;

            //--- check regMgr initial
            if (m_regMgr == null)
            {
                m_regMgr = new RegistryKeyHandle();
            }

            //--- check registry root key main exist
            if (!m_regMgr.IsSubkeyExist(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY))
            {
                m_regMgr.CreateSubKey(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY);
            }

            RetrieveAudioLedMode(ref enum_audioLedMode);
            this.audioLedMode = enum_audioLedMode;

            RetrieveRearPanelLedMode(ref enum_rearPanelLedMode);
            this.rearPanelLedMode = enum_rearPanelLedMode;
        }

        //-------------------------------------
        // read Audio LED mode from registry
        //-------------------------------------
        private void RetrieveAudioLedMode(ref AudioLedMode pMode)
        {
            // Worked case: with no AudioLedMode value, 1 is written and pMode becomes
            // (AudioLedMode)1; with a stored 0, ReadDwordValue sets uiMode to 0.
            uint uiMode = 1;
            pMode = AudioLedMode.LedOn;

            //--- check value name exist
            if (m_regMgr.IsValueNameExist(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_AUDIOLEDMODE_NAME))
            {
                m_regMgr.ReadDwordValue(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_AUDIOLEDMODE_NAME, out uiMode);
            }

            else
            {
                m_regMgr.WriteDwordValue(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_AUDIOLEDMODE_NAME, uiMode);
            }

            // The cast accepts any number, including one with no named enum member.
            pMode = (AudioLedMode)uiMode;
        }

        //-------------------------------------
        // update Audio LED mode to registry
        //-------------------------------------
        private void UpdateAudioLedMode(AudioLedMode newMode)
        {
            //--- update to registry
            uint uiNewMode = (uint)newMode;
            // The enum is stored as its underlying number.
            m_regMgr.WriteDwordValue(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_AUDIOLEDMODE_NAME, uiNewMode);
        }

        //-------------------------------------
        // read rear panel LED mode from registry
        //-------------------------------------
        private void RetrieveRearPanelLedMode(ref RearPanelLedMode pMode)
        {
            // Same default and write-back as the audio mode: a missing RearPanelLedMode value is
            // created as 1.
            uint uiMode = 1;
            pMode = RearPanelLedMode.LedOn;

            //--- check value name exist
            if (m_regMgr.IsValueNameExist(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_REARPANELLEDMODE_NAME))
            {
                m_regMgr.ReadDwordValue(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_REARPANELLEDMODE_NAME, out uiMode);
            }

            else
            {
                m_regMgr.WriteDwordValue(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_REARPANELLEDMODE_NAME, uiMode);
            }

            pMode = (RearPanelLedMode)uiMode;
        }

        //-------------------------------------
        // update rear panel LED mode to registry
        //-------------------------------------
        private void UpdateRearPanelLedMode(RearPanelLedMode newMode)
        {
            //--- update to registry
            uint uiNewMode = (uint)newMode;
            // The rear panel mode is stored the same way, as its underlying number.
            m_regMgr.WriteDwordValue(RegistryHive.LocalMachine, REG_PROJECT_ROOT_KEY, REG_REARPANELLEDMODE_NAME, uiNewMode);
        }
    }
}
