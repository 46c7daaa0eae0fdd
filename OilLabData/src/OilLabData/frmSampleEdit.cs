/*
 * Modal dialog for editing a sample's date, sample number, unit usage, oil usage and oil added. A
 * caller sets the string properties, shows the form, and reads them back when the result is OK. OK
 * and Cancel close the dialog through each button's DialogResult, together with the form's
 * AcceptButton and CancelButton. The three usage boxes are checked with Util.Utilities.IsNumeric
 * twice: on Leave, rejected text is blanked, and the getters report "-1" for anything non-numeric.
 * The date can be typed or picked from frmCalendar through the picture box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OilLabData
{
	/// <summary>
	/// Summary description for frmSampleEdit.
	/// </summary>
	public class frmSampleEdit : System.Windows.Forms.Form
	{
        private Button cmdOK;
        private Button cmdCancel;
        private Label lbl_Date;
        private Label lbl_Sample;
        private TextBox tbDate;
        private TextBox tbSampleNum;
        private TextBox tbUnitUsage;
        private Label lbl_UnitUsage;
        private TextBox tbOilUsage;
        private Label lbl_OilUsage;
        private TextBox tbOilAdded;
        private Label lbl_OilAdded;
        private PictureBox picDate;
        private Container components;

		public frmSampleEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSampleEdit));
            this.lbl_Date = new System.Windows.Forms.Label();
            this.lbl_Sample = new System.Windows.Forms.Label();
            this.tbDate = new System.Windows.Forms.TextBox();
            this.tbSampleNum = new System.Windows.Forms.TextBox();
            this.tbUnitUsage = new System.Windows.Forms.TextBox();
            this.lbl_UnitUsage = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.tbOilUsage = new System.Windows.Forms.TextBox();
            this.lbl_OilUsage = new System.Windows.Forms.Label();
            this.tbOilAdded = new System.Windows.Forms.TextBox();
            this.lbl_OilAdded = new System.Windows.Forms.Label();
            this.picDate = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picDate)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Date
            // 
            this.lbl_Date.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbl_Date.Location = new System.Drawing.Point(16, 16);
            this.lbl_Date.Name = "lbl_Date";
            this.lbl_Date.Size = new System.Drawing.Size(64, 24);
            this.lbl_Date.TabIndex = 0;
            this.lbl_Date.Text = "Date:";
            this.lbl_Date.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_Sample
            // 
            this.lbl_Sample.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbl_Sample.Location = new System.Drawing.Point(16, 48);
            this.lbl_Sample.Name = "lbl_Sample";
            this.lbl_Sample.Size = new System.Drawing.Size(64, 24);
            this.lbl_Sample.TabIndex = 1;
            this.lbl_Sample.Text = "Sample #:";
            this.lbl_Sample.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbDate
            // 
            this.tbDate.AcceptsReturn = true;
            this.tbDate.AcceptsTab = true;
            this.tbDate.Location = new System.Drawing.Point(96, 16);
            this.tbDate.Name = "tbDate";
            this.tbDate.Size = new System.Drawing.Size(64, 20);
            this.tbDate.TabIndex = 1;
            // 
            // tbSampleNum
            // 
            this.tbSampleNum.AcceptsReturn = true;
            this.tbSampleNum.AcceptsTab = true;
            this.tbSampleNum.Location = new System.Drawing.Point(96, 48);
            this.tbSampleNum.MaxLength = 10;
            this.tbSampleNum.Name = "tbSampleNum";
            this.tbSampleNum.Size = new System.Drawing.Size(64, 20);
            this.tbSampleNum.TabIndex = 2;
            // 
            // tbUnitUsage
            // 
            this.tbUnitUsage.AcceptsReturn = true;
            this.tbUnitUsage.AcceptsTab = true;
            this.tbUnitUsage.Location = new System.Drawing.Point(96, 80);
            this.tbUnitUsage.Name = "tbUnitUsage";
            this.tbUnitUsage.Size = new System.Drawing.Size(64, 20);
            this.tbUnitUsage.TabIndex = 3;
            this.tbUnitUsage.Leave += new System.EventHandler(this.tbUnitUsage_Leave);
            // 
            // lbl_UnitUsage
            // 
            this.lbl_UnitUsage.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbl_UnitUsage.Location = new System.Drawing.Point(16, 80);
            this.lbl_UnitUsage.Name = "lbl_UnitUsage";
            this.lbl_UnitUsage.Size = new System.Drawing.Size(64, 24);
            this.lbl_UnitUsage.TabIndex = 4;
            this.lbl_UnitUsage.Text = "Unit Usage:";
            this.lbl_UnitUsage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(16, 184);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(72, 40);
            this.cmdOK.TabIndex = 6;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(112, 184);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(72, 40);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Cancel";
            // 
            // tbOilUsage
            // 
            this.tbOilUsage.AcceptsReturn = true;
            this.tbOilUsage.AcceptsTab = true;
            this.tbOilUsage.Location = new System.Drawing.Point(96, 112);
            this.tbOilUsage.Name = "tbOilUsage";
            this.tbOilUsage.Size = new System.Drawing.Size(64, 20);
            this.tbOilUsage.TabIndex = 4;
            this.tbOilUsage.Leave += new System.EventHandler(this.tbOilUsage_Leave);
            // 
            // lbl_OilUsage
            // 
            this.lbl_OilUsage.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbl_OilUsage.Location = new System.Drawing.Point(16, 112);
            this.lbl_OilUsage.Name = "lbl_OilUsage";
            this.lbl_OilUsage.Size = new System.Drawing.Size(64, 24);
            this.lbl_OilUsage.TabIndex = 8;
            this.lbl_OilUsage.Text = "Oil Usage:";
            this.lbl_OilUsage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbOilAdded
            // 
            this.tbOilAdded.AcceptsReturn = true;
            this.tbOilAdded.AcceptsTab = true;
            this.tbOilAdded.Location = new System.Drawing.Point(96, 144);
            this.tbOilAdded.Name = "tbOilAdded";
            this.tbOilAdded.Size = new System.Drawing.Size(64, 20);
            this.tbOilAdded.TabIndex = 5;
            this.tbOilAdded.Leave += new System.EventHandler(this.tbOilAdded_Leave);
            // 
            // lbl_OilAdded
            // 
            this.lbl_OilAdded.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbl_OilAdded.Location = new System.Drawing.Point(16, 144);
            this.lbl_OilAdded.Name = "lbl_OilAdded";
            this.lbl_OilAdded.Size = new System.Drawing.Size(64, 24);
            this.lbl_OilAdded.TabIndex = 10;
            this.lbl_OilAdded.Text = "Oil Added:";
            this.lbl_OilAdded.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picDate
            // 
            this.picDate.Image = ((System.Drawing.Image)(resources.GetObject("picDate.Image")));
            this.picDate.Location = new System.Drawing.Point(168, 16);
            this.picDate.Name = "picDate";
            this.picDate.Size = new System.Drawing.Size(24, 24);
            this.picDate.TabIndex = 12;
            this.picDate.TabStop = false;
            this.picDate.Click += new System.EventHandler(this.picDate_Click);
            // 
            // frmSampleEdit
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(208, 238);
            this.Controls.Add(this.picDate);
            this.Controls.Add(this.tbOilAdded);
            this.Controls.Add(this.lbl_OilAdded);
            this.Controls.Add(this.tbOilUsage);
            this.Controls.Add(this.lbl_OilUsage);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tbUnitUsage);
            this.Controls.Add(this.lbl_UnitUsage);
            this.Controls.Add(this.tbSampleNum);
            this.Controls.Add(this.tbDate);
            this.Controls.Add(this.lbl_Sample);
            this.Controls.Add(this.lbl_Date);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSampleEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Sample";
            ((System.ComponentModel.ISupportInitialize)(this.picDate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// The dialog result comes from cmdOK.DialogResult, so closing with OK does not depend on
        /// this handler.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the calendar modally and copies its date only when OkCancel is true, formatted as
        /// a short date in the current culture.
        /// </summary>
        private void picDate_Click(object sender, System.EventArgs e)
        {
            frmCalendar frmCal = new frmCalendar();
            frmCal.ShowDialog();

            if (frmCal.OkCancel == true)
            {
                tbDate.Text = frmCal.CalDate.ToShortDateString();
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // after CalDate has been read.
            frmCal.Dispose();
        }

        /// <summary>
        /// IsNumeric accepts only digits and dots, so "-5" or "1,5" is blanked on leaving the box,
        /// while "1.2.3" is kept.
        /// </summary>
        private void tbUnitUsage_Leave(object sender, System.EventArgs e)
        {
            if (!Util.Utilities.IsNumeric(tbUnitUsage.Text))
            {
                tbUnitUsage.Text = "";
            }
        }

        private void tbOilUsage_Leave(object sender, System.EventArgs e)
        {
            if (!Util.Utilities.IsNumeric(tbOilUsage.Text))
            {
                tbOilUsage.Text = "";
            }
        }

        private void tbOilAdded_Leave(object sender, System.EventArgs e)
        {
            if (!Util.Utilities.IsNumeric(tbOilAdded.Text))
            {
                tbOilAdded.Text = "";
            }
        }

        /// <summary>
        /// Raw text with no validation; a typed date is returned exactly as entered.
        /// </summary>
        public string SampleDate
        {
            get { return tbDate.Text; }
            set { tbDate.Text = value; }
        }

        public string SampleNum
        {
            get { return tbSampleNum.Text; }
            set { tbSampleNum.Text = value; }
        }

        /// <summary>
        /// Returns "-1" for any text IsNumeric rejects, including an empty box, so a blank Unit
        /// Usage reads back as "-1" rather than "".
        /// </summary>
        public string UnitUsage
        {
            get
            {
                if (!Util.Utilities.IsNumeric(tbUnitUsage.Text))
                {
                    return "-1";
                }
                else
                {
                    return tbUnitUsage.Text;
                }
            }
            set { tbUnitUsage.Text = value; }
        }

        /// <summary>
        /// Same "-1" rule as UnitUsage, applied to the oil usage box.
        /// </summary>
        public string OilUsage
        {
            get
            {
                if (!Util.Utilities.IsNumeric(tbOilUsage.Text))
                {
                    return "-1";
                }
                else
                {
                    return tbOilUsage.Text;
                }
            }
            set { tbOilUsage.Text = value; }
        }

        /// <summary>
        /// Same "-1" rule as UnitUsage, applied to the oil added box.
        /// </summary>
        public string OilAdded
        {
            get
            {
                if (!Util.Utilities.IsNumeric(tbOilAdded.Text))
                {
                    return "-1";
                }
                else
                {
                    return tbOilAdded.Text;
                }
            }
            set { tbOilAdded.Text = value; }
        }
	}
}
