// Stand-in for Active Directory's client: an object of the LDIF directory, bound on first use.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace System.DirectoryServices
{
    public class DirectoryEntry
    {
        private string m_path;
        private string m_userName;
        private string m_password;
        private LdifDirectory m_directory;
        private LdifEntry m_entry;
        /// <summary>Written values that CommitChanges has not yet stored.</summary>
        private Dictionary<string, object> m_changes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The domain root with the logged-on user's credentials.
        /// </summary>
        public DirectoryEntry()
            : this("", null, null)
        {
        }

        /// <summary>
        /// path: LDAP://server/DN, or LDAP://DN, or "" for the domain root.
        /// </summary>
        public DirectoryEntry(string path, string username, string password)
        {
            m_path = path ?? "";
            m_userName = username;
            m_password = password;
        }

        public string Path
        {
            get { return m_path; }
        }

        /// <summary>
        /// Binds: the credentials, when given, must be a user's of the directory, and the DN must exist.
        /// </summary>
        public object NativeObject
        {
            get { return Bind(); }
        }

        public PropertyCollection Properties
        {
            get { return new PropertyCollection(this); }
        }

        public Guid Guid
        {
            get { return new Guid(Convert.FromBase64String(Bind().Get("objectGUID"))); }
        }

        /// <summary>
        /// The LDAP://server/ part of the path, which the paths of found objects share.
        /// </summary>
        internal string ServerPrefix
        {
            get
            {
                if (!m_path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
                {
                    return "LDAP://";
                }
                int slash = m_path.IndexOf('/', 7);
                return slash < 0 ? "LDAP://" : m_path.Substring(0, slash + 1);
            }
        }

        internal LdifDirectory Directory
        {
            get { Bind(); return m_directory; }
        }

        internal LdifEntry Bind()
        {
            if (m_entry != null)
            {
                return m_entry;
            }
            LdifDirectory directory = LdifDirectory.Open();
            if (m_userName != null || m_password != null)
            {
                directory.CheckCredentials(m_userName, m_password);
            }
            string dn = m_path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? m_path.Substring(ServerPrefix.Length) : m_path;
            LdifEntry entry = dn.Length == 0 ? directory.Entries[0] : directory.Find(dn);
            if (entry == null)
            {
                throw new COMException("There is no such object on the server.", unchecked((int)0x80072030));
            }
            m_directory = directory;
            m_entry = entry;
            return entry;
        }

        internal DirectoryEntry Open(LdifEntry entry)
        {
            return new DirectoryEntry(ServerPrefix + entry.Dn, m_userName, m_password);
        }

        internal object GetValue(string name)
        {
            object changed;
            if (m_changes.TryGetValue(name, out changed))
            {
                return changed;
            }
            List<string> values;
            lock (Directory)
            {
                values = new List<string>(m_entry.Values(name));
            }
            if (values.Count == 0)
            {
                return null;
            }
            if (values.Count == 1 && LargeInteger.Names.Contains(name))
            {
                return new LargeInteger(Int64.Parse(values[0], CultureInfo.InvariantCulture));
            }
            return values.Count == 1 ? (object)values[0] : values.ToArray();
        }

        internal void SetValue(string name, object value)
        {
            Bind();
            m_changes[name] = value;
        }

        /// <summary>
        /// Stores the written values; pwdLastSet written as -1 becomes now.
        /// </summary>
        public void CommitChanges()
        {
            LdifDirectory directory = Directory;
            lock (directory)
            {
                foreach (KeyValuePair<string, object> change in m_changes)
                {
                    string value = Convert.ToString(change.Value, CultureInfo.InvariantCulture);
                    if (change.Value == null)
                    {
                        m_entry.Attributes.Remove(change.Key);
                    }
                    else if (String.Equals(change.Key, "pwdLastSet", StringComparison.OrdinalIgnoreCase) && value == "-1")
                    {
                        m_entry.Set(change.Key, DateTime.Now.ToFileTime().ToString());
                    }
                    else
                    {
                        m_entry.Set(change.Key, value);
                    }
                }
                m_changes.Clear();
                directory.Save();
            }
        }

        /// <summary>
        /// Only SetPassword is known: it sets the password at once, and pwdLastSet to now. A password
        /// shorter than 7 characters is refused, as AD's default policy refuses it.
        /// </summary>
        public object Invoke(string methodName, params object[] args)
        {
            if (methodName != "SetPassword")
            {
                throw new TargetInvocationException(new COMException("Unknown name.", unchecked((int)0x80020006)));
            }
            string password = Convert.ToString(args[0]);
            if (password.Length < 7)
            {
                throw new TargetInvocationException(new COMException(
                    "The password does not meet the password policy requirements. Check the minimum password length, password complexity and password history requirements.",
                    unchecked((int)0x800708C5)));
            }
            LdifDirectory directory = Directory;
            lock (directory)
            {
                m_entry.Set("userPassword", password);
                m_entry.Set("pwdLastSet", DateTime.Now.ToFileTime().ToString());
                directory.Save();
            }
            return null;
        }
    }

    /// <summary>
    /// A large-integer attribute as a DirectoryEntry hands it out: its high and low 32 bits.
    /// </summary>
    internal class LargeInteger
    {
        public static readonly HashSet<string> Names = new HashSet<string>(new[] { "lockoutTime", "accountExpires", "pwdLastSet" }, StringComparer.OrdinalIgnoreCase);

        public LargeInteger(long value)
        {
            HighPart = (int)(value >> 32);
            LowPart = unchecked((int)value);
        }

        public int HighPart { get; private set; }

        public int LowPart { get; private set; }
    }

    public class PropertyCollection
    {
        private DirectoryEntry m_owner;

        internal PropertyCollection(DirectoryEntry owner)
        {
            m_owner = owner;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(m_owner, propertyName); }
        }
    }

    public class PropertyValueCollection
    {
        private DirectoryEntry m_owner;
        private string m_name;

        internal PropertyValueCollection(DirectoryEntry owner, string name)
        {
            m_owner = owner;
            m_name = name;
        }

        /// <summary>
        /// The one value, an array when there are several, null when there is none.
        /// </summary>
        public object Value
        {
            get { return m_owner.GetValue(m_name); }
            set { m_owner.SetValue(m_name, value); }
        }
    }
}
