/*
 * Shows the owning MainFm's spectral-analysis report table in an editable grid below an editable
 * heading text, and prints both. Every handler reads fm.fmAnProg.anProg through Owner, so the form
 * must be shown with a MainFm owner. PrintReport picks a layout from nElReport and fAlbumPrint and
 * builds a string-only copy of the report that leaves out rows whose first cell starts with '#'.
 * It then hands that copy and the heading to a new PrinterClass and starts printing; each
 * PrintPage event lets PrinterClass draw one page. Right-clicks on column headers remove report
 * columns, and moving between cells or pressing the apply button commits edits.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace MIROTRO
{
	/// <summary>
	/// Summary description for FmReport.
	/// </summary>
	public class FmReport : System.Windows.Forms.Form
	{
		public System.Windows.Forms.DataGrid dgReport;
		private System.Windows.Forms.RichTextBox richTextBox1;
		public string demImp;
		public string printImp;
		public string titl;
		/// <summary>
		/// Column index under the last mouse press on a dgReport header, or -1 when the press
		/// landed anywhere else.
		/// </summary>
		private int reportColNum;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Style key passed to PrinterClass and to every Print call; PrintReport sets "BC" for the
		/// nine-column block layout and "HBC" otherwise.
		/// </summary>
		public string HeadBackColor; 
		public System.Data.DataTable dtPrint;
		public System.Data.DataTable dtPrintAlbum;
		private System.Windows.Forms.DataGrid dgPrint;
		private System.Windows.Forms.Button bApp;
		public System.Windows.Forms.DataGrid dgPrintAlbum;
		/// <summary>
		/// Replaced by each PrintReport call and read by printDocument1_PrintPage.
		/// </summary>
		public PrinterClass PrintC;
		/// <summary>
		/// Becomes 1 at the first PrintReport; only then are heading edits copied into PrintC.
		/// </summary>
		private int fBtnClicked=0;
		private System.Windows.Forms.RichTextBox richTextBox2;

		public FmReport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FmReport));
			this.dgReport = new System.Windows.Forms.DataGrid();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.richTextBox2 = new System.Windows.Forms.RichTextBox();
			this.dgPrint = new System.Windows.Forms.DataGrid();
			this.bApp = new System.Windows.Forms.Button();
			this.dgPrintAlbum = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dgReport)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgPrint)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgPrintAlbum)).BeginInit();
			this.SuspendLayout();
			// 
			// dgReport
			// 
			this.dgReport.AllowNavigation = false;
			this.dgReport.AllowSorting = false;
			this.dgReport.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(215)), ((System.Byte)(253)), ((System.Byte)(215)));
			this.dgReport.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgReport.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgReport.DataMember = "";
			this.dgReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.dgReport.GridLineColor = System.Drawing.SystemColors.WindowFrame;
			this.dgReport.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgReport.Location = new System.Drawing.Point(8, 176);
			this.dgReport.Name = "dgReport";
			this.dgReport.Size = new System.Drawing.Size(976, 408);
			this.dgReport.TabIndex = 2;
			this.dgReport.DoubleClick += new System.EventHandler(this.dgReport_DoubleClick);
			this.dgReport.CurrentCellChanged += new System.EventHandler(this.dgReport_CurrentCellChanged);
			this.dgReport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgReport_MouseDown);
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// richTextBox1
			// 
			this.richTextBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.richTextBox1.Location = new System.Drawing.Point(16, 8);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(849, 160);
			this.richTextBox1.TabIndex = 5;
			this.richTextBox1.Text = "";
			this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
			// 
			// richTextBox2
			// 
			this.richTextBox2.Location = new System.Drawing.Point(0, 0);
			this.richTextBox2.Name = "richTextBox2";
			this.richTextBox2.Size = new System.Drawing.Size(100, 96);
			this.richTextBox2.TabIndex = 0;
			this.richTextBox2.Text = "";
			// 
			// dgPrint
			// 
			this.dgPrint.DataMember = "";
			this.dgPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.dgPrint.GridLineColor = System.Drawing.SystemColors.WindowFrame;
			this.dgPrint.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgPrint.Location = new System.Drawing.Point(8, 584);
			this.dgPrint.Name = "dgPrint";
			this.dgPrint.Size = new System.Drawing.Size(976, 40);
			this.dgPrint.TabIndex = 6;
			this.dgPrint.Visible = false;
			// 
			// bApp
			// 
			this.bApp.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.bApp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bApp.Location = new System.Drawing.Point(871, 98);
			this.bApp.Name = "bApp";
			this.bApp.Size = new System.Drawing.Size(101, 70);
			this.bApp.TabIndex = 7;
			this.bApp.Text = "Коррекцию таблицы применить";
			this.bApp.UseVisualStyleBackColor = true;
			this.bApp.Click += new System.EventHandler(this.bApp_Click);
			// 
			// dgPrintAlbum
			// 
			this.dgPrintAlbum.AllowNavigation = false;
			this.dgPrintAlbum.AllowSorting = false;
			this.dgPrintAlbum.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgPrintAlbum.DataMember = "";
			this.dgPrintAlbum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.dgPrintAlbum.GridLineColor = System.Drawing.SystemColors.WindowFrame;
			this.dgPrintAlbum.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgPrintAlbum.Location = new System.Drawing.Point(970, 609);
			this.dgPrintAlbum.Name = "dgPrintAlbum";
			this.dgPrintAlbum.Size = new System.Drawing.Size(14, 15);
			this.dgPrintAlbum.TabIndex = 8;
			this.dgPrintAlbum.Visible = false;
			// 
			// FmReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 13);
			this.ClientSize = new System.Drawing.Size(984, 622);
			this.Controls.Add(this.dgPrintAlbum);
			this.Controls.Add(this.bApp);
			this.Controls.Add(this.dgPrint);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.dgReport);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FmReport";
			this.Load += new System.EventHandler(this.FmReport_Load);
			this.SizeChanged += new System.EventHandler(this.FmReport_SizeChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FmReport_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.dgReport)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgPrint)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgPrintAlbum)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FmReport_Load(object sender, System.EventArgs e)
		{
			MainFm fm=(MainFm)Owner;
			titl="Report. Program: ";
			demImp="It is impossible for the demo version";
			printImp="Can not print. Try to organize the report once more";
			bApp.Text="Apply the correction of table";
			this.Text=titl+fm.SplitNamAP(fm.fmAnProg.anProg.filNamAP);
			dgReport.DataSource =fm.fmAnProg.anProg.dtReport;
			// ReportCols shares dtReport's column collection, so a column removed through it in
			// dgReport_MouseDown disappears from the report table itself.
			fm.fmAnProg.anProg.ReportCols=fm.fmAnProg.anProg.dtReport.Columns;

			// Heading printed above the table; date and time parts are not zero-padded, giving
			// text such as "5. 3." for day and month.
			richTextBox1.Text =  "\r\n"+fm.castom + "\r\n\r\nProgram: "+fm.SplitNamAP(fm.fmAnProg.anProg.filNamAP)
				+"\r\n\r\nDate: "+ DateTime.Now.Day + ". " + DateTime.Now.Month + ". " + DateTime.Now.Year + " y.   Time: " + DateTime.Now.Hour +" h. "+DateTime.Now.Minute
				+" min.\r\n\r\n"+"Analysis made by:\r\n\r\n"+"RESULTS OF SPECTRAL ANALYSIS\r\n";
		}

	    void FillDataGrid()
		{
			MainFm fm=(MainFm)Owner;
			dgReport.HeaderFont=new System.Drawing.Font("Verdana", 12);
		}
		/// <summary>
		/// Raised once per page by printDocument1.Print; a true result from PrintC.Print sets
		/// HasMorePages so another page follows, and false ends the job.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
		{
			bool fPrint=PrintC.Print(ev.Graphics,HeadBackColor);

			if(fPrint == true)ev.HasMorePages=true;
		}

		/// <summary>
		/// Copies dtReport as strings into dtPrint, skipping '#' rows. The first pass marks skipped
		/// rows in fHt and the second copies the rest. For example, with rows A, #B, C, C lands in
		/// row 1 because dif is 1 by then.
		/// </summary>
		public void Create_dtPrint()
		{
			MainFm fm=(MainFm)Owner;

			// Count of rows skipped so far, which shifts each kept row up to index i-dif.
			int dif=0;
			int nRow=fm.fmAnProg.anProg.dtReport.Rows.Count;
			int nCol=fm.fmAnProg.anProg.dtReport.Columns.Count;
			float[] fHt=new float[nRow];

			for(int i=0; i<nRow;i++)
				{
					// Rows starting with '#' are left out of printing.
					char[] bt=fm.fmAnProg.anProg.dtReport.Rows[i][0].ToString().ToCharArray();
					if(bt.Length>0 && bt[0] == '#')fHt[i]=1;
				}

			dtPrint=new System.Data.DataTable();
			dgPrint.DataSource=dtPrint;

			for(int j=0;j<nCol;j++)dtPrint.Columns.Add (
					new System.Data.DataColumn
					(fm.fmAnProg.anProg.dtReport.Columns[j].ToString(),typeof(string)));

			for(int i=0; i<nRow;i++)
			{
				if(fHt[i]==0)
				{
					dtPrint.Rows.Add(new string [nCol]);
					for(int j=0;j<nCol;j++)
						dtPrint.Rows[i-dif][j]=fm.fmAnProg.anProg.dtReport.Rows[i][j];

				}
				else dif++;
			}
		}
		/// <summary>
		/// Same two-pass copy as Create_dtPrint, but into dtPrintAlbum bound to dgPrintAlbum, which
		/// PrintReport uses for the landscape layout.
		/// </summary>
		public void Create_dtPrintAlbum()
		{
			MainFm fm=(MainFm)Owner;

			int dif=0;
			int nRow=fm.fmAnProg.anProg.dtReport.Rows.Count;
			int nCol=fm.fmAnProg.anProg.dtReport.Columns.Count;
			float[] fHt=new float[nRow];

			for(int i=0; i<nRow;i++)
			{
				char[] bt=fm.fmAnProg.anProg.dtReport.Rows[i][0].ToString().ToCharArray();
				if(bt.Length>0 && bt[0] == '#')fHt[i]=1;
			}

			dtPrintAlbum=new System.Data.DataTable();
			dgPrintAlbum.DataSource=dtPrintAlbum;

			for(int j=0;j<nCol;j++)dtPrintAlbum.Columns.Add (
										   new System.Data.DataColumn
										   (fm.fmAnProg.anProg.dtReport.Columns[j].ToString(),typeof(string)));

			for(int i=0; i<nRow;i++)
			{
				if(fHt[i]==0)
				{
					dtPrintAlbum.Rows.Add(new string [nCol]);
					for(int j=0;j<nCol;j++)
					dtPrintAlbum.Rows[i-dif][j]=fm.fmAnProg.anProg.dtReport.Rows[i][j];

				}
				else dif++;
			}
		}
		/// <summary>
		/// Stacks a wide report as vertical blocks of nine print columns: report columns 0–8, then
		/// 9 onward, then 17 onward beside each row's first cell. With 3 rows and none skipped, the
		/// first block has headers in row 0 and data in rows 1–3. The second block has headers in
		/// row 5 and data in rows 6–8, and the third has headers in row 10 and data in rows 11–13.
		/// </summary>
		public void Create_dtPrintBook()
		{
    	   MainFm fm=(MainFm)Owner;
			int dif=0;
			int nRow=fm.fmAnProg.anProg.dtReport.Rows.Count;
			float[] fHt=new float[nRow];

			for(int i=0; i<nRow;i++)
			{
				char[] bt=fm.fmAnProg.anProg.dtReport.Rows[i][0].ToString().ToCharArray();
				if(bt.Length>0 && bt[0] == '#')fHt[i]=1;
			}

			dtPrint=new System.Data.DataTable();
			dgPrint.DataSource=dtPrint;

			// Always takes the first nine report columns; PrintReport calls this only when
			// nElReport exceeds 8.
			for(int j=0;j<9;j++)dtPrint.Columns.Add (
				new System.Data.DataColumn
				(fm.fmAnProg.anProg.dtReport.Columns[j].ToString(),typeof(string)));

			dtPrint.Rows.Add(new string [9]);
			dtPrint.Rows.Add(new string [9]);
			for(int j=0;j<9;j++)
				{
					dtPrint.Rows[0][j]=fm.fmAnProg.anProg.dtReport.Columns[j];
				}

			// Two rows were pre-added and one more is added per kept row, so a blank row remains
			// after this block.
			for(int i=1; i<nRow+1;i++)
			{
				if(fHt[i-1]==0)
				{
					dtPrint.Rows.Add(new string [9]);
					for(int j=0;j<9;j++)
							dtPrint.Rows[i-dif][j]=fm.fmAnProg.anProg.dtReport.Rows[i-1][j];
				}
				else dif++;
			}

    dtPrint.Rows.Add(new string [9]);
    dtPrint.Rows.Add(new string [9]);
    dtPrint.Rows.Add(new string [9]);
	dtPrint.Rows[nRow-dif+1][0]=" ";
	dtPrint.Rows[nRow-dif+2][0]=" ";
			for(int j=0;j<9;j++)
				{
				// Print column 0 holds the row label, so report columns are written one place to
				// the right. An index beyond either table throws, and the empty catch leaves that
				// cell blank.
				try
				    {
					dtPrint.Rows[nRow-dif+1][j+1]=" ";
					dtPrint.Rows[nRow-dif+2][j+1]=fm.fmAnProg.anProg.dtReport.Columns[j+9];
				    }
				catch{} 
				}

			for(int i=1; i<nRow+1;i++)
			{
				if(fHt[i-1]==0)
				{
					dtPrint.Rows.Add(new string [9]);
					dtPrint.Rows[nRow-dif+i+2][0]=fm.fmAnProg.anProg.dtReport.Rows[i-1][0];
					for(int j=0;j<9;j++)
					    {
						try
						   {
							dtPrint.Rows[nRow-dif+i+2][j+1]=fm.fmAnProg.anProg.dtReport.Rows[i-1][j+9];
						   }
						catch{}
						}
				}
				else dif++;
			}

	// A third block, for report columns 17 onward, is added only when nElReport exceeds 16.
	if(fm.fmAnProg.anProg.nElReport>16)
	   {
		dtPrint.Rows.Add(new string [9]);
		dtPrint.Rows.Add(new string [9]);
		dtPrint.Rows.Add(new string [9]);
		dtPrint.Rows[nRow*2-dif+3][0]=" ";
		dtPrint.Rows[nRow*2-dif+4][0]=" ";
		for(int j=0;j<9;j++)
			{
			try
			    {
				dtPrint.Rows[nRow*2-dif+3][j+1]=" ";
				dtPrint.Rows[nRow*2-dif+4][j+1]=fm.fmAnProg.anProg.dtReport.Columns[j+17];
			    }
			catch{} 
			}

		for(int i=1; i<nRow+1;i++)
		{
			if(fHt[i-1]==0)
			{
				dtPrint.Rows.Add(new string [9]);
				dtPrint.Rows[(nRow+2)*2-dif+i][0]=fm.fmAnProg.anProg.dtReport.Rows[i-1][0];
				for(int j=0;j<9;j++)
				    {
					try
					   {
						dtPrint.Rows[(nRow+2)*2-dif+i][j+1]=fm.fmAnProg.anProg.dtReport.Rows[i-1][j+17];
					   }
					catch{}
					}
			}
			else dif++;
		}
	}

		}

		/// <summary>
		/// Chooses the layout and starts printing. More than 8 report elements give either the
		/// landscape album table (fAlbumPrint 1) or portrait nine-column blocks; otherwise the
		/// plain portrait copy is used. Any exception while building or printing shows printImp.
		/// </summary>
		public void PrintReport()
		{
			MainFm fm=(MainFm)Owner;
			fBtnClicked=1;
			printDocument1.DefaultPageSettings.Landscape=false;
			try
			{
				if(fm.fmAnProg.anProg.nElReport>8)
				{
					if(fm.fmAnProg.anProg.fAlbumPrint==1)
					{
						Create_dtPrintAlbum();
						printDocument1.DefaultPageSettings.Landscape=true;
						HeadBackColor="HBC";
						PrintC=new PrinterClass(printDocument1,dgPrintAlbum,HeadBackColor);
					}
					else 
					{
						Create_dtPrintBook();
						printDocument1.DefaultPageSettings.Landscape=false;
						HeadBackColor="BC";
						PrintC=new PrinterClass(printDocument1,dgPrint,HeadBackColor);
					}
				}
				else
				{
					Create_dtPrint();
					printDocument1.DefaultPageSettings.Landscape=false;
					HeadBackColor="HBC";
					PrintC=new PrinterClass(printDocument1,dgPrint,HeadBackColor);
				}

				// Heading text goes to PrinterClass with the table; later edits follow through
				// richTextBox1_TextChanged.
				PrintC.txt=richTextBox1.Text;
				printDocument1.Print();
			}
			catch
			{
				MessageBox.Show(printImp);
			}
		}

		private void richTextBox1_TextChanged(object sender, System.EventArgs e)
		{
			if(fBtnClicked==1 && PrintC!=null)PrintC.txt=richTextBox1.Text;
	    }

		private void dgReport_DoubleClick(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// A right-click on a header, other than column 0, removes that column from the report and
		/// lowers nElReport by one, which can change the layout PrintReport picks.
		/// </summary>
		private void dgReport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MainFm fm=(MainFm)Owner;
			string btn="Left";
			DataGrid.HitTestInfo hti = dgReport.HitTest(e.X,e.Y);
			if(hti.Type == DataGrid.HitTestType.ColumnHeader) reportColNum=hti.Column;
			else reportColNum=-1;
			if(e.Button == MouseButtons.Left)btn="Left";
			if(e.Button == MouseButtons.Right)btn="Right";

			// Column 0 is never removed, and reportColNum -1 marks a press outside the headers.
			if(btn == "Right" && reportColNum>0) 
			{
				fm.fmAnProg.anProg.ReportCols.RemoveAt(reportColNum);
				fm.fmAnProg.anProg.nElReport--;
			}
		}

		private void FmReport_SizeChanged(object sender, System.EventArgs e)
		{
			// Keeps the grid filling the window below the heading box.
			dgReport.Width=this.Width-20;
			dgReport.Height=this.Height-richTextBox1.Height-60;
		}

		private void bApp_Click(object sender, System.EventArgs e)
		{
			MainFm fm=(MainFm)Owner;
			// Commits pending grid edits to dtReport so the print copies read the edited values.
			fm.fmAnProg.anProg.dtReport.AcceptChanges();
		}

		private void FmReport_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}

		private void dgReport_CurrentCellChanged(object sender, System.EventArgs e)
		{
			MainFm fm=(MainFm)Owner;
			fm.fmAnProg.anProg.dtReport.AcceptChanges();
		}
	}
}
