// Stand-in for the ComponentOne print preview control (C1.Win.C1Preview), which no package registry serves:
// a tool strip (print, first/previous/next/last page) over a pane that shows the kept pages of a
// C1.C1Preview.C1PrintDocument one under another, scaled to the pane's width.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.C1Preview;

namespace C1.Win.C1Preview
{
	public enum ZoomModeEnum { Custom }

	public class C1PrintPreviewControl : Panel, ISupportInitialize
	{
		public PreviewPane PreviewPane = new PreviewPane();
		/// <summary>
		/// These panels are never added to the control, so no outline, search or navigation view is
		/// shown, unlike in ComponentOne's control.
		/// </summary>
		public Panel PreviewOutlineView = new Panel(), PreviewTextSearchPanel = new Panel(), PreviewNavigationPanel = new Panel();
		public ThumbnailView PreviewThumbnailView = new ThumbnailView();
		public PreviewToolBars ToolBars = new PreviewToolBars();

		public C1PrintPreviewControl()
		{
			ToolStrip strip = new ToolStrip();
			// Prints straight to the default printer with no print dialog, where ComponentOne's
			// Print button shows one first.
			Button(strip, ToolBars.File.Print, "Print").Click += (o, e) => Document.Print(new PrinterSettings());
			Button(strip, ToolBars.Navigation.GoFirst, "|<").Click += (o, e) => PreviewPane.Go(0);
			Button(strip, ToolBars.Navigation.GoPrev, "<").Click += (o, e) => PreviewPane.Go(PreviewPane.Current - 1);
			Button(strip, ToolBars.Navigation.GoNext, ">").Click += (o, e) => PreviewPane.Go(PreviewPane.Current + 1);
			Button(strip, ToolBars.Navigation.GoLast, ">|").Click += (o, e) => PreviewPane.Go(Document.Pages.Count - 1);
			PreviewPane.Dock = DockStyle.Fill;
			Controls.Add(PreviewPane);
			Controls.Add(strip);
		}

		static ToolStripButton Button(ToolStrip strip, ToolStripButton b, string text)
		{
			b.Text = text;
			strip.Items.Add(b);
			return b;
		}

		public C1PrintDocument Document { get { return PreviewPane.Document; } set { PreviewPane.Document = value; } }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class ThumbnailView : Panel { public bool UseImageAsThumbnail; }

	public class PreviewToolBars
	{
		public FileToolBar File = new FileToolBar();
		public NavigationToolBar Navigation = new NavigationToolBar();
		public TextToolBar Text = new TextToolBar();
	}

	public class FileToolBar { public ToolStripButton Print = new ToolStripButton(); }
	public class TextToolBar { public ToolStripButton Find = new ToolStripButton(), Hand = new ToolStripButton(); }

	public class NavigationToolBar
	{
		public ToolStripButton GoFirst = new ToolStripButton(), GoLast = new ToolStripButton(), GoNext = new ToolStripButton(),
			GoPrev = new ToolStripButton(), HistoryNext = new ToolStripButton(), HistoryPrev = new ToolStripButton();
		public string ToolTipPageNo;
	}

	/// <summary>Shows the document's pages, 10 pixels apart, as wide as the pane.</summary>
	public class PreviewPane : Panel, ISupportInitialize
	{
		C1PrintDocument document;
		public bool IntegrateExternalTools;
		public ZoomModeEnum ZoomMode;

		public PreviewPane()
		{
			AutoScroll = true;
			DoubleBuffered = true;
			BackColor = Color.Gray;
		}

		public C1PrintDocument Document { get { return document; } set { document = value; AutoScrollPosition = Point.Empty; Invalidate(); } }
		public void BeginInit() { }
		public void EndInit() { }
		float Zoom { get { return (ClientSize.Width - 20f) / document.PageW; } }
		float Step { get { return document.PageH * Zoom + 10; } }
		internal int Current { get { return (int)(-AutoScrollPosition.Y / Step + 0.5f); } }

		internal void Go(int page)
		{
			if (page >= 0 && page < document.Pages.Count)
				AutoScrollPosition = new Point(0, (int)(page * Step));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (document == null || document.Pages.Count == 0)
				return;
			AutoScrollMinSize = new Size(0, (int)(document.Pages.Count * Step + 10));
			for (int p = 0; p < document.Pages.Count; p++)
			{
				e.Graphics.ResetTransform();
				e.Graphics.TranslateTransform(10, 10 + p * Step + AutoScrollPosition.Y);
				e.Graphics.FillRectangle(Brushes.White, 0, 0, document.PageW * Zoom, document.PageH * Zoom);
				document.DrawPage(e.Graphics, p, Zoom, Zoom * 1440 / e.Graphics.DpiY);
			}
		}
	}
}
