using System.Drawing;
using System.Windows.Forms;

namespace ADLockOut
{
    /// <summary>
    /// Asks for the new password. OK resets and also unlocks and enables the account, Yes resets
    /// only, Cancel does nothing.
    /// </summary>
    public class PasswordForm : Form
    {
        private TextBox m_password = new TextBox();
        private CheckBox m_mustChange = new CheckBox();

        public PasswordForm()
        {
            Text = "Reset password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 100);

            Label label = new Label();
            label.Text = "New password:";
            label.SetBounds(10, 13, 90, 20);
            m_password.SetBounds(100, 10, 270, 20);
            m_password.UseSystemPasswordChar = true;
            m_mustChange.Text = "User must change password at next logon";
            m_mustChange.SetBounds(10, 38, 360, 20);

            Button resetUnlockButton = new Button();
            resetUnlockButton.Text = "Reset && unlock";
            resetUnlockButton.DialogResult = DialogResult.OK;
            resetUnlockButton.SetBounds(10, 68, 110, 25);
            Button resetButton = new Button();
            resetButton.Text = "Reset only";
            resetButton.DialogResult = DialogResult.Yes;
            resetButton.SetBounds(126, 68, 90, 25);
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(295, 68, 75, 25);

            Controls.AddRange(new Control[] { label, m_password, m_mustChange, resetUnlockButton, resetButton, cancelButton });
            AcceptButton = resetUnlockButton;
            CancelButton = cancelButton;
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
