/*
 * Stand-in for BdrStructure of the outside Norrano.EasyFunctions library: the board's model and
 * BIOS version, read from the values that Windows keeps under HKLM\HARDWARE\DESCRIPTION\System\BIOS.
 * An argument whose value is missing is left as it was.
 */
using Microsoft.Win32;

namespace Norrano.EasyFunctions
{
    public class BdrStructure
    {
        private const string REG_BIOS_KEY = @"HARDWARE\DESCRIPTION\System\BIOS";

        public void GetMotherboardInfo(ref string model, ref string biosVersion)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_BIOS_KEY))
            {
                if (key == null)
                {
                    return;
                }
                model = (string)key.GetValue("BaseBoardProduct", model);
                biosVersion = (string)key.GetValue("BIOSVersion", biosVersion);
            }
        }
    }
}
