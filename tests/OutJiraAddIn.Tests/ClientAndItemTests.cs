/*
 * Checks that JiraUtils.GetJira builds a client from a profile's URL and credentials with request
 * tracing on, while switching the process to TLS 1.2 or 1.3, and how the profile, project,
 * issue-type and priority list items render as text.
 */
using System.Net;
using Atlassian.Jira;
using Xunit;

namespace OutJiraAddIn.Tests
{
    public class ClientAndItemTests
    {
        [Fact]
        public void GetJiraMakesATracingClientForTheProfileOverTls12Or13()
        {
            // Starting from plain TLS means the assertion below only passes if GetJira replaced
            // the process-wide protocol set, which stays changed for any later test.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;

            var jira = JiraUtils.GetJira(new JiraServerProfile { ProfileName = "work", Url = "https://work.example", Username = "ann", Password = "s3cret" });

            Assert.Equal(SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13, ServicePointManager.SecurityProtocol);
            Assert.Equal("https://work.example", jira.Url);
            Assert.Equal("ann", jira.Username);
            Assert.Equal("s3cret", jira.Password);
            Assert.True(jira.Settings.EnableRequestTrace);
        }

        [Fact]
        public void ProfileItemMarksTheDefaultAndShowsAMissingProfile()
        {
            var profile = new JiraServerProfile { ProfileName = "work" };

            // A default item is prefixed with an asterisk and a space, a non-default one shows
            // only the name, and a null profile shows a placeholder.
            Assert.Equal("* work", new JiraServerProfileItem(profile) { IsDefault = true }.ToString());
            Assert.Equal("work", new JiraServerProfileItem(profile).ToString());
            Assert.Equal("<NoProfile>", new JiraServerProfileItem(null).ToString());
        }

        [Fact]
        public void ComboBoxItemsShowTheirText()
        {
            Assert.Equal("Web site", new ProjectItem { Text = "Web site", Project = new Project() }.ToString());
            Assert.Equal("Bug", new IssueTypeItem { Text = "Bug", IssueTypeObject = new IssueType() }.ToString());
            Assert.Equal("High", new IssuePriorityItem { Text = "High", IssuePriority = new IssuePriority() }.ToString());
        }
    }
}
