using System;
using System.Drawing;
using System.Windows.Forms;

namespace OilLabData
{
	/// <summary>
	/// The small window shown while sample labels are being scanned. Each label read by the barcode reader
	/// places a new sample in the selected batch; closing the window raises Finished.
	/// </summary>
	public class frmBarcode : Form
	{
		private Label lblInfo;
		private Button btnClose;

		public event FinishedDelegate Finished;

		public frmBarcode()
		{
			lblInfo = new Label();
			lblInfo.Text = "Scan the sample labels.\r\nEach label adds a new sample of its point to the selected batch.";
			lblInfo.Location = new Point(8, 8);
			lblInfo.Size = new Size(264, 48);
			btnClose = new Button();
			btnClose.Text = "Done";
			btnClose.Location = new Point(104, 64);
			btnClose.Click += new EventHandler(btnClose_Click);
			this.Text = "Barcode";
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(280, 96);
			this.Controls.AddRange(new Control[] { lblInfo, btnClose });
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (Finished != null)
				Finished();
		}
	}
}
