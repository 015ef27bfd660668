/*
 * Wraps a server profile for display, marking the default profile with a leading asterisk.
 */
namespace OutJiraAddIn
{
    public class JiraServerProfileItem
    {
        public bool IsDefault { get; set; }
        public string Text
        {
            get
            {
                // A null profile shows a placeholder instead of failing; otherwise a default
                // profile named Work shows as "* Work".
                if (Profile == null) return "<NoProfile>";
                if (IsDefault)
                    return "* " + Profile.ProfileName;
                return Profile.ProfileName;
            }
        }

        public JiraServerProfile Profile { get; set; }

        public JiraServerProfileItem(JiraServerProfile profile) { Profile = profile; }

        public override string ToString()
        {
            return Text;
        }
    }

}
