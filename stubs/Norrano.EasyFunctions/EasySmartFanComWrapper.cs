/*
 * Stand-in for EasySmartFanComWrapper of the outside Norrano.EasyFunctions library, which talks to
 * the board's LED and fan controller. There is no device here: the group number comes from the
 * environment variable EASYSMARTFAN_GROUP_NUMBER (hex with 0x, or decimal), and is 0x0030 (audio
 * and rear-panel LEDs) where it is unset.
 */
using System;

namespace Norrano.EasyFunctions
{
    public class EasySmartFanComWrapper
    {
        private const string ENV_GROUP_NUMBER = "EASYSMARTFAN_GROUP_NUMBER";

        public void GetGroupNumber(ref UInt32 groupNumber)
        {
            string value = Environment.GetEnvironmentVariable(ENV_GROUP_NUMBER);
            if (string.IsNullOrEmpty(value))
            {
                groupNumber = 0x0030;
            }
            else if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                groupNumber = Convert.ToUInt32(value.Substring(2), 16);
            }
            else
            {
                groupNumber = UInt32.Parse(value);
            }
        }
    }
}
