/*
 * Wraps Microsoft.Win32 registry access in one class. Each method opens the chosen hive's base key
 * in the stored View, then opens or creates the subkey, and checks, reads, writes or deletes one
 * value or key. Empty subkey or value names make every method return early with its default
 * result, while a null name throws at the Length check. Read methods open the subkey read-only and
 * need it to exist. Write and delete-value methods go through CreateSubKey, which opens the key
 * writable and creates it when missing. Every exception reaches the caller unchanged, and View is
 * the only state kept between calls.
 */
using System;
using System.Linq;
using Microsoft.Win32;

//********************************************************************************************************************************************
// include from c# VS reference
//********************************************************************************************************************************************

namespace LEDControlApp
{
    //========================================================================================================================================
    // Name  : NORRANO RegistryKeyHandle class
    // Brief : This file sets registry key and value.
    //========================================================================================================================================
    //========================================================================================================================================
    // include nothing from other NORRANO Function files
    //========================================================================================================================================

    //****************************************************************************************************************************************
    // CLASS defination
    //****************************************************************************************************************************************
    public class RegistryKeyHandle
    {
        //============================================
        // method : default constructor
        //============================================
        public RegistryKeyHandle()
        {
            // RegistryView.Default follows the bitness of the running process, so a 32-bit process
            // on a 64-bit system sees the redirected view.
            View = RegistryView.Default;
        }

        //============================================
        // method : customer constructor
        //============================================
        public RegistryKeyHandle(RegistryView view)
        {
            // Passing Registry64 or Registry32 pins every later call to that view, whatever the
            // process bitness.
            View = view;
        }

        //============================================
        // property : registry view
        //============================================
        public RegistryView View { get; set; }

        //============================================
        // method : is valuename exist
        //   1. checks if a value name exists under a subkey in the registry
        //============================================
        public bool IsValueNameExist(RegistryHive hKey,
                                     string subKey,
                                     string valueName)
        {
            // The result stays false for empty names, for a key without values and when no name
            // matches.
            bool bFlag = false;

            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return bFlag;
            }

            //--- check valueName exist
            if (valueName.Length == 0)
            {
                return bFlag;
            }

            try
            {
                // The base key is opened again on each call, so a change to View takes effect on
                // the next call.
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                // OpenSubKey opens read-only and returns null for a missing subkey, and
                // GetValueNames on that throws, so the subkey must exist first, as LEDCtrlConfig
                // ensures by creating its root key before any lookup.
                using RegistryKey registryKey = localKey.OpenSubKey(subKey);
                string[] aryValueName = registryKey.GetValueNames();
                if (aryValueName.Count() != 0)
                {
                    foreach (string valName in aryValueName)
                    {
                        // The comparison ignores case, as registry value names do; for example a
                        // stored "audioledmode" matches a query for "AudioLedMode".
                        int iRetStr = string.Compare(valName, valueName, true);
                        if (iRetStr == 0)
                        {
                            bFlag = true;
                            break;
                        }
                    }
                }
            }

            catch (Exception)
            {
                // A bare throw keeps the original stack trace; the catch adds no handling of its
                // own.
                throw;
            }

            return bFlag;
        }

        //============================================
        // method : is subkey exist
        //   1. checks if a subkey exist in the registry
        //============================================
        public bool IsSubkeyExist(RegistryHive hKey,
                                  string subKey)
        {
            bool bFlag = false;

            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return bFlag;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                using RegistryKey registryKey = localKey.OpenSubKey(subKey);
                // Unlike the value lookup, a missing subkey here gives null and so false rather
                // than an exception.
                bFlag = registryKey != null;
            }

            catch (Exception)
            {
                throw;
            }

            return bFlag;
        }

        //============================================
        // method : Delete an associated value
        //  1. opens a subkey under hkey with read writes rights
        //  2. delete a value of assocated subkey under hkey
        //============================================
        public void DeleteValue(RegistryHive hKey,
                                string subKey,
                                string valueName)
        {
            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            //--- check valueName exist
            if (valueName.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                // CreateSubKey is used to get a writable handle and creates the subkey if it is
                // absent, so the key may exist after the call even when deleting the value fails.
                using RegistryKey registryKey = localKey.CreateSubKey(subKey);
                // Deleting a value name that is not present throws ArgumentException, which
                // propagates to the caller.
                registryKey.DeleteValue(valueName);
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //============================================
        // method : Delete an associated subkey
        //  1. delete a entire subkey under hkey
        //============================================
        public void DeleteSubKey(RegistryHive hKey,
                                 string subKey)
        {
            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                // DeleteSubKeyTree removes the subkey with all its children and values; a missing
                // subkey throws ArgumentException.
                localKey.DeleteSubKeyTree(subKey);
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //============================================
        // method : Create an subkey
        //  1. create a subkey under hkey
        //============================================
        public void CreateSubKey(RegistryHive hKey,
                                 string subKey)
        {
            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                // Creating a subkey that already exists just opens it, so repeated calls are not
                // an error.
                localKey.CreateSubKey(subKey).Dispose();
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //============================================
        // method : Read a string value
        //============================================
        public void ReadStringValue(RegistryHive hKey,
                                    string subKey,
                                    string valueName,
                                    out string pValueText)
        {
            // The out value is set first, so every early return yields an empty string.
            pValueText = string.Empty;

            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            //--- check valueName exist
            if (valueName.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                using RegistryKey registryKey = localKey.OpenSubKey(subKey);
                bool bFlag = false;
                // This is the same case-insensitive scan as in IsValueNameExist, so an absent
                // value leaves the empty string rather than null.
                string[] aryValueName = registryKey.GetValueNames();
                if (aryValueName.Count() != 0)
                {
                    foreach (string tempStr in aryValueName)
                    {
                        int iRetStr = string.Compare(tempStr, valueName, true);
                        if (iRetStr == 0)
                        {
                            bFlag = true;
                            break;
                        }
                    }
                }

                if (!bFlag)
                {
                    return;
                }

                else
                {
                    // The cast needs a string-typed value; a DWORD or binary value under this name
                    // throws InvalidCastException.
                    pValueText = (string)registryKey.GetValue(valueName);
                }

            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //============================================
        // method : Write a string value
        //============================================
        public void WriteStringValue(RegistryHive hKey,
                                     string subKey,
                                     string valueName,
                                     string valueText)
        {
            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            //--- check valueName exist
            if (valueName.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                using RegistryKey registryKey = localKey.CreateSubKey(subKey);
                // SetValue overwrites any existing value of this name and forces the string kind.
                registryKey.SetValue(valueName, valueText, RegistryValueKind.String);
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //============================================
        // method : Read a Dword value
        //============================================
        public void ReadDwordValue(RegistryHive hKey,
                                   string subKey,
                                   string valueName,
                                   out uint pDwordValue)
        {
            // Zero is the result for empty names and for a value that is not present.
            pDwordValue = 0;

            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            //--- check valueName exist
            if (valueName.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                using RegistryKey registryKey = localKey.OpenSubKey(subKey);
                bool bFlag = false;
                string[] aryValueName = registryKey.GetValueNames();
                if (aryValueName.Count() != 0)
                {
                    foreach (string tempStr in aryValueName)
                    {
                        int iRetStr = string.Compare(tempStr, valueName, true);
                        if (iRetStr == 0)
                        {
                            bFlag = true;
                            break;
                        }
                    }
                }

                if (!bFlag)
                {
                    return;
                }

                // A DWORD comes back as an int, whose bits are taken unchanged; any other value is
                // turned into text and parsed, so a string holding decimal digits works too, while
                // non-numeric text throws FormatException.
                object value = registryKey.GetValue(valueName, 0);
                pDwordValue = (value is int) ? unchecked((uint)(int)value) : UInt32.Parse(value.ToString());
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }

        //============================================
        // method : Write a Dword value
        //============================================
        public void WriteDwordValue(RegistryHive hKey,
                                    string subKey,
                                    string valueName,
                                    uint dwordValue)
        {
            //--- check subKey exist
            if (subKey.Length == 0)
            {
                return;
            }

            //--- check valueName exist
            if (valueName.Length == 0)
            {
                return;
            }

            try
            {
                using RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, View);
                using RegistryKey registryKey = localKey.CreateSubKey(subKey);
                // The number is stored as a 32-bit DWORD, replacing any earlier value of this name
                // and its kind; the bits go in unchanged, so values above Int32.MaxValue fit too.
                registryKey.SetValue(valueName, unchecked((int)dwordValue), RegistryValueKind.DWord);
            }

            catch (Exception)
            {
                throw;
            }

            return;
        }
    }
}
