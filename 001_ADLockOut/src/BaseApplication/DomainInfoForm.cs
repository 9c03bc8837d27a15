using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using SystemLibrary;

namespace BaseApplication
{
    /// <summary>
    /// Asks for the domain controller, the domain and the credentials to bind with.
    /// </summary>
    public class DomainInfoForm : DialogForm
    {
        /// <summary>
        /// True when this computer is not in a domain: the user's domain is the machine itself.
        /// </summary>
        public bool needAskDomainInfo = Environment.UserDomainName == Environment.MachineName;

        private TextBox m_dcAddress;
        private TextBox m_domainName;
        private TextBox m_userName;
        private TextBox m_userPassword;

        public DomainInfoForm()
            : base("Domain information", 320, 160)
        {
            m_dcAddress = AddField("DC address:", 10);
            m_domainName = AddField("Domain name:", 38);
            m_userName = AddField("User name:", 66);
            m_userPassword = AddField("Password:", 94);
            m_userPassword.UseSystemPasswordChar = true;
            m_domainName.Text = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            AddButton("OK", DialogResult.OK, 154, 75);
            AddButton("Cancel", DialogResult.Cancel, 235, 75);
        }

        public string DCAddress
        {
            get { return m_dcAddress.Text; }
        }

        public string DomainName
        {
            get { return m_domainName.Text; }
        }

        public string DomainUserName
        {
            get { return m_userName.Text; }
        }

        public string DomainUserPassword
        {
            get { return m_userPassword.Text; }
        }
    }
}
