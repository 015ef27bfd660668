/*
 * Pairs display text with a Jira issue type, shown through ToString.
 */
using Atlassian.Jira;

namespace OutJiraAddIn
{
    class IssueTypeItem
    {
        public string Text { get; set; }
        public IssueType IssueTypeObject { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

}
