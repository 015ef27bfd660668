using Atlassian.Jira;
using NLog;

namespace OutJiraAddIn
{
    /// <summary>
    /// Helpers for creating tracker REST clients from a stored profile.
    /// </summary>
    class JiraUtils
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static Jira GetJira(JiraServerProfile profile)
        {
            //All jira web requests in the current JiraClient instance will be traced/logged
            logger.Debug("GetJira(" + profile.ToString() + ")");
            var sett = new JiraRestClientSettings();
            sett.EnableRequestTrace = true;
            //Explicitly setting the security protocol
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;
            logger.Info("SSL: " + System.Net.ServicePointManager.SecurityProtocol.ToString());
            // The password is passed as held in the profile, already decrypted by SettingsStore.
            return Jira.CreateRestClient(profile.Url, profile.Username, profile.Password, sett);
        }
    }
}
