using System;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace MIROTRO
{
	/// <summary>
	/// The "Lines" window: the concentration range in which each line of the program is used.
	/// It edits anProg.dtDistrElConc (row 0 = Max., row 1 = Min., column i+1 = line i) and writes
	/// every accepted cell into anProg.distrEl[row, i]. A blank cell is 0 (no limit), "101"
	/// takes the line out of use.
	/// </summary>
	public class FmDistrElConc : System.Windows.Forms.Form
	{
		public System.Windows.Forms.DataGrid dgDistrEl;
		private DataTable dt;
		private AnProg anProg;

		public FmDistrElConc()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.dgDistrEl = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dgDistrEl)).BeginInit();
			this.SuspendLayout();
			// 
			// dgDistrEl
			// 
			this.dgDistrEl.AllowNavigation = false;
			this.dgDistrEl.AllowSorting = false;
			this.dgDistrEl.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgDistrEl.CaptionText = "Concentration ranges of lines: blank - no limit, 101 - the line is not used";
			this.dgDistrEl.DataMember = "";
			this.dgDistrEl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgDistrEl.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgDistrEl.Name = "dgDistrEl";
			this.dgDistrEl.TabIndex = 0;
			// 
			// FmDistrElConc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(500, 120);
			this.Controls.Add(this.dgDistrEl);
			this.Name = "FmDistrElConc";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Lines";
			this.Load += new System.EventHandler(this.FmDistrElConc_Load);
			this.Closed += new System.EventHandler(this.FmDistrElConc_Closed);
			((System.ComponentModel.ISupportInitialize)(this.dgDistrEl)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Builds dtDistrElConc unless it already has the Max./Min. rows and a column per line,
		/// fills it from distrEl and binds it to the grid.
		/// </summary>
		private void FmDistrElConc_Load(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			anProg=main.fmAnProg.anProg;
			if (anProg.dtDistrElConc==null || anProg.dtDistrElConc.Rows.Count<2 ||
				anProg.dtDistrElConc.Columns.Count!=anProg.nEl+1) main.fmAnProg.Create_dtDistrElConc();
			dt=anProg.dtDistrElConc;

			for (int i=1;i<dt.Columns.Count;i++)
			{
				dt.Rows[0][i]=DistrElStr(anProg.distrEl[0,i-1]);
				dt.Rows[1][i]=DistrElStr(anProg.distrEl[1,i-1]);
			}
			dt.AcceptChanges();
			dt.Columns[0].ReadOnly=true;
			dt.DefaultView.AllowNew=false;
			dt.DefaultView.AllowDelete=false;
			dt.ColumnChanging+=new DataColumnChangeEventHandler(dt_ColumnChanging);
			dt.ColumnChanged+=new DataColumnChangeEventHandler(dt_ColumnChanged);
			dgDistrEl.DataSource=dt;

			ClientSize=new Size(Math.Min(dgDistrEl.PreferredColumnWidth*dt.Columns.Count+60,
				Screen.PrimaryScreen.WorkingArea.Width-20),ClientSize.Height);
		}

		private void FmDistrElConc_Closed(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			if (dt!=null)
			{
				dt.ColumnChanging-=new DataColumnChangeEventHandler(dt_ColumnChanging);
				dt.ColumnChanged-=new DataColumnChangeEventHandler(dt_ColumnChanged);
			}
			main.fmDistrElConcCreated=0;
		}

		/// <summary>
		/// A value that is not a number, lies outside 0..101, or makes Min. not below a Max. in
		/// 1..100 is refused with linDistribEr and the old cell text is kept.
		/// </summary>
		private void dt_ColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			int r=dt.Rows.IndexOf(e.Row);
			int el=e.Column.Ordinal-1;
			if (el<0 || r<0 || r>1) return;

			float v;
			bool ok=ParseDistrEl(e.ProposedValue,out v) && v>=0 && v<=101;
			if (ok)
			{
				float max=(r==0) ? v : anProg.distrEl[0,el];
				float min=(r==1) ? v : anProg.distrEl[1,el];
				if (max>0 && max<=100 && min>=max) ok=false;
			}
			if (!ok)
			{
				MessageBox.Show(((MainFm)Owner).fmAnProg.linDistribEr);
				e.ProposedValue=e.Row[e.Column];
			}
		}

		private void dt_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			int r=dt.Rows.IndexOf(e.Row);
			int el=e.Column.Ordinal-1;
			if (el<0 || r<0 || r>1) return;

			float v;
			if (ParseDistrEl(e.ProposedValue,out v))
			{
				anProg.distrEl[r,el]=v;
				anProg.fDistrEl=1;
			}
		}

		/// <summary>
		/// Blank (or null) is 0; a comma is taken as the decimal point.
		/// </summary>
		private bool ParseDistrEl(object o,out float v)
		{
			v=0;
			string s=(o==null) ? "" : o.ToString().Trim();
			if (s=="") return true;
			return float.TryParse(s.Replace(',','.'),NumberStyles.Float,CultureInfo.InvariantCulture,out v);
		}

		private string DistrElStr(float v)
		{
			if (v==0) return "";
			return v.ToString(CultureInfo.InvariantCulture);
		}
	}
}
