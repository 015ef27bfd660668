using System;
using System.Collections.Generic;
using OutJiraAddIn;

namespace Example
{
    /// <summary>
    /// Does the host's part: saves the profiles given as NAME URL USER PASSWORD groups, the first
    /// as default, then prints the stored profiles and the default profile's client URL.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                var profiles = new List<JiraServerProfile>();
                for (int i = 0; i + 3 < args.Length; i += 4)
                {
                    profiles.Add(new JiraServerProfile { ProfileName = args[i], Url = args[i + 1], Username = args[i + 2], Password = args[i + 3] });
                }
                SettingsStore.SaveProfiles(profiles);
                SettingsStore.SetDefaultProfileName(profiles[0].ProfileName);
            }

            var defaultName = SettingsStore.GetDefaultProfileName();
            JiraServerProfile defaultProfile = null;
            foreach (var profile in SettingsStore.LoadProfiles())
            {
                var item = new JiraServerProfileItem(profile) { IsDefault = profile.ProfileName == defaultName };
                if (item.IsDefault) defaultProfile = profile;
                Console.WriteLine(item + " " + profile.Url + " " + profile.Username + " " + new string('*', profile.Password.Length));
            }
            if (defaultProfile != null)
            {
                Console.WriteLine("Client URL: " + JiraUtils.GetJira(defaultProfile).Url);
            }
        }
    }
}
