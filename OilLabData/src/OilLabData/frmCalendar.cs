using System;
using System.Drawing;
using System.Windows.Forms;

namespace OilLabData
{
	/// <summary>
	/// A small dialog with a month calendar. The caller sets CalDate (the date shown first), shows it, and
	/// reads CalDate back when OkCancel is true (the user confirmed with OK).
	/// </summary>
	public class frmCalendar : Form
	{
		private MonthCalendar calendar;
		private Button btnOK;
		private Button btnCancel;

		public bool OkCancel = false;

		public frmCalendar()
		{
			calendar = new MonthCalendar();
			calendar.Location = new Point(8, 8);
			calendar.MaxSelectionCount = 1;
			btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.Location = new Point(8, 176);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(96, 176);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Text = "Select a date";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ClientSize = new Size(240, 210);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.Controls.AddRange(new Control[] { calendar, btnOK, btnCancel });
		}

		public DateTime CalDate
		{
			get { return calendar.SelectionStart; }
			set { calendar.SetDate(value); }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			OkCancel = true;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
