/*
 * Pairs display text with a Jira issue priority; ToString returns that text wherever the item is
 * shown as a string.
 */
using Atlassian.Jira;

namespace OutJiraAddIn
{
    class IssuePriorityItem
    {
        public string Text { get; set; }
        public IssuePriority IssuePriority { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

}
