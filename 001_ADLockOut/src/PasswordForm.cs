using System.Windows.Forms;
using SystemLibrary;

namespace ADLockOut
{
    /// <summary>
    /// Asks for the new password. OK resets and also unlocks and enables the account, Yes resets
    /// only, Cancel does nothing.
    /// </summary>
    public class PasswordForm : DialogForm
    {
        private TextBox m_password;
        private CheckBox m_mustChange = new CheckBox();

        public PasswordForm()
            : base("Reset password", 380, 100)
        {
            m_password = AddField("New password:", 10);
            m_password.UseSystemPasswordChar = true;
            m_mustChange.Text = "User must change password at next logon";
            m_mustChange.SetBounds(10, 38, 360, 20);
            Controls.Add(m_mustChange);

            AddButton("Reset && unlock", DialogResult.OK, 10, 110);
            AddButton("Reset only", DialogResult.Yes, 126, 90);
            AddButton("Cancel", DialogResult.Cancel, 295, 75);
        }

        public string Password
        {
            get { return m_password.Text; }
        }

        public bool MustChange
        {
            get { return m_mustChange.Checked; }
        }
    }
}
