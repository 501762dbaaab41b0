using System;
using System.Drawing;
using System.Windows.Forms;

namespace MIROTRO
{
	/// <summary>
	/// Small progress window shown while a long calculation runs (the automatic search of
	/// influencing elements, FmMeasAP.AutoEfSearch). The caller sets pbShowPr.Maximum and calls
	/// PerformStep, one step at a time, then closes the window.
	/// </summary>
	public class FmShowPr : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ProgressBar pbShowPr;

		public FmShowPr()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.pbShowPr = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// pbShowPr
			// 
			this.pbShowPr.Location = new System.Drawing.Point(12, 12);
			this.pbShowPr.Name = "pbShowPr";
			this.pbShowPr.Size = new System.Drawing.Size(268, 20);
			this.pbShowPr.Step = 1;
			this.pbShowPr.TabIndex = 0;
			// 
			// FmShowPr
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 44);
			this.Controls.Add(this.pbShowPr);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FmShowPr";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Search, please wait...";
			this.ResumeLayout(false);
		}
	}
}
