/*
 * Persists Jira server profiles in the current user's registry under
 * JiraOutlookIntegrationAddIn\Profiles, with one subkey per profile name holding the URL, user,
 * password and the last chosen project, issue type and priority. Passwords are encrypted with
 * Windows DPAPI for the current user before storage and decrypted on load. SaveProfiles replaces
 * the whole set by clearing the subkeys and then calling SaveProfile for each entry. The default
 * profile's name is a separate value on the root key.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace OutJiraAddIn
{
    class SettingsStore
    {
        const string KN_AddInRoot = "JiraOutlookIntegrationAddIn";
        const string KN_Profiles = "Profiles";

        const string VN_URL = "URL";
        const string VN_DefaultProfileName = "DefaultProfileName";
        const string VN_User = "User";
        const string VN_Password = "Pwd";
        const string VN_LastProjectKey = "LastProjectKey";
        const string VN_LastIssueType = "LastIssueType";
        const string VN_LastPriority = "LastPriority";

        public static void SaveProfiles(IEnumerable<JiraServerProfile> profiles)
        {
            using var addInRootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KN_AddInRoot);
            using var profilesRegistrySubKey = addInRootKey.CreateSubKey(KN_Profiles);
            //Remove all subkeys before saving
            foreach (var sk in profilesRegistrySubKey.GetSubKeyNames())
            {
                // Clearing first removes profiles that are no longer in the list instead of
                // leaving stale subkeys behind.
                profilesRegistrySubKey.DeleteSubKeyTree(sk);
            }

            //Save all Profiles
            foreach (var profile in profiles)
            {
                // Profiles that share a name write to the same subkey, so the later profile's
                // values remain.
                SaveProfile(profile);
            }
        }

        public static void SaveProfile(JiraServerProfile profile)
        {
            using var addInRootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KN_AddInRoot);
            using var profilesRegistrySubKey = addInRootKey.CreateSubKey(KN_Profiles);
            // CreateSubKey opens the profile's subkey or creates it, so saving a name that already
            // exists overwrites its values.
            using var profileRegistyKey = profilesRegistrySubKey.CreateSubKey(profile.ProfileName);
            SaveValue(profileRegistyKey, VN_URL, profile.Url);
            SaveValue(profileRegistyKey, VN_User, profile.Username);
            // An empty or null password is stored as an empty string rather than encrypted, and
            // ReadPassword returns it unchanged.
            if (string.IsNullOrEmpty(profile.Password))
            {
                SaveValue(profileRegistyKey, VN_Password, profile.Password);
            }
            else
            {
                // Any other password becomes DPAPI ciphertext of its UTF-8 bytes, stored as
                // binary; only the same Windows user can decrypt it.
                profileRegistyKey.SetValue(VN_Password, ProtectedData.Protect(Encoding.UTF8.GetBytes(profile.Password), null, DataProtectionScope.CurrentUser), Microsoft.Win32.RegistryValueKind.Binary);
            }

            SaveValue(profileRegistyKey, VN_LastIssueType, profile.LastIssueeType);
            SaveValue(profileRegistyKey, VN_LastPriority, profile.LastPriority);
            SaveValue(profileRegistyKey, VN_LastProjectKey, profile.LastProjectKey);
        }

        private static string ReadPassword(object value)
        {
            // A binary value is treated as encrypted; any other value type, such as the empty
            // string stored for no password, comes back through ToString.
            var bytes = value as byte[];
            if (bytes != null)
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser));
            }
            return value.ToString();
        }

        private static void SaveValue(Microsoft.Win32.RegistryKey key, string valueName, string value)
        {
            if (value == null)
            {
                // Null becomes an empty string, so the value always exists and the later ToString
                // calls in LoadProfiles get text.
                key.SetValue(valueName, "");
            }
            else
            {
                key.SetValue(valueName, value);
            }
        }

        public static IEnumerable<JiraServerProfile> LoadProfiles()
        {
            // CreateSubKey also creates missing keys, so on first use this returns an empty list
            // instead of failing.
            using var addInRootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KN_AddInRoot);
            using var profilesRegistrySubKey = addInRootKey.CreateSubKey(KN_Profiles);

            var profNames = profilesRegistrySubKey.GetSubKeyNames();
            var lstProfiles = new List<JiraServerProfile>();
            foreach (var profName in profNames)
            {
                using var profKey = profilesRegistrySubKey.OpenSubKey(profName);
                var p = new JiraServerProfile();
                p.ProfileName = profName;
                // Each value is read with ToString, so every profile subkey is expected to hold
                // all six values written by SaveProfile.
                p.Url = profKey.GetValue(VN_URL).ToString();
                p.Username = profKey.GetValue(VN_User).ToString();
                p.Password = ReadPassword(profKey.GetValue(VN_Password));

                p.LastIssueeType = profKey.GetValue(VN_LastIssueType).ToString();
                p.LastPriority = profKey.GetValue(VN_LastPriority).ToString();
                p.LastProjectKey = profKey.GetValue(VN_LastProjectKey).ToString();

                lstProfiles.Add(p);
            }
            return lstProfiles;
        }

        public static string GetDefaultProfileName()
        {
            using var addInRootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KN_AddInRoot);

            // Checking the value names first lets a missing default come back as null.
            if (Array.IndexOf(addInRootKey.GetValueNames(),VN_DefaultProfileName) >= 0)
            {
                return addInRootKey.GetValue(VN_DefaultProfileName).ToString();
            }
            return null;
        }

        public static void SetDefaultProfileName(string value)
        {
            using var addInRootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KN_AddInRoot);
            addInRootKey.SetValue(VN_DefaultProfileName,value);

        }
    }
}
