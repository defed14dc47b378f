/*
 * Ranks contact containers against a free-text or phone query. Search splits the query into
 * cleaned terms and scores every contact of each container from ContactManager with
 * EvaluateContact. It averages those scores per container and returns the ten best containers,
 * sorted by relevance and then by name. A contact scores only when every term matches its name, an
 * item value or its company, and name hits weigh ten times more than item hits. The engine keeps
 * no search state between calls and is reached through a lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using System.Text.RegularExpressions;

namespace RalneRo.Domain.Business
{
    public class SearchEngine
    {
        private static SearchEngine _instance;

        private SearchEngine()
        {
        }

        public static SearchEngine Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                return _instance ?? (_instance = new SearchEngine());
            }
        }

        /// <summary>
        /// Scores one contact against all terms, and zero means at least one term matched nothing.
        /// For each term, the name gives length+2 for a whole-name match, length+1 for a prefix, or
        /// the length alone for a later word start, and that is multiplied by 10. Each item whose
        /// raw or phone-cleaned value contains the term then adds the term length. Example: name
        /// "Anna Berg", term "berg" and one matching item give 4×10+4 = 44.
        /// </summary>
        private int EvaluateContact(IContact contact, IEnumerable<string> searchTerms)
        {
            if (contact.Name == null)
            {
                return 0;
            }

            var sum = 0;
            var companySum = 0;

            var cleanedName = Regex.Replace(contact.Name, @"[^\w\d\s]+", "");

            foreach (var term in searchTerms)
            {
                var pSum = 0;
                var cSum = 0;

                if (cleanedName.Equals(term, StringComparison.OrdinalIgnoreCase))
                {
                    pSum += term.Length + 2;
                }
                else if (cleanedName.StartsWith(term, StringComparison.OrdinalIgnoreCase))
                {
                    pSum += term.Length + 1;
                }
                else if (StringContains(cleanedName, " " + term, StringComparison.OrdinalIgnoreCase))
                {
                    pSum += term.Length;
                }

                pSum *= 10;

                foreach (ContactItem item in contact.Items)
                {
                    var cleanedValue = PhoneNumberUtil.CleanNumber(item.Value);

                    if (StringContains(item.Value, term, StringComparison.OrdinalIgnoreCase) ||
                        cleanedValue.Contains(term))
                    {
                        pSum += term.Length;
                    }
                }

                if (contact.Company != null)
                {
                    var cleanedCompany = Regex.Replace(contact.Company, @"[^\w\d\s]+", "");

                    if (cleanedCompany.Equals(term, StringComparison.CurrentCultureIgnoreCase))
                    {
                        cSum += term.Length + 2;
                    }
                    else if (cleanedCompany.StartsWith(term, StringComparison.CurrentCultureIgnoreCase))
                    {
                        cSum += term.Length + 1;
                    }
                    else if (cleanedCompany.IndexOf(" " + term, 0, StringComparison.CurrentCultureIgnoreCase) > 0)
                    {
                        cSum += term.Length;
                    }
                }

                // A term that matches nothing drops the whole contact to zero, so all terms must
                // match.
                if (pSum == 0 && cSum == 0)
                {
                    sum = 0;
                    companySum = 0;
                    break;
                }

                sum += pSum;
                companySum += cSum;
            }

            // Company points count only when the name or items scored, so a company match alone
            // never makes a contact a hit.
            if (sum > 0)
            {
                sum += companySum;
            }

            return sum;
        }

        private static bool StringContains(string source, string toCheck, StringComparison comp)
        {
            return source.IndexOf(toCheck, comp) >= 0;
        }

        public enum SearchType
        {
            Unknown,
            Phone,
            Email
        };

        /// <summary>
        /// Returns Phone when the trimmed query holds only digits, spaces, parentheses, several
        /// Unicode dash kinds and an optional leading plus; anything else is Unknown.
        /// </summary>
        public static SearchType GetSearchType(string query)
        {
            if (Regex.IsMatch(query.Trim(), @"^\+?[0-9\s()\u002D\u2010\u2011\u2012\u2013\u2014\u2015\uFF0D]+$"))
            {
                return SearchType.Phone;
            }

            return SearchType.Unknown;
        }

        public IList<Model.SearchHit> Search(string query)
        {
            var searchHits = new List<Model.SearchHit>();

            if (string.IsNullOrEmpty(query))
            {
                return searchHits;
            }

            var searchTerms = new List<string>();

            string cleanedTerm;

            // A phone query becomes a single term, so its spaces and dashes don't split it.
            if (GetSearchType(query) == SearchType.Phone)
            {
                searchTerms.Add(PhoneNumberUtil.CleanNumber(query));
            }
            else
            {
                var terms = query.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);

                foreach (var term in terms)
                {
                    // Terms starting with a digit keep only their digits, so "555-12" becomes
                    // "55512"; other terms are lowercased and stripped of punctuation. Terms
                    // shorter than two characters after cleaning are dropped.
                    if (term[0] >= '0' && term[0] <= '9')
                    {
                        cleanedTerm = Regex.Replace(term, @"\D", "");
                    }
                    else
                    {
                        cleanedTerm = Regex.Replace(term.ToLower(), @"[^\w\d\s]+", "");
                    }

                    if (cleanedTerm.Length > 1)
                    {
                        searchTerms.Add(cleanedTerm);
                    }
                }
            }

            if (searchTerms.Count == 0)
            {
                return searchHits;
            }

            foreach (var container in ContactManager.Instance.GetContactContainers())
            {
                var count = 0;
                var relevancy = 0;

                foreach (var contact in container.Contacts)
                {
                    relevancy += EvaluateContact(contact, searchTerms);
                    count++;
                }

                if (count > 0)
                {
                    // Integer average over all contacts, zero scores included: scores 44 and 0
                    // give 22, so containers with many non-matching contacts rank lower.
                    relevancy = (relevancy/count);
                }

                if (relevancy > 0)
                {
                    searchHits.Add(new Model.SearchHit(relevancy, container));
                }
            }

            GC.Collect();

            // Highest relevance comes first and ties are ordered by container name; only the first
            // ten are kept.
            searchHits.Sort(new SearchHitComparer());

            if (searchHits.Count > 10)
            {
                searchHits.RemoveRange(10, searchHits.Count - 10);
            }

            return searchHits;
        }

        private class SearchHitComparer : IComparer<Model.SearchHit>
        {
            public int Compare(Model.SearchHit x, Model.SearchHit y)
            {
                if (x.Relevance < y.Relevance)
                    return 1;
                if (x.Relevance > y.Relevance)
                    return -1;

                return string.Compare(x.ContactContainer.Name, y.ContactContainer.Name);
            }
        }
    }
}
