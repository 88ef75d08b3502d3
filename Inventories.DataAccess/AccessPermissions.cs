/*
 * Grants full control on a directory to one Windows identity by adding a single allow rule to the
 * directory's access control list. The three public wrappers each pick a well-known SID (everyone,
 * the built-in Users group, the built-in Administrators group) and pass it to the shared private
 * method. SetFullAccessPermission does the same steps with an account name given as a string. Each
 * call reads the current ACL, adds the rule and writes the whole ACL back, so the directory must
 * already exist.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Inventories.DataAccess
{
    public class AccessPermissions
    {
        public static void SetFullAccessPermissionsForAllUsers(string directoryPath)
        {
            var identityReference = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            SetAccessPermissions(directoryPath, identityReference);
        }

        public static void SetFullAccessPermissionsForBuiltinUsers(string directoryPath)
        {
            var identityReference = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            SetAccessPermissions(directoryPath, identityReference);
        }

        public static void SetFullAccessPermissionsForBuiltinAdministrator(string directoryPath)
        {
            var identityReference = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            SetAccessPermissions(directoryPath, identityReference);
        }

        /// <summary>
        /// The two inheritance flags with no propagation flags apply the rule to the directory
        /// itself and to every file and subdirectory below it. AddAccessRule merges the rule with
        /// the rules already present rather than replacing them.
        /// </summary>
        private static void SetAccessPermissions(string directoryPath, IdentityReference identityReference)
        {
            var dInfo = new DirectoryInfo(directoryPath);
            var dSecurity = dInfo.GetAccessControl();
            var accRule = new FileSystemAccessRule(identityReference,
                FileSystemRights.FullControl,
                InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
            dSecurity.AddAccessRule(accRule);
            dInfo.SetAccessControl(dSecurity);
        }
        public static void SetFullAccessPermission(string directoryPath, string username)
        {
            var dInfo = new DirectoryInfo(directoryPath);
            var dSecurity = dInfo.GetAccessControl();
            var accRule = new FileSystemAccessRule(username,
                FileSystemRights.FullControl,
                InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
            dSecurity.AddAccessRule(accRule);
            dInfo.SetAccessControl(dSecurity);
        }
    }
}
