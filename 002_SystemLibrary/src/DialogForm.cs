using System.Drawing;
using System.Windows.Forms;

namespace SystemLibrary
{
	/// <summary>
	/// A fixed dialog of captioned text fields and buttons that end it.
	/// </summary>
	public class DialogForm : Form
	{
		public DialogForm(string title, int width, int height)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(width, height);
		}

		/// <summary>
		/// A text field across the dialog with its caption on the left.
		/// </summary>
		public TextBox AddField(string caption, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds(10, top + 3, 90, 20);
			TextBox field = new TextBox();
			field.SetBounds(100, top, ClientSize.Width - 110, 20);
			Controls.AddRange(new Control[] { label, field });
			return field;
		}

		/// <summary>
		/// A button on the bottom row that ends the dialog with the result. The first button added
		/// answers Enter, a Cancel button answers Escape.
		/// </summary>
		public void AddButton(string text, DialogResult result, int left, int width)
		{
			Button button = new Button();
			button.Text = text;
			button.DialogResult = result;
			button.SetBounds(left, ClientSize.Height - 34, width, 25);
			Controls.Add(button);
			if (AcceptButton == null)
			{
				AcceptButton = button;
			}
			if (result == DialogResult.Cancel)
			{
				CancelButton = button;
			}
		}
	}
}
