using System.Collections;
using RalneRo.API.Classes.ContactItems;
using RalneRo.Domain.Model;

namespace RalneRo.UI.Views.Controls.Viewport
{
    /// <summary>
    /// Orders a list's rows: contacts by name, search hits by relevance (then name), calls newest
    /// first, items as ContactItemComparer does; rows of different kinds in that order.
    /// </summary>
    internal class ListBoxSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is ContactContainer && y is ContactContainer)
                return string.Compare(((ContactContainer)x).Name, ((ContactContainer)y).Name);
            if (x is SearchHit && y is SearchHit)
            {
                var hx = (SearchHit)x;
                var hy = (SearchHit)y;
                return hx.Relevance != hy.Relevance
                    ? hy.Relevance.CompareTo(hx.Relevance)
                    : string.Compare(hx.ContactContainer.Name, hy.ContactContainer.Name);
            }
            if (x is Call && y is Call)
                return ((Call)y).Started.CompareTo(((Call)x).Started);
            if (x is ContactItem && y is ContactItem)
                return new ContactItemComparer().Compare((ContactItem)x, (ContactItem)y);
            return Rank(x) - Rank(y);
        }

        private static int Rank(object o)
        {
            if (o is ContactContainer) return 0;
            if (o is SearchHit) return 1;
            if (o is Call) return 2;
            return 3;
        }
    }
}
