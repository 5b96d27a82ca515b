/*
 * Queries WMI for every network adapter and, for each whose driver service is "tap0901" and whose
 * connection name equals the name fixed in Main, prints "ok#" followed by its PNPDeviceID. Main
 * catches any failure of the lookup and prints it with the adapter name, while read errors on
 * single adapters are swallowed.
 */
namespace ConsoleApp1 {
    using System;
    using System.Management;

    internal class Program
    {
        /// <summary>
        /// When true, each matching adapter's full WMI property list is dumped and per-adapter
        /// errors are printed.
        /// </summary>
        public static bool debug = false;

        private static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var tunName = "ralrora-tap0";

            try
            {
                DeleteNetworkAdapterByName(tunName);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"delete '{tunName}' error: {ex.Message}");
            }
        }

        static void DeleteNetworkAdapterByName(string adapterName)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter"))
            {
                ManagementObjectCollection collection = searcher.Get();
                // This throws only when the query returns no adapters at all; a list with no match
                // falls through and prints nothing.
                if (collection.Count == 0)
                {
                    throw new Exception($"adapter '{adapterName}' not found");
                }

                foreach (ManagementObject queryObj in collection)
                {
                    try
                    {
                        // string.Equals(object) is case-sensitive and returns false for a null
                        // property, so adapters without a connection name are skipped.
                        if ("tap0901".Equals(queryObj["ServiceName"]) && adapterName.Equals(queryObj["NetConnectionID"]))
                        {
                            if (debug)
                            {
                                Console.WriteLine("found adapter");
                                Console.WriteLine("#################################");
                                foreach (var property in queryObj.Properties)
                                {
                                    var key = property.Name;
                                    // Null property values print as the text "null".
                                    var value = property.Value?.ToString() ?? "null";
                                    Console.WriteLine($"{key} -> {value}");
                                }
                                Console.WriteLine("deleted adapter");
                            }
                            // 找到符合条件的网卡
                            // 输出 PNPDeviceID 作为删除依据
                            Console.WriteLine("ok#{0}", queryObj["PNPDeviceID"]);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (debug)
                            Console.WriteLine($"enum adapter error: {ex.Message}");
                    }
                }
            }
        }
    }
}
