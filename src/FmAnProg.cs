/*
 * Edits an analytical program as a form owned by MainFm, which every handler reaches through
 * Owner. The program's data sits in anProg. In dtAnProg, row 0 holds comparison-element names,
 * rows 1..nEt hold standards, column 0 holds labels and columns 1..nEl hold elements.
 * fmAnProg_Fill must run once Owner is set, because it binds the grids, sets the message strings
 * and aliases APCols/APRows. Grid edits are committed and parsed through anProg.CreatArrC. Apply
 * pushes the results into the measurement form's fits, deletion flags and graphs. Create_dtReport
 * and Correct_dtReport build the sample report from fmMeasSampl.dtTmpMS.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data;
using System.Data.SqlClient;

using System.Globalization;
using System.Resources;

namespace MIROTRO
{
	/// <summary>
	/// Summary description for FmAnProg.
	/// </summary>
	public class FmAnProg : Form
	{
		private const int nVisColDGAP=8;
		private const int nVisRowDGAP=6;
		/// <summary>
		/// Digits 1 to 9; LimC uses them to find the first significant digit of a number's text.
		/// </summary>
		private char[] noZer={'1','2','3','4','5','6','7','8','9'};
		public string titAnProg;
			public string anPr;
			public string concEr;
			public string chEr;
			public string clMeas;
			public string linDistribEr;
			public string std;
			public string smpl;
			public string strEl;
			public string strMax;
			public string strMin;

			public string recFilNam1;
			public string matrix;
			public string progNam;
		/// <summary>
		/// colNum and rowNum are the current cell, recorded by celChng; dgAP_MouseDown uses colNum
		/// to choose which element gets a comparison element.
		/// </summary>
		private int colNum;
		private int rowNum;
		/// <summary>
		/// Column of the last clicked cell; 0 (the label column) makes the next header click set
		/// the comparison element for every element.
		/// </summary>
		private int colNumEC;
		/// <summary>
		/// Set to 1 while a standard is being deleted, so that neither celChng nor dgAP_Validating
		/// parses or reports the table.
		/// </summary>
		private int notVal;
		/// <summary>
		/// Set by Create_dtReport and cleared by Correct_dtReport, which discards a lone report row
		/// only while it is set.
		/// </summary>
		private int fNewRecTab;
			
		private int tmpAPMode;
			
		/// <summary>
		/// The first SelLBAP call after construction only sets this to 1; columns are added from
		/// the second selection on.
		/// </summary>
		private int addColEnbl=0;
		/// <summary>
		/// While 0, closing the form is cancelled and the form is only hidden.
		/// </summary>
		public int fClosEnbl=0;
		/// <summary>
		/// Set to 1 by a click in a row-0 cell; the next column-header click then picks the
		/// comparison element.
		/// </summary>
		public int fElCompare;
		public int nActivRow;
		private int clpRowNum;
			/// <summary>
			/// Column under the last mouse-down in dgAP; the copy and paste menu items act on it.
			/// </summary>
			private int indCol;
			public int ii=6;
			/// <summary>
			/// Width in pixels given to each element column by sizDGAP and sizDgPointWt.
			/// </summary>
			public int colwidth=56; 
		
			/// <summary>
			/// Element names made from rows 0 and 1 of the setup table; bound to lbAP, and
			/// anProg.indEl stores indexes into it.
			/// </summary>
			public ArrayList ElAr=new ArrayList();
			public string [] arAPMode;
			public string[] clpBrdCol=new string[200];
		
			public Panel pTimAP;
			public GroupBox gbFl;
			public GroupBox gbPre;
			public GroupBox gbInt;
			public NumericUpDown nudFlTim;
			public NumericUpDown nudPreTim;
			public NumericUpDown nudIntTim;
			public Label lFlash;
			public Label lPreTim;
			public Label lIntTim;
			public DataGrid dgAP;
			public ListBox lbAP;
			private MenuItem miAddEl;
			private MenuItem miDelEl;
			private MenuItem miDelEt;
			private ContextMenu cmAnProg;
			public ComboBox cbCondGen;
			private Label lAPModeGen;
			private CultureInfo culture;
			private Button bApply;
			private Button bLines;
			private Button bARL;
			private MenuItem miCopyCol;
			private MenuItem miPastCol;
			public ComboBox cbRecFilNam;
			private Label lRecFilNam;
			private GroupBox gbStandards;
			public RadioButton rbWeight;
			public RadioButton rbConc;
			private Button bClearTbl;
			
		public AnProg anProg=new AnProg();
			public DataGrid dgPointWt;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FmAnProg()
		{
			//
			// Required for Windows Form Designer support
			//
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FmAnProg));
			this.pTimAP = new System.Windows.Forms.Panel();
			this.gbInt = new System.Windows.Forms.GroupBox();
			this.nudIntTim = new System.Windows.Forms.NumericUpDown();
			this.lIntTim = new System.Windows.Forms.Label();
			this.gbPre = new System.Windows.Forms.GroupBox();
			this.lPreTim = new System.Windows.Forms.Label();
			this.nudPreTim = new System.Windows.Forms.NumericUpDown();
			this.gbFl = new System.Windows.Forms.GroupBox();
			this.lFlash = new System.Windows.Forms.Label();
			this.nudFlTim = new System.Windows.Forms.NumericUpDown();
			this.cbCondGen = new System.Windows.Forms.ComboBox();
			this.lAPModeGen = new System.Windows.Forms.Label();
			this.dgAP = new System.Windows.Forms.DataGrid();
			this.lbAP = new System.Windows.Forms.ListBox();
			this.cmAnProg = new System.Windows.Forms.ContextMenu();
			this.miAddEl = new System.Windows.Forms.MenuItem();
			this.miDelEl = new System.Windows.Forms.MenuItem();
			this.miDelEt = new System.Windows.Forms.MenuItem();
			this.miCopyCol = new System.Windows.Forms.MenuItem();
			this.miPastCol = new System.Windows.Forms.MenuItem();
			this.bApply = new System.Windows.Forms.Button();
			this.bLines = new System.Windows.Forms.Button();
			this.bARL = new System.Windows.Forms.Button();
			this.cbRecFilNam = new System.Windows.Forms.ComboBox();
			this.lRecFilNam = new System.Windows.Forms.Label();
			this.gbStandards = new System.Windows.Forms.GroupBox();
			this.rbWeight = new System.Windows.Forms.RadioButton();
			this.rbConc = new System.Windows.Forms.RadioButton();
			this.bClearTbl = new System.Windows.Forms.Button();
			this.dgPointWt = new System.Windows.Forms.DataGrid();
			this.pTimAP.SuspendLayout();
			this.gbInt.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudIntTim)).BeginInit();
			this.gbPre.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPreTim)).BeginInit();
			this.gbFl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFlTim)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgAP)).BeginInit();
			this.gbStandards.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgPointWt)).BeginInit();
			this.SuspendLayout();
			// 
			// pTimAP
			// 
			this.pTimAP.Controls.Add(this.gbInt);
			this.pTimAP.Controls.Add(this.gbPre);
			this.pTimAP.Controls.Add(this.gbFl);
			this.pTimAP.Controls.Add(this.cbCondGen);
			this.pTimAP.Controls.Add(this.lAPModeGen);
			this.pTimAP.Location = new System.Drawing.Point(8, 8);
			this.pTimAP.Name = "pTimAP";
			this.pTimAP.Size = new System.Drawing.Size(440, 64);
			this.pTimAP.TabIndex = 0;
			// 
			// gbInt
			// 
			this.gbInt.Controls.Add(this.nudIntTim);
			this.gbInt.Controls.Add(this.lIntTim);
			this.gbInt.Location = new System.Drawing.Point(216, 0);
			this.gbInt.Name = "gbInt";
			this.gbInt.Size = new System.Drawing.Size(104, 56);
			this.gbInt.TabIndex = 2;
			this.gbInt.TabStop = false;
			this.gbInt.Text = "Накопление";
			// 
			// nudIntTim
			// 
			this.nudIntTim.BackColor = System.Drawing.Color.White;
			this.nudIntTim.Location = new System.Drawing.Point(16, 24);
			this.nudIntTim.Minimum = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.nudIntTim.Name = "nudIntTim";
			this.nudIntTim.ReadOnly = true;
			this.nudIntTim.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudIntTim.Size = new System.Drawing.Size(48, 20);
			this.nudIntTim.TabIndex = 0;
			this.nudIntTim.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.nudIntTim.ValueChanged += new System.EventHandler(this.nudIntTim_ValueChanged);
			// 
			// lIntTim
			// 
			this.lIntTim.Location = new System.Drawing.Point(68, 32);
			this.lIntTim.Name = "lIntTim";
			this.lIntTim.Size = new System.Drawing.Size(30, 16);
			this.lIntTim.TabIndex = 2;
			this.lIntTim.Text = "сек.";
			// 
			// gbPre
			// 
			this.gbPre.Controls.Add(this.lPreTim);
			this.gbPre.Controls.Add(this.nudPreTim);
			this.gbPre.Location = new System.Drawing.Point(112, 0);
			this.gbPre.Name = "gbPre";
			this.gbPre.Size = new System.Drawing.Size(104, 56);
			this.gbPre.TabIndex = 1;
			this.gbPre.TabStop = false;
			this.gbPre.Text = "Обжиг";
			// 
			// lPreTim
			// 
			this.lPreTim.Location = new System.Drawing.Point(68, 32);
			this.lPreTim.Name = "lPreTim";
			this.lPreTim.Size = new System.Drawing.Size(30, 16);
			this.lPreTim.TabIndex = 2;
			this.lPreTim.Text = "сек.";
			// 
			// nudPreTim
			// 
			this.nudPreTim.BackColor = System.Drawing.Color.White;
			this.nudPreTim.Location = new System.Drawing.Point(16, 24);
			this.nudPreTim.Minimum = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.nudPreTim.Name = "nudPreTim";
			this.nudPreTim.ReadOnly = true;
			this.nudPreTim.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudPreTim.Size = new System.Drawing.Size(48, 20);
			this.nudPreTim.TabIndex = 0;
			this.nudPreTim.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.nudPreTim.ValueChanged += new System.EventHandler(this.nudPreTim_ValueChanged);
			// 
			// gbFl
			// 
			this.gbFl.Controls.Add(this.lFlash);
			this.gbFl.Controls.Add(this.nudFlTim);
			this.gbFl.Location = new System.Drawing.Point(8, 0);
			this.gbFl.Name = "gbFl";
			this.gbFl.Size = new System.Drawing.Size(104, 56);
			this.gbFl.TabIndex = 0;
			this.gbFl.TabStop = false;
			this.gbFl.Text = "Продувка";
			// 
			// lFlash
			// 
			this.lFlash.Location = new System.Drawing.Point(68, 32);
			this.lFlash.Name = "lFlash";
			this.lFlash.Size = new System.Drawing.Size(30, 16);
			this.lFlash.TabIndex = 1;
			this.lFlash.Text = "сек.";
			// 
			// nudFlTim
			// 
			this.nudFlTim.BackColor = System.Drawing.Color.White;
			this.nudFlTim.Location = new System.Drawing.Point(16, 24);
			this.nudFlTim.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.nudFlTim.Name = "nudFlTim";
			this.nudFlTim.ReadOnly = true;
			this.nudFlTim.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudFlTim.Size = new System.Drawing.Size(48, 20);
			this.nudFlTim.TabIndex = 0;
			this.nudFlTim.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nudFlTim.ValueChanged += new System.EventHandler(this.nudFlTim_ValueChanged);
			// 
			// cbCondGen
			// 
			this.cbCondGen.Location = new System.Drawing.Point(325, 32);
			this.cbCondGen.Name = "cbCondGen";
			this.cbCondGen.Size = new System.Drawing.Size(112, 21);
			this.cbCondGen.TabIndex = 1;
			this.cbCondGen.SelectedIndexChanged += new System.EventHandler(this.cbCondGen_SelectedIndexChanged);
			this.cbCondGen.TextChanged += new System.EventHandler(this.cbCondGen_TextChanged);
			// 
			// lAPModeGen
			// 
			this.lAPModeGen.Location = new System.Drawing.Point(326, 8);
			this.lAPModeGen.Name = "lAPModeGen";
			this.lAPModeGen.Size = new System.Drawing.Size(104, 16);
			this.lAPModeGen.TabIndex = 4;
			this.lAPModeGen.Text = "Режим генератора";
			// 
			// dgAP
			// 
			this.dgAP.AllowSorting = false;
			this.dgAP.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgAP.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgAP.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgAP.CaptionText = "Концентрация элементов в эталонах";
			this.dgAP.DataMember = "";
			this.dgAP.GridLineColor = System.Drawing.Color.LightSeaGreen;
			this.dgAP.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgAP.Location = new System.Drawing.Point(16, 64);
			this.dgAP.Name = "dgAP";
			this.dgAP.PreferredColumnWidth = 56;
			this.dgAP.Size = new System.Drawing.Size(96, 93);
			this.dgAP.TabIndex = 1;
			this.dgAP.Validating += new System.ComponentModel.CancelEventHandler(this.dgAP_Validating);
			this.dgAP.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dgAP_MouseDoubleClick);
			this.dgAP.EnabledChanged += new System.EventHandler(this.dgAP_EnabledChanged);
			this.dgAP.Enter += new System.EventHandler(this.dgAP_Enter);
			this.dgAP.CurrentCellChanged += new System.EventHandler(this.celChng);
			this.dgAP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgAP_MouseDown);
			// 
			// lbAP
			// 
			this.lbAP.Location = new System.Drawing.Point(0, 72);
			this.lbAP.Name = "lbAP";
			this.lbAP.Size = new System.Drawing.Size(48, 173);
			this.lbAP.TabIndex = 2;
			this.lbAP.Visible = false;
			this.lbAP.SelectedIndexChanged += new System.EventHandler(this.SelLBAP);
			this.lbAP.Leave += new System.EventHandler(this.LeaveLBAP);
			// 
			// cmAnProg
			// 
			this.cmAnProg.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.miAddEl,
																					 this.miDelEl,
																					 this.miDelEt,
																					 this.miCopyCol,
																					 this.miPastCol});
			// 
			// miAddEl
			// 
			this.miAddEl.Index = 0;
			this.miAddEl.Text = "Добавить элемент";
			this.miAddEl.Click += new System.EventHandler(this.miAddEl_Click);
			// 
			// miDelEl
			// 
			this.miDelEl.Index = 1;
			this.miDelEl.Text = "Удалить последний элемент";
			this.miDelEl.Click += new System.EventHandler(this.miDelEl_Click);
			// 
			// miDelEt
			// 
			this.miDelEt.Index = 2;
			this.miDelEt.Text = "Удалить последний эталон";
			this.miDelEt.Click += new System.EventHandler(this.miDelEt_Click);
			// 
			// miCopyCol
			// 
			this.miCopyCol.Index = 3;
			this.miCopyCol.Text = "Копировать колонку";
			this.miCopyCol.Click += new System.EventHandler(this.miCopyCol_Click);
			// 
			// miPastCol
			// 
			this.miPastCol.Index = 4;
			this.miPastCol.Text = "Вставить колонку";
			this.miPastCol.Click += new System.EventHandler(this.miPastCol_Click);
			// 
			// bApply
			// 
			this.bApply.Location = new System.Drawing.Point(460, 40);
			this.bApply.Name = "bApply";
			this.bApply.Size = new System.Drawing.Size(72, 23);
			this.bApply.TabIndex = 3;
			this.bApply.Text = "Применить";
			this.bApply.Click += new System.EventHandler(this.bApply_Click);
			// 
			// bLines
			// 
			this.bLines.Location = new System.Drawing.Point(460, 11);
			this.bLines.Name = "bLines";
			this.bLines.Size = new System.Drawing.Size(48, 23);
			this.bLines.TabIndex = 4;
			this.bLines.Text = "Линии";
			this.bLines.Click += new System.EventHandler(this.bLines_Click);
			// 
			// bARL
			// 
			this.bARL.Location = new System.Drawing.Point(789, 41);
			this.bARL.Name = "bARL";
			this.bARL.Size = new System.Drawing.Size(48, 23);
			this.bARL.TabIndex = 5;
			this.bARL.Text = "ARL";
			this.bARL.Click += new System.EventHandler(this.bARL_Click);
			// 
			// cbRecFilNam
			// 
			this.cbRecFilNam.Location = new System.Drawing.Point(545, 41);
			this.cbRecFilNam.Name = "cbRecFilNam";
			this.cbRecFilNam.Size = new System.Drawing.Size(112, 21);
			this.cbRecFilNam.TabIndex = 6;
			this.cbRecFilNam.SelectedIndexChanged += new System.EventHandler(this.cbRecFilNam_SelectedIndexChanged);
			this.cbRecFilNam.TextChanged += new System.EventHandler(this.cbRecFilNam_TextChanged);
			// 
			// lRecFilNam
			// 
			this.lRecFilNam.Location = new System.Drawing.Point(542, 16);
			this.lRecFilNam.Name = "lRecFilNam";
			this.lRecFilNam.Size = new System.Drawing.Size(115, 16);
			this.lRecFilNam.TabIndex = 7;
			this.lRecFilNam.Text = "Файл рекалибровки";
			// 
			// gbStandards
			// 
			this.gbStandards.Controls.Add(this.rbWeight);
			this.gbStandards.Controls.Add(this.rbConc);
			this.gbStandards.Location = new System.Drawing.Point(664, 8);
			this.gbStandards.Name = "gbStandards";
			this.gbStandards.Size = new System.Drawing.Size(119, 55);
			this.gbStandards.TabIndex = 9;
			this.gbStandards.TabStop = false;
			this.gbStandards.Text = "Таблица эталонов";
			// 
			// rbWeight
			// 
			this.rbWeight.AutoSize = true;
			this.rbWeight.Location = new System.Drawing.Point(6, 34);
			this.rbWeight.Name = "rbWeight";
			this.rbWeight.Size = new System.Drawing.Size(50, 17);
			this.rbWeight.TabIndex = 1;
			this.rbWeight.TabStop = true;
			this.rbWeight.Text = "Веса";
			this.rbWeight.UseVisualStyleBackColor = true;
			// 
			// rbConc
			// 
			this.rbConc.AutoSize = true;
			this.rbConc.Location = new System.Drawing.Point(6, 16);
			this.rbConc.Name = "rbConc";
			this.rbConc.Size = new System.Drawing.Size(97, 17);
			this.rbConc.TabIndex = 0;
			this.rbConc.TabStop = true;
			this.rbConc.Text = "Концентрации";
			this.rbConc.UseVisualStyleBackColor = true;
			this.rbConc.CheckedChanged += new System.EventHandler(this.rbConc_CheckedChanged);
			// 
			// bClearTbl
			// 
			this.bClearTbl.Location = new System.Drawing.Point(789, 12);
			this.bClearTbl.Name = "bClearTbl";
			this.bClearTbl.Size = new System.Drawing.Size(72, 23);
			this.bClearTbl.TabIndex = 10;
			this.bClearTbl.Text = "Очистить";
			this.bClearTbl.Visible = false;
			this.bClearTbl.Click += new System.EventHandler(this.bClearTbl_Click);
			// 
			// dgPointWt
			// 
			this.dgPointWt.AllowSorting = false;
			this.dgPointWt.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgPointWt.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgPointWt.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgPointWt.CaptionText = "Веса точек эталонов";
			this.dgPointWt.DataMember = "";
			this.dgPointWt.GridLineColor = System.Drawing.Color.LightSeaGreen;
			this.dgPointWt.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgPointWt.Location = new System.Drawing.Point(16, 64);
			this.dgPointWt.Name = "dgPointWt";
			this.dgPointWt.PreferredColumnWidth = 56;
			this.dgPointWt.Size = new System.Drawing.Size(64, 67);
			this.dgPointWt.TabIndex = 11;
			this.dgPointWt.Visible = false;
			this.dgPointWt.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dgPointWt_MouseDoubleClick);
			// 
			// FmAnProg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(864, 456);
			this.ContextMenu = this.cmAnProg;
			this.Controls.Add(this.dgPointWt);
			this.Controls.Add(this.bClearTbl);
			this.Controls.Add(this.gbStandards);
			this.Controls.Add(this.lRecFilNam);
			this.Controls.Add(this.cbRecFilNam);
			this.Controls.Add(this.bARL);
			this.Controls.Add(this.bLines);
			this.Controls.Add(this.bApply);
			this.Controls.Add(this.lbAP);
			this.Controls.Add(this.dgAP);
			this.Controls.Add(this.pTimAP);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FmAnProg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Аналитические условия";
			this.Load += new System.EventHandler(this.FmAnProg_Load);
			this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FmAnProg_MouseClick);
			this.SizeChanged += new System.EventHandler(this.FmAnProg_SizeChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.fmAP_Closing);
			this.pTimAP.ResumeLayout(false);
			this.gbInt.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudIntTim)).EndInit();
			this.gbPre.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudPreTim)).EndInit();
			this.gbFl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudFlTim)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgAP)).EndInit();
			this.gbStandards.ResumeLayout(false);
			this.gbStandards.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgPointWt)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FmAnProg_Load(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Binds the form to anProg. adjustCulture runs first so that titAnProg and the message
		/// strings exist before the title is built.
		/// </summary>
		public void fmAnProg_Fill()
		{
			MainFm main=(MainFm)Owner;

			culture = CultureInfo.CreateSpecificCulture("en");
			adjustCulture();

			rbConc.Checked=true;

			progNam=main.SplitNamAP(main.fmAnProg.anProg.filNamAP);
			this.Text=titAnProg+progNam;
			
			main.curElInd=0;
			// APCols and APRows alias the bound table's collections, so RemoveAt and Delete
			// through them change what dgAP shows.
			anProg.APCols=anProg.dtAnProg.Columns;
			anProg.APRows=anProg.dtAnProg.Rows;
			dgAP.DataSource=anProg.dtAnProg;

			int i;

			bARL.Visible=false;
		
			arAPMode=new string[main.spSetUp.nPagSM];

			// Typed under Mono, a channel cell keeps its starting space (" 1"); a line name has none.
			for (i=1;i<=main.spSetUp.elColMax;i++)
				ElAr.Add(main.spSetUp.dtSetElem.Rows[0][i].ToString().Trim()+main.spSetUp.dtSetElem.Rows[1][i].ToString().Trim());

			for (i=0;i<main.spSetUp.nPagSM;i++)
				arAPMode[i]=main.spSetUp.Text_tabPagSetMode[i];

			// A negative stored mode falls back to the first generator mode at the clamp below.
			tmpAPMode=anProg.indAPMode;


			cbCondGen.DataSource=arAPMode;

			try
			{
				// Column 1's name up to its first digit, e.g. "Fe1" gives "Fe", and the default
				// recalibration file becomes "Fe1.rec". With no column 1 the catch skips these
				// defaults.
				matrix=SplitElNam(anProg.dtAnProg.Columns[1].ToString());
				
				recFilNam1=matrix+1+".rec";

				cbRecFilNam.Text=anProg.recFilNam;

				cbRecFilNam.Items.Add(recFilNam1);
			}
			catch {}

			lbAP.DataSource=ElAr;

			if (tmpAPMode<0) tmpAPMode=0; 
			try
			{
				cbCondGen.SelectedIndex=tmpAPMode;
			}
			catch {}

			try
			{
				// Count equal to nEt+1 is the normal rows 0..nEt; then Rows[nEt+1] throws and the
				// catch ignores it. So only a surplus row beyond that is deleted.
				if (anProg.APRows.Count>anProg.nEt) anProg.APRows[anProg.nEt+1].Delete();
			}
			catch {}
			this.Location=new Point(main.LocXfmAP,main.LocYfmAP);
			this.Width=main.SizWfmAP;
			this.Height=main.SizHfmAP;
		
			dgAP.CurrentRowIndex=nActivRow;

			// A fresh weights table; rbConc_CheckedChanged fills it when the weights view is
			// chosen.
			anProg.dtPointWt=new DataTable();
			dgPointWt.DataSource=anProg.dtPointWt;

			lRecFilNam.Text="File of recalibration";
			gbStandards.Text="Table of standards";
			rbConc.Text="Concentrations";
			rbWeight.Text="Weights";
		}

		/// <summary>
		/// For example, nEl=5 needs 96+5*56+30=406 px; a narrower form gets a grid of client width
		/// minus 12, otherwise the grid is 390 px wide. With nEt=4 the height threshold is
		/// 3*17+235=286, otherwise the height is 112+51=163.
		/// </summary>
		public void sizDGAP()
		{
			if (this.Width<96+anProg.nEl*colwidth+30) 	dgAP.Width=ClientSize.Width-12;
			else dgAP.Width=110+anProg.nEl*colwidth;

			if (this.Height<(anProg.nEt-1)*17+235) dgAP.Height=ClientSize.Height-90;
			else dgAP.Height=112+(anProg.nEt-1)*17;
		}

		/// <summary>
		/// Same sizing as sizDGAP, since the weights grid occupies the same place as dgAP.
		/// </summary>
		public void sizDgPointWt()
		{
			if (this.Width<96+anProg.nEl*colwidth+30) 	dgPointWt.Width=ClientSize.Width-12;
			else dgPointWt.Width=110+anProg.nEl*colwidth;

			if (this.Height<(anProg.nEt-1)*17+235) dgPointWt.Height=ClientSize.Height-90;
			else dgPointWt.Height=112+(anProg.nEt-1)*17;
		}

		private void dgAP_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MainFm main=(MainFm)Owner;

			// The column is kept even for header or other hits, so copy and paste act on the
			// column last pressed.
			DataGrid.HitTestInfo hit=dgAP.HitTest(e.X,e.Y);
			indCol=hit.Column;

			if (hit.Type==DataGrid.HitTestType.Cell) 
			{
				colNumEC=hit.Column;
				if (hit.Row==0) fElCompare=1;
			}
			
			else if (hit.Type==DataGrid.HitTestType.ColumnHeader && fElCompare==1)
			{
				// Clicking the header of column 3 stores elCompare=2 (zero-based element) and
				// writes that column's name into row 0.
				if (colNumEC==0)
				{
					for (int i=1;i<=anProg.nEl;i++)
					{
						anProg.elCompare[i-1]= hit.Column-1;
						anProg.dtAnProg.Rows[0][i]=anProg.dtAnProg.Columns[anProg.elCompare[i-1]+1].ToString();
					}
				}
				else
				{
				anProg.elCompare[colNum-1]= hit.Column-1;
				anProg.dtAnProg.Rows[0][colNum]=anProg.dtAnProg.Columns[anProg.elCompare[colNum-1]+1].ToString();
				}
				// Tables derived from the comparison choice are rebuilt in the measurement form
				// and, when old recalibration is shown, in the recalibration form.
				if (main.dtMeasAPCreated==1) main.fmMeasAP.Form_dtTmpRows();
				if (main.fmRecalCreated==1 && anProg.fShOldRecal==1) main.fmRecal.Form_dtTmpRows();
			}
			else fElCompare=0;
		}

		/// <summary>
		/// Runs when the current cell moves. Moving below the last standard appends one. The table
		/// is then committed and parsed, and the first bad value is reported.
		/// </summary>
		private void celChng(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			colNum=dgAP.CurrentCell.ColumnNumber;
			rowNum=dgAP.CurrentCell.RowNumber;

			// With nEt=4, entering row 5 creates standard 5, labelled std+" 5", with blank cells;
			// dependent measurement tables are refilled and every element's fit is recalculated.
			if (rowNum>anProg.nEt) 
			{
				anProg.nEt=rowNum;
				anProg.dtAnProg.Rows.Add(new string[anProg.nEl]);
				anProg.dtAnProg.Rows[anProg.nEt][0]=std+" "+anProg.nEt;
				for (int j=1;j<=anProg.nEl;j++) anProg.dtAnProg.Rows[anProg.nEt][j]=" ";
				sizDGAP();
				if (main.dtMeasAPCreated==1) 
				{
					main.fmMeasAP.fmMeasAP_Fill();
					main.fmMeasAP.Add_dtMeasAP();
					main.fmMeasAP.Form_dtTmpRows();
					for (int j=0;j<main.fmAnProg.anProg.nEl;j++) main.fmMeasAP.CalcAB(j);
				}
			}

			// Edits are committed before CreatArrC parses the concentrations.
			anProg.dtAnProg.AcceptChanges();

			if (notVal==0) 
				if(anProg.CreatArrC()==1 )	
					if (!lbAP.Visible)
						{
							// errRow and errCol are zero-based over standards and elements, hence
							// the +1 past row 0 and the label column.
							MessageBox.Show(concEr+"  "+strEl+": "+anProg.dtAnProg.Columns[anProg.errCol+1].ToString()+"; "+std+" "+(anProg.errRow+1)+": "+anProg.dtAnProg.Rows[anProg.errRow+1][anProg.errCol+1]);
							nActivRow=anProg.errRow+1;
							dgAP.CurrentRowIndex=nActivRow;

						}
			lbAP.Visible=false;
		}


		/// <summary>
		/// Adds the picked element as a new column. This is refused while measurements exist or
		/// while fAddOther is set.
		/// </summary>
		private void SelLBAP(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			if (main.dtMeasAPCreated==1 || main.fmAnProg.anProg.fAddOther==1) return;
			int i=lbAP.SelectedIndex;
			string ChEl=ElAr[i].ToString();
			
			if (addColEnbl==1) 
			{
				
				
				try
				{
					// A name already present makes Columns.Add throw DuplicateNameException; it
					// and any overflow of indEl end in the chEr message.
					anProg.dtAnProg.Columns.Add(new DataColumn(ElAr[i].ToString(),typeof(String)));
					anProg.indEl[anProg.nEl]=i;
					anProg.nEl++;
					for (int k=0;k<=anProg.nEt;k++) anProg.dtAnProg.Rows[k][anProg.nEl]=" ";
					sizDGAP();
				}
				catch
					{
						MessageBox.Show(chEr);
					}
			}
			addColEnbl=1;
		}

		private void LeaveLBAP(object sender, System.EventArgs e)
		{
			lbAP.Visible=false;
		}

		private void miAddEl_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			if (main.dtMeasAPCreated==1) 
			{
				// Cancelling keeps every table. OK closes the measurement form and the sample
				// form, with notShow and fShowQuerClosSampl suppressing their own prompts.
				if (!(MessageBox.Show(clMeas,anPr,MessageBoxButtons.OKCancel)==DialogResult.OK)) return;

				main.dtMeasAPCreated=0;
				main.notShow=1;
				main.fmMeasAP.Close();
				main.notShow=0;
				// The samples' tables go with them, as when a line is deleted.
				main.fShowQuerClosSampl=0;
				if (main.fMeasSamplCreated==1) main.fmMeasSampl.Close();
				main.fShowQuerClosSampl=1;
			}
			fElCompare=0;
			lbAP.Visible=true;
		}

		private void miDelEl_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			// Confirmation is asked only when measurements exist, but the measurement and sample
			// forms are closed and their flags reset in every case.
			if (main.dtMeasAPCreated==1) if (!(MessageBox.Show(clMeas,anPr,MessageBoxButtons.OKCancel)==DialogResult.OK)) return;

			main.dtMeasAPCreated=0;
			main.notShow=1;
			main.fmMeasAP.Close();
			main.notShow=0;

			if (main.fMeasSamplCreated==1)
			{
				main.fShowQuerClosSampl=0;
				main.fmMeasSampl.Close();
				main.fShowQuerClosSampl=1;
			}
			main.fMeasSamplCreated=0;
			main.dtMSampCreated=0;
			
			// Columns run 0..nEl, so this removes the last element.
			anProg.APCols.RemoveAt(anProg.nEl);
			anProg.nEl--;

			sizDGAP();
		}

		private void miDelEt_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			// The prompt appears only when measurements exist and the current row lies above the
			// last standard.
			if (main.dtMeasAPCreated==1 && rowNum<anProg.nEt) if (!(MessageBox.Show(clMeas,anPr,MessageBoxButtons.OKCancel)==DialogResult.OK)) return;
			notVal=1;
			// Row nEt is the last standard; notVal keeps the grid's handlers from validating while
			// it goes.
			anProg.APRows[anProg.nEt].Delete();
			notVal=0;
			anProg.nEt--;
			sizDGAP();
		}

		/// <summary>
		/// Cancels leaving the grid while CreatArrC finds a bad concentration, unless the element
		/// list is open.
		/// </summary>
		private void dgAP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (notVal==1) return;
			if(anProg.CreatArrC()==1 )	
				if (!lbAP.Visible)
				{
					e.Cancel=true;
					
					MessageBox.Show(concEr+"  "+strEl+": "+anProg.dtAnProg.Columns[anProg.errCol+1].ToString()+"; "+std+" "+(anProg.errRow+1)+": "+anProg.dtAnProg.Rows[anProg.errRow+1][anProg.errCol+1]);
					nActivRow=anProg.errRow+1;
					dgAP.CurrentRowIndex=nActivRow;
				}
		}

		/// <summary>
		/// Sets deletion bit 4 for each measurement of a standard whose concentration cell is
		/// blank, and clears it otherwise; comparison elements are skipped. Flags 1 with a blank
		/// cell become 5 (1|4); flags 5 with a value become 1 (5&amp;251). Only measurements
		/// 0..nMeas[i]-2 are touched.
		/// </summary>
		public void SetDel()
		{
			MainFm main=(MainFm)Owner;
			for (int j=0;j<anProg.nEl;j++)
			{
				for (int i=0;i<anProg.nEt;i++)
				{
					for (int g=0;g<anProg.nMeas[i]-1;g++)
					{
						if (anProg.IsElCompare(j)==0)
						{
							string concStr=anProg.dtAnProg.Rows[i+1][j+1].ToString();

							byte delBits=Convert.ToByte(main.fmMeasAP.dtMAPDel[i].Rows[g][j]);
							if (concStr==" " || concStr=="") main.fmMeasAP.dtMAPDel[i].Rows[g][j]=Convert.ToString(delBits|4);
							else main.fmMeasAP.dtMAPDel[i].Rows[g][j]=Convert.ToString(delBits&251);
						}
					}
				}
			}
		}

		public void SetPropAP()
		{
			anProg.tFl=nudFlTim.Value;
			anProg.tPre=nudPreTim.Value;
			anProg.tInt=nudIntTim.Value;
			anProg.indAPMode=cbCondGen.SelectedIndex;
		}

		/// <summary>
		/// The catch ignores a stored mode index the combo cannot take.
		/// </summary>
		public void GetPropAP()
		{
			nudFlTim.Value=anProg.tFl;
			nudPreTim.Value=anProg.tPre;
			nudIntTim.Value=anProg.tInt;
			try
			{
				cbCondGen.SelectedIndex=anProg.indAPMode;
			}
			catch {}
		}


		/// <summary>
		/// The three time handlers keep anProg in step with each change, not only on Apply.
		/// </summary>
		private void nudFlTim_ValueChanged(object sender, System.EventArgs e)
		{
			anProg.tFl=nudFlTim.Value;
		}

		private void nudPreTim_ValueChanged(object sender, System.EventArgs e)
		{
			anProg.tPre=nudPreTim.Value;
		}

		private void nudIntTim_ValueChanged(object sender, System.EventArgs e)
		{
			anProg.tInt=nudIntTim.Value;
		}


		private void cbCondGen_SelectedIndexChanged(object sender, System.EventArgs e)
		{
				anProg.indAPMode=cbCondGen.SelectedIndex;
		}

		private void cbRecFilNam_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			anProg.recFilNam=cbRecFilNam.Text;
		}
		
	
		/// <summary>
		/// Dependent line-distribution and ARL forms are closed and their tables released, whether
		/// the form closes or only hides.
		/// </summary>
		protected void fmAP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			MainFm main=(MainFm)Owner;
			if (fClosEnbl==0)  e.Cancel=true;
			Visible=false;
			if (main.fmDistrElConcCreated==1)
			{
				main.fmDistrElConc.Close();
				main.fmDistrElConcCreated=0;
				main.fmAnProg.anProg.dtDistrElConc=null;
			}
			
			if (main.fmProgARLCreated==1) 
			{
				main.fmProgARL.Close();
				main.fmProgARLCreated=0;
				main.fmProgARL.dtDivider=null;
			}
		}



		/// <summary>
		/// Keeps lim characters from the first significant digit. 0.012345 gives "0.012345" with
		/// the first nonzero digit at 3, minus 1 (below 1) gives 2, so Remove(6) leaves "0.0123".
		/// 12.3456 keeps "12.3". Values at or below 0.0001, including 0 and negatives, return
		/// 0.0001. Text too short to cut makes Remove throw to the caller.
		/// </summary>
		private float LimC(float C, int lim)
		{
			string Con;
			Con=C.ToString();
			int i;
			i=Con.IndexOfAny(noZer);

			if (C<1)  i=i-1;
			if (C<0.001) i=i-1;
			if (C>0.0001) C=Convert.ToSingle(Con.Remove(i+lim));
			else  C=(float)0.0001;

			return C;
		}

		/// <summary>
		/// Rebuilds the report only when the sample table exists. The sample form is switched to
		/// MANY with fShConProbStr=1 so dtTmpMS is rebuilt in that state; both are restored at the
		/// end.
		/// </summary>
		public void Create_dtReport()
		{
			MainFm main=(MainFm)Owner;

			int fShCurCons=main.fmAnProg.anProg.fShConProbStr;

			if (main.dtMSampCreated==1)
			{
				
				main.msOpenedRow=main.fmMeasSampl.nOpenRow;
				main.fmMeasSampl.nOpenRow=FmMeasSampl.MANY;

				fNewRecTab=1;

				main.fmAnProg.anProg.fShConProbStr=1;
				main.fmMeasSampl.Form_dtTmpRows();

				anProg.dtReport=new DataTable();
				anProg.dtReport.Columns.Add(new DataColumn(smpl,typeof(String)));
				anProg.nElReport=0;
			
				string repColNam,elNam;

				// Only elements whose distrEl max is 0..100 get a column. A column is added only
				// when the base name differs from the last one, so Fe1, Fe2, Cr1 give Sample, Fe,
				// Cr. A later repeated name throws and is skipped.
				for (int i=1;i<=anProg.nEl;i++)
					if (anProg.distrEl[0,i-1]>=0 && anProg.distrEl[0,i-1]<=100)
					{
						try
						{
							repColNam=anProg.dtReport.Columns[anProg.nElReport].ToString();
							elNam=SplitElNam(anProg.dtAnProg.Columns[i].ToString());
							if (repColNam!=elNam)
							{
								anProg.dtReport.Columns.Add(new DataColumn(elNam,typeof(String)));
								anProg.nElReport++;
							}
						}
						catch {}
					}

				for (int j=0;j<main.fmMeasSampl.nSamp;j++)
				{
					anProg.dtReport.Rows.Add(new string[anProg.nElReport]);
					string smp=main.fmMeasSampl.samplNam[j];
					if (smp==null) smp=" ";
					anProg.dtReport.Rows[j][0]=smp;

					for (int i=1;i<=anProg.nElReport;i++)
					{
						anProg.dtReport.Rows[j][i]="";
						// Every element column with that base name is scanned, so the last match
						// fills the cell.
						for (int k=1;k<=anProg.nEl;k++)
						{
							repColNam=anProg.dtReport.Columns[i].ToString();
							elNam=SplitElNam(anProg.dtAnProg.Columns[k].ToString());
							if (repColNam==elNam)
							{
								float conc=0;
								try
								{
									conc=Convert.ToSingle(main.fmMeasSampl.dtTmpMS.Rows[j][k+1]);
								}
								catch {}

								// && binds before ||: the value is cut when max is 0 or it lies in
								// (min, max]; otherwise it is written uncut.
								if (anProg.distrEl[0,k-1]==0 || conc>anProg.distrEl[1,k-1] && conc<=anProg.distrEl[0,k-1])
									try
									{
										conc=LimC(conc,4);
									}
									catch {}
								
								anProg.dtReport.Rows[j][i]=conc.ToString();
								// The comparison element is reported as 100 minus the sample's
								// concentration sum, rounded.
								if (anProg.IsElCompare(k-1)==1) anProg.dtReport.Rows[j][i]=Math.Round(100-main.fmMeasSampl.SumConcSamp(j));
								
							}
						}
					}
				}
			
				anProg.fShConProbStr=fShCurCons;

				main.fmMeasSampl.nOpenRow=main.msOpenedRow;
				main.fmMeasSampl.Form_dtTmpRows();
			}
		}

		/// <summary>
		/// Appends rows for samples added since the last build, starting at the current row count;
		/// an empty report returns at once.
		/// </summary>
		public void Correct_dtReport()
		{
			MainFm main=(MainFm)Owner;
			int fShCurCons=main.fmAnProg.anProg.fShConProbStr;

			int nRowRep=anProg.dtReport.Rows.Count;
			if (nRowRep==0) return;


			if (main.dtMSampCreated==1)
			{
				
				main.msOpenedRow=main.fmMeasSampl.nOpenRow;
				main.fmMeasSampl.nOpenRow=FmMeasSampl.MANY;
				main.fmAnProg.anProg.fShConProbStr=1;
				main.fmMeasSampl.Form_dtTmpRows();
				
				// Right after Create_dtReport, a single row with the report grid visible is
				// cleared and the report rebuilt from sample 0.
				if (nRowRep==1 && main.fmReport.dgReport.Visible && fNewRecTab==1)
				{
					nRowRep=0;
					anProg.dtReport.Rows.Clear();
				}

				for (int j=nRowRep;j<main.fmMeasSampl.nSamp;j++)
				{
					anProg.dtReport.Rows.Add(new string[anProg.nElReport]);
					string smp=main.fmMeasSampl.samplNam[j];
					if (smp==null) smp=" ";
					anProg.dtReport.Rows[j][0]=smp;

					for (int i=1;i<=anProg.nElReport;i++)
					{
						anProg.dtReport.Rows[j][i]="";
						for (int k=1;k<=anProg.nEl;k++)
						{
							string repColNam=anProg.dtReport.Columns[i].ToString();
							string elNam=SplitElNam(anProg.dtAnProg.Columns[k].ToString());
							if (repColNam==elNam)
								try
								{
									float conc=Convert.ToSingle(main.fmMeasSampl.dtTmpMS.Rows[j][k+1]);
									// Unlike Create_dtReport, a value outside (min, max] leaves
									// its cell empty; one inside is cut (or kept whole when too
									// short to cut) and the comparison element rounded, as there.
									if (anProg.distrEl[0,k-1]==0 || conc>anProg.distrEl[1,k-1] && conc<=anProg.distrEl[0,k-1])
									{
										try { conc=LimC(conc,4); } catch {}
										anProg.dtReport.Rows[j][i]=conc;
										if (anProg.IsElCompare(k-1)==1) anProg.dtReport.Rows[j][i]=Math.Round(100-main.fmMeasSampl.SumConcSamp(j));
									}
								}
								catch {}

						}
					}
				}
				
				anProg.fShConProbStr=fShCurCons;
				main.fmReport.dgReport.Refresh();
				
				fNewRecTab=0;
				main.fmMeasSampl.nOpenRow=main.msOpenedRow;
				main.fmMeasSampl.Form_dtTmpRows();

			}

		}

		/// <summary>
		/// Returns the text before the first digit: "Fe2" gives "Fe", "Cr" gives "Cr", "12" gives
		/// "". words holds at most 100 parts.
		/// </summary>
		public string SplitElNam(string elnam)
		{
			string [] words=new string[100];
		
			int wc;
			char[] digits={'1','2','3','4','5','6','7','8','9','0'};
			string word;

			
			wc=0;
			foreach(string s in elnam.Split(digits))
			{
				word=s;
				words[wc++]=word;
			}

			return words[0];
		}

		/// <summary>
		/// Builds the line-distribution table with a label column and one column per element; row 0
		/// is labelled Max and row 1 Min, and their values start empty.
		/// </summary>
		public void Create_dtDistrElConc()
		{
			MainFm main=(MainFm)Owner;

			anProg.dtDistrElConc=new DataTable();

			anProg.dtDistrElConc.Columns.Add(new DataColumn(strEl,typeof(String)));

			for (int i=0;i<anProg.nEl;i++)
			{
				string chPol=anProg.dtAnProg.Columns[i+1].ToString();
				anProg.dtDistrElConc.Columns.Add(new DataColumn(chPol,typeof(String)));
			}

			anProg.dtDistrElConc.Rows.Add(new string[anProg.nEl]);
			anProg.dtDistrElConc.Rows[0][0]=strMax;
			anProg.dtDistrElConc.Rows.Add(new string[anProg.nEl]);
			anProg.dtDistrElConc.Rows[1][0]=strMin;

		
		}

		private void FmAnProg_SizeChanged(object sender, System.EventArgs e)
		{
			sizDGAP();
			sizDgPointWt();
		}

		/// <summary>
		/// Each pass re-commits the edits and recalculates. The first pass turns apOrd 0 into 1, so
		/// later passes call approx where the first called CalcAB.
		/// </summary>
		private void bApply_Click(object sender, System.EventArgs e)
		{
			Apply(1);
			Apply(1);
			Apply(1);
			Apply(1);
		}

		/// <summary>
		/// With setAmProg=1 the visible table is committed first: concentrations through CreatArrC,
		/// or weights through SetKW when fShWt is 1.
		/// </summary>
		public void Apply(int setAmProg)
		{
			MainFm main=(MainFm)Owner;

			
			if (setAmProg==1)
			{
				anProg.condGen=cbCondGen.Text;
				anProg.recFilNam=cbRecFilNam.Text;
				if (anProg.fShWt==0)
				{
					anProg.dtAnProg.AcceptChanges();
					anProg.CreatArrC();
				}
				else
				{
					anProg.dtPointWt.AcceptChanges();
					anProg.SetKW();
				}
			}

			int fNorm = 0;

			if (main.dtMeasAPCreated==1)
			{
				main.fmMeasAP.InitEtCom();

				for (int i=0; i < anProg.nEl; i++) if (anProg.fURO[i] == 1) fNorm = 1;

				// Any element with fURO set switches the whole program to normalisation; otherwise
				// each element is fitted by CalcAB (apOrd 0) or approx.
				if (fNorm == 1) main.fmMeasAP.GetKNorm();
				else
				{  
					for (int i=0;i<anProg.nEl;i++) if (anProg.apOrd[i]==0)  	main.fmMeasAP.CalcAB(i); else  main.fmMeasAP.approx(i);
				}

				SetDel();
				main.fmMeasAP.Form_dtTmpRows();
				
				// After one fit, elements with order 0 are promoted to 1, which changes the next
				// Apply.
				for (int i=0;i<anProg.nEl;i++) if (anProg.apOrd[i]==0) anProg.apOrd[i]=1;
				
				main.fmMeasAP.RedrawFmGraf();
				if (main.fMeasSamplCreated==1 && main.fmMeasSampl.Visible)	main.fmMeasSampl.Form_dtTmpRows();
			}
		}

		private void bLines_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			main.Create_fmDistrElConc();
		}

		public void SetMinConc()
		{
		}

		private void bARL_Click(object sender, System.EventArgs e)
		{
		
			MainFm main=(MainFm)Owner;
			main.Create_fmProgARL();
		}

		private void cbCondGen_TextChanged(object sender, System.EventArgs e)
		{
					anProg.condGen=cbCondGen.Text;
		}

		private void cbRecFilNam_TextChanged(object sender, System.EventArgs e)
		{
			anProg.recFilNam=cbRecFilNam.Text;
		}

		private void miCopyCol_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;

			clpRowNum=main.fmAnProg.anProg.nEt;
			string clipStr="";
			// Copies rows 1..nEt of the clicked column, each followed by '@'. Row 0 is skipped.
			for (int i=1; i<=clpRowNum; i++) clipStr=clipStr+main.fmAnProg.anProg.dtAnProg.Rows[i][indCol].ToString()+"@";
			Clipboard.SetDataObject(clipStr);
		}

		private void miPastCol_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			IDataObject data=Clipboard.GetDataObject();
            string clipStr="";

			try
			{
				clipStr=data.GetData(DataFormats.Text).ToString();
				string[] clipParts=clipStr.Split('@');
				int nClipRow=clipParts.Length;
				// Pasting is limited to the current standards (the part after the last '@' is
				// empty); extra clipboard parts are ignored, and any failure leaves the table as it is.
				if (nClipRow>main.fmAnProg.anProg.nEt+1) nClipRow=main.fmAnProg.anProg.nEt+1;

				for (int i=1;i<nClipRow;i++) main.fmAnProg.anProg.dtAnProg.Rows[i][indCol]=clipParts[i-1];
			}
			catch {}
		}

		private void FmAnProg_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
				
		}

		/// <summary>
		/// Points the graph, method and measurement forms at the clicked standard; measurement rows
		/// are zero-based because dgAP row 0 is the comparison row. Each target has its own catch,
		/// so one absent form does not stop the rest.
		/// </summary>
		private void dgAP_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MainFm main=(MainFm)Owner;
			
			int ClRow=dgAP.CurrentRowIndex;
			
			try
			{
				main.fmGraph.fEt=ClRow;
				main.fmGraph.fWMod=0;
			}catch{};

			try
			{
				main.fmMet.nudPoint.Value=ClRow;
			}
			catch {}

			
			try
			{
				main.fmMeasAP.rowFocusInd=ClRow-1;
				main.fmMeasAP.nOpenRow=ClRow-1;
				main.fmMeasAP.Form_dtTmpRows();
			}catch{};
		 
		}

		/// <summary>
		/// Restores the row of the last reported error when the grid's enabled state changes.
		/// </summary>
		private void dgAP_EnabledChanged(object sender, System.EventArgs e)
		{
			if (nActivRow>0) dgAP.CurrentRowIndex=nActivRow;
		}

		/// <summary>
		/// Copies kw[element, standard] into the weights grid; any cell that fails gets "1".
		/// Nothing is done before the program is set (fAPSet 0).
		/// </summary>
		public void SetPntWtTbl()
		{
			MainFm main=(MainFm)Owner;

			if (main.fAPSet==0) return;
			for (int i=1;i<=anProg.nEl;i++)
				for (int j=0;j<anProg.nEt;j++)
				{
					try
					{
						anProg.dtPointWt.Rows[j][i]=anProg.kw[i-1,j];
					}
					catch {anProg.dtPointWt.Rows[j][i]="1";}
				}
		}

		/// <summary>
		/// Checking Weights unchecks rbConc, so this one handler serves both buttons. Before the
		/// program is set, the view is forced back to concentrations.
		/// </summary>
		private void rbConc_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;
			if (main.fAPSet==0)
			{
				rbConc.Checked=true;
				anProg.fShWt=0;
				return;
			}


			if (rbConc.Checked)
			{
				dgAP.Visible=true;
				dgPointWt.Visible=false;
				bClearTbl.Visible=false;
				anProg.fShWt=0;
			}
			else 
			{
				// The weights table mirrors dtAnProg's columns 0..nEl with one row per standard,
				// labelled from dtAnProg rows 1..nEt. Column 1 starts at "1" before SetPntWtTbl
				// writes kw.
				anProg.dtPointWt=new DataTable();
				dgPointWt.DataSource=anProg.dtPointWt;

				for (int i=0;i<=anProg.nEl;i++) 
				{
					string chPol=anProg.dtAnProg.Columns[i].ToString();
					anProg.dtPointWt.Columns.Add(new DataColumn(chPol,typeof(String)));
				}

				for (int j=0;j<anProg.nEt;j++)
				{
					anProg.dtPointWt.Rows.Add(new string[anProg.nEl]);
					anProg.dtPointWt.Rows[j][0]=anProg.dtAnProg.Rows[j+1][0];
					anProg.dtPointWt.Rows[j][1]="1";
				}

				SetPntWtTbl();

				dgAP.Visible=false;
				dgPointWt.Visible=true;
				bClearTbl.Visible=true;
				// fShWt tells Apply which table to commit.
				anProg.fShWt=1;
			}

		}

		/// <summary>
		/// Resets every weight to 1, in kw and in the grid.
		/// </summary>
		private void bClearTbl_Click(object sender, System.EventArgs e)
		{
			MainFm main=(MainFm)Owner;

			for (int i=1;i<=anProg.nEl;i++)
				for (int j=0;j<anProg.nEt;j++)
				{
					anProg.kw[i-1,j]=1;
					anProg.dtPointWt.Rows[j][i]=anProg.kw[i-1,j];
				}

		}

		/// <summary>
		/// Group, label and button texts come from the "MIROTRO.SATEanprog" resources in the chosen
		/// culture. The other captions and every message string are fixed English set here, so
		/// validation and reports depend on this running first.
		/// </summary>
		private void adjustCulture()
		{
			string sgbFl;
			string sgbPre;
			string sgbInt;
			string slAPModeGen;
			string sbApply;
			string sbLines;

			ResourceManager rm=new ResourceManager("MIROTRO.SATEanprog",typeof(FmAnProg).Assembly);
			sgbFl=rm.GetString("sgbFl",culture);
			sgbPre=rm.GetString("sgbPre",culture);
			sgbInt=rm.GetString("sgbInt",culture);
			slAPModeGen=rm.GetString("slAPModeGen",culture);
			sbApply=rm.GetString("sbApply",culture);
			sbLines= rm.GetString("sbLines",culture);
			
			gbFl.Text=sgbFl;
			gbPre.Text=sgbPre;
			gbInt.Text=sgbInt;
			lAPModeGen.Text=slAPModeGen;
			bApply.Text=sbApply;
			bLines.Text=sbLines;

			lIntTim.Text="sec.";
			lPreTim.Text="sec.";
			lFlash.Text="sec.";
			dgAP.CaptionText="Сoncentrations of elements in standards";
			miAddEl.Text="Add elements";
			miDelEl.Text="Delete the last element";
			miDelEt.Text="Delete the last standard";
			miCopyCol.Text="Copy the column";
			miPastCol.Text="Insert the column";

			titAnProg="Analytical conditions. Program: ";
			anPr="Analytical program";
			concEr="Concentration was entered incorrectly";
			chEr="Element was entered incorrectly";
			clMeas="Clear all tables of measuring?";
			linDistribEr="Lines distribution error!";
			std="Stand.";
			smpl="Sample";
			strEl="Elem.";
			strMax="Max.";
			strMin="Min.";
		}

		private void dgPointWt_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MainFm main=(MainFm)Owner;
			
			// The weights grid has no comparison row, so +1 matches dgAP's numbering used by the
			// targets below.
			int ClRow=dgPointWt.CurrentRowIndex+1;
			
			try
			{
				main.fmGraph.fEt=ClRow;
				main.fmGraph.fWMod=0;
			}catch{};

			try
			{
				main.fmMet.nudPoint.Value=ClRow;
			}
			catch {}

			
			try
			{
				main.fmMeasAP.rowFocusInd=ClRow-1;
				main.fmMeasAP.nOpenRow=ClRow-1;
				main.fmMeasAP.Form_dtTmpRows();
			}catch{};
		}

		private void dgAP_Enter(object sender, System.EventArgs e)
		{

		}

	
	}
}
