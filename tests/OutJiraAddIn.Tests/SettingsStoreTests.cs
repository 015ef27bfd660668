/*
 * Exercises SettingsStore against the current-user registry, which under Mono is backed by files
 * in the home folder. Each test starts from an empty add-in key, saves profiles or the default
 * name, then reads them back through SettingsStore, the registry API or the raw files to check
 * value names, the binary password, empty-password handling, removal of dropped profiles and the
 * default name.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace OutJiraAddIn.Tests
{
    public class SettingsStoreTests
    {
        /// <summary>
        /// Each profile is a subkey of this key under CurrentUser, named after the profile.
        /// </summary>
        const string ProfilesKey = @"JiraOutlookIntegrationAddIn\Profiles";

        public SettingsStoreTests()
        {
            // xUnit builds a new instance for each test, so this wipes the add-in's whole tree
            // before every test; false keeps it from throwing when the key does not exist yet.
            Registry.CurrentUser.DeleteSubKeyTree("JiraOutlookIntegrationAddIn", false);
        }

        static JiraServerProfile Profile(string name, string password)
        {
            // Every field gets its own value so a round trip can check each one.
            return new JiraServerProfile { ProfileName = name, Url = "https://" + name + ".example", Username = name + "-user", Password = password, LastProjectKey = "PRJ", LastIssueeType = "Bug", LastPriority = "High" };
        }

        // What Mono has written to disk for a key: ~/.mono/registry keeps each key's values in a file.
        static string StoredValues(string key)
        {
            return File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono/registry/CurrentUser/jiraoutlookintegrationaddin", key, "values.xml"));
        }

        [Fact]
        public void SaveProfilesStoresEachProfileWithItsPasswordEncrypted()
        {
            SettingsStore.SaveProfiles(new[] { Profile("work", "s3cret") });

            var key = Registry.CurrentUser.OpenSubKey(ProfilesKey + @"\work");
            Assert.Equal("https://work.example", key.GetValue("URL"));
            Assert.Equal("work-user", key.GetValue("User"));
            Assert.Equal("PRJ", key.GetValue("LastProjectKey"));
            // The LastIssueeType property is stored under the value name LastIssueType.
            Assert.Equal("Bug", key.GetValue("LastIssueType"));
            Assert.Equal("High", key.GetValue("LastPriority"));
            Assert.Equal(RegistryValueKind.Binary, key.GetValueKind("Pwd"));
            // Decoding the stored bytes as UTF-8 must not reveal the password, showing it is not
            // kept as text.
            Assert.DoesNotContain("s3cret", System.Text.Encoding.UTF8.GetString((byte[])key.GetValue("Pwd")));
            Assert.Contains("https://work.example", StoredValues("profiles/work"));
        }

        [Fact]
        public void LoadProfilesGivesBackEveryFieldWithThePasswordDecrypted()
        {
            SettingsStore.SaveProfiles(new[] { Profile("work", "s3cret") });

            var work = SettingsStore.LoadProfiles().Single();

            Assert.Equal("work", work.ProfileName);
            Assert.Equal("https://work.example", work.Url);
            Assert.Equal("work-user", work.Username);
            Assert.Equal("s3cret", work.Password);
            Assert.Equal("PRJ", work.LastProjectKey);
            Assert.Equal("Bug", work.LastIssueeType);
            Assert.Equal("High", work.LastPriority);
        }

        [Fact]
        public void EmptyOrNullPasswordIsStoredAndLoadedAsEmptyString()
        {
            SettingsStore.SaveProfile(Profile("empty", ""));
            SettingsStore.SaveProfile(Profile("none", null));

            // A null password is written as an empty string value rather than as bytes.
            Assert.Equal("", Registry.CurrentUser.OpenSubKey(ProfilesKey + @"\none").GetValue("Pwd"));
            Assert.All(SettingsStore.LoadProfiles(), p => Assert.Equal("", p.Password));
        }

        [Fact]
        public void PlainStringPasswordIsReadBackAsItIs()
        {
            SettingsStore.SaveProfile(Profile("old", ""));
            // Replacing the value with a plain string checks that a non-binary Pwd is returned
            // unchanged.
            Registry.CurrentUser.OpenSubKey(ProfilesKey + @"\old", true).SetValue("Pwd", "plain");

            Assert.Equal("plain", SettingsStore.LoadProfiles().Single().Password);
        }

        [Fact]
        public void SaveProfilesDropsProfilesNoLongerInTheList()
        {
            SettingsStore.SaveProfiles(new[] { Profile("work", "a"), Profile("home", "b") });
            SettingsStore.SaveProfiles(new[] { Profile("home", "b") });

            Assert.Equal("home", SettingsStore.LoadProfiles().Single().ProfileName);
        }

        [Fact]
        public void DefaultProfileNameIsNullUntilSet()
        {
            Assert.Null(SettingsStore.GetDefaultProfileName());

            SettingsStore.SetDefaultProfileName("work");

            Assert.Equal("work", SettingsStore.GetDefaultProfileName());
            // The default name sits directly on the add-in key, so it appears in the values file
            // at that folder's root.
            Assert.Contains("work", StoredValues(""));
        }
    }
}
