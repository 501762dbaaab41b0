using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;

namespace MIROTRO
{
	/// <summary>
	/// Prints the report: the header text txt on the first page, then the DataTable shown in the
	/// grid, page by page. Print is called from the PrintPage event and returns true while pages
	/// remain; it keeps the next row between calls and starts again after the last page.
	/// With "HBC" the column captions are printed on every page as a header line on the grid's
	/// HeaderBackColor. With "BC" (the nine-column "book" table of FmReport, whose blocks carry
	/// their own caption rows) no caption line is printed.
	/// </summary>
	public class PrinterClass
	{
		public string txt="";
		private PrintDocument doc;
		private DataGrid grid;
		private string headBackColor;
		private int curRow=0;

		public PrinterClass(PrintDocument doc,DataGrid grid,string headBackColor)
		{
			this.doc=doc;
			this.grid=grid;
			this.headBackColor=headBackColor;
		}

		public bool Print(Graphics g,string headBackColor)
		{
			if (headBackColor!=null) this.headBackColor=headBackColor;
			DataTable dt=grid.DataSource as DataTable;
			Font font=grid.Font;
			// The page is drawn in points: Mono's libgdiplus places text in device units whatever
			// the page unit, and its printer pages are in points, so only there text and lines meet.
			g.PageUnit=GraphicsUnit.Point;
			RectangleF page=PageBounds(g);
			float y=page.Top;

			if (curRow==0 && txt!=null && txt!="")
			{
				SizeF sz=g.MeasureString(txt,font,(int)page.Width);
				g.DrawString(txt,font,Brushes.Black,new RectangleF(page.Left,y,page.Width,sz.Height));
				y+=sz.Height;
			}
			if (dt==null || dt.Columns.Count==0)
			{
				curRow=0;
				return false;
			}

			int nCol=dt.Columns.Count;
			float[] colW=ColWidths(g,dt,font,page.Width);
			float rowH=font.GetHeight(g)+4;
			bool caption=(this.headBackColor=="HBC");

			if (caption)
			{
				string[] cap=new string[nCol];
				for (int j=0;j<nCol;j++) cap[j]=dt.Columns[j].Caption;
				DrawRow(g,font,cap,colW,page.Left,y,rowH,grid.HeaderBackColor);
				y+=rowH;
			}

			// At least one row goes on every page, so a page too small for a row still ends.
			int first=curRow;
			while (curRow<dt.Rows.Count && (curRow==first || y+rowH<=page.Bottom))
			{
				string[] cells=new string[nCol];
				for (int j=0;j<nCol;j++) cells[j]=dt.Rows[curRow][j].ToString();
				DrawRow(g,font,cells,colW,page.Left,y,rowH,Color.Empty);
				y+=rowH;
				curRow++;
			}

			if (curRow<dt.Rows.Count) return true;
			curRow=0;
			return false;
		}

		/// <summary>
		/// The printable area in points from the document's default page settings (margins and
		/// orientation, in hundredths of an inch). Without an installed printer these settings
		/// cannot be read; then the page is the Graphics itself (e.g. a bitmap) with 1-inch margins.
		/// </summary>
		private RectangleF PageBounds(Graphics g)
		{
			PageSettings ps=doc.DefaultPageSettings;
			if (!ps.PrinterSettings.IsValid)
			{
				RectangleF r=g.VisibleClipBounds;
				return new RectangleF(r.X+72,r.Y+72,r.Width-144,r.Height-144);
			}
			int w=ps.PaperSize.Width;
			int h=ps.PaperSize.Height;
			if (ps.Landscape)
			{
				int t=w; w=h; h=t;
			}
			Margins m=ps.Margins;
			return new RectangleF(m.Left*0.72f,m.Top*0.72f,(w-m.Left-m.Right)*0.72f,(h-m.Top-m.Bottom)*0.72f);
		}

		/// <summary>
		/// Each column is as wide as its widest text; if the table is wider than the page, all
		/// columns are narrowed in proportion so that the whole table fits.
		/// </summary>
		private float[] ColWidths(Graphics g,DataTable dt,Font font,float pageW)
		{
			int nCol=dt.Columns.Count;
			float[] w=new float[nCol];
			float sum=0;
			for (int j=0;j<nCol;j++)
			{
				w[j]=g.MeasureString(dt.Columns[j].Caption,font).Width;
				for (int i=0;i<dt.Rows.Count;i++)
					w[j]=Math.Max(w[j],g.MeasureString(dt.Rows[i][j].ToString(),font).Width);
				w[j]+=6;
				sum+=w[j];
			}
			if (sum>pageW)
				for (int j=0;j<nCol;j++) w[j]=w[j]*pageW/sum;
			return w;
		}

		private void DrawRow(Graphics g,Font font,string[] cells,float[] colW,float x,float y,float rowH,Color back)
		{
			// Blank rows (the spacers and spare rows of the book table) are left as a gap.
			if (String.Join("",cells).Trim()=="") return;
			StringFormat sf=new StringFormat(StringFormatFlags.NoWrap);
			sf.LineAlignment=StringAlignment.Center;
			sf.Trimming=StringTrimming.Character;
			for (int j=0;j<cells.Length;j++)
			{
				RectangleF rc=new RectangleF(x,y,colW[j],rowH);
				if (back!=Color.Empty)
					using (SolidBrush b=new SolidBrush(back)) g.FillRectangle(b,rc);
				g.DrawRectangle(Pens.Black,rc.X,rc.Y,rc.Width,rc.Height);
				g.DrawString(cells[j],font,Brushes.Black,new RectangleF(rc.X+3,rc.Y,rc.Width-3,rc.Height),sf);
				x+=colW[j];
			}
		}
	}
}
