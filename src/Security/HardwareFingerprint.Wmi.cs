/*
 * The WMI part of HardwareFingerprint: reads one property of the first instance of a WMI class,
 * such as the board serial number or the SMBIOS UUID. It never throws; an empty string tells
 * TryGetFingerprint that the source is unusable.
 */
using System.Management;

namespace MPS3Studio.Security
{
    internal static partial class HardwareFingerprint
    {
        /// <summary>
        /// Returns string.Empty when there is no instance, the value is null or the query fails,
        /// which includes every machine without WMI.
        /// </summary>
        private static string ReadWmi(string wmiClass, string property)
        {
            try
            {
                using var searcher = new ManagementObjectSearcher($"SELECT {property} FROM {wmiClass}");
                using var results = searcher.Get();
                foreach (ManagementBaseObject instance in results)
                {
                    using (instance)
                        return instance[property]?.ToString() ?? string.Empty;
                }
            }
            catch
            {
                // Источник недоступен; TryGetFingerprint сообщит об ошибке сам.
            }

            return string.Empty;
        }
    }
}
