using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SystemLibrary
{
	/// <summary>
	/// The dialog that asks for the register code and links to the purchase page.
	/// </summary>
	public class ProductRegisterForm : Form
	{
		private TextBox m_codeTextBox = new TextBox();

		public ProductRegisterForm(string purchaseLink)
		{
			Text = "Register Product";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(380, 120);

			Label codeLabel = new Label();
			codeLabel.Text = "Register code:";
			codeLabel.SetBounds(10, 14, 90, 20);
			m_codeTextBox.SetBounds(100, 10, 270, 20);

			LinkLabel purchaseLinkLabel = new LinkLabel();
			purchaseLinkLabel.Text = "Purchase the product";
			purchaseLinkLabel.SetBounds(10, 48, 200, 20);
			purchaseLinkLabel.LinkClicked += delegate
			{
				// Mono's shell execute does not reach the desktop's opener, so there it is named.
				bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
				Process.Start(unix ? "xdg-open" : purchaseLink, unix ? "\"" + purchaseLink + "\"" : "");
			};

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(214, 84, 75, 25);

			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(295, 84, 75, 25);

			Controls.AddRange(new Control[] { codeLabel, m_codeTextBox, purchaseLinkLabel, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public string GetRegisterCode()
		{
			return m_codeTextBox.Text;
		}
	}
}
