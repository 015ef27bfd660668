// Stand-in for the Atlassian.SDK package, which no registry here serves: only the members that
// OutJiraAddIn uses. The client keeps what it was made with and sends no request.
namespace Atlassian.Jira
{
    public class Jira
    {
        public string Url { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public JiraRestClientSettings Settings { get; private set; }

        public static Jira CreateRestClient(string url, string username, string password, JiraRestClientSettings settings)
        {
            return new Jira { Url = url, Username = username, Password = password, Settings = settings };
        }
    }

    public class JiraRestClientSettings
    {
        public bool EnableRequestTrace { get; set; }
    }

    public class Project { }

    public class IssueType { }

    public class IssuePriority { }
}
