// Stand-in for the ComponentOne report renderer (C1.C1Preview, C1.C1Preview.Export), which no package registry
// serves. The document keeps what the code renders, page by page, as positioned text lines, lines, rectangles and
// images in twips (1/1440 inch, the document unit); direct graphics are kept as transparent bitmaps at CreationDpi
// placed at the point given to RenderDirectGraphicsBegin. Kept pages are drawn with GDI+ (preview, print) and
// written to PDF through PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace C1.C1Preview
{
	public enum UnitTypeEnum { Document, Inch }
	public enum FontHandling { Default }
	public enum AlignHorzEnum { Left, Center, Right }
	public enum AlignVertEnum { Top, Center, Bottom }

	/// <summary>A length; Document units are twips.</summary>
	public class Unit
	{
		public double Value;
		public UnitTypeEnum Type;
		public static readonly Unit Auto = new Unit(-1, UnitTypeEnum.Document);
		public Unit(double value, UnitTypeEnum type) { Value = value; Type = type; }
		public Unit ConvertUnit(UnitTypeEnum type) { return new Unit(type == UnitTypeEnum.Inch ? (double)this / 1440 : (double)this, type); }
		public static implicit operator Unit(double v) { return new Unit(v, UnitTypeEnum.Document); }
		public static implicit operator double(Unit u) { return u.Type == UnitTypeEnum.Inch ? u.Value * 1440 : u.Value; }
		internal static Unit Parse(string s) { return new Unit(double.Parse(s.Replace("in", ""), CultureInfo.InvariantCulture), s.EndsWith("in") ? UnitTypeEnum.Inch : UnitTypeEnum.Document); }
	}

	public class LineDef
	{
		public double Width;
		public Color Color;
		public LineDef(Color color) : this(10, color) { }
		public LineDef(Unit width, Color color) { Width = width; Color = color; }
		public static LineDef Empty { get { return new LineDef(0, Color.Transparent); } }
		public static LineDef Default { get { return new LineDef(Color.Black); } }
	}

	public class Spacing
	{
		public Unit Left, Right, Top, Bottom;
		public Unit All { set { Left = Right = Top = Bottom = value; } }
	}

	public class Lines { public LineDef All, Top, Bottom, Left, Right, Vert, Horz; }

	/// <summary>Style of a document, table, column or cell; unset members are taken from the outer style.</summary>
	public class Style
	{
		internal static readonly Font DefaultFont = new Font("Arial", 8);
		public Font Font;
		public Color TextColor, BackColor;
		public AlignHorzEnum? TextAlignHorz;
		public AlignVertEnum? TextAlignVert;
		public Spacing Padding = new Spacing();
		public Lines GridLines = new Lines();
		public Lines Borders = new Lines();
		public float FontSize { set { Font f = Font ?? DefaultFont; Font = new Font(f.FontFamily, value, f.Style); } }
		public bool FontBold { set { Font f = Font ?? DefaultFont; Font = new Font(f, value ? f.Style | FontStyle.Bold : f.Style & ~FontStyle.Bold); } }
	}

	public class TableCell
	{
		public string Text;
		public Image Image;
		public int SpanCols = 1;
		public Style Style = new Style();
	}

	public class TableCol { public Unit Width; public Style Style = new Style(); }
	public class TableRow { public Unit Height; }

	/// <summary>Rows or columns of a table; Count cuts (the cut rows' cells go with them) or adds, and an index past the end adds.</summary>
	public class Band<T> where T : new()
	{
		List<T> items = new List<T>();
		internal Action<int> Cut;
		public int Count
		{
			get { return items.Count; }
			set { while (items.Count < value) items.Add(new T()); if (value < items.Count) Cut?.Invoke(value); items.RemoveRange(value, items.Count - value); }
		}
		public T this[int i] { get { if (i >= Count) Count = i + 1; return items[i]; } }
	}

	public class TableCells
	{
		RenderTable t;
		Dictionary<long, TableCell> cells = new Dictionary<long, TableCell>();
		internal TableCells(RenderTable table) { t = table; }
		public TableCell this[int row, int col]
		{
			get
			{
				TableCell c;
				if (row >= t.Rows.Count) t.Rows.Count = row + 1;
				if (col >= t.Cols.Count) t.Cols.Count = col + 1;
				if (!cells.TryGetValue(row * 10000L + col, out c)) cells[row * 10000L + col] = c = new TableCell();
				return c;
			}
		}
		internal TableCell Find(int row, int col) { TableCell c; cells.TryGetValue(row * 10000L + col, out c); return c ?? new TableCell(); }
		internal void DropRows(int from) { foreach (long key in new List<long>(cells.Keys)) if (key / 10000 >= from) cells.Remove(key); }
	}

	public class RenderTable
	{
		public Style Style = new Style();
		public Style CellStyle = new Style();
		public Unit Width;
		public Band<TableCol> Cols = new Band<TableCol>();
		public Band<TableRow> Rows = new Band<TableRow>();
		public TableCells Cells;
		public RenderTable(C1PrintDocument doc) { Cells = new TableCells(this); Rows.Cut = Cells.DropRows; }
	}

	public class RenderImage { public Image Image; }
	public class ImageAlign { public bool StretchHorz, StretchVert; }
	public class PageArea { public RectangleF Bounds; }
	public class PageLayouts { public PageLayout Default = new PageLayout(); }

	public class PageLayout
	{
		public C1PageSettings PageSettings = new C1PageSettings(false, PaperKind.Letter, false, "1in", "1in", "1in", "1in");
		public RenderTable PageHeader, PageFooter;
	}

	public class C1PageSettings
	{
		bool landscape;
		public PaperKind PaperKind;
		public Unit LeftMargin, TopMargin, RightMargin, BottomMargin;
		public C1PageSettings(bool landscape, PaperKind paperKind, bool printerMargins, string left, string top, string right, string bottom)
		{
			this.landscape = landscape;
			PaperKind = paperKind;
			LeftMargin = Unit.Parse(left);
			TopMargin = Unit.Parse(top);
			RightMargin = Unit.Parse(right);
			BottomMargin = Unit.Parse(bottom);
		}
		// Letter is 8.5 x 11 in, A4 210 x 297 mm.
		public Unit Width { get { return landscape ? Long : Short; } }
		public Unit Height { get { return landscape ? Short : Long; } }
		/// <summary>
		/// Any paper kind other than A4 gets Letter's size in this stub, while ComponentOne uses
		/// the real size of the chosen paper.
		/// </summary>
		Unit Short { get { return PaperKind == PaperKind.A4 ? 11906 : 12240; } }
		Unit Long { get { return PaperKind == PaperKind.A4 ? 16838 : 15840; } }
	}

	/// <summary>One kept thing of a page: 0 text line (X, Y its top left), 1 line from (X, Y) by (W, H), 2 rectangle, 3 image.</summary>
	internal class Item
	{
		public int Kind;
		public float X, Y, W, H, Width;
		public string Text;
		public Font Font;
		public Color Color, Fill;
		public Image Image;
	}

	public class C1PrintDocument
	{
		static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
		public bool AutoEmbedFonts, AllowNonReflowableDocs;
		public EmfType EmfType;
		public FontHandling FontHandling;
		/// <summary>
		/// DefaultUnit is never read in this stub, and a Document unit is always a twip; in
		/// ComponentOne a Document unit is the document's DefaultUnit.
		/// </summary>
		public UnitTypeEnum DefaultUnit;
		public PageLayouts PageLayouts = new PageLayouts();
		public Style Style = new Style { Font = Style.DefaultFont };
		internal List<List<Item>> Pages = new List<List<Item>>();
		internal float PageW, PageH;
		List<Item> page;
		float y, bottom;
		Bitmap bmp;
		PointF at;

		public PageLayout PageLayout { get { return PageLayouts.Default; } }
		public float CreationDpi { get { return 96; } }
		public Graphics CurrentDirectGraphics { get; private set; }
		public PageArea CurrentPageArea { get { return new PageArea { Bounds = RectangleF.FromLTRB(Lm, (float)(double)PageLayout.PageSettings.TopMargin, PageW - Rm, bottom) }; } }
		public float AvailableBlockFlowHeight { get { return bottom - y; } }
		float Lm { get { return (float)(double)PageLayout.PageSettings.LeftMargin; } }
		float Rm { get { return (float)(double)PageLayout.PageSettings.RightMargin; } }

		public void Clear() { Pages.Clear(); page = null; }
		public void StartDoc() { Clear(); NewPage(); }
		public void EndDoc() { }

		/// <summary>Starts a page with the page header at the top margin and the footer above the bottom margin.</summary>
		public void NewPage()
		{
			C1PageSettings ps = PageLayout.PageSettings;
			PageW = (float)(double)ps.Width;
			PageH = (float)(double)ps.Height;
			Pages.Add(page = new List<Item>());
			y = (float)(double)ps.TopMargin;
			bottom = PageH - (float)(double)ps.BottomMargin;
			if (PageLayout.PageHeader != null)
				y += Table(PageLayout.PageHeader, page, y);
			if (PageLayout.PageFooter != null)
				Table(PageLayout.PageFooter, page, bottom -= Table(PageLayout.PageFooter, new List<Item>(), 0));
		}

		/// <summary>Puts a table in the block flow, on a new page when it does not fit below what is there.</summary>
		public void RenderBlock(RenderTable table)
		{
			float h = Table(table, new List<Item>(), 0);
			if (y + h > bottom && page.Count > 0)
				NewPage();
			y += Table(table, page, y);
		}

		public void RenderInlineText(string text) { RenderBlockText(text, null, null, null); }

		/// <summary>
		/// Without a height, this stub gives the block 15 lines of its font and drops any text past
		/// them. ComponentOne sizes the block to its text.
		/// </summary>
		public void RenderBlockText(string text, Style style, Unit width, Unit height)
		{
			Font f = (style ?? Style).Font ?? Style.DefaultFont;
			float h = height == null ? f.GetHeight(96) * 15 : (float)(double)height;
			AddLines(text, Lm, y, width == null ? PageW - Lm - Rm : (float)(double)width, h, f, Style.TextColor, AlignHorzEnum.Left);
			y += h;
		}

		public void RenderDirectText(Unit x, Unit y, string text, Unit width, Font font, Color color, AlignHorzEnum align)
		{
			AddLines(text, (float)(double)x, (float)(double)y, (float)(double)width, PageH, font, color, align);
		}

		public void RenderDirectText(Unit x, Unit y, string text, Unit width, Unit height, Style style)
		{
			AddLines(text, (float)(double)x, (float)(double)y, (float)(double)width, (float)(double)height, style.Font ?? Style.DefaultFont, style.TextColor, style.TextAlignHorz ?? AlignHorzEnum.Left);
		}

		public void RenderDirectRectangle(Unit x, Unit y, Unit width, Unit height, LineDef line)
		{
			RenderDirectRectangle(x, y, width, height, line.Color, line.Width, Color.Transparent);
		}

		public void RenderDirectRectangle(Unit x, Unit y, Unit width, Unit height, Color lineColor, Unit lineWidth, Color fill)
		{
			page.Add(new Item { Kind = 2, X = (float)(double)x, Y = (float)(double)y, W = (float)(double)width, H = (float)(double)height, Color = lineColor, Width = (float)(double)lineWidth, Fill = fill });
		}

		/// <summary>
		/// The align argument is ignored here, and the image is always stretched over the whole
		/// rectangle. ComponentOne places the image as ImageAlign says.
		/// </summary>
		public void RenderDirectImage(Unit x, Unit y, Image image, Unit width, Unit height, ImageAlign align)
		{
			page.Add(new Item { Kind = 3, X = (float)(double)x, Y = (float)(double)y, W = (float)(double)width, H = (float)(double)height, Image = image });
		}

		/// <summary>Opens a transparent drawing surface from (x, y) to the page's right and bottom edges, in pixels at CreationDpi.</summary>
		public void RenderDirectGraphicsBegin(Unit x, Unit y)
		{
			at = new PointF((float)(double)x, (float)(double)y);
			bmp = new Bitmap(Math.Max(1, (int)((PageW - at.X) / 15)), Math.Max(1, (int)((PageH - at.Y) / 15)));
			bmp.SetResolution(96, 96);
			CurrentDirectGraphics = Graphics.FromImage(bmp);
		}

		public void RenderDirectGraphicsEnd()
		{
			CurrentDirectGraphics.Dispose();
			page.Add(new Item { Kind = 3, X = at.X, Y = at.Y, W = bmp.Width * 15, H = bmp.Height * 15, Image = bmp });
		}

		/// <summary>Keeps text as lines broken at spaces to fit width, down to height.</summary>
		void AddLines(string text, float x, float top, float width, float height, Font font, Color color, AlignHorzEnum align)
		{
			float lh = font.GetHeight(96) * 15, end = top + height;
			List<string> lines = new List<string>();
			foreach (string para in (text ?? "").Replace("\r", "").Split('\n'))
			{
				string line = "";
				foreach (string word in para.Split(' '))
				{
					if (line.Length > 0 && measure.MeasureString(line + " " + word, font).Width * 15 > width)
					{
						lines.Add(line);
						line = "";
					}
					line = line.Length == 0 ? word : line + " " + word;
				}
				lines.Add(line);
			}
			for (int i = 0; i < lines.Count && top + lh * (i + 1) <= end + 1; i++)
				AddText(lines[i], x, top + lh * i, width, font, color, align);
		}

		void AddText(string text, float x, float top, float width, Font font, Color color, AlignHorzEnum align)
		{
			float w = measure.MeasureString(text, font).Width * 15;
			if (align != AlignHorzEnum.Left)
				x += (width - w) / (align == AlignHorzEnum.Center ? 2 : 1);
			// Only the [PageNo] tag is replaced, with the count of pages kept so far. ComponentOne
			// also expands its other tags, such as [PageCount].
			page.Add(new Item { Kind = 0, X = x, Y = top, W = w, Text = text.Replace("[PageNo]", Pages.Count.ToString()), Font = font, Color = color.IsEmpty ? Color.Black : color });
		}

		/// <summary>
		/// Lays a table out at the left margin from top into the list and returns its height. Columns wider than the
		/// page are narrowed in proportion; a row's height is its tallest cell's font plus padding, or the set height.
		/// </summary>
		float Table(RenderTable t, List<Item> into, float top)
		{
			List<Item> keep = page;
			page = into;
			int nc = t.Cols.Count;
			float avail = PageW - Lm - Rm, sum = 0;
			float[] cx = new float[nc + 1];
			for (int c = 0; c < nc; c++)
				sum += t.Cols[c].Width == null ? avail / nc : (float)(double)t.Cols[c].Width;
			cx[0] = Lm;
			for (int c = 0; c < nc; c++)
				cx[c + 1] = cx[c] + (t.Cols[c].Width == null ? avail / nc : (float)(double)t.Cols[c].Width) * Math.Min(1, avail / sum);
			float yy = top;
			Lines g = t.Style.GridLines;
			for (int r = 0; r < t.Rows.Count; r++)
			{
				float rh = 0;
				for (int c = 0; c < nc; c++)
					rh = Math.Max(rh, Pick(t, c, t.Cells.Find(r, c), s => s.Font).GetHeight(96) * 15 + 20);
				if (t.Rows[r].Height != null)
					rh = (float)(double)t.Rows[r].Height;
				for (int c = 0; c < nc && rh > 0; c += Math.Max(1, t.Cells.Find(r, c).SpanCols))
				{
					TableCell cell = t.Cells.Find(r, c);
					RectangleF rc = RectangleF.FromLTRB(cx[c], yy, cx[Math.Min(nc, c + Math.Max(1, cell.SpanCols))], yy + rh);
					Color back = Pick(t, c, cell, s => s.BackColor.IsEmpty ? null : (object)s.BackColor) as Color? ?? Color.Transparent;
					if (back.A > 0)
						RenderDirectRectangle(rc.X, rc.Y, rc.Width, rc.Height, Color.Transparent, 0, back);
					if (cell.Image != null)
						RenderDirectImage(rc.X + 20, rc.Y + 20, cell.Image, rc.Width - 40, rc.Height - 40, null);
					Font f = Pick(t, c, cell, s => s.Font);
					AlignHorzEnum ha = Pick(t, c, cell, s => (object)s.TextAlignHorz) as AlignHorzEnum? ?? AlignHorzEnum.Left;
					AlignVertEnum va = Pick(t, c, cell, s => (object)s.TextAlignVert) as AlignVertEnum? ?? AlignVertEnum.Center;
					float pl = (float)(double)(Pick(t, c, cell, s => s.Padding.Left) ?? 30), pr = (float)(double)(Pick(t, c, cell, s => s.Padding.Right) ?? 30);
					float th = f.GetHeight(96) * 15;
					if (!string.IsNullOrEmpty(cell.Text))
						AddText(cell.Text, rc.X + pl, va == AlignVertEnum.Top ? rc.Y + 20 : va == AlignVertEnum.Bottom ? rc.Bottom - th - 20 : rc.Y + (rh - th) / 2,
							rc.Width - pl - pr, f, Pick(t, c, cell, s => s.TextColor.IsEmpty ? null : (object)s.TextColor) as Color? ?? Color.Black, ha);
					Edge(cell.Style.GridLines.Top ?? (r == 0 ? g.Top : g.Horz) ?? g.All, rc.Left, rc.Top, rc.Right, rc.Top);
					Edge((r == t.Rows.Count - 1 ? g.Bottom : g.Horz) ?? g.All, rc.Left, rc.Bottom, rc.Right, rc.Bottom);
					Edge(cell.Style.GridLines.Left ?? (c == 0 ? g.Left : g.Vert) ?? g.All, rc.Left, rc.Top, rc.Left, rc.Bottom);
					Edge(cell.Style.GridLines.Right ?? (rc.Right >= cx[nc] ? g.Right : g.Vert) ?? g.All, rc.Right, rc.Top, rc.Right, rc.Bottom);
				}
				yy += rh;
			}
			Edge(t.Style.Borders.Bottom, cx[0], yy, cx[nc], yy);
			page = keep;
			return yy - top;
		}

		/// <summary>The innermost set value: cell, column, table cells, table, then document.</summary>
		T Pick<T>(RenderTable t, int col, TableCell cell, Func<Style, T> get) where T : class
		{
			foreach (Style s in new[] { cell.Style, t.Cols[col].Style, t.CellStyle, t.Style, Style })
				if (get(s) != null)
					return get(s);
			return get(new Style { Font = Style.DefaultFont });
		}

		void Edge(LineDef line, float x1, float y1, float x2, float y2)
		{
			if (line != null && line.Width > 0 && line.Color.A > 0)
				page.Add(new Item { Kind = 1, X = x1, Y = y1, W = x2 - x1, H = y2 - y1, Color = line.Color, Width = (float)line.Width });
		}

		/// <summary>Draws kept page p; s is drawing units per twip, z the size of text against its real size.</summary>
		internal void DrawPage(Graphics g, int p, float s, float z)
		{
			foreach (Item it in Pages[p])
			{
				RectangleF r = new RectangleF(it.X * s, it.Y * s, it.W * s, it.H * s);
				using (Pen pen = new Pen(it.Color, Math.Max(1, it.Width * s)))
					switch (it.Kind)
					{
						case 0:
							using (Font f = new Font(it.Font.FontFamily, it.Font.SizeInPoints * z, it.Font.Style))
							using (Brush b = new SolidBrush(it.Color))
								g.DrawString(it.Text, f, b, r.X, r.Y);
							break;
						case 1:
							g.DrawLine(pen, r.X, r.Y, r.Right, r.Bottom);
							break;
						case 2:
							if (it.Fill.A > 0)
								using (Brush b = new SolidBrush(it.Fill))
									g.FillRectangle(b, r);
							if (it.Width > 0 && it.Color.A > 0)
								g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
							break;
						case 3:
							g.DrawImage(it.Image, r);
							break;
					}
			}
		}

		/// <summary>Prints the kept pages on the printer of the settings, in points (Mono's printer graphics draws
		/// fonts 100/72 too large, hence the text scale).</summary>
		public void Print(PrinterSettings settings)
		{
			int p = 0;
			PrintDocument pd = new PrintDocument();
			pd.PrinterSettings = settings;
			pd.PrintPage += (o, e) =>
			{
				e.Graphics.PageUnit = GraphicsUnit.Point;
				DrawPage(e.Graphics, p, 1f / 20, 0.72f);
				e.HasMorePages = ++p < Pages.Count;
			};
			pd.Print();
		}

		/// <summary>Writes the kept pages to a PDF file: text in Helvetica, lines, rectangles and images as PNG.</summary>
		internal void SavePdf(string fileName)
		{
			PdfDocumentBuilder b = new PdfDocumentBuilder();
			PdfDocumentBuilder.AddedFont font = b.AddStandard14Font(Standard14Font.Helvetica);
			PdfDocumentBuilder.AddedFont bold = b.AddStandard14Font(Standard14Font.HelveticaBold);
			foreach (List<Item> items in Pages)
			{
				PdfPageBuilder pb = b.AddPage(PageW / 20, PageH / 20);
				foreach (Item it in items)
				{
					PdfPoint pt = new PdfPoint(it.X / 20, (PageH - it.Y) / 20);
					switch (it.Kind)
					{
						case 0:
							pb.SetTextAndFillColor(it.Color.R, it.Color.G, it.Color.B);
							// Each character outside printable ASCII is written as '?' in this
							// stub's PDF, which ComponentOne's PDF export does not do.
							pb.AddText(System.Text.RegularExpressions.Regex.Replace(it.Text, "[^ -~]", "?"), it.Font.SizeInPoints,
								new PdfPoint(pt.X + 1, pt.Y - it.Font.SizeInPoints), it.Font.Bold ? bold : font);
							break;
						case 1:
							pb.SetStrokeColor(it.Color.R, it.Color.G, it.Color.B);
							pb.DrawLine(pt, new PdfPoint(pt.X + it.W / 20, pt.Y - it.H / 20), it.Width / 20);
							break;
						case 2:
							PdfPoint corner = new PdfPoint(pt.X, pt.Y - it.H / 20);
							if (it.Fill.A > 0)
							{
								pb.SetTextAndFillColor(it.Fill.R, it.Fill.G, it.Fill.B);
								pb.SetStrokeColor(it.Fill.R, it.Fill.G, it.Fill.B);
								pb.DrawRectangle(corner, it.W / 20, it.H / 20, 0.1, true);
							}
							if (it.Width > 0 && it.Color.A > 0)
							{
								pb.SetStrokeColor(it.Color.R, it.Color.G, it.Color.B);
								pb.DrawRectangle(corner, it.W / 20, it.H / 20, it.Width / 20, false);
							}
							break;
						case 3:
							MemoryStream png = new MemoryStream();
							it.Image.Save(png, ImageFormat.Png);
							pb.AddPng(png.ToArray(), new PdfRectangle(pt.X, pt.Y - it.H / 20, pt.X + it.W / 20, pt.Y));
							break;
					}
				}
			}
			File.WriteAllBytes(fileName, b.Build());
		}
	}
}

namespace C1.C1Preview.Export
{
	public class ExportProviders
	{
		public static readonly ExportProviders PdfExportProvider = new ExportProviders();
		public object NewExporter() { return new PdfExporter(); }
	}

	public class PdfExporter
	{
		public C1PrintDocument Document;
		/// <summary>
		/// ShowOptions is never read in this stub, so no options dialog appears. ComponentOne's
		/// exporter shows one when this is true.
		/// </summary>
		public bool ShowOptions;
		public void Export(string fileName) { Document.SavePdf(fileName); }
	}
}
