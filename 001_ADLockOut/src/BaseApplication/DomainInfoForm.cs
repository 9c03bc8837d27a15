using System;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace BaseApplication
{
    /// <summary>
    /// Asks for the domain controller, the domain and the credentials to bind with.
    /// </summary>
    public class DomainInfoForm : Form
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
        {
            Text = "Domain information";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 160);

            m_dcAddress = AddField("DC address:", 10);
            m_domainName = AddField("Domain name:", 38);
            m_userName = AddField("User name:", 66);
            m_userPassword = AddField("Password:", 94);
            m_userPassword.UseSystemPasswordChar = true;
            m_domainName.Text = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(154, 126, 75, 25);
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(235, 126, 75, 25);
            Controls.AddRange(new Control[] { okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private TextBox AddField(string caption, int top)
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(10, top + 3, 90, 20);
            TextBox field = new TextBox();
            field.SetBounds(100, top, 210, 20);
            Controls.AddRange(new Control[] { label, field });
            return field;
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
