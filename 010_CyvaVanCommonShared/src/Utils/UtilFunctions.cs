/*
 * Builds paths under a fixed folder inside the machine-wide application data directory, and opens
 * a directory's permissions to everyone. The folder getters only combine paths; none of them
 * creates a directory.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CyvaVan.Common.Shared.Utils
{
    public static class UtilFunctions
    {
        public static string GetLocalFolderPath()
        {
            // CommonApplicationData is shared by all users, so every path built from this one is
            // machine-wide rather than per-user.
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "CLink4");
        }

        public static string GetCaseImagesFolderPath()
        {
            return Path.Combine(GetLocalFolderPath(), "CaseImages");
        }

        public static string GetFirmwareUpdateFolderPath()
        {
            return Path.Combine(GetLocalFolderPath(), "FirmwareUpdates");
        }

        public static string GetSoftwareUpdateFolderPath()
        {
            return Path.Combine(GetLocalFolderPath(), "SoftwareUpdates");
        }

        /// <summary>
        /// Adds an allow rule for the world SID covering read, write, modify, execute, attribute
        /// and delete rights, inherited by files and subfolders. Any exception, such as a missing
        /// directory or denied access, is swallowed, so callers get no sign of failure.
        /// </summary>
        public static void SetDirectoryAllAccessRule(string directoryName)
        {
            try
            {
                DirectorySecurity securityDirectory = Directory.GetAccessControl(directoryName);
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                FileSystemAccessRule accessRule = new FileSystemAccessRule(
                    everyone,
                    FileSystemRights.Read
                    | FileSystemRights.Write
                    | FileSystemRights.Modify
                    | FileSystemRights.ReadAndExecute
                    | FileSystemRights.ReadExtendedAttributes 
                    | FileSystemRights.WriteExtendedAttributes 
                    | FileSystemRights.ExecuteFile 
                    | FileSystemRights.ReadAttributes 
                    | FileSystemRights.WriteAttributes 
                    | FileSystemRights.Delete
                    | FileSystemRights.ReadPermissions
                    | FileSystemRights.Synchronize,
                    InheritanceFlags.ObjectInherit
                    | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow);

                securityDirectory.AddAccessRule(accessRule);
                // The rule only takes effect once the modified security descriptor is written back
                // here.
                Directory.SetAccessControl(directoryName, securityDirectory);

            }
            catch (Exception) { }
        }
    }
}
