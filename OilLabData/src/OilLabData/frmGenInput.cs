/*
 * A modal dialog that collects an ID and a description, plus a unit ID and a reference choice when
 * those rows are shown, and closes with OK or Cancel through the buttons' DialogResult. The combo
 * box items and mRefKeyList are kept parallel: the item at index i shows the text for the key at
 * mRefKeyList[i]. Index 0 is always "No Reference", with key -1.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OilLabData
{
	public class frmGenInput : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbl_ID;
		private System.Windows.Forms.Label lblDesc;
		private System.Windows.Forms.TextBox tbID;
		private System.Windows.Forms.TextBox tbDesc;
		private System.Windows.Forms.TextBox tbUnitID;
		private System.Windows.Forms.Label lblUnitID;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Label lblRefOil;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ComboBox lbRefOil;
		private System.Collections.Generic.List<int> mRefKeyList = new System.Collections.Generic.List<int>();
		
		public frmGenInput()
		{
			InitializeComponent();
			mRefKeyList.Add(-1);
			lbRefOil.Items.Add("No Reference");
			lbRefOil.SelectedIndex = 0;
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lbl_ID = new System.Windows.Forms.Label();
			this.lblDesc = new System.Windows.Forms.Label();
			this.tbID = new System.Windows.Forms.TextBox();
			this.tbDesc = new System.Windows.Forms.TextBox();
			this.tbUnitID = new System.Windows.Forms.TextBox();
			this.lblUnitID = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.lblRefOil = new System.Windows.Forms.Label();
			this.lbRefOil = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
            //
			// lbl_ID
            //
			this.lbl_ID.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lbl_ID.Location = new System.Drawing.Point(16, 16);
			this.lbl_ID.Name = "lbl_ID";
			this.lbl_ID.Size = new System.Drawing.Size(64, 24);
			this.lbl_ID.TabIndex = 0;
			this.lbl_ID.Text = "Id:";
			this.lbl_ID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
			// lblDesc
            //
			this.lblDesc.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblDesc.Location = new System.Drawing.Point(16, 48);
			this.lblDesc.Name = "lblDesc";
			this.lblDesc.Size = new System.Drawing.Size(64, 24);
			this.lblDesc.TabIndex = 1;
			this.lblDesc.Text = "Description:";
			this.lblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
			// tbID
            //
			this.tbID.Location = new System.Drawing.Point(96, 16);
			this.tbID.Name = "tbID";
			this.tbID.Size = new System.Drawing.Size(64, 20);
			this.tbID.TabIndex = 2;
            //
			// tbDesc
            //
			this.tbDesc.Location = new System.Drawing.Point(96, 48);
			this.tbDesc.Name = "tbDesc";
			this.tbDesc.Size = new System.Drawing.Size(200, 20);
			this.tbDesc.TabIndex = 3;
            //
			// tbUnitID
            //
			this.tbUnitID.Location = new System.Drawing.Point(96, 80);
			this.tbUnitID.Name = "tbUnitID";
			this.tbUnitID.Size = new System.Drawing.Size(144, 20);
			this.tbUnitID.TabIndex = 5;
			this.tbUnitID.Visible = false;
            //
			// lblUnitID
            //
			this.lblUnitID.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblUnitID.Location = new System.Drawing.Point(16, 80);
			this.lblUnitID.Name = "lblUnitID";
			this.lblUnitID.Size = new System.Drawing.Size(64, 24);
			this.lblUnitID.TabIndex = 4;
			this.lblUnitID.Text = "Unit ID:";
			this.lblUnitID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblUnitID.Visible = false;
            //
			// cmdOK
            //
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(75, 147);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(72, 40);
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
			// cmdCancel
            //
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(179, 147);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(72, 40);
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "Cancel";
            //
			// lblRefOil
            //
			this.lblRefOil.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblRefOil.Location = new System.Drawing.Point(16, 110);
			this.lblRefOil.Name = "lblRefOil";
			this.lblRefOil.Size = new System.Drawing.Size(64, 24);
			this.lblRefOil.TabIndex = 9;
			this.lblRefOil.Text = "Ref Oil:";
			this.lblRefOil.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblRefOil.Visible = false;
            //
			// lbRefOil
            //
			this.lbRefOil.FormattingEnabled = true;
			this.lbRefOil.Location = new System.Drawing.Point(96, 111);
			this.lbRefOil.Name = "lbRefOil";
			this.lbRefOil.Size = new System.Drawing.Size(200, 21);
			this.lbRefOil.TabIndex = 10;
			this.lbRefOil.Visible = false;
            //
			// frmGenInput
            //
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(328, 198);
			this.Controls.Add(this.lbRefOil);
			this.Controls.Add(this.lblRefOil);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.tbUnitID);
			this.Controls.Add(this.lblUnitID);
			this.Controls.Add(this.tbDesc);
			this.Controls.Add(this.tbID);
			this.Controls.Add(this.lblDesc);
			this.Controls.Add(this.lbl_ID);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGenInput";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.frmGenInput_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Appends to both lists in one step, so the combo index and the key index stay aligned.
		/// </summary>
		public void AddRefItem(int refKey, string desc)
		{
			mRefKeyList.Add(refKey);
			lbRefOil.Items.Add(desc);
		}

		#region Properties
		public int IDWidth
		{
			set
			{
				tbID.MaxLength = value;
			}
		}
		/// <summary>
		/// Shows or hides the unit ID row and the reference row together.
		/// </summary>
		public bool UnitIDVisible
		{
			set
			{
				tbUnitID.Visible = value;
				lblUnitID.Visible = value;
				lbRefOil.Visible = value;
				lblRefOil.Visible = value;
			}
		}

		public int DescWidth
		{
			set
			{
				tbDesc.MaxLength = value;
			}
		}

		/// <summary>
		/// Reading turns every ';' into a space, so "A;B" becomes "A B". Writing trims surrounding
		/// whitespace. Desc and UnitID follow the same rule.
		/// </summary>
		public string ID
		{
			get
			{
				return tbID.Text.Replace(";", " ");
			}
			set
			{
				tbID.Text = value.Trim();
			}
		}

		public string Desc
		{
			get
			{
				return tbDesc.Text.Replace(";", " ");
			}
			set
			{
				tbDesc.Text = value.Trim();
			}
		}
		public string UnitID
		{
			get
			{
				return tbUnitID.Text.Replace(";", " ");
			}
			set
			{
				tbUnitID.Text = value.Trim();
			}
		}

		public int RefKey
		{
			get
			{
				int i = lbRefOil.SelectedIndex;
				// SelectedIndex is -1 if the user cleared the selection or typed text that is no
				// item; that falls back to "No Reference", the first item.
				if (i < 0)
					i = 0;
				return mRefKeyList[i];
			}
			// Selects the first item whose key matches, and an unknown key selects "No Reference".
			// With keys [-1, 42], setting 42 selects index 1.
			set
			{
				for (int i = 0; i < mRefKeyList.Count; i++)
				{
					if (mRefKeyList[i] == value)
					{
						lbRefOil.SelectedIndex = i;
						return;
					}
				}
				lbRefOil.SelectedIndex = 0;
			}
		}
		#endregion

		/// <summary>
		/// When the reference row is hidden, both buttons move up to 15 pixels below the
		/// description box and the form is shortened to end 50 pixels below them.
		/// </summary>
		private void frmGenInput_Load(object sender, System.EventArgs e)
		{
			if (lbRefOil.Visible)
				return;

			cmdOK.Top = tbDesc.Top + tbDesc.Height + 15;
			cmdCancel.Top = tbDesc.Top + tbDesc.Height + 15;

			this.Height = cmdOK.Top + cmdOK.Height + 50;
		}
	}
}
