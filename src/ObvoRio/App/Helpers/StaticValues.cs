/*
 * Holds process-wide values (the running assembly's version and a serial-number field that starts
 * empty) plus an instance method that asks WMI for the motherboard serial.
 */
using System;
using System.Management;
using System.Reflection;

namespace ObvoRio.App.Helpers
{
    public class StaticValues
    {
        public static Version version = Assembly.GetExecutingAssembly().GetName().Version;
        public static string MotherboardSerialNumber = "";

        /// <summary>
        /// Reads the motherboard serial from WMI. Where WMI cannot be read the serial is empty.
        /// </summary>
        public string GetMotherboardSerialNumber()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard"))
                {
                    foreach (ManagementObject board in searcher.Get())
                    {
                        // Returns from the first board WMI lists, so any later boards are ignored;
                        // a null SerialNumber becomes an empty string, and surrounding whitespace
                        // is trimmed.
                        return board["SerialNumber"]?.ToString().Trim() ?? "";
                    }
                }
            }
            catch
            {
            }
            return "";
        }
    }
}
