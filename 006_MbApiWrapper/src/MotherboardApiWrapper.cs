/*
 * Drives a native LED-control DLL that is loaded at runtime instead of being bound statically. The
 * constructor picks one of two DLL files by board model, loads it with LoadLibrary and keeps the
 * module handle. Each public LED method then looks up its export by name with GetProcAddress,
 * converts the pointer into the matching private delegate and invokes it. If the export is not
 * found, the method returns without doing anything. Dispose calls the DLL's own release export
 * before FreeLibrary unloads the module, so no method should run after disposing.
 */
using System;
using System.Runtime.InteropServices;

namespace MbApiWrapper
{
    public class MotherboardApiWrapper : IDisposable
    {
        private const string DllFilePathVersion1 = "MBAPI_x86_ver1.dll";
        private const string DllFilePathVersion2 = "MBAPI_x86_ver2.dll";

        /// <summary>
        /// Stays IntPtr.Zero when the constructor skips loading (None or any unmapped value), and
        /// is also zero if LoadLibrary cannot load the file.
        /// </summary>
        private readonly IntPtr dllPtr;
        private readonly MbApiMotherboard motherboard;

        public MotherboardApiWrapper(MbApiMotherboard motherboard)
        {
            // Stored before the DLL choice because MotherboardInfo reads it even when no DLL was
            // loaded.
            this.motherboard = motherboard;
            string dllFilePath = null;
            // Z270i selects the version 1 file and Z370i the version 2 file; None and other values
            // leave the path null, so nothing is loaded.
            switch (motherboard)
            {
                case MbApiMotherboard.Z270i:
                    dllFilePath = DllFilePathVersion1;
                    break;
                case MbApiMotherboard.Z370i:
                    dllFilePath = DllFilePathVersion2;
                    break;
            }
            if (dllFilePath != null)
            {
                // The bare file name is resolved through the Windows DLL search order; a load
                // failure only yields a zero handle and raises no exception.
                dllPtr = NativeMethods.LoadLibrary(dllFilePath);
            }
        }

        /// <summary>
        /// The model string handed to the DLL's version check; null for boards without a case,
        /// which CheckMbVersion treats as a failed check.
        /// </summary>
        public string MotherboardInfo
        {
            get
            {
                switch (motherboard)
                {
                    case MbApiMotherboard.Z270i:
                        return "MS-7A66";
                    case MbApiMotherboard.Z370i:
                        return "MS-7B43";
                    default:
                        return null;
                }
            }
        }

        public bool CheckMbVersion()
        {
            // The export is looked up again on every call; nothing is cached between calls.
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "CheckMBVersion");
            if (functionPtr == IntPtr.Zero)
                return false;
            CheckMbVersionDelegate checkMbVersionDelegate = (CheckMbVersionDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(CheckMbVersionDelegate));
            // The null test runs first and short-circuits, so a null model never crosses into
            // native code; the version argument is always the fixed string "1.0".
            return MotherboardInfo != null && checkMbVersionDelegate(MotherboardInfo, "1.0");
        }
 
        /// <summary>
        /// Also invoked by Dispose while the module is still loaded, because the export can only be
        /// found before FreeLibrary.
        /// </summary>
        public void ReleaseDll()
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "ReleaseDll");
            if (functionPtr == IntPtr.Zero) return;
            ReleaseDllDelegate releaseDllDelegate = (ReleaseDllDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(ReleaseDllDelegate));
            releaseDllDelegate();
        }

        /// <summary>
        /// The colour values are forwarded unchanged with no range check here, e.g. AllLedOn(255,
        /// 0, 0) passes exactly 255, 0, 0 to AllLED_ON.
        /// </summary>
        public void AllLedOn(int r, int g, int b)
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "AllLED_ON");
            if (functionPtr == IntPtr.Zero) return;
            AllLedOnDelegate allLedOnDelegate = (AllLedOnDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(AllLedOnDelegate));
            allLedOnDelegate(r, g, b);
        }

        public void ExtendLedOn(int r, int g, int b)
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "ExtendLED_ON");
            if (functionPtr == IntPtr.Zero) return;
            ExtendLedOnDelegate extendLedOnDelegate = (ExtendLedOnDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(ExtendLedOnDelegate));
            extendLedOnDelegate(r, g, b);
        }

        public void LogoLedOn(int r, int g, int b)
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "LOGOLED_ON");
            if (functionPtr == IntPtr.Zero) return;
            LogoLedOnDelegate logoLedOnDelegate = (LogoLedOnDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(LogoLedOnDelegate));
            logoLedOnDelegate(r, g, b);
        }

        public void AudioLedOn(int r, int g, int b)
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "AudioLED_ON");
            if (functionPtr == IntPtr.Zero) return;
            AudioLedOnDelegate audioLedOnDelegate = (AudioLedOnDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(AudioLedOnDelegate));
            audioLedOnDelegate(r, g, b);
        }

        public void AllLedOff()
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "AllLED_OFF");
            if (functionPtr == IntPtr.Zero) return;
            AllLedOffDelegate allLedOffDelegate = (AllLedOffDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(AllLedOffDelegate));
            allLedOffDelegate();
        }

        public void ExtendLedOff()
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "ExtendLED_OFF");
            if (functionPtr == IntPtr.Zero) return;
            ExtendLedOffDelegate extendLedOffDelegate = (ExtendLedOffDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(ExtendLedOffDelegate));
            extendLedOffDelegate();
        }

        public void LogoLedOff()
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "LOGOLED_OFF");
            if (functionPtr == IntPtr.Zero) return;
            LogoLedOffDelegate logoLedOffDelegate = (LogoLedOffDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(LogoLedOffDelegate));
            logoLedOffDelegate();
        }

        public void AudioLedOff()
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "AudioLED_OFF");
            if (functionPtr == IntPtr.Zero) return;
            AudioLedOffDelegate audioLedOffDelegate = (AudioLedOffDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(AudioLedOffDelegate));
            audioLedOffDelegate();
        }

        /// <summary>
        /// onTime is passed straight through; its unit and valid range are decided inside the DLL.
        /// </summary>
        public void AllLedBreathing(int onTime)
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "AllLED_Breathing");
            if (functionPtr == IntPtr.Zero) return;
            AllLedBreathingDelegate allLedBreathingDelegate = (AllLedBreathingDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(AllLedBreathingDelegate));
            allLedBreathingDelegate(onTime);
        }

        /// <summary>
        /// Both timings are forwarded in the same order the caller gives them.
        /// </summary>
        public void AllLedFlashing(int onTime, int offTime)
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "AllLED_Flashing");
            if (functionPtr == IntPtr.Zero) return;
            AllLedFlashingDelegate allLedFlashingDelegate = (AllLedFlashingDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(AllLedFlashingDelegate));
            allLedFlashingDelegate(onTime, offTime);
        }

        public void KeepLed()
        {
            IntPtr functionPtr = NativeMethods.GetProcAddress(dllPtr, "KeepLED");
            if (functionPtr == IntPtr.Zero) return;
            KeepLedDelegate keepLedDelegate = (KeepLedDelegate)Marshal.GetDelegateForFunctionPointer(functionPtr, typeof(KeepLedDelegate));
            keepLedDelegate();
        }

        /// <summary>
        /// ReleaseDll must come first, since after FreeLibrary the handle no longer refers to a
        /// loaded module and the release export could not be resolved.
        /// </summary>
        public void Dispose()
        {
            ReleaseDll();
            NativeMethods.FreeLibrary(dllPtr);
        }

        /// <summary>
        /// Both strings are marshaled as BSTRs, and the bool return uses the default 4-byte Win32
        /// BOOL marshaling.
        /// </summary>
        private delegate bool CheckMbVersionDelegate([MarshalAs(UnmanagedType.BStr)] string csMb, [MarshalAs(UnmanagedType.BStr)] string mbVersion);

        /// <summary>
        /// These delegate signatures must match the native exports exactly, since
        /// GetDelegateForFunctionPointer cannot check them against the DLL.
        /// </summary>
        private delegate void ReleaseDllDelegate();

        private delegate void AllLedOnDelegate(int r, int g, int b);

        private delegate void ExtendLedOnDelegate(int r, int g, int b);

        private delegate void LogoLedOnDelegate(int r, int g, int b);

        private delegate void AudioLedOnDelegate(int r, int g, int b);

        private delegate void AllLedOffDelegate();

        private delegate void ExtendLedOffDelegate();

        private delegate void LogoLedOffDelegate();

        private delegate void AudioLedOffDelegate();

        private delegate void AllLedBreathingDelegate(int onTime);

        private delegate void AllLedFlashingDelegate(int onTime, int offTime);

        private delegate void KeepLedDelegate();
    }

    /// <summary>
    /// None is the default value 0 and maps to no DLL and a null MotherboardInfo.
    /// </summary>
    public enum MbApiMotherboard
    {
        None,
        Z270i,
        Z370i
    }

    /// <summary>
    /// The string parameters use the default ANSI marshaling, which suits GetProcAddress because it
    /// only accepts ANSI export names.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
