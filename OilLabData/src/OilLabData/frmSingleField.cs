using System;
using System.Drawing;
using System.Windows.Forms;

namespace OilLabData
{
	/// <summary>
	/// A one-field input dialog. The caller sets Title (the caption), Desc (the label before the field),
	/// FieldWidth (the most characters the field takes), FieldValue (the text shown first) and optionally
	/// FormWidth, shows it, and reads FieldValue back when DialogResult is OK.
	/// </summary>
	public class frmSingleField : Form
	{
		private Label lblDesc;
		private TextBox tbField;
		private Button btnOK;
		private Button btnCancel;

		public frmSingleField()
		{
			lblDesc = new Label();
			lblDesc.AutoSize = true;
			lblDesc.Location = new Point(8, 12);
			tbField = new TextBox();
			tbField.Name = "tbField";
			tbField.Location = new Point(8, 32);
			tbField.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(340, 96);
			tbField.Width = ClientSize.Width - 16;
			btnOK.Location = new Point(ClientSize.Width - 168, 64);
			btnCancel.Location = new Point(ClientSize.Width - 84, 64);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.Controls.AddRange(new Control[] { lblDesc, tbField, btnOK, btnCancel });
		}

		public string Title
		{
			set { this.Text = value; }
		}

		public string Desc
		{
			set { lblDesc.Text = value; }
		}

		/// <summary>The field's maximum length in characters.</summary>
		public int FieldWidth
		{
			set { tbField.MaxLength = value; }
		}

		public string FieldValue
		{
			get { return tbField.Text; }
			set { tbField.Text = value; }
		}

		public int FormWidth
		{
			set { this.Width = value; }
		}
	}
}
