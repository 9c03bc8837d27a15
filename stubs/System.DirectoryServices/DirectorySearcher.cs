// Stand-in for Active Directory's search: evaluates an LDAP filter over the LDIF directory.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices
{
    /// <summary>
    /// Finds every entry at or under the root that the filter matches, in one pass with no paging,
    /// while a real Active Directory search returns at most the server's size limit unless PageSize
    /// is set.
    /// </summary>
    public class DirectorySearcher
    {
        private DirectoryEntry m_searchRoot;
        private string m_filter;

        public DirectorySearcher(DirectoryEntry searchRoot, string filter)
        {
            m_searchRoot = searchRoot;
            m_filter = filter;
        }

        /// <summary>
        /// Every object under the search root, the root included, that the filter matches.
        /// </summary>
        public SearchResultCollection FindAll()
        {
            Func<LdifEntry, bool> filter = LdapFilter.Parse(m_filter);
            LdifEntry root = m_searchRoot.Bind();
            LdifDirectory directory = m_searchRoot.Directory;
            List<SearchResult> results = new List<SearchResult>();
            lock (directory)
            {
                foreach (LdifEntry entry in directory.Entries)
                {
                    bool under = String.Equals(entry.Dn, root.Dn, StringComparison.OrdinalIgnoreCase)
                        || entry.Dn.EndsWith("," + root.Dn, StringComparison.OrdinalIgnoreCase);
                    if (under && filter(entry))
                    {
                        results.Add(new SearchResult(m_searchRoot, entry));
                    }
                }
            }
            return new SearchResultCollection(results);
        }
    }

    public class SearchResultCollection : IEnumerable, IDisposable
    {
        private List<SearchResult> m_results;

        internal SearchResultCollection(List<SearchResult> results)
        {
            m_results = results;
        }

        public int Count
        {
            get { return m_results.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_results.GetEnumerator();
        }

        /// <summary>
        /// Does nothing in this stub, unlike the framework's class, whose Dispose frees the
        /// unmanaged search handle.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SearchResult
    {
        private DirectoryEntry m_searchRoot;
        private LdifEntry m_entry;
        private ResultPropertyCollection m_properties = new ResultPropertyCollection();

        /// <summary>
        /// The properties as they stood at the search, adspath included.
        /// </summary>
        internal SearchResult(DirectoryEntry searchRoot, LdifEntry entry)
        {
            m_searchRoot = searchRoot;
            m_entry = entry;
            foreach (string name in entry.Attributes.Keys)
            {
                m_properties.Add(name, entry.Values(name));
            }
            m_properties.Add(LdifEntry.ComputedControl, entry.Values(LdifEntry.ComputedControl));
            m_properties.Add("adspath", new List<string> { Path });
        }

        public string Path
        {
            get { return m_searchRoot.ServerPrefix + m_entry.Dn; }
        }

        public ResultPropertyCollection Properties
        {
            get { return m_properties; }
        }

        public DirectoryEntry GetDirectoryEntry()
        {
            return m_searchRoot.Open(m_entry);
        }
    }

    public class ResultPropertyCollection
    {
        private Dictionary<string, ResultPropertyValueCollection> m_values = new Dictionary<string, ResultPropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name, List<string> values)
        {
            m_values[name] = new ResultPropertyValueCollection(new List<string>(values));
        }

        /// <summary>
        /// An absent property reads as an empty collection.
        /// </summary>
        public ResultPropertyValueCollection this[string name]
        {
            get
            {
                ResultPropertyValueCollection values;
                return m_values.TryGetValue(name, out values) ? values : new ResultPropertyValueCollection(new List<string>());
            }
        }
    }

    public class ResultPropertyValueCollection
    {
        private List<string> m_values;

        internal ResultPropertyValueCollection(List<string> values)
        {
            m_values = values;
        }

        public int Count
        {
            get { return m_values.Count; }
        }

        /// <summary>
        /// Every value is a string here, unlike the framework, which gives integer attributes as
        /// int or long and binary ones as byte arrays.
        /// </summary>
        public object this[int index]
        {
            get { return m_values[index]; }
        }
    }
}
