using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MIROTRO
{
	/// <summary>
	/// Главное окно программы: меню, строка состояния и общие для форм объекты
	/// </summary>
	public class MainFm : System.Windows.Forms.Form
	{
		/// <summary>Настройки спектрометра</summary>
		public SpSetUp spSetUp = new SpSetUp();
		/// <summary>Окно настроек спектрометра</summary>
		public FmSpSetUp fmSpSetUp;

		private System.Windows.Forms.MainMenu mmMain;
		private System.Windows.Forms.MenuItem miSetUp;
		private System.Windows.Forms.MenuItem miSetReg;
		private System.Windows.Forms.MenuItem miSetMode;
		private System.Windows.Forms.MenuItem miSetElem;
		private System.Windows.Forms.MenuItem miSetPort;
		private System.Windows.Forms.StatusStrip ssMain;
		public System.Windows.Forms.ToolStripStatusLabel tsWrRowsNum;

		/// <summary>
		/// Точка входа программы
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainFm());
		}

		public MainFm()
		{
			InitializeComponent();
			// Settings files live in the program's folder; curDir has no trailing separator.
			spSetUp.curDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
			spSetUp.ReadSpSetUp();
		}

		private void InitializeComponent()
		{
			this.mmMain = new System.Windows.Forms.MainMenu();
			this.miSetUp = new System.Windows.Forms.MenuItem();
			this.miSetReg = new System.Windows.Forms.MenuItem();
			this.miSetMode = new System.Windows.Forms.MenuItem();
			this.miSetElem = new System.Windows.Forms.MenuItem();
			this.miSetPort = new System.Windows.Forms.MenuItem();
			this.ssMain = new System.Windows.Forms.StatusStrip();
			this.tsWrRowsNum = new System.Windows.Forms.ToolStripStatusLabel();
			this.mmMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.miSetUp });
			this.miSetUp.Text = "Settings";
			this.miSetUp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miSetReg, this.miSetMode, this.miSetElem, this.miSetPort });
			this.miSetReg.Text = "Command register";
			this.miSetReg.Click += new System.EventHandler(this.miSetReg_Click);
			this.miSetMode.Text = "Modes";
			this.miSetMode.Click += new System.EventHandler(this.miSetMode_Click);
			this.miSetElem.Text = "Elements";
			this.miSetElem.Click += new System.EventHandler(this.miSetElem_Click);
			this.miSetPort.Text = "Port";
			this.miSetPort.Click += new System.EventHandler(this.miSetPort_Click);
			this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsWrRowsNum });
			this.ClientSize = new System.Drawing.Size(800, 500);
			this.Controls.Add(this.ssMain);
			this.Menu = this.mmMain;
			this.Name = "MainFm";
			this.Text = "MIROTRO";
		}

		/// <summary>
		/// Создание (или повторный показ) окна настроек спектрометра
		/// </summary>
		public FmSpSetUp Create_fmSpSetUp()
		{
			if (fmSpSetUp == null || fmSpSetUp.IsDisposed)
			{
				fmSpSetUp = new FmSpSetUp();
				fmSpSetUp.Owner = this;
				// Closing the window keeps its edits for the next start.
				fmSpSetUp.Closed += delegate { spSetUp.SavSpSetUp(); };
			}
			fmSpSetUp.Show();
			return fmSpSetUp;
		}

		private void miSetReg_Click(object sender, System.EventArgs e)
		{
			Create_fmSpSetUp().dgSR.Visible = true;
		}

		private void miSetMode_Click(object sender, System.EventArgs e)
		{
			FmSpSetUp fm = Create_fmSpSetUp();
			fm.tcSetMode.Visible = true; fm.gbCodReg.Visible = true; fm.cbPausGen.Visible = true;
		}

		private void miSetElem_Click(object sender, System.EventArgs e)
		{
			Create_fmSpSetUp().dgSE.Visible = true;
		}

		private void miSetPort_Click(object sender, System.EventArgs e)
		{
			Create_fmSpSetUp().gbPort.Visible = true;
		}
	}
}
