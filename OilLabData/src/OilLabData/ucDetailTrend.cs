/*
 * User control that plots one parameter's values over time on a C1Chart and lets the host step
 * through parameters. The host fills the chart with SetTrendInfo and subscribes to RaiseUp,
 * RaiseDown and RaiseFinish. The "<" and ">" buttons only raise their events. Finished raises its
 * event and then hides the control. A resize handler keeps the chart's bottom edge just above the
 * buttons.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace OilLabData
{
	/// <summary>
	/// The three events carry no arguments; the host knows which button was pressed only by which
	/// event fired.
	/// </summary>
	public delegate void RaiseUpDelegate();
	public delegate void RaiseDownDelegate();
	public delegate void RaiseFinishDelegate();

	/// <summary>
	/// Summary description for ucDetailTrend.
	/// </summary>
	public class ucDetailTrend : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// These fields hold the subscribers for the explicit event accessors below, so the click
        /// handlers can invoke them directly.
        /// </summary>
        private RaiseFinishDelegate RaiseFinishEvent;
        private RaiseUpDelegate RaiseUpEvent;
        private RaiseDownDelegate RaiseDownEvent;

        private Button cmdFinished;
        private C1.Win.C1Chart.ChartDataSeries series0;
        private Container components;
        private Button cmdUp;
        private C1.Win.C1Chart.C1Chart ChartDetail;
        private Button cmdDown;

		public event RaiseFinishDelegate RaiseFinish
		{ add { RaiseFinishEvent += value; } remove { RaiseFinishEvent -= value; } }

		public event RaiseUpDelegate RaiseUp
		{ add { RaiseUpEvent += value; } remove { RaiseUpEvent -= value; } }

		public event RaiseDownDelegate RaiseDown
		{ add { RaiseDownEvent += value; } remove { RaiseDownEvent -= value; } }

		public ucDetailTrend()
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
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucDetailTrend));
            this.cmdFinished = new System.Windows.Forms.Button();
            this.cmdUp = new System.Windows.Forms.Button();
            this.cmdDown = new System.Windows.Forms.Button();
            this.ChartDetail = new C1.Win.C1Chart.C1Chart();
            ((System.ComponentModel.ISupportInitialize)(this.ChartDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdFinished
            // 
            this.cmdFinished.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cmdFinished.Location = new System.Drawing.Point(236, 352);
            this.cmdFinished.Name = "cmdFinished";
            this.cmdFinished.Size = new System.Drawing.Size(64, 24);
            this.cmdFinished.TabIndex = 1;
            this.cmdFinished.Text = "Finished";
            this.cmdFinished.Click += new System.EventHandler(this.cmdFinished_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cmdUp.Location = new System.Drawing.Point(216, 352);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Size = new System.Drawing.Size(16, 24);
            this.cmdUp.TabIndex = 2;
            this.cmdUp.Text = "<";
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // cmdDown
            // 
            this.cmdDown.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cmdDown.Location = new System.Drawing.Point(304, 352);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Size = new System.Drawing.Size(16, 24);
            this.cmdDown.TabIndex = 3;
            this.cmdDown.Text = ">";
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // ChartDetail
            // 
            this.ChartDetail.BackColor = System.Drawing.SystemColors.Window;
            this.ChartDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.ChartDetail.Location = new System.Drawing.Point(0, 0);
            this.ChartDetail.Name = "ChartDetail";
            this.ChartDetail.PropBag = resources.GetString("ChartDetail.PropBag");
            this.ChartDetail.Size = new System.Drawing.Size(536, 329);
            this.ChartDetail.TabIndex = 4;
            // 
            // ucDetailTrend
            // 
            this.Controls.Add(this.ChartDetail);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.cmdFinished);
            this.Name = "ucDetailTrend";
            this.Size = new System.Drawing.Size(536, 384);
            this.Resize += new System.EventHandler(this.ucDetailTrend_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.ChartDetail)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// A host must subscribe to RaiseFinish before this button is clicked, because a null
        /// delegate field cannot be invoked. The handler runs while the control is still visible.
        /// </summary>
        private void cmdFinished_Click(object sender, System.EventArgs e)
        {
            RaiseFinishEvent();
            Visible = false;
        }

        /// <summary>
        /// Replaces any existing series with one black series using inverted-triangle markers and
        /// auto-scaled axes. x holds values convertible to DateTime and y holds values convertible
        /// to float, one pair per point.
        /// </summary>
        public void SetTrendInfo(string gParmDesc, ArrayList x, ArrayList y)
        {
              // Fill chart
    
              ChartDetail.Header.Text = gParmDesc;      

              // Fill chart with data
                ChartDetail.ChartGroups[0].ChartData.SeriesList.Clear();

                // Add data series
                series0 = ChartDetail.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                series0.LineStyle.Color = System.Drawing.Color.Black;
                series0.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.InvertedTri;
                series0.SymbolStyle.Size = 3;
                series0.SymbolStyle.Color = System.Drawing.Color.Black;
                ChartDetail.ChartArea.AxisX.AutoMax = true;
                ChartDetail.ChartArea.AxisX.AutoMin = true;
                ChartDetail.ChartArea.AxisY.AutoMax = true;
                ChartDetail.ChartArea.AxisY.AutoMin = true;
         
                // The point count comes from x alone, so y must have at least x.Count items or the
                // ArrayList indexer throws.
                series0.X.Length = x.Count;
                series0.Y.Length = x.Count;
                for (int k = 0; k < series0.X.Length; k++)
                {
                    DateTime dtVal;
                    dtVal = Convert.ToDateTime(x[k]);

                	// Convert.ToDateTime of a string gives Kind Unspecified, which ToUniversalTime
                	// treats as local and shifts by the local UTC offset.
                	series0.X[k] = dtVal.ToUniversalTime();
                    series0.Y[k] = Convert.ToSingle(y[k]);
                }
        }

        private void cmdUp_Click(object sender, System.EventArgs e)
        {
            RaiseUpEvent();
        }

        private void cmdDown_Click(object sender, System.EventArgs e)
        {
            RaiseDownEvent();
        }

        private void ucDetailTrend_Resize(object sender, System.EventArgs e)
        {
            // cmdFinished is anchored to the bottom, so its Top follows the control's height. With
            // Top at 352, the chart becomes 345 pixels tall.
            ChartDetail.Height = cmdFinished.Top - 7;
        }
	}
}
