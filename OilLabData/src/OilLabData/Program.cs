using System;
using System.Windows.Forms;

namespace OilLabData
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point: runs the main window.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new frmMain());
		}
	}
}
