using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SystemLibrary
{
	/// <summary>
	/// The dialog that asks for the register code and links to the purchase page.
	/// </summary>
	public class ProductRegisterForm : DialogForm
	{
		private TextBox m_codeTextBox;

		public ProductRegisterForm(string purchaseLink)
			: base("Register Product", 380, 110)
		{
			m_codeTextBox = AddField("Register code:", 10);

			LinkLabel purchaseLinkLabel = new LinkLabel();
			purchaseLinkLabel.Text = "Purchase the product";
			purchaseLinkLabel.SetBounds(10, 44, 200, 20);
			purchaseLinkLabel.LinkClicked += delegate
			{
				// Mono's shell execute does not reach the desktop's opener, so there it is named.
				bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
				Process.Start(unix ? "xdg-open" : purchaseLink, unix ? "\"" + purchaseLink + "\"" : "");
			};
			Controls.Add(purchaseLinkLabel);

			AddButton("OK", DialogResult.OK, 214, 75);
			AddButton("Cancel", DialogResult.Cancel, 295, 75);
		}

		public string GetRegisterCode()
		{
			return m_codeTextBox.Text;
		}
	}
}
