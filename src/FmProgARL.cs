using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MIROTRO
{
	/// <summary>
	/// Dividers of the element lines of the analytical program: one column per line, one row.
	/// </summary>
	public class FmProgARL : System.Windows.Forms.Form
	{
		public DataTable dtDivider;
		private System.Windows.Forms.DataGrid dgDivider;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FmProgARL()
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
				if (components != null) 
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
			this.dgDivider = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dgDivider)).BeginInit();
			this.SuspendLayout();
			// 
			// dgDivider
			// 
			this.dgDivider.CaptionText = "Dividers";
			this.dgDivider.DataMember = "";
			this.dgDivider.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgDivider.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgDivider.Name = "dgDivider";
			this.dgDivider.TabIndex = 0;
			// 
			// FmProgARL
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 120);
			this.Controls.Add(this.dgDivider);
			this.Name = "FmProgARL";
			this.Text = "Program ARL";
			this.Load += new System.EventHandler(this.FmProgARL_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgDivider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FmProgARL_Load(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			if (dtDivider==null)
			{
				// Columns are the element lines of the program (dtAnProg column 0 is not a line).
				dtDivider = new DataTable();
				for (int i=0; i<main.fmAnProg.anProg.nEl; i++)
					dtDivider.Columns.Add(new DataColumn(main.fmAnProg.anProg.dtAnProg.Columns[i+1].ToString(), typeof(string)));
				dtDivider.Rows.Add(new string[main.fmAnProg.anProg.nEl]);
			}
			dgDivider.DataSource = dtDivider;
		}
	}
}
