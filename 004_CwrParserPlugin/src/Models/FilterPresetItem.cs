/*
 * Holds one saved filter preset as a CSV row of name, description, two timestamps and a
 * comma-separated rule list, with a set of rule ids kept beside that text. The set and RulesString
 * are not linked: CreateIdsFromString fills the set from the text, and CreateStringFromIds writes
 * it back.
 */
using DevFsFunctions.CSV;
using DevFsFunctions.Extensions;
using System;
using System.Collections.Generic;
using System.Text;

namespace CwrParserPlugin.Models
{
    public class FilterPresetItem : CsvItem
    {
        public FilterPresetItem() : base()
        {
            RuleIds = new HashSet<string>();
        }

        [CsvFieldDescription(0, CsvFieldType.String, 0)]
        public string Name { get; set; }

        [CsvFieldDescription(1, CsvFieldType.String, 0)]
        public string Description { get; set; }

        [CsvFieldDescription(2, CsvFieldType.DateTime, 0)]
        public DateTime CreationTimestamp { get; set; }

        [CsvFieldDescription(3, CsvFieldType.DateTime, 0)]
        public DateTime LastModifiedTimestamp { get; set; }

        [CsvFieldDescription(4, CsvFieldType.String, 0)]
        public string RulesString { get; set; }

        public HashSet<string> RuleIds { get; private set; }

        public void CreateIdsFromString()
        {
            // The set is replaced rather than cleared, so a blank RulesString leaves it empty; "a,
            // b,a" gives {"a","b"} because ids are trimmed and duplicates collapse.
            RuleIds = new HashSet<string>();
            if (!string.IsNullOrWhiteSpace(RulesString))
            {
                string[] ruleIDsStringArray = RulesString.Split(",".ToCharArray());
                foreach (var ruleID in ruleIDsStringArray)
                RuleIds.Add(ruleID.Trim());
            }
        }

        public void CreateStringFromIds()
        {
            StringBuilder strBld = new StringBuilder();
            if(RuleIds != null)
            foreach (var ruleID in RuleIds)
                strBld.Append(ruleID + ", ");
            // Each id is appended with ", ", so {"a","b"} builds "a, b, " before Shorten(2); the
            // order follows the HashSet's enumeration.
            RulesString = strBld.ToString().Shorten(2);
        }
    }
}
