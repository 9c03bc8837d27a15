// Stand-in for Active Directory's filter evaluation: parses an LDAP search filter into a test.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.DirectoryServices
{
    /// <summary>
    /// &amp;, |, !, =, =* (present), &gt;=, &lt;= (numeric where both sides are numbers), the
    /// bitwise-AND rule attr:1.2.840.113556.1.4.803:=N. As in RFC 4515, ! takes a filter in
    /// parentheses. An absent attribute matches no item.
    /// </summary>
    internal static class LdapFilter
    {
        /// <summary>
        /// Only the bitwise-AND rule is accepted here; AD also accepts the bitwise-OR rule
        /// 1.2.840.113556.1.4.804, which this stub rejects as an invalid filter.
        /// </summary>
        private const string BitwiseAnd = "1.2.840.113556.1.4.803";
        private static Regex s_attribute = new Regex("^[A-Za-z][A-Za-z0-9-]*$");

        public static Func<LdifEntry, bool> Parse(string filter)
        {
            filter = filter ?? "";
            int pos = 0;
            Func<LdifEntry, bool> result = ParseFilter(filter, ref pos);
            if (pos != filter.Length)
            {
                throw Invalid(filter);
            }
            return result;
        }

        private static ArgumentException Invalid(string filter)
        {
            return new ArgumentException(String.Format("The ({0}) search filter is invalid.", filter));
        }

        private static Func<LdifEntry, bool> ParseFilter(string s, ref int pos)
        {
            Expect(s, ref pos, '(');
            Func<LdifEntry, bool> result;
            char kind = pos < s.Length ? s[pos] : ')';
            if (kind == '&' || kind == '|')
            {
                pos++;
                List<Func<LdifEntry, bool>> parts = new List<Func<LdifEntry, bool>>();
                while (pos < s.Length && s[pos] == '(')
                {
                    parts.Add(ParseFilter(s, ref pos));
                }
                if (parts.Count == 0)
                {
                    throw Invalid(s);
                }
                if (kind == '&')
                {
                    result = e => parts.TrueForAll(part => part(e));
                }
                else
                {
                    result = e => parts.Exists(part => part(e));
                }
            }
            else if (kind == '!')
            {
                pos++;
                Func<LdifEntry, bool> inner = ParseFilter(s, ref pos);
                result = e => !inner(e);
            }
            else
            {
                result = ParseItem(s, ref pos);
            }
            Expect(s, ref pos, ')');
            return result;
        }

        private static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c)
            {
                throw Invalid(s);
            }
            pos++;
        }

        private static Func<LdifEntry, bool> ParseItem(string s, ref int pos)
        {
            int end = s.IndexOf(')', pos);
            int equals = end < 0 ? -1 : s.IndexOf('=', pos, end - pos);
            if (equals <= pos)
            {
                throw Invalid(s);
            }
            string attribute = s.Substring(pos, equals - pos);
            string value = s.Substring(equals + 1, end - equals - 1);
            pos = end;

            char op = attribute[attribute.Length - 1];
            if (op == '>' || op == '<' || op == ':')
            {
                attribute = attribute.Substring(0, attribute.Length - 1);
            }
            long mask = 0;
            if (op == ':')
            {
                int colon = attribute.IndexOf(':');
                if (colon < 0 || attribute.Substring(colon + 1) != BitwiseAnd || !Int64.TryParse(value, out mask))
                {
                    throw Invalid(s);
                }
                attribute = attribute.Substring(0, colon);
            }
            if (!s_attribute.IsMatch(attribute))
            {
                throw Invalid(s);
            }

            string name = attribute;
            if (op == ':')
            {
                return e => e.Values(name).Exists(v => { long n; return Int64.TryParse(v, out n) && (n & mask) == mask; });
            }
            if (op == '>')
            {
                return e => e.Values(name).Exists(v => Compare(v, value) >= 0);
            }
            if (op == '<')
            {
                return e => e.Values(name).Exists(v => Compare(v, value) <= 0);
            }
            // Only a lone "*" is a presence test here; a value such as "Sm*" is compared
            // literally, unlike AD, where it is a substring match.
            if (value == "*")
            {
                return e => e.Values(name).Count > 0;
            }
            // Every attribute is compared ordinally without case here, whereas AD applies each
            // attribute's own matching rule.
            return e => e.Values(name).Exists(v => String.Equals(v, value, StringComparison.OrdinalIgnoreCase));
        }

        private static int Compare(string left, string right)
        {
            long l, r;
            if (Int64.TryParse(left, out l) && Int64.TryParse(right, out r))
            {
                return l.CompareTo(r);
            }
            return String.Compare(left, right, StringComparison.OrdinalIgnoreCase);
        }
    }
}
