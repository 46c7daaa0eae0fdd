// Stand-in for the ComponentOne FlexGrid control (C1.Win.C1FlexGrid), which no package registry serves.
// Written from the program's calls only: a WinForms control that holds cell values, draws them with
// GDI+ (fixed rows/columns, hidden rows/columns, styles, images) and edits a cell through a TextBox, or
// a ComboBox when ComboList is set, raising BeforeEdit (cancellable), AfterEdit and RowColChange.
//
// StyleInfo text (the designer string kept in each control's .resx): named styles, each written as
//   Name{Key:Value;Key:Value;}
// separated by white space or new lines. Keys: BackColor, ForeColor (a colour name such as Window or
// LightGreen, #RRGGBB, or R,G,B), Font (FontConverter text, e.g. "Microsoft Sans Serif, 8.25pt, style=Bold"),
// TextAlign and ImageAlign (TextAlignEnum / ImageAlignEnum names). Normal and Fixed always exist and are
// changed by the text; any other name (CustomStyle1 ...) is added. A style's unset values come from Normal.
// Example:
//   Normal{BackColor:Window;ForeColor:WindowText;} Fixed{BackColor:Control;} CustomStyle3{BackColor:Red;ForeColor:White;}
//
// ColumnInfo text: "count,fixed,,,,width,Columns:" gives the column count, the fixed column count and the
// default column width; the other fields are not read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public enum AllowDraggingEnum { None, Columns, Rows, Both }
	public enum AllowSortingEnum { None, SingleColumn, MultiColumn }
	public enum AllowResizingEnum { None, Columns, Rows, Both }
	public enum FocusRectEnum { None, Light, Heavy, Solid }
	public enum HighLightEnum { Never, Always, WithFocus }
	public enum KeyActionEnum { None, MoveDown, MoveAcross }
	public enum ScrollFlags { None, ScrollByRowColumn }
	public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom }
	public enum ImageAlignEnum { LeftCenter, CenterCenter, Stretch }

	public delegate void RowColEventHandler(object sender, RowColEventArgs e);

	public class RowColEventArgs : EventArgs
	{
		public RowColEventArgs(int row, int col) { Row = row; Col = col; }
		public int Row { get; }
		public int Col { get; }
		public bool Cancel { get; set; }
	}

	/// <summary>A cell style; an unset value is taken from the grid's Normal style.</summary>
	public class CellStyle
	{
		internal CellStyle Parent;
		Color? back, fore; Font font; TextAlignEnum? align; ImageAlignEnum? image;
		internal CellStyle(string name, CellStyle parent) { Name = name; Parent = parent; }
		public string Name { get; }
		public Color BackColor { get { return back ?? Parent?.BackColor ?? SystemColors.Window; } set { back = value; } }
		public Color ForeColor { get { return fore ?? Parent?.ForeColor ?? SystemColors.WindowText; } set { fore = value; } }
		public Font Font { get { return font ?? Parent?.Font ?? Control.DefaultFont; } set { font = value; } }
		public TextAlignEnum TextAlign { get { return align ?? Parent?.TextAlign ?? TextAlignEnum.LeftCenter; } set { align = value; } }
		public ImageAlignEnum ImageAlign { get { return image ?? Parent?.ImageAlign ?? ImageAlignEnum.LeftCenter; } set { image = value; } }
	}

	public class CellStyleCollection
	{
		readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);
		internal CellStyleCollection()
		{
			Normal = new CellStyle("Normal", null);
			Fixed = Get("Fixed");
			Fixed.BackColor = SystemColors.Control;
			Fixed.ForeColor = SystemColors.ControlText;
			Highlight = Get("Highlight");
			Highlight.BackColor = SystemColors.Highlight;
			Highlight.ForeColor = SystemColors.HighlightText;
			styles["Normal"] = Normal;
		}
		public CellStyle Normal { get; }
		public CellStyle Fixed { get; }
		internal CellStyle Highlight { get; }
		/// <summary>The named style, or null when there is none.</summary>
		public CellStyle this[string name] { get { CellStyle s; return name != null && styles.TryGetValue(name, out s) ? s : null; } }
		internal CellStyle Get(string name)
		{
			CellStyle s = this[name];
			if (s == null)
				styles[name] = s = new CellStyle(name, Normal);
			return s;
		}

		internal void Parse(string text)
		{
			foreach (Match m in Regex.Matches(text ?? "", @"([\w.]+)\s*\{([^}]*)\}"))
			{
				CellStyle s = Get(m.Groups[1].Value);
				foreach (string pair in m.Groups[2].Value.Split(';'))
				{
					int i = pair.IndexOf(':');
					if (i < 0)
						continue;
					string key = pair.Substring(0, i).Trim(), val = pair.Substring(i + 1).Trim();
					switch (key)
					{
						case "BackColor": s.BackColor = ParseColor(val); break;
						case "ForeColor": s.ForeColor = ParseColor(val); break;
						case "Font": s.Font = (Font)new FontConverter().ConvertFromInvariantString(val); break;
						case "TextAlign": s.TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), val); break;
						case "ImageAlign": s.ImageAlign = (ImageAlignEnum)Enum.Parse(typeof(ImageAlignEnum), val); break;
					}
				}
			}
		}

		static Color ParseColor(string v)
		{
			if (v.StartsWith("#"))
				return ColorTranslator.FromHtml(v);
			string[] p = v.Split(',');
			if (p.Length == 3)
				return Color.FromArgb(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]));
			return Color.FromName(v);
		}
	}

	public class Row
	{
		internal readonly Dictionary<Column, Cell> Cells = new Dictionary<Column, Cell>();
		internal RowCollection Owner;
		public bool Visible { get; set; } = true;
		public int Index { get { return Owner.IndexOf(this); } }
	}

	public class Column
	{
		internal ColumnCollection Owner;
		int width = -1;
		/// <summary>The column's width; ColumnInfo's default width until one is set.</summary>
		public int Width { get { return width < 0 ? Owner.DefaultSize : width; } set { width = value; } }
		public bool Visible { get; set; } = true;
		public string Name { get; set; }
		public TextAlignEnum? TextAlign { get; set; }
		public int Index { get { return Owner.IndexOf(this); } }
		internal int ShownWidth { get { return Visible ? Width : 0; } }
	}

	internal class Cell
	{
		public object Data;
		public CellStyle Style;
		public Image Image;
	}

	public class RowCollection : IEnumerable
	{
		readonly List<Row> list = new List<Row>();
		readonly C1FlexGrid grid;
		int defaultSize = 17;
		internal RowCollection(C1FlexGrid g) { grid = g; }
		public Row this[int index] { get { return list[index]; } }
		public int Count
		{
			get { return list.Count; }
			set
			{
				while (list.Count > value)
					list.RemoveAt(list.Count - 1);
				while (list.Count < value)
					list.Add(new Row { Owner = this });
				grid.Changed();
			}
		}
		public int Fixed { get; set; } = 1;
		public int DefaultSize { get { return defaultSize; } set { defaultSize = value; grid.Changed(); } }
		internal int IndexOf(Row r) { return list.IndexOf(r); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class ColumnCollection : IEnumerable
	{
		readonly List<Column> list = new List<Column>();
		readonly C1FlexGrid grid;
		internal ColumnCollection(C1FlexGrid g) { grid = g; }
		public Column this[int index] { get { return list[index]; } }
		public Column this[string name] { get { return list.Find(c => c.Name == name); } }
		public int Count
		{
			get { return list.Count; }
			set
			{
				while (list.Count > value)
					list.RemoveAt(list.Count - 1);
				while (list.Count < value)
					list.Add(new Column { Owner = this });
				grid.Changed();
			}
		}
		public int Fixed { get; set; } = 1;
		public int DefaultSize { get; set; } = 85;
		/// <summary>Takes the column at oldIndex out and puts it back at newIndex.</summary>
		public void Move(int oldIndex, int newIndex)
		{
			Column c = list[oldIndex];
			list.RemoveAt(oldIndex);
			list.Insert(newIndex, c);
			grid.Changed();
		}
		internal int IndexOf(Column c) { return list.IndexOf(c); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class GridTree
	{
		public Color LineColor { get; set; }
	}

	public class C1FlexGrid : Control, ISupportInitialize
	{
		readonly VScrollBar vBar = new VScrollBar();
		readonly HScrollBar hBar = new HScrollBar();
		bool redraw = true;
		int row = -1, col = -1, topRow, leftCol;
		Point mouse = new Point(-1, -1);
		Control editor;
		int editRow, editCol;

		public C1FlexGrid()
		{
			Rows = new RowCollection(this);
			Cols = new ColumnCollection(this);
			Styles = new CellStyleCollection();
			Rows.Count = 50;
			Cols.Count = 10;
			DoubleBuffered = true;
			SetStyle(ControlStyles.Selectable, true);
			BackColor = SystemColors.AppWorkspace;
			vBar.Dock = DockStyle.Right;
			hBar.Dock = DockStyle.Bottom;
			vBar.Visible = hBar.Visible = false;
			vBar.Scroll += (s, e) => TopRow = vBar.Value;
			hBar.Scroll += (s, e) => { leftCol = hBar.Value; Invalidate(); };
			Controls.Add(vBar);
			Controls.Add(hBar);
		}

		public event RowColEventHandler BeforeEdit;
		public event RowColEventHandler AfterEdit;
		public event EventHandler RowColChange;

		public RowCollection Rows { get; }
		public ColumnCollection Cols { get; }
		public CellStyleCollection Styles { get; }
		public GridTree Tree { get; } = new GridTree();
		public bool AllowEditing { get; set; } = true;
		/// <summary>
		/// AllowDragging, AllowSorting, AllowResizing and ShowSort are only stored, so the mouse
		/// never moves, sorts or resizes columns here. C1FlexGrid does each of these when it is
		/// enabled.
		/// </summary>
		public AllowDraggingEnum AllowDragging { get; set; }
		public AllowSortingEnum AllowSorting { get; set; }
		public AllowResizingEnum AllowResizing { get; set; }
		/// <summary>
		/// Light, Heavy and Solid all draw the same dotted focus rectangle in OnPaint, and only
		/// None changes anything. C1FlexGrid draws each of these kinds differently.
		/// </summary>
		public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
		public HighLightEnum HighLight { get; set; } = HighLightEnum.WithFocus;
		/// <summary>
		/// Only None is checked: Tab moves across for MoveDown as well. C1FlexGrid moves down for
		/// MoveDown.
		/// </summary>
		public KeyActionEnum KeyActionTab { get; set; }
		public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
		public ScrollFlags ScrollOptions { get; set; }
		public bool ExtendLastCol { get; set; }
		public bool AutoResize { get; set; }
		public bool ShowSort { get; set; }
		/// <summary>Choices ("a|b|c") of the next edit: a ComboBox edits the cell when set.</summary>
		public string ComboList { get; set; }

		public string ColumnInfo
		{
			get { return Cols.Count + "," + Cols.Fixed + ",0,0,0," + Cols.DefaultSize + ",Columns:"; }
			set
			{
				string[] p = value.Split(',');
				Cols.Count = int.Parse(p[0]);
				Cols.Fixed = int.Parse(p[1]);
				Cols.DefaultSize = int.Parse(p[5]);
			}
		}

		string styleInfo;
		public string StyleInfo { get { return styleInfo; } set { styleInfo = value; Styles.Parse(value); Changed(); } }

		public bool Redraw { get { return redraw; } set { redraw = value; Changed(); } }

		public object this[int r, int c] { get { return GetData(r, c); } set { SetData(r, c, value); } }

		public object GetData(int r, int c)
		{
			Cell cell;
			return Rows[r].Cells.TryGetValue(Cols[c], out cell) ? cell.Data : null;
		}

		public bool SetData(int r, int c, object value)
		{
			CellAt(r, c).Data = value;
			Changed();
			return true;
		}

		public void SetCellImage(int r, int c, Image image) { CellAt(r, c).Image = image; Changed(); }

		public void SetCellStyle(int r, int c, CellStyle style) { CellAt(r, c).Style = style; Changed(); }

		/// <summary>The named style; an empty or unknown name clears the cell's own style.</summary>
		public void SetCellStyle(int r, int c, string style) { SetCellStyle(r, c, Styles[style]); }

		public CellStyle GetCellStyle(int r, int c)
		{
			Cell cell;
			return Rows[r].Cells.TryGetValue(Cols[c], out cell) ? cell.Style : null;
		}

		/// <summary>The style the cell is drawn with: its own, else Fixed in a fixed row/column, else Normal.</summary>
		public CellStyle GetCellStyleDisplay(int r, int c)
		{
			return GetCellStyle(r, c) ?? (IsFixed(r, c) ? Styles.Fixed : Styles.Normal);
		}

		/// <summary>Empties every cell (values, styles and images).</summary>
		public void Clear()
		{
			foreach (Row r in Rows)
				r.Cells.Clear();
			Changed();
		}

		public int Row { get { return row; } set { Select(value, col); } }
		public int Col { get { return col; } set { Select(row, value); } }

		public int TopRow
		{
			get { return topRow; }
			set { topRow = Math.Max(Rows.Fixed, Math.Min(value, Rows.Count - 1)); Changed(); }
		}

		public int MouseRow { get { return HitTest(mouse).Y; } }
		public int MouseCol { get { return HitTest(mouse).X; } }

		public void BeginInit() { }
		public void EndInit() { }

		internal void Changed()
		{
			if (redraw)
				Invalidate();
		}

		Cell CellAt(int r, int c)
		{
			Row rw = Rows[r];
			Column cl = Cols[c];
			Cell cell;
			if (!rw.Cells.TryGetValue(cl, out cell))
				rw.Cells[cl] = cell = new Cell();
			return cell;
		}

		bool IsFixed(int r, int c) { return r < Rows.Fixed || c < Cols.Fixed; }

		void Select(int r, int c)
		{
			if (r == row && c == col)
				return;
			FinishEdit(false);
			row = r;
			col = c;
			if (r >= Rows.Fixed && r < Rows.Count && (r < topRow || RowTop(r) + Rows.DefaultSize > DataHeight))
				TopRow = r;
			Changed();
			RowColChange?.Invoke(this, EventArgs.Empty);
		}

		#region layout and drawing
		int DataHeight { get { return ClientSize.Height - (hBar.Visible ? hBar.Height : 0); } }
		int DataWidth { get { return ClientSize.Width - (vBar.Visible ? vBar.Width : 0); } }

		int RowHeight(int r) { return Rows[r].Visible ? Rows.DefaultSize : 0; }

		// Fixed rows/columns first, then the scrolling ones from topRow / leftCol; -1 when off screen.
		int RowTop(int r)
		{
			int y = 0;
			for (int i = 0; i < Rows.Fixed && i < Rows.Count; i++)
			{
				if (i == r) return y;
				y += RowHeight(i);
			}
			if (r < topRow) return -1;
			for (int i = Math.Max(topRow, Rows.Fixed); i < r; i++)
				y += RowHeight(i);
			return y;
		}

		int ColLeft(int c)
		{
			int x = 0;
			for (int i = 0; i < Cols.Fixed && i < Cols.Count; i++)
			{
				if (i == c) return x;
				x += Cols[i].ShownWidth;
			}
			if (c < leftCol) return -1;
			for (int i = Math.Max(leftCol, Cols.Fixed); i < c; i++)
				x += Cols[i].ShownWidth;
			return x;
		}

		int ColWidth(int c)
		{
			int w = Cols[c].ShownWidth;
			if (ExtendLastCol && w > 0)
			{
				int last = Cols.Count - 1;
				while (last > c && Cols[last].ShownWidth == 0)
					last--;
				if (last == c)
					w = Math.Max(w, DataWidth - ColLeft(c));
			}
			return w;
		}

		Rectangle CellRect(int r, int c)
		{
			int y = RowTop(r), x = ColLeft(c);
			return y < 0 || x < 0 ? Rectangle.Empty : new Rectangle(x, y, ColWidth(c), RowHeight(r));
		}

		/// <summary>The cell under a point as (col, row), -1 where there is none.</summary>
		Point HitTest(Point p)
		{
			int hr = -1, hc = -1;
			for (int r = 0; r < Rows.Count && hr < 0; r++)
			{
				int y = RowTop(r);
				if (y >= 0 && RowHeight(r) > 0 && p.Y >= y && p.Y < y + RowHeight(r)) hr = r;
				if (y > DataHeight) break;
			}
			for (int c = 0; c < Cols.Count && hc < 0; c++)
			{
				int x = ColLeft(c), w = ColWidth(c);
				if (x >= 0 && w > 0 && p.X >= x && p.X < x + w) hc = c;
			}
			return new Point(hc, hr);
		}

		void UpdateBars()
		{
			int total = 0;
			for (int r = 0; r < Rows.Count; r++) total += RowHeight(r);
			bool v = ScrollBars != ScrollBars.None && ScrollBars != ScrollBars.Horizontal && total > ClientSize.Height;
			total = 0;
			for (int c = 0; c < Cols.Count; c++) total += Cols[c].ShownWidth;
			bool h = ScrollBars != ScrollBars.None && ScrollBars != ScrollBars.Vertical && total > ClientSize.Width;
			if (vBar.Visible != v) vBar.Visible = v;
			if (hBar.Visible != h) hBar.Visible = h;
			vBar.Minimum = hBar.Minimum = 0;
			vBar.Maximum = Math.Max(0, Rows.Count - 1);
			vBar.LargeChange = Math.Max(1, DataHeight / Math.Max(1, Rows.DefaultSize) - Rows.Fixed);
			vBar.Value = Math.Max(0, Math.Min(topRow, vBar.Maximum));
			hBar.Maximum = Math.Max(0, Cols.Count - 1);
			hBar.LargeChange = 1;
			hBar.Value = Math.Max(0, Math.Min(leftCol, hBar.Maximum));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!redraw)
				return;
			UpdateBars();
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			bool focused = ContainsFocus;
			for (int r = 0; r < Rows.Count; r++)
			{
				int y = RowTop(r);
				if (y < 0 || RowHeight(r) == 0) continue;
				if (y > DataHeight) break;
				for (int c = 0; c < Cols.Count; c++)
				{
					Rectangle rc = CellRect(r, c);
					if (rc.Width <= 0) continue;
					if (rc.X > DataWidth) break;
					DrawCell(g, r, c, rc, focused);
				}
			}
			if (FocusRect != FocusRectEnum.None && focused && row >= 0 && col >= 0 && row < Rows.Count && col < Cols.Count)
			{
				Rectangle rc = CellRect(row, col);
				if (rc.Width > 0 && rc.Height > 0)
					ControlPaint.DrawFocusRectangle(g, new Rectangle(rc.X + 1, rc.Y + 1, rc.Width - 3, rc.Height - 3));
			}
		}

		void DrawCell(Graphics g, int r, int c, Rectangle rc, bool focused)
		{
			CellStyle s = GetCellStyleDisplay(r, c);
			bool hi = r == row && c == col && !IsFixed(r, c) &&
				(HighLight == HighLightEnum.Always || HighLight == HighLightEnum.WithFocus && focused);
			if (hi) s = Styles.Highlight;
			using (Brush b = new SolidBrush(s.BackColor))
				g.FillRectangle(b, rc);
			Cell cell;
			Rows[r].Cells.TryGetValue(Cols[c], out cell);
			if (cell?.Image != null)
			{
				if (s.ImageAlign == ImageAlignEnum.Stretch)
					g.DrawImage(cell.Image, rc);
				else
				{
					Size sz = cell.Image.Size;
					int x = s.ImageAlign == ImageAlignEnum.CenterCenter ? rc.X + (rc.Width - sz.Width) / 2 : rc.X + 1;
					g.SetClip(rc);
					g.DrawImage(cell.Image, x, rc.Y + (rc.Height - sz.Height) / 2, sz.Width, sz.Height);
					g.ResetClip();
				}
			}
			string text = cell?.Data?.ToString();
			if (!string.IsNullOrEmpty(text))
			{
				TextAlignEnum a = Cols[c].TextAlign ?? s.TextAlign;
				TextFormatFlags f = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
				f |= a <= TextAlignEnum.LeftBottom ? TextFormatFlags.Left : a <= TextAlignEnum.CenterBottom ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
				f |= (int)a % 3 == 0 ? TextFormatFlags.Top : (int)a % 3 == 1 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
				TextRenderer.DrawText(g, text, s.Font, new Rectangle(rc.X + 2, rc.Y, rc.Width - 4, rc.Height), s.ForeColor, f);
			}
			using (Pen p = new Pen(IsFixed(r, c) ? SystemColors.ControlDark : Color.LightGray))
			{
				g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
				g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}
		#endregion

		#region mouse, keys and editing
		protected override void OnMouseMove(MouseEventArgs e)
		{
			mouse = e.Location;
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			mouse = e.Location;
			Focus();
			Point hit = HitTest(e.Location);
			if (e.Button == MouseButtons.Left && hit.X >= 0 && hit.Y >= 0 && !IsFixed(hit.Y, hit.X))
				Select(hit.Y, hit.X);
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			TopRow = topRow - e.Delta / 40;
			base.OnMouseWheel(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			Point hit = HitTest(mouse);
			if (hit.X >= 0 && hit.Y >= 0)
				StartEdit(hit.Y, hit.X);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Enter:
					return true;
				case Keys.Tab:
					return KeyActionTab != KeyActionEnum.None;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int r = Math.Max(row, Rows.Fixed), c = Math.Max(col, Cols.Fixed);
			switch (e.KeyCode)
			{
				case Keys.Up: r = Next(r, -1, true); break;
				case Keys.Down: r = Next(r, 1, true); break;
				case Keys.Left: c = Next(c, -1, false); break;
				case Keys.Right: c = Next(c, 1, false); break;
				case Keys.Tab: c = Next(c, e.Shift ? -1 : 1, false); break;
				case Keys.F2: case Keys.Enter: StartEdit(row, col); return;
				default: return;
			}
			Select(r, c);
			e.Handled = true;
		}

		int Next(int i, int step, bool rows)
		{
			int count = rows ? Rows.Count : Cols.Count, fix = rows ? Rows.Fixed : Cols.Fixed;
			for (int j = i + step; j >= fix && j < count; j += step)
				if (rows ? Rows[j].Visible : Cols[j].ShownWidth > 0)
					return j;
			return i;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled && !char.IsControl(e.KeyChar) && StartEdit(row, col))
			{
				editor.Text = e.KeyChar.ToString();
				(editor as TextBox)?.Select(1, 0);
				e.Handled = true;
			}
		}

		/// <summary>Raises BeforeEdit and, unless cancelled, puts an editor over the cell.</summary>
		internal bool StartEdit(int r, int c)
		{
			FinishEdit(false);
			if (!AllowEditing || r < 0 || c < 0 || r >= Rows.Count || c >= Cols.Count || IsFixed(r, c))
				return false;
			Select(r, c);
			RowColEventArgs e = new RowColEventArgs(r, c);
			BeforeEdit?.Invoke(this, e);
			if (e.Cancel)
				return false;
			editRow = r;
			editCol = c;
			string text = GetData(r, c)?.ToString() ?? "";
			if (!string.IsNullOrEmpty(ComboList))
			{
				// The ComboBox here is always an editable drop-down, and a leading pipe only adds
				// an empty first item. In C1FlexGrid, a list without a leading pipe gives a
				// pick-only list, and a leading pipe makes the box editable.
				ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
				cb.Items.AddRange(ComboList.Split('|'));
				cb.SelectionChangeCommitted += (s, a) => BeginInvoke((MethodInvoker)(() => FinishEdit(true)));
				editor = cb;
			}
			else
				editor = new TextBox { BorderStyle = BorderStyle.None };
			editor.Text = text;
			editor.Font = GetCellStyleDisplay(r, c).Font;
			editor.Bounds = CellRect(r, c);
			editor.KeyDown += Editor_KeyDown;
			editor.Leave += (s, a) => FinishEdit(true);
			Controls.Add(editor);
			editor.Focus();
			return true;
		}

		void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				FinishEdit(e.KeyCode == Keys.Enter);
				e.Handled = e.SuppressKeyPress = true;
			}
		}

		/// <summary>The open editor (TextBox or ComboBox), or null.</summary>
		internal Control Editor { get { return editor; } }

		/// <summary>Closes the editor; when save is set, stores its text in the cell and raises AfterEdit.</summary>
		internal void FinishEdit(bool save)
		{
			Control ed = editor;
			if (ed == null)
				return;
			editor = null;
			string text = ed.Text;
			bool focused = ed.ContainsFocus;
			Controls.Remove(ed);
			ed.Dispose();
			if (focused)
				Focus();
			if (!save)
				return;
			SetData(editRow, editCol, text);
			AfterEdit?.Invoke(this, new RowColEventArgs(editRow, editCol));
		}
		#endregion
	}
}
