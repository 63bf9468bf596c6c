/*
 * Wraps a Work for a selectable list with an IsSelected flag and text columns for title, authors
 * and publishers. Authors and Publishers are rebuilt on every read by walking the work's
 * AuthorWorkRightShares, so they follow later changes but cost a full pass each time.
 */
using DevFsFunctions.Extensions;
using MBOClassRepresentation.Classes;
using System;
using System.Collections.Generic;

namespace CwrParserPlugin.Models
{
    public class WorkDisplayItem
    {
        public bool IsSelected { get; set; }
        public Work Original { get; }
        public string Title { get => Original.NameDisplay; }
        public string Authors
        {
            get
            {
                string res = string.Empty;
                // The set keeps an author who appears in several shares from being listed twice;
                // names come out in the set's enumeration order, joined with ", " and passed
                // through Shorten(2).
                HashSet<Author> authors = new HashSet<Author>();

                foreach (var share in Original.AuthorWorkRightShares)
                    if (!authors.Contains(share.Author))
                        authors.Add(share.Author);

                foreach (var author in authors)
                {
                    res += author.NameDisplay + ", ";
                }

                return res.Shorten(2);
            }
        }
        public string Publishers
        {
            get
            {
                string res = string.Empty;
                HashSet<Publisher> publishers = new HashSet<Publisher>();

                // Publishers are gathered from every share's PublishersRepresentAuthor, so a
                // publisher representing several authors of the work is listed only once.
                foreach (var share in Original.AuthorWorkRightShares)
                {
                    foreach (var publisher in share.PublishersRepresentAuthor)
                        publishers.Add(publisher.Publisher);
                }

                foreach (var publisher in publishers)
                {
                    res += publisher.NameDisplay + ", ";
                }

                return res.Shorten(2);
            }
        }

        public WorkDisplayItem(Work original, bool selectionDefault = false)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original", $"A object of type [{nameof(Work)}] has to be provided to create an instance of the class [{nameof(WorkDisplayItem)}]");
            }

            this.Original = original;
            this.IsSelected = selectionDefault;
        }
    }
}
