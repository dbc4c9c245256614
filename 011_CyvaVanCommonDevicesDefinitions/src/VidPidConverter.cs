/*
 * Converts the text form of a vendor or product id to the Int32 values of the Vids and Pids enums
 * and back again, using fixed switch tables. The two string-to-int methods need an exact,
 * case-sensitive match and return 0 for anything not listed, including null; 0 is the value of
 * both Vids.None and Pids.None. The two int-to-string methods cast the number to the enum and
 * return String.Empty when no case matches. A new Pids member needs a case in both
 * ConvertPidFromStringToInt and ConvertPidFromIntToString, or it converts to 0 or String.Empty.
 */
using System;

namespace CyvaVan.Common.DevicesDefinitions
{
    /// <summary>
    /// Has no fields or state, so its methods can be called in any order without setup.
    /// </summary>
    public static class VidPidConverter
    {
        /// <summary>
        /// Maps vendor id text to a Vids value; the only string recognised is the lowercase one for
        /// Elmetec.
        /// </summary>
        public static Int32 ConvertVidFromStringToInt(String vid)
        {
            // A switch on a null string falls to default, so null returns 0 instead of throwing.
            switch (vid)
            {
                case "1b1c":
                    // Elmetec is 0x1B1C, so "1b1c" yields 6940; "1B1C" in upper case misses and
                    // yields 0.
                    return (Int32)Vids.Elmetec;
                default:
                    // 0 equals Vids.None, so callers cannot tell an unknown id from an explicit
                    // None.
                    return 0;
            }
        }

        /// <summary>
        /// Maps product id text to a Pids value. Hardware ids are the lowercase hex digits of the
        /// enum value with no prefix, while the CpuId entries use fixed words instead.
        /// </summary>
        public static Int32 ConvertPidFromStringToInt(String pid)
        {
            // Matching is exact, ordinal and case-sensitive, so "0C02" or " 0c02" falls to default
            // and returns 0.
            switch (pid)
            {
                // CPU ID devices
                case "mainboard":
                    // The CpuId words map to the small values 0x01 to 0x07; no Pids member has the
                    // value 0x05.
                    return (Int32)Pids.CpuIdMainboard;
                case "display":
                    return (Int32)Pids.CpuIdDisplayAdapter;
                case "proc":
                    return (Int32)Pids.CpuIdProcessor;
                case "drive":
                    return (Int32)Pids.CpuIdDrive;
                case "dram":
                    return (Int32)Pids.CpuIdDram;
                // Both "dram" and "dramled" give CpuIdDram, but the reverse method returns only
                // "dram", so "dramled" does not survive a round trip.
                case "dramled":
                    return (Int32)Pids.CpuIdDram;
                case "dramtimings":
                    return (Int32)Pids.CpuIdDramTimings;

                // Asetek water cooling devices
                case "0c02":
                    // "0c02" read as hex is 0x0C02, which is 3074, the value of AsetekH80iGT.
                    return (Int32)Pids.AsetekH80iGT;
                case "0c08":
                    return (Int32)Pids.AsetekH80iGTv2;
                case "0c03":
                    return (Int32)Pids.AsetekH100iGTX;
                case "0c09":
                    return (Int32)Pids.AsetekH100iGTv2;
                case "0c07":
                    return (Int32)Pids.AsetekH110iGTX;
                case "0c0a":
                    return (Int32)Pids.AsetekH110iGTv2;

                // Flextronix PSU devices
                case "1c00":
                    // The AX group skips 0x1C01, so "1c01" has no case and returns 0.
                    return (Int32)Pids.PsuAxiAll;
                case "1c02":
                    return (Int32)Pids.PsuAx1500i;
                case "1c0e":
                    return (Int32)Pids.PsuAx850i;
                case "1c0f":
                    return (Int32)Pids.PsuAx1000i;
                case "1c10":
                    return (Int32)Pids.PsuAx1300i;
                case "1c11":
                    return (Int32)Pids.PsuAx1600i;

                // Robbins PSU devices
                case "0c06":
                    // PsuRm is 0x0C06, in the same 0x0Cxx range as the coolers, while the other
                    // PSU models are in 0x1Cxx.
                    return (Int32)Pids.PsuRm;

                // Flextronix HX PSU devices
                case "1c03":
                    return (Int32)Pids.PsuHx550i;
                case "1c04":
                    return (Int32)Pids.PsuHx650i;
                case "1c05":
                    return (Int32)Pids.PsuHx750i;
                case "1c06":
                    return (Int32)Pids.PsuHx850i;
                case "1c07":
                    return (Int32)Pids.PsuHx1000i;
                case "1c08":
                    return (Int32)Pids.PsuHx1200i;

                // Flextronix RMXi PSU devices
                case "1c09":
                    return (Int32)Pids.PsuRm550i;
                case "1c0a":
                    return (Int32)Pids.PsuRm650i;
                case "1c0b":
                    return (Int32)Pids.PsuRm750i;
                case "1c0c":
                    return (Int32)Pids.PsuRm850i;
                case "1c0d":
                    return (Int32)Pids.PsuRm1000i;

                // Barbuda case control panel device
                case "0c10":
                    // Each bootloader id is one above its device id: 0x0C10 and 0x0C11 here,
                    // 0x1D00 and 0x1D01 for Jotun, 0x0C0B and 0x0C0C for Antigua, and 0x1D04 and
                    // 0x1D05 for SpecOmega.
                    return (Int32)Pids.Barbuda;
                case "0c10led":
                    // "0c10led" also yields Barbuda, not the separate BarbudaLed member (0xC101);
                    // no string in this table produces BarbudaLed.
                    return (Int32)Pids.Barbuda;
                case "0c11":
                    return (Int32)Pids.BarbudaBootloader;

                // Jotun AIO liquid coolant controller (RX RGB FLUX fan kit) device
                case "1d00":
                    return (Int32)Pids.Jotun;
                case "1d00led":
                    // "1d00led" yields plain Jotun, so the suffix is lost and cannot be recovered
                    // from the number.
                    return (Int32)Pids.Jotun;
                case "1d01":
                    return (Int32)Pids.JotunBootloader;

                // Antigua USB Receiver device
                case "0c0b":
                    return (Int32)Pids.Antigua;
                case "0c0c":
                    return (Int32)Pids.AntiguaBootloader;

                // SpecOmega PCIe RGB 120mm fan with Pro protocol
                case "1d04":
                    return (Int32)Pids.SpecOmega;
                case "1d05":
                    return (Int32)Pids.SpecOmegaBootloader;

                // Coolit water cooling devices
                case "0c0437":
                    // Coolit ids have six hex digits: "0c0437" is 0x0C0437, which is 787511,
                    // larger than 0xFFFF.
                    return (Int32)Pids.CoolitH80;
                case "0c0438":
                    return (Int32)Pids.CoolitCoolingNode;
                case "0c0439":
                    return (Int32)Pids.CoolitLightingNode;
                case "0c043a":
                    return (Int32)Pids.CoolitH100;
                case "0c043b":
                    return (Int32)Pids.CoolitH80i;
                case "0c043c":
                    return (Int32)Pids.CoolitH100i;
                case "0c043d":
                    return (Int32)Pids.CoolitWhiptail;
                case "0c0440":
                    return (Int32)Pids.CoolitH100iGT;
                case "0c0441":
                    return (Int32)Pids.CoolitH110iGT;
                case "0c0442":
                    return (Int32)Pids.CoolitH110i;

                // Asetek Pro water cooling devices
                case "0c12":
                    // The Asetek Pro models run from 0x0C12 to 0x0C16 with no gaps, one value per
                    // model.
                    return (Int32)Pids.AsetekProH150iPro;
                case "0c13":
                    return (Int32)Pids.AsetekProH115iPro;
                case "0c14":
                    return (Int32)Pids.AsetekProH110iPro;
                case "0c15":
                    return (Int32)Pids.AsetekProH100iPro;
                case "0c16":
                    return (Int32)Pids.AsetekProH80iPro;
                default:
                    // 0 is Pids.None, so an unknown product id and the None device both come back
                    // as 0.
                    return 0;
            }
        }

        // Converting to string does not take in account to convert to hex because pid and vid must be 4 lowercase characters for the CL4 mechanism
        public static String ConvertVidFromIntToString(Int32 vid)
        {
            // Any Int32 can be cast to Vids without a check; numbers with no named member reach
            // default.
            switch ((Vids)vid)
            {
                case Vids.Elmetec:
                    // The inverse of ConvertVidFromStringToInt: 6940 gives "1b1c".
                    return "1b1c";
                default:
                    // Returns String.Empty, not null, for unknown vendors; 0 (Vids.None) also ends
                    // up here.
                    return String.Empty;
            }
        }

        // Converting to string does not take in account to convert to hex because pid and vid must be 4 lowercase characters for the CL4 mechanism
        public static String ConvertPidFromIntToString(Int32 pid)
        {
            // The cast never throws; values without a case, such as None or BarbudaLed (0xC101),
            // reach default.
            switch ((Pids)pid)
            {
                // CPU ID devices
                case Pids.CpuIdMainboard:
                    return "mainboard";
                case Pids.CpuIdDisplayAdapter:
                    return "display";
                case Pids.CpuIdProcessor:
                    return "proc";
                case Pids.CpuIdDrive:
                    return "drive";
                case Pids.CpuIdDram:
                    // CpuIdDram always gives "dram", never "dramled".
                    return "dram";
                case Pids.CpuIdDramTimings:
                    return "dramtimings";

                // Asetek water cooling devices
                case Pids.AsetekH80iGT:
                    // The inverse of the string table above: 3074 (0x0C02) gives "0c02".
                    return "0c02";
                case Pids.AsetekH80iGTv2:
                    return "0c08";
                case Pids.AsetekH100iGTX:
                    return "0c03";
                case Pids.AsetekH100iGTv2:
                    return "0c09";
                case Pids.AsetekH110iGTX:
                    return "0c07";
                case Pids.AsetekH110iGTv2:
                    return "0c0a";


                // Flextronix PSU devices
                case Pids.PsuAxiAll:
                    return "1c00";
                case Pids.PsuAx1500i:
                    return "1c02";
                case Pids.PsuAx850i:
                    return "1c0e";
                case Pids.PsuAx1000i:
                    return "1c0f";
                case Pids.PsuAx1300i:
                    return "1c10";
                case Pids.PsuAx1600i:
                    return "1c11";

                // Robbins PSU devices
                case Pids.PsuRm:
                    // PsuRm (0x0C06) gives "0c06", the same digits that the string method maps
                    // back to PsuRm.
                    return "0c06";

                // Flextronix HX PSU devices
                case Pids.PsuHx550i:
                    return "1c03";
                case Pids.PsuHx650i:
                    return "1c04";
                case Pids.PsuHx750i:
                    return "1c05";
                case Pids.PsuHx850i:
                    return "1c06";
                case Pids.PsuHx1000i:
                    return "1c07";
                case Pids.PsuHx1200i:
                    return "1c08";

                // Flextronix RMXi PSU devices
                case Pids.PsuRm550i:
                    return "1c09";
                case Pids.PsuRm650i:
                    return "1c0a";
                case Pids.PsuRm750i:
                    return "1c0b";
                case Pids.PsuRm850i:
                    return "1c0c";
                case Pids.PsuRm1000i:
                    return "1c0d";

                // Barbuda case control panel device
                case Pids.Barbuda:
                    // Barbuda gives only "0c10"; the "0c10led" form accepted by the string method
                    // is never produced.
                    return "0c10";
                case Pids.BarbudaBootloader:
                    return "0c11";

                // Jotun AIO liquid coolant controller (RX RGB FLUX fan kit) device
                case Pids.Jotun:
                    // Jotun gives "1d00", never "1d00led".
                    return "1d00";
                case Pids.JotunBootloader:
                    return "1d01";

                // Antigua USB Receiver device
                case Pids.Antigua:
                    return "0c0b";
                case Pids.AntiguaBootloader:
                    return "0c0c";

                // SpecOmega PCIe RGB 120mm fan with Pro protocol
                case Pids.SpecOmega:
                    return "1d04";
                case Pids.SpecOmegaBootloader:
                    return "1d05";

                // Coolit water cooling devices
                case Pids.CoolitH80:
                    // Coolit strings keep all six digits, so 787511 gives "0c0437".
                    return "0c0437";
                case Pids.CoolitCoolingNode:
                    return "0c0438";
                case Pids.CoolitLightingNode:
                    return "0c0439";
                case Pids.CoolitH100:
                    return "0c043a";
                case Pids.CoolitH80i:
                    return "0c043b";
                case Pids.CoolitH100i:
                    return "0c043c";
                case Pids.CoolitWhiptail:
                    return "0c043d";
                case Pids.CoolitH100iGT:
                    return "0c0440";
                case Pids.CoolitH110iGT:
                    return "0c0441";
                case Pids.CoolitH110i:
                    return "0c0442";

                // Asetek Pro water cooling devices
                case Pids.AsetekProH150iPro:
                    return "0c12";
                case Pids.AsetekProH115iPro:
                    return "0c13";
                case Pids.AsetekProH110iPro:
                    return "0c14";
                case Pids.AsetekProH100iPro:
                    return "0c15";
                case Pids.AsetekProH80iPro:
                    return "0c16";
                default:
                    // Unknown pids give String.Empty, not a hex form of the number; passing that
                    // back to ConvertPidFromStringToInt yields 0.
                    return String.Empty;
            }
        }
    }
}
