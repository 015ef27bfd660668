namespace OutJiraAddIn
{
    /// <summary>
    /// A tracker server to connect to, the credentials for it and the last choices made with it.
    /// </summary>
    public class JiraServerProfile
    {
        public string ProfileName { get; set; }
        public string Url { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string LastProjectKey { get; set; }
        public string LastIssueeType { get; set; }
        public string LastPriority { get; set; }

        public override string ToString()
        {
            // Logged, so the password is left out.
            return ProfileName + " (" + Url + ")";
        }
    }

}
