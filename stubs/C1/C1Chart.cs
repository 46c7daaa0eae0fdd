// Stand-in for the ComponentOne chart control (C1.Win.C1Chart), which no package registry serves.
// Written from the program's calls only: a control with a header and one chart group whose series it
// draws as lines with symbols over X/Y axes (X may hold dates). PropBag (the designer's saved layout)
// is kept but not read: the header, axes and series come from code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
	public enum SymbolShapeEnum { None, Box, Dot, Tri, InvertedTri }

	public class Title
	{
		internal C1Chart Owner;
		string text = "";
		public string Text { get { return text; } set { text = value ?? ""; Owner.Invalidate(); } }
	}

	public class Axis
	{
		/// <summary>
		/// AutoMin and AutoMax are only stored: OnPaint always fits both axes to the data, adding
		/// 5% padding on Y. In C1Chart, clearing them fixes the axis at its set Min or Max.
		/// </summary>
		public bool AutoMin { get; set; } = true;
		public bool AutoMax { get; set; } = true;
	}

	public class Area
	{
		public Axis AxisX { get; } = new Axis();
		public Axis AxisY { get; } = new Axis();
	}

	public class LineStyle
	{
		public Color Color { get; set; } = Color.Black;
		public int Thickness { get; set; } = 1;
	}

	public class SymbolStyle
	{
		public SymbolShapeEnum Shape { get; set; } = SymbolShapeEnum.Box;
		public int Size { get; set; } = 5;
		public Color Color { get; set; } = Color.Black;
	}

	/// <summary>The values of one axis of a series: numbers or dates.</summary>
	public class ChartDataArray
	{
		readonly C1Chart owner;
		object[] values = new object[0];
		internal ChartDataArray(C1Chart owner) { this.owner = owner; }
		public int Length { get { return values.Length; } set { Array.Resize(ref values, value); owner.Invalidate(); } }
		public object this[int i] { get { return values[i]; } set { values[i] = value; owner.Invalidate(); } }

		internal double? Value(int i)
		{
			object v = values[i];
			if (v == null) return null;
			double d = v is DateTime ? ((DateTime)v).ToOADate() : Convert.ToDouble(v);
			return double.IsNaN(d) || double.IsInfinity(d) ? (double?)null : d;
		}
	}

	public class ChartDataSeries
	{
		internal ChartDataSeries(C1Chart owner) { X = new ChartDataArray(owner); Y = new ChartDataArray(owner); }
		public LineStyle LineStyle { get; } = new LineStyle();
		public SymbolStyle SymbolStyle { get; } = new SymbolStyle();
		public ChartDataArray X { get; }
		public ChartDataArray Y { get; }
	}

	public class ChartDataSeriesCollection : IEnumerable
	{
		readonly C1Chart owner;
		internal readonly List<ChartDataSeries> List = new List<ChartDataSeries>();
		internal ChartDataSeriesCollection(C1Chart owner) { this.owner = owner; }
		public void Clear() { List.Clear(); owner.Invalidate(); }
		public ChartDataSeries AddNewSeries()
		{
			ChartDataSeries s = new ChartDataSeries(owner);
			List.Add(s);
			owner.Invalidate();
			return s;
		}
		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
	}

	public class ChartData
	{
		internal ChartData(C1Chart owner) { SeriesList = new ChartDataSeriesCollection(owner); }
		public ChartDataSeriesCollection SeriesList { get; }
	}

	public class ChartGroup
	{
		internal ChartGroup(C1Chart owner) { ChartData = new ChartData(owner); }
		public ChartData ChartData { get; }
	}

	public class ChartGroups
	{
		readonly ChartGroup group;
		internal ChartGroups(C1Chart owner) { group = new ChartGroup(owner); }
		/// <summary>
		/// Only group 0 exists here, and any other index throws. C1Chart also has a second group,
		/// index 1, which is plotted against the Y2 axis.
		/// </summary>
		public ChartGroup this[int index] { get { if (index != 0) throw new ArgumentOutOfRangeException("index"); return group; } }
	}

	public class C1Chart : Control, ISupportInitialize
	{
		public C1Chart()
		{
			Header = new Title { Owner = this };
			ChartGroups = new ChartGroups(this);
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		public Title Header { get; }
		public ChartGroups ChartGroups { get; }
		public Area ChartArea { get; } = new Area();
		public string PropBag { get; set; }

		public void BeginInit() { }
		public void EndInit() { }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			using (Font bold = new Font(Font, FontStyle.Bold))
				TextRenderer.DrawText(g, Header.Text, bold, new Rectangle(0, 4, Width, 20), ForeColor, TextFormatFlags.HorizontalCenter);
			Rectangle plot = new Rectangle(60, 30, Width - 105, Height - 60);
			if (plot.Width < 10 || plot.Height < 10)
				return;
			// Data range over all series.
			double x0 = double.MaxValue, x1 = double.MinValue, y0 = double.MaxValue, y1 = double.MinValue;
			bool dates = false;
			foreach (ChartDataSeries s in ChartGroups[0].ChartData.SeriesList)
				for (int i = 0; i < Math.Min(s.X.Length, s.Y.Length); i++)
				{
					double? x = s.X.Value(i), y = s.Y.Value(i);
					if (x == null || y == null) continue;
					dates |= s.X[i] is DateTime;
					x0 = Math.Min(x0, x.Value); x1 = Math.Max(x1, x.Value);
					y0 = Math.Min(y0, y.Value); y1 = Math.Max(y1, y.Value);
				}
			if (x0 > x1) { x0 = 0; x1 = 1; y0 = 0; y1 = 1; }
			if (x1 - x0 < 1e-9) { x0 -= 1; x1 += 1; }
			if (y1 - y0 < 1e-9) { y0 -= 1; y1 += 1; }
			double ypad = (y1 - y0) * 0.05;
			y0 -= ypad; y1 += ypad;
			Func<double, double, PointF> map = (x, y) => new PointF(
				plot.Left + (float)((x - x0) / (x1 - x0) * plot.Width),
				plot.Bottom - (float)((y - y0) / (y1 - y0) * plot.Height));

			// Axes with five ticks each.
			g.DrawRectangle(Pens.Black, plot);
			for (int t = 0; t <= 4; t++)
			{
				double xv = x0 + (x1 - x0) * t / 4, yv = y0 + (y1 - y0) * t / 4;
				PointF px = map(xv, y0), py = map(x0, yv);
				g.DrawLine(Pens.Black, px.X, plot.Bottom, px.X, plot.Bottom + 4);
				g.DrawLine(Pens.Black, plot.Left - 4, py.Y, plot.Left, py.Y);
				string xs = dates ? DateTime.FromOADate(xv).ToLocalTime().ToShortDateString() : xv.ToString("G4");
				TextRenderer.DrawText(g, xs, Font, new Rectangle((int)px.X - 40, plot.Bottom + 6, 80, 16), ForeColor, TextFormatFlags.HorizontalCenter);
				TextRenderer.DrawText(g, yv.ToString("G4"), Font, new Rectangle(0, (int)py.Y - 8, plot.Left - 6, 16), ForeColor, TextFormatFlags.Right);
			}

			foreach (ChartDataSeries s in ChartGroups[0].ChartData.SeriesList)
			{
				List<PointF> pts = new List<PointF>();
				for (int i = 0; i < Math.Min(s.X.Length, s.Y.Length); i++)
				{
					double? x = s.X.Value(i), y = s.Y.Value(i);
					if (x != null && y != null) pts.Add(map(x.Value, y.Value));
				}
				if (pts.Count > 1)
					using (Pen p = new Pen(s.LineStyle.Color, s.LineStyle.Thickness))
						g.DrawLines(p, pts.ToArray());
				using (Brush b = new SolidBrush(s.SymbolStyle.Color))
					foreach (PointF p in pts)
						DrawSymbol(g, b, s.SymbolStyle, p);
			}
		}

		static void DrawSymbol(Graphics g, Brush b, SymbolStyle st, PointF p)
		{
			float r = Math.Max(2, st.Size);
			switch (st.Shape)
			{
				case SymbolShapeEnum.Box: g.FillRectangle(b, p.X - r, p.Y - r, 2 * r, 2 * r); break;
				case SymbolShapeEnum.Dot: g.FillEllipse(b, p.X - r, p.Y - r, 2 * r, 2 * r); break;
				case SymbolShapeEnum.Tri: g.FillPolygon(b, new[] { new PointF(p.X, p.Y - r), new PointF(p.X + r, p.Y + r), new PointF(p.X - r, p.Y + r) }); break;
				case SymbolShapeEnum.InvertedTri: g.FillPolygon(b, new[] { new PointF(p.X, p.Y + r), new PointF(p.X + r, p.Y - r), new PointF(p.X - r, p.Y - r) }); break;
			}
		}
	}
}
