using System;
using System.DirectoryServices;
using System.Reflection;
using SystemLibrary;

namespace ADLibrary
{
    /// <summary>
    /// Searches the accounts of a domain and changes them.
    /// </summary>
    public class ADManager
    {
        /// <summary>
        /// userAccountControl: the account is disabled.
        /// </summary>
        public const int ADS_UF_ACCOUNTDISABLE = 0x0002;

        private static Logger m_logger = new Logger("ADManager");
        private DirectoryEntry m_root;

        /// <summary>
        /// Binds to LDAP://dcAddress/DC=..,DC=.. (the dotted domain name) with the given credentials.
        /// </summary>
        public ADManager(string dcAddress, string domainName, string userName, string password)
        {
            string domainDN = "DC=" + String.Join(",DC=", domainName.Split('.'));
            m_root = new DirectoryEntry("LDAP://" + dcAddress + "/" + domainDN, userName, password);
        }

        /// <summary>
        /// Binds to the current domain with the logged-on user's credentials.
        /// </summary>
        public ADManager()
        {
            m_root = new DirectoryEntry();
        }

        /// <summary>
        /// Whether the domain, user and password bind.
        /// </summary>
        public bool IsValid()
        {
            try
            {
                return m_root.NativeObject != null;
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Could not bind to the domain " + m_root.Path + ". ", ex);
                return false;
            }
        }

        /// <summary>
        /// Searches the domain for objects of the type that also match the filter, joined by
        /// filterOperator ("&amp;" when it is empty).
        /// </summary>
        public ADObjectCollection GetADObjects(ADObjectsType objectsType, string filter, string filterOperator)
        {
            ADObjectCollection objects = new ADObjectCollection();
            string typeFilter = "";
            if (objectsType == ADObjectsType.AD_Users)
            {
                typeFilter = "(objectCategory=person)(objectClass=user)";
            }
            string searchFilter = "(" + (String.IsNullOrEmpty(filterOperator) ? "&" : filterOperator) + typeFilter + filter + ")";

            try
            {
                objects.searchResult = new DirectorySearcher(m_root, searchFilter).FindAll();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Could not search the directory with " + searchFilter + ". ", ex);
            }
            return objects;
        }

        public static bool IsAccountLocked(DirectoryEntry user)
        {
            return ToInt64(user.Properties["lockoutTime"].Value) > 0;
        }

        /// <summary>
        /// The account's expiry date has passed; accountExpires 0 and Int64.MaxValue mean never.
        /// </summary>
        public static bool IsAccountExpired(DirectoryEntry user)
        {
            long accountExpires = ToInt64(user.Properties["accountExpires"].Value);
            return accountExpires != 0 && accountExpires != Int64.MaxValue && accountExpires <= DateTime.Now.ToFileTime();
        }

        /// <summary>
        /// The lockout time as local date and time, "" when the account is not locked.
        /// </summary>
        public static string GetAccountLockoutTime(DirectoryEntry user)
        {
            long lockoutTime = ToInt64(user.Properties["lockoutTime"].Value);
            return lockoutTime > 0 ? DateTime.FromFileTime(lockoutTime).ToString() : "";
        }

        /// <summary>
        /// A large-integer attribute as a number. A DirectoryEntry hands it out as an object with
        /// HighPart and LowPart; a number or null converts as it is.
        /// </summary>
        private static long ToInt64(object value)
        {
            if (value == null || value is IConvertible)
            {
                return Convert.ToInt64(value);
            }
            Type type = value.GetType();
            int highPart = (int)type.InvokeMember("HighPart", BindingFlags.GetProperty, null, value, null);
            int lowPart = (int)type.InvokeMember("LowPart", BindingFlags.GetProperty, null, value, null);
            return ((long)highPart << 32) | (uint)lowPart;
        }

        public static void EnableUserAccount(DirectoryEntry user)
        {
            int flags = Convert.ToInt32(user.Properties["userAccountControl"].Value);
            user.Properties["userAccountControl"].Value = flags & ~ADS_UF_ACCOUNTDISABLE;
            user.CommitChanges();
        }

        public static void DisableUserAccount(DirectoryEntry user)
        {
            int flags = Convert.ToInt32(user.Properties["userAccountControl"].Value);
            user.Properties["userAccountControl"].Value = flags | ADS_UF_ACCOUNTDISABLE;
            user.CommitChanges();
        }

        public static void UnlockUserAccount(DirectoryEntry user)
        {
            user.Properties["lockoutTime"].Value = 0;
            user.CommitChanges();
        }

        /// <summary>
        /// The account never expires, and pwdLastSet = -1 makes the directory set it to now, which
        /// clears the password-expired state.
        /// </summary>
        public static void UnexpireUserAccount(DirectoryEntry user)
        {
            user.Properties["accountExpires"].Value = Int64.MaxValue;
            user.Properties["pwdLastSet"].Value = -1;
            user.CommitChanges();
        }

        public static void ResetUserPassword(DirectoryEntry user, string password)
        {
            user.Invoke("SetPassword", password);
            user.CommitChanges();
        }

        /// <summary>
        /// The user must change the password at the next logon.
        /// </summary>
        public static void SetUserMustChange(DirectoryEntry user)
        {
            user.Properties["pwdLastSet"].Value = 0;
            user.CommitChanges();
        }
    }
}
