/*
 * Grants full control on a directory by adding one allow rule to its existing ACL. Three helpers
 * each pick a well-known Windows SID (everyone, built-in users or built-in administrators) and
 * pass it to SetAccessPermissions. SetFullAccessPermission follows the same steps but takes an
 * account name string. Existing rules are kept, and Directory.GetAccessControl throws when the
 * path does not exist.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Inwentaryzator.Data.Utils
{
    internal class AccessPermissions
    {
        public static void SetFullAccessPermissionsForAllUsers(string directoryPath)
        {
            // WorldSid is the Everyone group; the domain SID argument can be null because this
            // well-known type is not domain-relative.
            IdentityReference securityFullAccessForUsers = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            SetAccessPermissions(directoryPath, securityFullAccessForUsers);
        }

        public static void SetFullAccessPermissionsForBuiltinUsers(string directoryPath)
        {
            IdentityReference securityFullAccessForUsers = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            SetAccessPermissions(directoryPath, securityFullAccessForUsers);
        }

        public static void SetFullAccessPermissionsForBuiltinAdministrator(string directoryPath)
        {
            IdentityReference securityFullAccessForUsers = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            SetAccessPermissions(directoryPath, securityFullAccessForUsers);
        }

        private static void SetAccessPermissions(string directoryPath, IdentityReference identityReference)
        {
            DirectorySecurity directorySecurity = Directory.GetAccessControl(directoryPath);

            // ContainerInherit and ObjectInherit with PropagationFlags.None apply the rule to the
            // directory itself and let every subdirectory and file beneath it, at any depth,
            // inherit it.
            FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(
                identityReference,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);

            directorySecurity.AddAccessRule(fileSystemAccessRule);
            // The change reaches the disk only here; adding the rule to directorySecurity alone
            // alters nothing on the directory.
            Directory.SetAccessControl(directoryPath, directorySecurity);
        }

        public static void SetFullAccessPermission(string directoryPath, string username)
        {
            DirectorySecurity directorySecurity = Directory.GetAccessControl(directoryPath);

            // The account name is used in place of a SID, so it must resolve to an existing
            // Windows account for the rule to apply.
            FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(
                username,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);

            directorySecurity.AddAccessRule(fileSystemAccessRule);
            Directory.SetAccessControl(directoryPath, directorySecurity);
        }
    }
}
