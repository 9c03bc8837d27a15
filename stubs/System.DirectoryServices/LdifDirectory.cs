// Stand-in for Active Directory: the directory kept in the LDIF file that DIRECTORY_LDIF names.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace System.DirectoryServices
{
    /// <summary>
    /// One object of the directory: its DN and its attributes, names without regard to case.
    /// </summary>
    internal class LdifEntry
    {
        public const string ComputedControl = "msds-user-account-control-computed";

        public string Dn;
        public Dictionary<string, List<string>> Attributes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Attributes written base64-encoded ("name:: value") in the file.</summary>
        public HashSet<string> Binary = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The values of an attribute, empty when it is absent. The computed user account control
        /// is derived as AD derives it: locked while lockoutTime is above 0, password expired while
        /// pwdLastSet is 0.
        /// </summary>
        public List<string> Values(string name)
        {
            if (String.Equals(name, ComputedControl, StringComparison.OrdinalIgnoreCase))
            {
                long flags = 0;
                if (ToInt64(Get("lockoutTime")) > 0) flags |= 0x10;
                if (Get("pwdLastSet") == "0") flags |= 0x00800000;
                return new List<string> { flags.ToString() };
            }
            List<string> values;
            return Attributes.TryGetValue(name, out values) ? values : new List<string>();
        }

        public string Get(string name)
        {
            List<string> values = Values(name);
            return values.Count > 0 ? values[0] : null;
        }

        public void Set(string name, string value)
        {
            Attributes[name] = new List<string> { value };
        }

        private static long ToInt64(string value)
        {
            long result;
            return Int64.TryParse(value, out result) ? result : 0;
        }
    }

    /// <summary>
    /// The directory in one LDIF file, shared by every entry and searcher of this process. Its first
    /// object is the domain root.
    /// </summary>
    internal class LdifDirectory
    {
        public const string SettingName = "DIRECTORY_LDIF";
        private static Dictionary<string, LdifDirectory> s_open = new Dictionary<string, LdifDirectory>();

        private string m_file;
        public List<LdifEntry> Entries = new List<LdifEntry>();

        /// <summary>
        /// The directory the setting names; without one there is no server to reach.
        /// </summary>
        public static LdifDirectory Open()
        {
            string file = Environment.GetEnvironmentVariable(SettingName);
            if (String.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new COMException("The server is not operational.", unchecked((int)0x8007203A));
            }
            file = Path.GetFullPath(file);
            lock (s_open)
            {
                LdifDirectory directory;
                if (!s_open.TryGetValue(file, out directory))
                {
                    directory = new LdifDirectory(file);
                    s_open[file] = directory;
                }
                return directory;
            }
        }

        private LdifDirectory(string file)
        {
            m_file = file;
            LdifEntry entry = null;
            List<string> lastValues = null;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith("#"))
                {
                    continue;
                }
                if (line.Trim().Length == 0)
                {
                    entry = null;
                    continue;
                }
                if (line.StartsWith(" ") && lastValues != null)
                {
                    // a folded line continues the last value
                    lastValues[lastValues.Count - 1] += line.Substring(1);
                    continue;
                }
                int colon = line.IndexOf(':');
                string name = line.Substring(0, colon);
                bool binary = colon + 1 < line.Length && line[colon + 1] == ':';
                string value = line.Substring(colon + (binary ? 2 : 1)).TrimStart(' ');
                if (String.Equals(name, "dn", StringComparison.OrdinalIgnoreCase))
                {
                    entry = new LdifEntry { Dn = value };
                    Entries.Add(entry);
                    lastValues = null;
                    continue;
                }
                if (!entry.Attributes.TryGetValue(name, out lastValues))
                {
                    lastValues = new List<string>();
                    entry.Attributes[name] = lastValues;
                }
                lastValues.Add(value);
                if (binary)
                {
                    entry.Binary.Add(name);
                }
            }
        }

        public string RootDn
        {
            get { return Entries[0].Dn; }
        }

        public LdifEntry Find(string dn)
        {
            return Entries.Find(e => String.Equals(e.Dn, dn, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Checks a bind: the user is a sAMAccountName, DOMAIN\name or name@domain of this domain,
        /// and the password is the user's.
        /// </summary>
        public void CheckCredentials(string userName, string password)
        {
            string dnsDomain = RootDn.Replace(",DC=", ".").Replace(",dc=", ".").Substring(3);
            string name = userName ?? "";
            int slash = name.IndexOf('\\');
            int at = name.IndexOf('@');
            bool domainMatches = true;
            if (slash >= 0)
            {
                domainMatches = String.Equals(name.Substring(0, slash), dnsDomain.Split('.')[0], StringComparison.OrdinalIgnoreCase);
                name = name.Substring(slash + 1);
            }
            else if (at >= 0)
            {
                domainMatches = String.Equals(name.Substring(at + 1), dnsDomain, StringComparison.OrdinalIgnoreCase);
                name = name.Substring(0, at);
            }
            LdifEntry user = Entries.Find(e => String.Equals(e.Get("sAMAccountName"), name, StringComparison.OrdinalIgnoreCase));
            if (!domainMatches || user == null || user.Get("userPassword") != password)
            {
                throw new COMException("The user name or password is incorrect.", unchecked((int)0x8007052E));
            }
        }

        public void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (LdifEntry entry in Entries)
            {
                text.Append("dn: ").Append(entry.Dn).Append('\n');
                foreach (KeyValuePair<string, List<string>> attribute in entry.Attributes)
                {
                    string separator = entry.Binary.Contains(attribute.Key) ? ":: " : ": ";
                    foreach (string value in attribute.Value)
                    {
                        text.Append(attribute.Key).Append(separator).Append(value).Append('\n');
                    }
                }
                text.Append('\n');
            }
            File.WriteAllText(m_file, text.ToString());
        }
    }
}
