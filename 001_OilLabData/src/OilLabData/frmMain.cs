using System;
using System.Windows.Forms;

namespace OilLabData
{
	/// <summary>
	/// The main window: hosts the navigation tree and the Trend, LIMS, Import and Setup tabs.
	/// </summary>
	public class frmMain : Form
	{
		public frmMain()
		{
			this.Text = "OilLabData";
			this.ClientSize = new System.Drawing.Size(1024, 700);
		}
	}
}
