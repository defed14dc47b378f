/*
 * Wraps a call for read-only display as a history entry, passing most values straight through from
 * the call and choosing which of the call's two names to show as the primary name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.Domain.Model;

namespace RalneRo.UI.Views
{
    /// <summary>
    /// Holds only the call given to the constructor; each property reads from it on demand, so
    /// changes to the call appear on the next read.
    /// </summary>
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class HistoryEntryViewModel
    {
        private readonly Call _call;

        public HistoryEntryViewModel(Call call)
        {
            _call = call;
        }

        public CallType Type
        {
            get
            {
                return _call.Type;
            }
        }

        public Call Call
        {
            get
            {
                return _call;
            }
        }

        public string CompanyName
        {
            get
            {
                // The names depend on the main contact. For a person, Name is the call's Name and
                // CompanyName is the call's CompanyName. For any other contact type, or no main
                // contact, the two are swapped, so the call's CompanyName becomes the primary
                // Name.
                if (_call.MainContactContainer != null && _call.MainContactContainer.ContactType == ContactType.Person)
                {
                    return _call.CompanyName;
                }
                else
                {
                    return _call.Name;
                }
            }    
        }

        /// <summary>
        /// Uses the same person test as CompanyName, so the two properties always swap together.
        /// </summary>
        public string Name 
        {
            get
            {
                if (_call.MainContactContainer != null && _call.MainContactContainer.ContactType == ContactType.Person)
                {
                    return _call.Name;
                }
                else
                {
                    return _call.CompanyName;
                }
            }      
        }

        public string FormattedNumber
        {
            get
            {
                return _call.FormattedNumber;
            }
        }

        public string Number
        {
            get
            {
                return _call.Number;
            }
        }

        public DateTime Started
        {
            get
            {
                return _call.Started;
            }
        }

        public string Length
        {
            get
            {
                return _call.Length;
            }
        }

        public IList<ContactItem> Items
        {
            get
            {
                return _call.Items;
            }
        }
    }
}
