using System;
using System.Drawing;

namespace OilLabData
{
	/// <summary>
	/// Draws the tri-vector of a sample and the text of the trend charts. The tri-vector has three axes 120
	/// degrees apart (wear up, contamination lower right, chemistry lower left), one triangle per severity
	/// level 1..5, and the sample's triangle through its three levels (0, no data, sits at the centre).
	/// </summary>
	public class TVector
	{
		/// <summary>
		/// Bound is {top, left, width, height} in twips; the caller places the graphics at its corner, so only
		/// the size is used, turned into drawing units at Dpi. The label font is Fntsize / 4 points, as in the
		/// trend charts. SevDesc names the levels 1..5, written on the wear axis when ShowDesc; Fill shades the
		/// sample's triangle.
		/// </summary>
		public static Graphics DrawTriVector( Graphics DrawObj, int[] Level, float[] Bound, int Fntsize, int LineWidth,
			string[] SevDesc, bool ShowDesc, bool Fill, string Label0, string Label1, string Label2, string Title, float Dpi )
		{
			float size = Math.Min( Bound[2], Bound[3] ) / 1440f * Dpi;
			Font font = new Font( "Arial", Fntsize / 4 );
			float r = size / 2 - font.GetHeight( Dpi ) * 2;
			PointF c = new PointF( size / 2, size / 2 + font.GetHeight( Dpi ) / 2 );
			string[] labels = { Label0, Label1, Label2 };
			PointF[] data = new PointF[3];
			Pen pen = new Pen( Color.Black, LineWidth );
			for( int lvl = 1; lvl <= 5; lvl++ )
			{
				DrawObj.DrawPolygon( Pens.LightGray, new PointF[] { Axis( c, r * lvl / 5, 0 ), Axis( c, r * lvl / 5, 1 ), Axis( c, r * lvl / 5, 2 ) } );
				if( ShowDesc )
				{
					DrawText( DrawObj, c.X + 2, Axis( c, r * lvl / 5, 0 ).Y, SevDesc[lvl - 1], 0, Fntsize / 4 - 1 );
				}
			}
			for( int i = 0; i < 3; i++ )
			{
				DrawObj.DrawLine( Pens.Gray, c, Axis( c, r, i ) );
				PointF end = Axis( c, r + font.GetHeight( Dpi ), i );
				DrawText( DrawObj, end.X, end.Y - font.GetHeight( Dpi ) / 2, labels[i], 1, Fntsize / 4 );
				data[i] = Axis( c, r * Math.Max( 0, Math.Min( 5, Level[i] ) ) / 5, i );
			}
			if( Fill )
			{
				DrawObj.FillPolygon( Brushes.LightGray, data );
			}
			DrawObj.DrawPolygon( pen, data );
			DrawText( DrawObj, c.X, 0, Title, 1, Fntsize / 4 + 2 );
			return DrawObj;
		}

		/// <summary>The point at distance Len from the centre on axis i (0 up, 1 lower right, 2 lower left).</summary>
		static PointF Axis( PointF c, float Len, int i )
		{
			double a = ( -90 + 120 * i ) * Math.PI / 180;
			return new PointF( c.X + Len * (float)Math.Cos( a ), c.Y + Len * (float)Math.Sin( a ) );
		}

		/// <summary>
		/// Writes Text in Size points at (X, Y), its top: Align 0 starts at X, 1 is centred on X, 2 ends at X,
		/// and 8 (axis values) ends at X and is centred on Y.
		/// </summary>
		public static void DrawText( Graphics DrawObj, float X, float Y, string Text, int Align, int Size )
		{
			Font font = new Font( "Arial", Size );
			SizeF sz = DrawObj.MeasureString( Text, font );
			if( Align == 1 )
			{
				X -= sz.Width / 2;
			}
			else if( Align == 2 || Align == 8 )
			{
				X -= sz.Width;
			}
			if( Align == 8 )
			{
				Y -= sz.Height / 2;
			}
			DrawObj.DrawString( Text, font, Brushes.Black, X, Y );
		}
	}
}
