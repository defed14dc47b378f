/*
 * Holds the inbound and outbound strings, call id and a show-contact flag for a phone event; the
 * constructors set them, and they stay publicly settable afterwards.
 */
using System;

namespace RalneRo.API.Classes
{
    public class PhoneEventArgs
    {
        public String Inbound { get; set; }

        public String Outbound { get; set; }
  
        public String CallId { get; set; }

        public bool ShowContact { get; set; }

        /// <summary>
        /// Chains to the four-argument constructor, so ShowContact starts as false.
        /// </summary>
        public PhoneEventArgs(string inbound, string outbound, string callid) : this(inbound, outbound, callid, false)
        {
        }

        public PhoneEventArgs(string inbound, string outbound, string callid, bool showContact)
        {
            this.Inbound = inbound;
            this.Outbound = outbound;
            this.CallId = callid;
            this.ShowContact = showContact;
        }
    }
}
