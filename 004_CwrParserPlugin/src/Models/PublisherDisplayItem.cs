/*
 * Wraps a Publisher for a selectable list, pairing it with an IsSelected flag whose start value
 * comes from the constructor.
 */
using MBOClassRepresentation.Classes;
using System;

namespace CwrParserPlugin.Models
{
    public class PublisherDisplayItem
    {
        public bool IsSelected { get; set; }
        public Publisher Original { get; }
        /// <summary>
        /// Read from Original on each access, so it reflects later changes to the publisher's
        /// NameDisplay.
        /// </summary>
        public string PublisherName { get => Original.NameDisplay; }

        public PublisherDisplayItem(Publisher original, bool selectionDefault = false)
        {
            if(original == null)
            {
                throw new ArgumentNullException("original", $"A object of type [{nameof(Publisher)}] has to be provided to create an instance of the class [{nameof(PublisherDisplayItem)}]");
            }

            this.Original = original;
            this.IsSelected = selectionDefault;
        }
    }
}
