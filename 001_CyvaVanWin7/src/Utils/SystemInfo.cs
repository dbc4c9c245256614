/*
 * Collects facts about the machine, the operating system, the .NET install, the current user and
 * WPF rendering, each exposed as a static read-only property that recomputes its value on every
 * get, with nothing cached between calls. OS details come from three sources: registry version
 * numbers through OSVersion, with Environment.OSVersion as fallback; GetVersionEx for the product
 * type, suite mask and service pack text; and GetProductInfo for an edition code from major 6 on.
 * OSName and OSProductType both read OSVersion first, so its major and minor numbers choose the
 * branch, while GetVersionEx data only narrows it within that branch.
 */
using Microsoft.Win32;
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace CyvaVan.Win7.Utils
{
    public static class SystemInfo
    {
        /// <summary>
        /// Values of wProductType; the checks below test only workstation and server, so a domain
        /// controller matches neither of those branches.
        /// </summary>
        const int VER_NT_WORKSTATION = 1;
        const int VER_NT_DOMAIN_CONTROLLER = 2;
        const int VER_NT_SERVER = 3;

        /// <summary>
        /// Bits tested against wSuiteMask; each check masks one bit and compares the result to that
        /// same bit, so other bits in the mask do not affect it.
        /// </summary>
        const int VER_SUITE_STANDARD = 0;
        const int VER_SUITE_SMALLBUSINESS = 1;
        const int VER_SUITE_ENTERPRISE = 2;

        const int VER_SUITE_TERMINAL = 16;
        const int VER_SUITE_DATACENTER = 128;
        const int VER_SUITE_SINGLEUSERTS = 256;
        const int VER_SUITE_PERSONAL = 512;
        const int VER_SUITE_BLADE = 1024;

        /// <summary>
        /// Structure describing the operating system version.
        /// </summary>
        struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Must hold the marshalled size of this struct before each GetVersionEx call; every
            /// caller sets it with Marshal.SizeOf right after creating the struct.
            /// </summary>
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// Marshalled inline as a fixed 128-character buffer to match the native layout;
            /// OSServicePack returns this text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// Get operating system version
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Get operating system product type info
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool GetProductInfo(
           int dwOSMajorVersion,
           int dwOSMinorVersion,
           int dwSpMajorVersion,
           int dwSpMinorVersion,
           out uint pdwReturnedProductType);

        #region SystemProperties

        /// <summary>
        /// Picks a release name from the OSVersion major and minor numbers, refined by the
        /// GetVersionEx product type from major 6 on; returns empty when GetVersionEx fails or no
        /// case matches.
        /// </summary>
        public static string OSName
        {
            get
            {
                string sOSName = string.Empty;

                // Only Platform is used from here, to separate the Win32Windows family from the NT
                // family; the numbers come from OSVersion.
                OperatingSystem osInfo = Environment.OSVersion;
                Version osVersion = OSVersion;
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
                // Without this size GetVersionEx cannot tell which struct layout it is filling,
                // and the call fails, leaving the name empty.
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
                if (GetVersionEx(ref osVersionInfo))
                {
                    switch (osInfo.Platform)
                    {
                        // In the Win32Windows family only the minor number selects the name: 0, 10
                        // and 90 are handled, and any other minor leaves the name empty.
                        case PlatformID.Win32Windows:
                            switch (osVersion.Minor)
                            {
                                case 0:
                                    sOSName = "Windows 95";
                                    break;
                                case 10:
                                    if (osVersion.Revision.ToString() == "2222A")
                                    {
                                        sOSName = "Windows 98 Second Edition";
                                    }
                                    else
                                    {
                                        sOSName = "Windows 98";
                                    }
                                    break;
                                case 90:
                                    sOSName = "Windows Me";
                                    break;
                            }
                            break;
                        // In the NT family the major number selects the release and the minor
                        // number picks within it.
                        case PlatformID.Win32NT:
                            switch (osVersion.Major)
                            {
                                case 3:
                                    sOSName = "Windows NT 3.51";
                                    break;
                                case 4:
                                    sOSName = "Windows NT 4.0";
                                    break;
                                case 5:
                                    if (osVersion.Minor == 0)
                                    {
                                        sOSName = "Windows 2000";
                                    }
                                    else if (osVersion.Minor == 1)
                                    {
                                        sOSName = "Windows XP";
                                    }
                                    else if (osVersion.Minor == 2)
                                    {
                                        sOSName = "Windows Server 2003";
                                    }
                                    break;
                                // From major 6 on, the product type splits client from server,
                                // e.g. 6.1 with type 1 gives Windows 7 and with type 3 gives
                                // Windows Server 2008 R2.
                                case 6:
                                    if (osVersion.Minor == 0)
                                    {
                                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                                        {
                                            sOSName = "Windows Vista";
                                        }
                                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                                        {
                                            sOSName = "Windows Server 2008";
                                        }
                                    }
                                    else if (osVersion.Minor == 1)
                                    {
                                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                                        {
                                            sOSName = "Windows 7";
                                        }
                                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                                        {
                                            sOSName = "Windows Server 2008 R2";
                                        }
                                    }
                                    else if (osVersion.Minor == 2)
                                    {
                                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                                        {
                                            sOSName = "Windows 8";
                                        }
                                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                                        {
                                            sOSName = "Windows Server 2012";
                                        }
                                    }
                                    else if (osVersion.Minor == 3)
                                    {
                                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                                        {
                                            sOSName = "Windows 8.1";
                                        }
                                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                                        {
                                            sOSName = "Windows Server 2012 R2";
                                        }
                                    }
                                    break;
                                // Only minor 0 is handled under major 10, split the same way by
                                // product type.
                                case 10:
                                    if (osVersion.Minor == 0)
                                    {
                                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                                        {
                                            sOSName = "Windows 10";
                                        }
                                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                                        {
                                            sOSName = "Windows Server 2016";
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                }
                // Empty string, not null, is the result for every unmatched or failed case.
                return sOSName;
            }
        }

        /// <summary>
        /// Builds an edition name from the product type and suite mask for majors 4 and 5, or from
        /// the GetProductInfo code for majors 6 and 10, and then appends a bitness suffix.
        /// Unmatched cases give an empty edition, so only the suffix remains.
        /// </summary>
        public static string OSProductType
        {
            get
            {
                string ProductType = "";
                uint ProductTypeInfo = 0;
                Version osVersion = OSVersion;
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                if (GetVersionEx(ref osVersionInfo))
                {
                    // Major 4 is named only from the product type: Workstation or Server.
                    if (osVersion.Major == 4)
                    {
                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                        {
                            ProductType = "Workstation";
                        }
                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                        {
                            ProductType = "Server";
                        }
                    }
                    else if (osVersion.Major == 5)
                    {
                        // For 5.x workstations the personal suite bit separates Home Edition from
                        // Professional.
                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                        {
                            if ((osVersionInfo.wSuiteMask & VER_SUITE_PERSONAL) == VER_SUITE_PERSONAL)
                                ProductType = "Home Edition";
                            else
                                ProductType = "Professional";
                        }
                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                        {
                            // A 5.x server is named only when the minor number is 0; other minors
                            // leave the edition empty.
                            if (osVersion.Minor == 0)
                            {
                                if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) == VER_SUITE_DATACENTER)
                                    ProductType = "Datacenter Server";
                                else if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) == VER_SUITE_ENTERPRISE)
                                    ProductType = "Advanced Server";
                                else
                                    ProductType = "Server";
                            }
                        }
                        else
                        {
                            // Any other 5.x product type is named from the suite bits, checked in
                            // order, so a mask with both the datacenter and enterprise bits reads
                            // as Datacenter Edition.
                            if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) == VER_SUITE_DATACENTER)
                                ProductType = "Datacenter Edition";
                            else if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) == VER_SUITE_ENTERPRISE)
                                ProductType = "Enterprise Edition";
                            else if ((osVersionInfo.wSuiteMask & VER_SUITE_BLADE) == VER_SUITE_BLADE)
                                ProductType = "Web Edition";
                            else
                                ProductType = "Standard Edition";
                        }
                    }
                    else if (osVersion.Major == 6 || osVersion.Major == 10)
                    {
                        // The product code that GetProductInfo returns is mapped to a name by the
                        // chains below; a code that is not listed, or a failed call, leaves the
                        // edition empty.
                        if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                        {
                            if (GetProductInfo(osVersion.Major, osVersion.Minor,
                                osVersion.MajorRevision, osVersion.MinorRevision, out ProductTypeInfo))
                            {
                                if (ProductTypeInfo == 0x00000001)
                                {
                                    ProductType = "Ultimate";
                                }
                                else if (ProductTypeInfo == 0x00000002 || ProductTypeInfo == 0x00000005)
                                {
                                    ProductType = "Home Basic";
                                }
                                else if (ProductTypeInfo == 0x00000003)
                                {
                                    ProductType = "Premium";
                                }
                                else if (ProductTypeInfo == 0x00000004)
                                {
                                    ProductType = "Enterprise";
                                }
                                else if (ProductTypeInfo == 0x00000006 || ProductTypeInfo == 0x00000010)
                                {
                                    ProductType = "Business";
                                }
                                else if (ProductTypeInfo == 0x0000000B)
                                {
                                    ProductType = "Starter";
                                }
                            }
                        }
                        else if (osVersionInfo.wProductType == VER_NT_SERVER)
                        {
                            // Server product types use a separate code table; several pairs of
                            // codes map to the same edition name.
                            if (GetProductInfo(osVersion.Major, osVersion.Minor,
                                osVersion.MajorRevision, osVersion.MinorRevision, out ProductTypeInfo))
                            {
                                if (ProductTypeInfo == 0x00000007 || ProductTypeInfo == 0x0000000D)
                                {
                                    ProductType = "Standard Edition";
                                }
                                else if (ProductTypeInfo == 0x00000008 || ProductTypeInfo == 0x0000000C)
                                {
                                    ProductType = "Datacenter Edition";
                                }
                                else if (ProductTypeInfo == 0x0000000A || ProductTypeInfo == 0x0000000E) //PRODUCT_ENTERPRISE_SERVER or PRODUCT_ENTERPRISE_SERVER_CORE
                                {
                                    ProductType = "Enterprise";
                                }
                                else if (ProductTypeInfo == 0x00000011)
                                {
                                    ProductType = "Web Server";
                                }
                                else if (ProductTypeInfo == 0x0000000F)
                                {
                                    ProductType = "Enterprise IA64";
                                }
                            }
                        }
                    }
                }

                //Add 32/64 bit info
                ProductType = ProductType + (IntPtr.Size == 4 ? "" : " 64 bit");

                // The suffix follows the pointer size of the running process: when IntPtr.Size is
                // not 4, e.g. Professional becomes "Professional 64 bit".
                return ProductType;
            }
        }

        /// <summary>
        /// Falls back to Environment.OSVersion.Version only when the registry lookup returns null,
        /// so callers always get a Version object.
        /// </summary>
        public static Version OSVersion
        {
            get
            {
                OperatingSystem osInfo = Environment.OSVersion;
                Version version = GetOSVersionFromRegistry();
                if (version == null)
                {
                    version = osInfo.Version;
                }
                return version;
            }
        }

        /// <summary>
        /// Returns a three-part Version built from the major, minor and build values under the
        /// CurrentVersion key, e.g. values 10, 0 and "1234" give 10.0.1234. Returns null if any of
        /// the three values is missing or does not parse as an integer.
        /// </summary>
        public static Version GetOSVersionFromRegistry()
        {
            Version version = null;
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey($"Software\\Microsoft\\Windows NT\\CurrentVersion\\"))
            {
                object currentMajorVersionNumberValue = rk.GetValue("CurrentMajorVersionNumber");
                object currentMinorVersionNumberValue = rk.GetValue("CurrentMinorVersionNumber");
                object currentBuildNumberValue = rk.GetValue("CurrentBuildNumber");
                int majorVersion, minorVersion, build;
                // Each value goes through ToString before parsing, so both numeric and string
                // registry values are accepted.
                if (currentMajorVersionNumberValue != null && currentMinorVersionNumberValue != null && currentBuildNumberValue != null
                    && int.TryParse(currentMajorVersionNumberValue.ToString(), out majorVersion)
                    && int.TryParse(currentMinorVersionNumberValue.ToString(), out minorVersion)
                    && int.TryParse(currentBuildNumberValue.ToString(), out build))
                {
                    version = new Version(majorVersion, minorVersion, build);
                }
            }
            return version;
        }

        /// <summary>
        /// Runs its own GetVersionEx call and returns the service pack text, or an empty string if
        /// the call fails.
        /// </summary>
        public static string OSServicePack
        {
            get
            {
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
                if (!GetVersionEx(ref osVersionInfo))
                    return string.Empty;
                else
                    return osVersionInfo.szCSDVersion;
            }
        }
        /// <summary>
        /// This is the version of the runtime executing this process, not the highest framework
        /// found in the registry, which DotNetVersion reports.
        /// </summary>
        public static string DotNetVersionRuntime
        {
            get
            {
                return Environment.Version.ToString();
            }
        }

        /// <summary>
        /// Scans the whole NDP registry subtree and returns the greatest Version value found, or an
        /// empty string if no key has one.
        /// </summary>
        public static string DotNetVersion
        {
            get
            {
                string sVersion = string.Empty;
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\NET Framework Setup\\NDP\\"))
                {
                    FindVersionRecursive(rk, ref sVersion);
                }
                return sVersion;
            }
        }

        /// <summary>
        /// Depth-first walk of every subkey; sMaxVersion is passed by ref through all levels, so
        /// each level can only raise the shared maximum.
        /// </summary>
        private static void FindVersionRecursive(RegistryKey key, ref string sMaxVersion)
        {
            string sVersion = string.Empty;

            foreach (string sSubKeyName in key.GetSubKeyNames())
            {
                using (RegistryKey rkTemp = key.OpenSubKey(sSubKeyName))
                {
                    object oValTemp = rkTemp.GetValue("Version");
                    if (oValTemp != null)
                    {
                        sVersion = oValTemp.ToString();
                        // string.Compare orders text, not numbers: "4.8.1" beats "4.0.30319"
                        // because '8' sorts after '0' at the first difference. Any non-empty value
                        // beats the empty starting value.
                        if (string.Compare(sVersion, sMaxVersion) > 0)
                        {
                            sMaxVersion = sVersion;
                        }
                    }
                    // Each subkey is searched after its own Version value is checked, so values
                    // nested at any depth take part.
                    FindVersionRecursive(rkTemp, ref sMaxVersion);
                }
            }
        }

        /// <summary>
        /// Returns the domain and user name joined by a backslash; if reading the domain throws,
        /// only the user name is returned.
        /// </summary>
        public static string UserName
        {
            get
            {
                try
                {
                    return Environment.UserDomainName + '\\' + Environment.UserName;
                }
                catch 
                { 
                    return Environment.UserName; 
                }
            }
        }

        /// <summary>
        /// True only when the current Windows identity is in the built-in Administrators role.
        /// </summary>
        public static bool UserHasElevatedPrivileges
        {
            get
            {
                WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                return wp.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
        /// <summary>
        /// Resolves the local host name and returns the first IPv4 address that is not loopback, in
        /// the order DNS lists them, or "Unknown" when none qualifies. Exceptions from the DNS
        /// calls are not caught here.
        /// </summary>
        public static string IPAddress
        {
            get
            {
                string ip = "";
                string sHostName = Dns.GetHostName();
                IPHostEntry ipE = Dns.GetHostEntry(sHostName);

                // The ip == "" condition ends the loop at the first match, so later addresses are
                // never considered.
                for (int i = 0; i < ipE.AddressList.Length && ip == ""; i++)
                {
                    System.Net.IPAddress IpA = ipE.AddressList[i];
                    AddressFamily IpFamily = IpA.AddressFamily;
                    if (IpFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(IpA))
                    {
                        ip = IpA.ToString();
                    }
                }

                if (ip == "")
                {
                    ip = "Unknown";
                }
                return ip;
            }
        }

        #endregion

        public static int WPFVisualLayer
        {
            get
            {
                // RenderCapability.Tier holds the rendering tier in its high word, so shifting
                // right by 16 leaves just the tier number.
                int iLayer = System.Windows.Media.RenderCapability.Tier >> 16;
                return iLayer;
            }
        }


        /// <summary>
        /// Adds the number in parentheses to a caption, e.g. tier 2 gives "Full (2)"; any tier
        /// other than 0, 1 or 2 gives only " (n)".
        /// </summary>
        public static string WPFVisualLayerCaption
        {
            get
            {
                int iLayer = WPFVisualLayer;
                string sLayer = "";

                switch (iLayer)
                {
                    case 0:
                        sLayer = "None";
                        break;
                    case 1:
                        sLayer = "Partial";
                        break;
                    case 2:
                        sLayer = "Full";
                        break;
                }
                return sLayer + " (" + iLayer.ToString() + ")";
            }
        }


    }
}
