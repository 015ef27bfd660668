/*
 * Pairs display text with a Jira project, shown through ToString.
 */
using Atlassian.Jira;

namespace OutJiraAddIn
{
    class ProjectItem
    {
        public string Text { get; set; }
        public Project Project { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

}
