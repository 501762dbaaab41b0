/*
 * Shows the measured samples of the current analytical program in a DevExpress grid and turns
 * their raw intensities into averages, concentrations or coefficients of variation. Raw readings
 * live in dtMeasSampl[sample], with a parallel dtMSDel[sample] that holds a "1" for each excluded
 * reading. Form_dtTmpRows rebuilds the flat display table dtTmpMS from these tables: one header
 * row per sample, plus the individual measurements of the one sample whose index is in nOpenRow.
 * AverageMS then fills the header rows from per-element means, calling GetConc, which recurses
 * through influencing elements on a small per-element stack. Mouse and key handlers change
 * nOpenRow, exclusion marks or fShSigma and then call Form_dtTmpRows or AverageMS again; every
 * method reads program and calibration data through the owning MainFm, so Owner must be set first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace MIROTRO
{
	/// <summary>
	/// Grid window for sample spectra. Its state is kept in public fields that the owning MainFm
	/// and this form share across event handlers.
	/// </summary>
	public class FmMeasSampl : System.Windows.Forms.Form
	{
        /// <summary>
        /// Sentinel meaning "none": nOpenRow == MANY means no sample is expanded, and rowDel and
        /// colDel start at it.
        /// </summary>
        public const int MANY = 10000;
        /// <summary>
        /// Pixel width given to each element column; it is also used to size the window.
        /// </summary>
        public const int COLWIDH = 62;
        /// <summary>
        /// Capacity of every per-sample array, so sample indexes must stay below it.
        /// </summary>
        public const int MAXSAMP = 100;

        /// <summary>
        /// Sample index of the row being edited, taken by gvMeasSampl_CellValueChanging from the
        /// grid row handle.
        /// </summary>
        public int nEditRow;
        /// <summary>
        /// Grid row of the cell being edited, read back in gvMeasSampl_CellValueChanged.
        /// </summary>
        public int nNamRow;
        public int rowDel = MANY, colDel = MANY;
        public int fDelElbl = 0;
        /// <summary>
        /// Index of the sample whose measurements are shown under its header row, or MANY when
        /// every sample is collapsed.
        /// </summary>
        public int nOpenRow = MANY;
        public int rowNumMS = 0;
        /// <summary>
        /// Grid row handle that Form_dtTmpRows focuses after each rebuild.
        /// </summary>
        public int rowFocusInd;
        /// <summary>
        /// Number of samples with data; Form_dtTmpRows shows header rows 0 to nSamp.
        /// </summary>
        public int nSamp;
        /// <summary>
        /// Count of rows written to dtTmpMS in the current rebuild; AverageMS walks exactly this
        /// many rows.
        /// </summary>
        public int nRowTmpMS = 0;
        /// <summary>
        /// When 1, header rows show coefficients of variation from Sigma instead of averages or
        /// concentrations; F3 toggles it.
        /// </summary>
        public int fShSigma = 0;
        /// <summary>
        /// Sample index of the last measurement row picked with the left button, or -1 before any
        /// pick.
        /// </summary>
        public int nTabToMeas = -1;
        /// <summary>
        /// Zero-based measurement index inside nTabToMeas of the last picked measurement row.
        /// </summary>
        public int nRowToMeas = -1;
        public int fClosEnbl = 0;
        public int nSampSendDb = 0;
        /// <summary>
        /// Set to 1 when a measurement row rather than a sample header was picked last.
        /// </summary>
        public int fMeasChsd = 0;

        public string str;
        public string strSmplPr;
        public string strSmpl;
        public string clSmpl;
        public string strPr;
        public string cVar;
        public string spSmpl;
        /// <summary>
        /// Button of the last MouseDown on the view. gcMeasSampl_Click reads it because the Click
        /// event carries no button.
        /// </summary>
        public string mouseButton = "Left";

        /// <summary>
        /// Row count of dtMeasSampl[sample]. The last row is always the empty one added at
        /// creation, so a sample holds nSMeas - 1 readings.
        /// </summary>
        public int[] nSMeas;
        /// <summary>
        /// Per-element depth counter for the GetConc and GetConcMeaStr recursion. Callers zero it
        /// before each top-level call, and nested calls stop below 49.
        /// </summary>
        public int[] nStac;
        /// <summary>
        /// Per-element index of the current recursion frame in conc and kMul; it is raised on entry
        /// and lowered on return.
        /// </summary>
        public int[] indStac;

        public string[] msTim = new string[MAXSAMP];
        public string[] msDate = new string[MAXSAMP];
        /// <summary>
        /// Per-element values of the measurement row being built. sMS holds the transformed value,
        /// sMSabs the absolute one and sMSrel the one relative to the comparison element;
        /// GetConcMeaStr reads them.
        /// </summary>
        public float[] sMS;
        public float[] sMSabs;
        public float[] sMSrel;
        /// <summary>
        /// Matrix-correction divisor per element and stack frame (frames 0 to 50): 1 plus the
        /// weighted concentrations of the influencing elements.
        /// </summary>
        public float[,] kMul;
        public float[,] Sigma = new float[200, AnProg.MAXEL];
        /// <summary>
        /// Concentration per element and stack frame; GetConc and GetConcMeaStr write it and return
        /// it.
        /// </summary>
        public float[,] conc;
        /// <summary>
        /// 1 when every reading of that sample and element is excluded. GetAverSampEl then returns
        /// 0 at once.
        /// </summary>
        public int[,] MSDel;

        /// <summary>
        /// Scratch arrays indexed by measurement and element that AverageMS fills with the
        /// transformed readings of one sample at a time.
        /// </summary>
        public float[,] datMS, datMSabs, datMSrel;
        /// <summary>
        /// bufMS, bufMSabs and bufMSrel hold per-sample, per-element means of the included
        /// readings; cSamp holds the computed concentrations.
        /// </summary>
        public float[,] bufMS, bufMSabs, bufMSrel, bufOutS, cSamp;
        /// <summary>
        /// Sum of the in-range concentrations of each sample, from SumConcSamp.
        /// </summary>
        public float[] sumC;
        /// <summary>
        /// Divisor that GetConcURO applies to each sample, 1 + sum / 100. It starts at 1 for every
        /// sample.
        /// </summary>
        public float[] kNorSamp;
        public string[] samplNam;

        /// <summary>
        /// Raw readings per sample, one string column per element named after dtAnProg column i +
        /// 1.
        /// </summary>
        public DataTable[] dtMeasSampl;
        /// <summary>
        /// Exclusion marks per sample, with the same shape as dtMeasSampl; a cell of "1" leaves
        /// that reading out of every mean.
        /// </summary>
        public DataTable[] dtMSDel;
        public DataRowCollection MSRows;
        /// <summary>
        /// Table bound to the grid. Column 0 holds the one-based sample number on header rows and
        /// is empty on measurement rows, column 1 holds the sample name or measurement number, and
        /// column i + 2 holds element i.
        /// </summary>
        public DataTable dtTmpMS;

        private DataTable dtBlank;
        private GridControl gcMeasSampl;
        public DevExpress.XtraGrid.Views.Grid.GridView gvMeasSampl;
        private System.ComponentModel.Container components = null;

		public FmMeasSampl()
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FmMeasSampl));
            this.gcMeasSampl = new DevExpress.XtraGrid.GridControl();
            this.gvMeasSampl = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gcMeasSampl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMeasSampl)).BeginInit();
            this.SuspendLayout();
            // 
            // gcMeasSampl
            // 
            this.gcMeasSampl.EmbeddedNavigator.Name = "";
            this.gcMeasSampl.Location = new System.Drawing.Point(0, 0);
            this.gcMeasSampl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gcMeasSampl.LookAndFeel.UseWindowsXPTheme = false;
            this.gcMeasSampl.MainView = this.gvMeasSampl;
            this.gcMeasSampl.Name = "gcMeasSampl";
            this.gcMeasSampl.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.gcMeasSampl.Size = new System.Drawing.Size(360, 208);
            this.gcMeasSampl.Styles.AddReplace("Preview", new DevExpress.Utils.ViewStyleEx("Preview", "Grid", new System.Drawing.Font("Arial", 8F), "", true, true, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(196)), ((System.Byte)(252)), ((System.Byte)(244))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("FooterPanel", new DevExpress.Utils.ViewStyleEx("FooterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("GroupButton", new DevExpress.Utils.ViewStyleEx("GroupButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("FilterCloseButton", new DevExpress.Utils.ViewStyleEx("FilterCloseButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Black, System.Drawing.Color.FromArgb(((System.Byte)(104)), ((System.Byte)(138)), ((System.Byte)(131))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcMeasSampl.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcMeasSampl.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(214)), ((System.Byte)(200))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(142)), ((System.Byte)(198)), ((System.Byte)(187))), System.Drawing.Drawing2D.LinearGradientMode.Vertical));
            this.gcMeasSampl.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(214)), ((System.Byte)(200))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(142)), ((System.Byte)(198)), ((System.Byte)(187))), System.Drawing.Drawing2D.LinearGradientMode.Vertical));
            this.gcMeasSampl.Styles.AddReplace("FixedLine", new DevExpress.Utils.ViewStyleEx("FixedLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(2)), ((System.Byte)(74)), ((System.Byte)(66))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("GroupPanel", new DevExpress.Utils.ViewStyleEx("GroupPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(44)), ((System.Byte)(78)), ((System.Byte)(71))), System.Drawing.Color.White, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("Empty", new DevExpress.Utils.ViewStyleEx("Empty", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("GroupFooter", new DevExpress.Utils.ViewStyleEx("GroupFooter", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(146)), ((System.Byte)(202)), ((System.Byte)(194))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("GroupRow", new DevExpress.Utils.ViewStyleEx("GroupRow", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Silver, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("ColumnFilterButton", new DevExpress.Utils.ViewStyleEx("ColumnFilterButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(222)), ((System.Byte)(237)), ((System.Byte)(232))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(178))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("FocusedCell", new DevExpress.Utils.ViewStyleEx("FocusedCell", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("OddRow", new DevExpress.Utils.ViewStyleEx("OddRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal));
            this.gcMeasSampl.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.FromArgb(((System.Byte)(10)), ((System.Byte)(10)), ((System.Byte)(138))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.Color.LemonChiffon, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("Row", new DevExpress.Utils.ViewStyleEx("Row", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled, System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("FilterPanel", new DevExpress.Utils.ViewStyleEx("FilterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(14)), ((System.Byte)(48)), ((System.Byte)(41))), System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcMeasSampl.Styles.AddReplace("RowSeparator", new DevExpress.Utils.ViewStyleEx("RowSeparator", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled, System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.LightSeaGreen, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.Styles.AddReplace("DetailTip", new DevExpress.Utils.ViewStyleEx("DetailTip", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(225))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasSampl.TabIndex = 0;
            this.gcMeasSampl.Text = "gcMeasSampl";
            this.gcMeasSampl.DoubleClick += new System.EventHandler(this.gcMeasSampl_DoubleClick);
            this.gcMeasSampl.Click += new System.EventHandler(this.gcMeasSampl_Click);
            // 
            // gvMeasSampl
            // 
            this.gvMeasSampl.GridControl = this.gcMeasSampl;
            this.gvMeasSampl.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gvMeasSampl.GroupPanelText = "";
            this.gvMeasSampl.Name = "gvMeasSampl";
            this.gvMeasSampl.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gvMeasSampl.OptionsCustomization.AllowFilter = false;
            this.gvMeasSampl.OptionsCustomization.AllowSort = false;
            this.gvMeasSampl.OptionsDetail.AllowZoomDetail = false;
            this.gvMeasSampl.OptionsDetail.EnableMasterViewMode = false;
            this.gvMeasSampl.OptionsDetail.SmartDetailExpand = false;
            this.gvMeasSampl.OptionsNavigation.AutoFocusNewRow = true;
            this.gvMeasSampl.OptionsView.ColumnAutoWidth = false;
            this.gvMeasSampl.OptionsView.ShowFilterPanel = false;
            this.gvMeasSampl.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvMeasSampl_RowCellStyle);
            this.gvMeasSampl.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvMeasSampl_ShowingEditor);
            this.gvMeasSampl.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvMeasSampl_CellValueChanging);
            this.gvMeasSampl.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvMeasSampl_CellValueChanged);
            this.gvMeasSampl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvMeasSampl_KeyDown);
            this.gvMeasSampl.MouseDown += new MouseEventHandler(this.gvMeasSampl_MouseDown);
            // 
            // FmMeasSampl
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 206);
            this.Controls.Add(this.gcMeasSampl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FmMeasSampl";
            this.Text = "MeasSampl";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FmMeasSampl_Closing);
            this.SizeChanged += new System.EventHandler(this.FmMeasSampl_SizeChanged);
            this.Load += new System.EventHandler(this.MeasSampl_Load);
            this.Activated += new System.EventHandler(this.FmMeasSampl_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.gcMeasSampl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMeasSampl)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

		private void MeasSampl_Load(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Prepares the form for the current program. It must run after Owner is set and before any
        /// handler, because it allocates every per-sample and per-element array and the display
        /// table.
        /// </summary>
        public void fmMeasSampl_Fill()
        {
            MainFm f = (MainFm)Owner;

            // Sets the caption strings first, because the title below uses strSmplPr.
            adjustCulture();
            
            int i, colcnt;

            int nE = f.fmAnProg.anProg.nEl;
            this.Text = strSmplPr + f.SplitNamAP(f.fmAnProg.anProg.filNamAP);

            for (i = 0; i < nE; i++)
            {
                // Unless fMetFill is 1, each non-comparison element gets fCoefSeek = 1, which
                // stops GetConc from reloading the fragment coefficients kA into apc.
                if (f.fMetFill != 1)
                {
                    if (f.fmAnProg.anProg.IsElCompare(i) == 0) 
                    {
                        f.fmAnProg.anProg.fCoefSeek[i] = 1;
                        if (f.fmAnProg.anProg.apOrd[i] == 0) f.fmMeasAP.CalcAB(i); else f.fmMeasAP.approx(i);
                    }
                }
            }

            // The arrays are allocated before creat_dtMeasSampl runs, because it writes nSMeas[0]
            // and nSMeas[1].
            dtTmpMS = new DataTable();

            nSMeas = new int[MAXSAMP];
            nStac = new int[nE+1];
            indStac = new int[nE+1];
            sMS = new float[nE+1];
            sMSabs = new float[nE+1];
            sMSrel = new float[nE+1];
            // The second dimension of 51 matches the recursion stack depth that GetConc limits
            // with nStac < 49.
            kMul = new float[nE, 51];
            conc = new float[nE, 51];
            datMS = new float[MAXSAMP, nE];
            datMSabs = new float[MAXSAMP, nE];
            datMSrel = new float[MAXSAMP, nE];
            bufMS = new float[MAXSAMP, nE];
            bufMSabs = new float[MAXSAMP, nE];
            bufMSrel = new float[MAXSAMP, nE];
            bufOutS = new float[MAXSAMP, nE];
            cSamp = new float[MAXSAMP, nE];
            MSDel = new int[MAXSAMP, nE];
            samplNam = new string[MAXSAMP];
            sumC = new float[MAXSAMP];
            kNorSamp = new float[MAXSAMP];

            // A divisor of 1 leaves concentrations unchanged until GetConcURO sets a real value.
            for (i = 0; i < MAXSAMP; i++) kNorSamp[i] = 1.0f;

            // The raw tables are created only once; they survive refills until the form closes and
            // f.dtMSampCreated goes back to 0.
            if (f.dtMSampCreated == 0) 
            {
                creat_dtMeasSampl();
            }
            // MSRows aliases the rows of dtTmpMS, so MSRows.Clear() in Form_dtTmpRows empties the
            // bound table.
            MSRows = dtTmpMS.Rows;

            dtTmpMS.Columns.Add(new DataColumn("N", typeof(string)));
            dtTmpMS.Columns.Add(new DataColumn(strSmpl, typeof(string)));

            f.fmAnProg.anProg.CreatArrC();
            f.fmMeasAP.InitEtCom();

            // Element columns copy the names of dtAnProg columns from index 1 on, so grid column i
            // + 2 is element i.
            for (i = 0; i < nE; i++)
            {
                string s = f.fmAnProg.anProg.dtAnProg.Columns[i + 1].ToString();
                dtTmpMS.Columns.Add(new DataColumn(s, typeof(string)));
            }

            // Width covers at most 14 element columns plus the two leading ones. For nE = 5 it is
            // 62*5 + 60 + 62 + 2 = 434 pixels.
            colcnt = nE;
            if (nE >= 14) colcnt = 14;
            Size = new Size(COLWIDH * colcnt + (COLWIDH - 2) + 62 + 2, 180 + 20 * nSamp);
            // Height grows by 20 per sample. With 20 samples 180 + 400 = 580 exceeds 560, and the
            // window is cut to 500.
            if (this.Height > 560) this.Height = 500;
            gcMeasSampl.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);

            // Runs the calibration step for every element, CalcAB for order 0 and approx
            // otherwise, before any concentration is computed.
            for (i = 0; i < f.fmAnProg.anProg.nEl; i++)
            {
                if (f.fmAnProg.anProg.apOrd[i] == 0) f.fmMeasAP.CalcAB(i); else f.fmMeasAP.approx(i);
            }

            Form_dtTmpRows();
            gcMeasSampl.DataSource = dtTmpMS;
            // The number column gets 20 pixels, and columns 1 to nE get COLWIDH each.
            gvMeasSampl.Columns[0].Width = 20;
            
            for (i = 1; i <= nE; i++) 
            {
                gvMeasSampl.Columns[i].Width = COLWIDH;
            }

            nSampSendDb = 0;
            Form_dtTmpRows();
			
        }

        /// <summary>
        /// Makes the raw and exclusion tables for samples 0 and 1, each with one empty row. That
        /// row is the trailing row that nSMeas counts but the averaging loops skip.
        /// </summary>
        public void creat_dtMeasSampl()
        {
            MainFm f = (MainFm)Owner;

            dtMeasSampl = new DataTable[MAXSAMP];
            dtMSDel = new DataTable[MAXSAMP];

            dtMeasSampl[0] = new DataTable();
            dtMeasSampl[1] = new DataTable();
            dtMSDel[0] = new DataTable();
            dtMSDel[1] = new DataTable();

            for (int j = 0; j <= 1; j++)
            {
                for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
                {
                    string s = f.fmAnProg.anProg.dtAnProg.Columns[i + 1].ToString();
                    dtMeasSampl[j].Columns.Add(new DataColumn(s, typeof(string)));
                    dtMSDel[j].Columns.Add(new DataColumn(s, typeof(string)));
                }

                // The empty string array adds a row of null cells, one per element.
                dtMeasSampl[j].Rows.Add(new string[f.fmAnProg.anProg.nEl]);
                dtMSDel[j].Rows.Add(new string[f.fmAnProg.anProg.nEl]);
            }
            // A count of 1 means no readings yet, since only the trailing empty row exists.
            nSMeas[0] = 1;
            nSMeas[1] = 1;
            nSamp = 1;

            // Tells MainFm the tables exist, so fmMeasSampl_Fill will not recreate them.
            f.dtMSampCreated = 1;
        }

        /// <summary>
        /// Adds the raw and exclusion tables for sample ns with the same columns and a single empty
        /// row. ns must be below MAXSAMP.
        /// </summary>
        public void Add_dtMeasSampl(int ns)
        {
            MainFm f = (MainFm)Owner;

            dtMeasSampl[ns] = new DataTable();
            dtMSDel[ns] = new DataTable();

            for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
            {
                string s = f.fmAnProg.anProg.dtAnProg.Columns[i + 1].ToString();
                dtMeasSampl[ns].Columns.Add(new DataColumn(s, typeof(string)));
                dtMSDel[ns].Columns.Add(new DataColumn(s, typeof(string)));
            }
            dtMeasSampl[ns].Rows.Add(new string[f.fmAnProg.anProg.nEl]);
            dtMSDel[ns].Rows.Add(new string[f.fmAnProg.anProg.nEl]);
            nSMeas[ns] = 1;
        }

        /// <summary>
        /// Sums the concentrations of sample ns over the non-comparison elements. It counts an
        /// element only if its range check passes: distrEl[0, j] of 0 means no limit, otherwise the
        /// value must lie in (distrEl[1, j], distrEl[0, j]].
        /// </summary>
        public float SumConcSamp(int ns)
        {
            MainFm f = (MainFm)Owner;

            float sM = 0.0f, conc_f = 0.0f;

            for (int j = 0; j < f.fmAnProg.anProg.nEl; j++)
            {
                if (f.fmAnProg.anProg.IsElCompare(j) == 1) continue;

                for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
                {
                    // The recursion stacks and correction divisors are reset before each top-level
                    // GetConc call, because GetConc adds into kMul and raises nStac.
                    this.nStac[i] = 0;
                    for (int k = 0; k <= 50; k++) kMul[i, k] = 0.0f;
                }
                conc_f = GetConc(ns, GetAverSampEl(ns, j, 0), j);
                // NaN concentrations are dropped from the sum.
                if (!Single.IsNaN(conc_f))
                if (f.fmAnProg.anProg.IsElCompare(j) == 0 && (f.fmAnProg.anProg.distrEl[0, j] == 0.0f ||
                    conc_f > f.fmAnProg.anProg.distrEl[1, j] && conc_f <= f.fmAnProg.anProg.distrEl[0, j])) sM += conc_f;
            }
            return sM;
        }

        /// <summary>
        /// Concentration of element el in sample nSmpl, divided by the sample's normalising factor.
        /// For example, a sum of 20 gives a divisor of 1.2, so 12 becomes 10. The factor is stored
        /// in kNorSamp so that later GetConc calls apply it to influencing elements.
        /// </summary>
        public float GetConcURO(int nSmpl, float s, int el)
        {
            MainFm f = (MainFm)Owner;
            
            this.kNorSamp[nSmpl] = 1.0f + this.SumConcSamp(nSmpl) / 100.0f;
            float conc = GetConc(nSmpl, GetAverSampEl(nSmpl, el, 0), el);
            return conc / this.kNorSamp[nSmpl];

        }
        
        /// <summary>
        /// Rebuilds dtTmpMS from the raw tables. It adds a header row for each sample and, under
        /// the sample in nOpenRow, one row per stored row of that sample. It then calls AverageMS
        /// to fill the header rows, accepts changes so that edited cells can later be told apart
        /// from their Original version, and restores focus.
        /// </summary>
        public void Form_dtTmpRows() 
        {
            MainFm f = (MainFm)Owner;

            int fShCon = f.fmAnProg.anProg.fShConMeaStr;
            float[] s = new float[f.fmAnProg.anProg.nEl];
            ColumnView view = gcMeasSampl.MainView as ColumnView;

            this.MSRows.Clear();
            this.nRowTmpMS = 0;
            int nS, n, i;
            float datBsBp, conc_f;

            // MSDel[j, i] starts at 1 and drops to 0 as soon as one reading is not marked "1". A
            // sample with no readings keeps 1.
            for (i = 0; i < f.fmAnProg.anProg.nEl; i++)
            {
                for (int j = 0; j < this.nSamp; j++)
                {
                    this.MSDel[j, i] = 1;
                    for (int ii = 0; ii < this.nSMeas[j] - 1; ii++)
                        if (this.dtMSDel[j].Rows[ii][i].ToString() != "1") this.MSDel[j, i] = 0;
                }
            }

            // The loop runs to nSamp inclusive, so one more numbered header row follows the last
            // sample.
            for (i = 0; i <= this.nSamp; i++)
            {
                n = 0;

                dtTmpMS.Rows.Add(new string[f.fmAnProg.anProg.nEl + 2]);
                dtTmpMS.Rows[nRowTmpMS][1] = samplNam[i];
                dtTmpMS.Rows[nRowTmpMS][0] = Convert.ToString(i + 1);
                nRowTmpMS++;

                // Only the expanded sample gets measurement rows. Its header sits at grid row i,
                // because every sample before it is collapsed.
                if (nOpenRow == i)
                {
                    nS = this.nSMeas[i];
                    n = 0;
                    // nS rows are added, but the last one stays empty, because the last raw row is
                    // the blank trailing row.
                    while (n < nS)
                    {
                        dtTmpMS.Rows.Add(new string[f.fmAnProg.anProg.nEl + 2]);
                        dtTmpMS.Rows[nRowTmpMS][1] = Convert.ToString(n + 1);
                        datBsBp = 0.0f;
                        for (int ii = 0; ii < f.fmAnProg.anProg.nEl; ii++)
                        {
                            int fCompEl = f.fmAnProg.anProg.IsElCompare(ii);
                            if (n < nS - 1)
                            {
                                float fl = Convert.ToSingle(this.dtMeasSampl[i].Rows[n][ii]);
                                // Reads the same measurement's comparison element, whose column is
                                // elCompare[ii]. A value of 0 or less becomes 1, so the division
                                // never uses zero. For example, 300 with a reference of 150 gives
                                // a relative value of 2.
                                float flBp = Convert.ToSingle(this.dtMeasSampl[i].Rows[n][f.fmAnProg.anProg.elCompare[ii]]);

                                if (flBp <= 0) flBp = 1.0f;
                                
                                float flIFM = fl / flBp;
                                float flAbs = fl;

                                // For absolute elements the divisor is forced to 1. Comparison
                                // elements keep their raw value.
                                if (f.fmAnProg.anProg.fAbs[ii] == 1) flBp = 1.0f;
                                if (fCompEl == 0) fl = fl / flBp;

                                // With fCtrlEt2 each of the three forms gets its own linear
                                // correction, using the mulShRec and addShRec pairs.
                                if (f.fmAnProg.anProg.fCtrlEt2 == 1 && fCompEl == 0)
                                {
                                    fl = fl * f.fmAnProg.anProg.mulShRec[ii] + f.fmAnProg.anProg.addShRec[ii];
                                    flAbs = flAbs * f.fmAnProg.anProg.mulShRecAbs[ii] + f.fmAnProg.anProg.addShRecAbs[ii];
                                    flIFM = flIFM * f.fmAnProg.anProg.mulShRecRel[ii] + f.fmAnProg.anProg.addShRecRel[ii];
                                }

                                if (fCompEl == 0)
                                {
                                    float flInt = 0.0f;
                                    // On a log scale all three forms become base-10 logarithms,
                                    // matching what AverageMS and GetAverSampEl compute for the
                                    // means.
                                    if (f.fmAnProg.anProg.fScaleLog == 0)
                                    {
                                        flInt = fl;
                                    }
                                    else
                                    {
                                        double tempD = System.Math.Log(Convert.ToDouble(fl), 10);
                                        flInt = Convert.ToSingle(tempD);
                                        tempD = System.Math.Log(Convert.ToDouble(flAbs), 10);
                                        flAbs = Convert.ToSingle(tempD);
                                        tempD = System.Math.Log(Convert.ToDouble(flIFM), 10);
                                        flIFM = Convert.ToSingle(tempD);
                                    }
                                    // In intensity mode the cell gets the transformed value
                                    // directly. In concentration mode the cell is filled in the
                                    // second pass below.
                                    if (f.fmAnProg.anProg.fShConMeaStr == 0) dtTmpMS.Rows[nRowTmpMS][ii + 2] = flInt;
                                    else
                                    {
                                        for (int j = 0; j < f.fmAnProg.anProg.nEl; j++)
                                        {
                                            this.nStac[j] = 0;
                                            for (int k = 0; k <= 50; k++) kMul[j, k] = 0.0f;
                                        }
                                        conc_f = GetConcMeaStr(i, flInt, ii);
                                        if (!Single.IsNaN(conc_f))
                                        if (f.fmAnProg.anProg.distrEl[0, ii] == 0.0f ||
                                            conc_f > f.fmAnProg.anProg.distrEl[1, ii] &&
                                            conc_f <= f.fmAnProg.anProg.distrEl[0, ii]) datBsBp += conc_f;
                                    }
                                    // The row's values are stored per element so that
                                    // GetConcMeaStr can read influencing elements of the same
                                    // measurement.
                                    this.sMS[ii] = flInt;
                                    this.sMSabs[ii] = flAbs;
                                    this.sMSrel[ii] = flIFM;
                                }
                                else
                                    dtTmpMS.Rows[nRowTmpMS][ii + 2] = fl;
                            }
                        }
                        // A second pass is needed because an element's concentration can depend on
                        // other elements' sMSabs and sMSrel, which are complete only after the
                        // first pass has covered the whole row.
                        if (f.fmAnProg.anProg.fShConMeaStr == 1)
                        {
                            for (int ii = 0; ii < f.fmAnProg.anProg.nEl; ii++)
                            {
                                if (n < nS - 1 && f.fmAnProg.anProg.IsElCompare(ii) == 0)
                                {
                                    for (int j = 0; j < f.fmAnProg.anProg.nEl; j++)
                                    {
                                        this.nStac[j] = 0;
                                        for (int k = 0; k <= 50; k++) kMul[j, k] = 0.0f;
                                    }
                                    conc_f = this.GetConcMeaStr(i, this.sMS[ii], ii);
                                    // Concentrations of elements with fURO set and fAbs clear are
                                    // divided by the sample's kNorSamp, as on the header rows.
                                    if ((f.fmAnProg.anProg.fURO[ii] == 1) && (f.fmAnProg.anProg.fAbs[ii] == 0))
                                        conc_f /= this.kNorSamp[i];
                                    if (Single.IsNaN(conc_f)) dtTmpMS.Rows[nRowTmpMS][ii + 2] = "";
                                    else dtTmpMS.Rows[nRowTmpMS][ii + 2] = conc_f;
                                }
                            }
                        }

                        nRowTmpMS++;
                        n++;
                    }
                }
            }
            // AverageMS needs nRowTmpMS and the header rows that were just added.
            this.AverageMS();
            dtTmpMS.AcceptChanges();
            view.FocusedRowHandle = this.rowFocusInd;
        }

        /// <summary>
        /// Fills the header rows of dtTmpMS. For each sample and element it averages the included
        /// readings into bufMS, bufMSabs and bufMSrel, then writes either that mean, a
        /// concentration or, in sigma mode, the coefficient of variation. The grid is bound to
        /// dtBlank during the rewrite and rebound to dtTmpMS at the end.
        /// </summary>
        public void AverageMS()
        {
            MainFm f = (MainFm)Owner;

            gcMeasSampl.DataSource = dtBlank;
            int fShConProb = f.fmAnProg.anProg.fShConProbStr;

            int ns, i, nn, fCompEl;
            float flBp;

            for (ns = 0; ns < this.nSamp; ns++)
            {
                for (i = 0; i < f.fmAnProg.anProg.nEl; i++)
                {
                    // nn starts at the reading count and loses one for each excluded reading. If
                    // all readings are excluded the sums stay 0, 0/0 gives NaN, and the cell is
                    // later shown empty.
                    nn = this.nSMeas[ns] - 1;
                    fCompEl = f.fmAnProg.anProg.IsElCompare(i);
                    this.bufMS[ns, i] = 0.0f;
                    this.bufMSabs[ns, i] = 0.0f;
                    this.bufMSrel[ns, i] = 0.0f;
                    this.bufOutS[ns, i] = 0.0f;
                    for (int n = 0; n < this.nSMeas[ns] - 1; n++)
                    {
                        this.str = this.dtMSDel[ns].Rows[n][i].ToString();
                        // datMS and its siblings are indexed by measurement only. They are
                        // overwritten for each sample and element, so they hold only the current
                        // pair.
                        this.datMS[n, i] = Convert.ToSingle(this.dtMeasSampl[ns].Rows[n][i]);
                        flBp = Convert.ToSingle(this.dtMeasSampl[ns].Rows[n][f.fmAnProg.anProg.elCompare[i]]);
                        if (flBp <= 0) flBp = 1.0f;
                        this.datMSabs[n, i] = this.datMS[n, i];
                        this.datMSrel[n, i] = this.datMSabs[n, i] / flBp;
                        // Relative division applies only to non-absolute, non-comparison elements,
                        // while datMSrel is always divided.
                        if ((f.fmAnProg.anProg.fAbs[i] == 0) && (fCompEl == 0))
                            this.datMS[n, i] /= flBp;
                        if ((f.fmAnProg.anProg.fCtrlEt2 == 1) && (f.fmAnProg.anProg.IsElCompare(i) == 0))
                        {
                            this.datMS[n, i] = this.datMS[n, i] * f.fmAnProg.anProg.mulShRec[i] + f.fmAnProg.anProg.addShRec[i];
                            this.datMSabs[n, i] = this.datMSabs[n, i] * f.fmAnProg.anProg.mulShRecAbs[i] + f.fmAnProg.anProg.addShRecAbs[i];
                            this.datMSrel[n, i] = this.datMSrel[n, i] * f.fmAnProg.anProg.mulShRecRel[i] + f.fmAnProg.anProg.addShRecRel[i];
                        }
                        // Logarithms are taken only of positive values; others keep their linear
                        // value.
                        if ((f.fmAnProg.anProg.fScaleLog == 1) && fCompEl == 0)
                        {
                            if (this.datMS[n, i] > 0) this.datMS[n, i] = Convert.ToSingle(System.Math.Log(Convert.ToDouble(this.datMS[n, i]), 10));
                            if (this.datMSabs[n, i] > 0) this.datMSabs[n, i] = Convert.ToSingle(System.Math.Log(Convert.ToDouble(this.datMSabs[n, i]), 10));
                            if (this.datMSrel[n, i] > 0) this.datMSrel[n, i] = Convert.ToSingle(System.Math.Log(Convert.ToDouble(this.datMSrel[n, i]), 10));
                        }
                        // A "1" in the exclusion table keeps the reading out of the sum.
                        if (this.str != "1")
                        {
                            this.bufMS[ns, i] += this.datMS[n, i];
                            this.bufMSabs[ns, i] += this.datMSabs[n, i];
                            this.bufMSrel[ns, i] += this.datMSrel[n, i];
                        }
                        else nn--;
                    }
                    this.bufMS[ns, i] /= nn;
                    this.bufMSabs[ns, i] /= nn;
                    this.bufMSrel[ns, i] /= nn;
                }
            }
            
            // Sigma is recomputed only when it is shown.
            if (fShSigma == 1) this.GetSigma();
            
            for (ns = 0; ns < this.nSamp; ns++)
            {
                // The sums are refreshed here, but header cells for URO elements call GetConcURO,
                // which recomputes the sum itself.
                this.sumC[ns] = this.SumConcSamp(ns);
            }

            for (i = 0; i < f.fmAnProg.anProg.nEl; i++)
            {
                for (int k = 0; k < this.nRowTmpMS; k++)
                {
                    // Only header rows have a number in column 0. That number is one-based, hence
                    // the ns2 - 1 below.
                    if (dtTmpMS.Rows[k][0].ToString() != "")
                    {
                        int ns2 = Convert.ToInt32(dtTmpMS.Rows[k][0]);
                        if (fShSigma == 0)
                        {
                            float conc2 = this.bufMS[ns2 - 1, i];
                            if (ns2 <= this.nSamp)
                            if (f.fmAnProg.anProg.IsElCompare(i) == 0)
                            {
                                if (!Single.IsNaN(conc2))
                                {
                                    // With concentrations off, the shown value is the mean plus
                                    // apu-weighted means of the influencing elements whose fConcEq
                                    // is 0. fAbs selects the absolute or relative mean of the
                                    // influencing element.
                                    if (fShConProb == 0)
                                    {
                                        for (int j = 0; j < f.fmAnProg.anProg.numEfEl[i]; j++)
                                            if (f.fmAnProg.anProg.indEfEl[j, i] > 0 &&(f.fmAnProg.anProg.fConcEq[j, i] == 0))
                                                if (f.fmAnProg.anProg.fAbs[i] == 0)
                                                    conc2 += f.fmMeasAP.apu[j, i] * this.bufMSrel[ns2 - 1, f.fmAnProg.anProg.indEfEl[j, i] - 1];
                                                else
                                                    conc2 += f.fmMeasAP.apu[j, i] * this.bufMSabs[ns2 - 1, f.fmAnProg.anProg.indEfEl[j, i] - 1];
                                    }
                                    // With concentrations on, the stacks are reset and the mean is
                                    // converted. URO elements that are not absolute go through
                                    // GetConcURO.
                                    if (fShConProb == 1) 
                                    {
                                        for (int j2 = 0; j2 < f.fmAnProg.anProg.nEl; j2++)
                                        {
                                            this.nStac[j2] = 0;
                                            for (int l = 0; l <= 50; l++) kMul[j2, l] = 0.0f;
                                        }
                                        if (f.fmAnProg.anProg.fURO[i] == 1 && f.fmAnProg.anProg.fAbs[i] == 0)
                                            cSamp[ns2 - 1, i] = GetConcURO(ns2 - 1, conc2, i);
                                        else cSamp[ns2 - 1, i] = GetConc(ns2 - 1, conc2, i);
                                        conc2 = cSamp[ns2 - 1, i];
                                    }
                                    dtTmpMS.Rows[k][i + 2] = conc2;
                                }
                                else dtTmpMS.Rows[k][i + 2] = "";
                            }
                            else
                            {
                                // Comparison elements show their mean intensity, even in
                                // concentration mode.
                                if (!Single.IsNaN(this.bufMS[ns2 - 1, i])) dtTmpMS.Rows[k][i + 2] = this.bufMS[ns2 - 1, i];
                                else dtTmpMS.Rows[k][i + 2] = "";
                            }
                        }
                        else
                        {
                            if (ns2 <= this.nSamp) dtTmpMS.Rows[k][i + 2] = Sigma[ns2 - 1, i];
                            else dtTmpMS.Rows[k][i + 2] = "";
                        }
                        // Inactive elements are blanked unless IsElCompOnly reports them as used
                        // only for comparison.
                        if ((f.fmAnProg.anProg.fActivEl[i] == 0) & (f.fmAnProg.anProg.IsElCompOnly(i) == 0)) 
                            dtTmpMS.Rows[k][i + 2] = "";
                    }
                }
            }
            gcMeasSampl.DataSource = dtTmpMS;
        }

        /// <summary>
        /// Concentration of element el for one measurement row, using sMS, sMSabs and sMSrel
        /// instead of sample means. It follows the same stack discipline as GetConc: a frame is
        /// taken from nStac on entry and indStac is lowered on return, so callers must zero nStac
        /// and kMul first. Comparison elements return 0.
        /// </summary>
        public float GetConcMeaStr(int nSmpl, float s, int el)
        {
            MainFm f = (MainFm)Owner;

            if (f.fmAnProg.anProg.IsElCompare(el) == 1) return 0.0f;

            int indCon = f.fmAnProg.anProg.indCtrlEt;

            // Adds apu-weighted intensities of influencing elements whose fConcEq is 0, using
            // indEfEl - 1 as the index, because 0 in indEfEl means no element.
            for (int i = 0; i < f.fmAnProg.anProg.numEfEl[el]; i++)
                if (f.fmAnProg.anProg.indEfEl[i, el] > 0 &&
                    f.fmAnProg.anProg.fConcEq[i, el] == 0)
                {
                    if (f.fmAnProg.anProg.fAbs[el] == 1)
                        s += f.fmMeasAP.apu[i, el] * sMSabs[f.fmAnProg.anProg.indEfEl[i, el] - 1];
                    else
                        s += f.fmMeasAP.apu[i, el] * sMSrel[f.fmAnProg.anProg.indEfEl[i, el] - 1];
                }

            this.nStac[el]++;
            this.indStac[el] = this.nStac[el];

            try
            {
                // Order 0 is linear: (s - shiftB - shiftCntrlEt) / tgA, where shiftCntrlEt is
                // dropped without fCtrlEt. For example, s = 1.5, shiftB = 0.5 and tgA = 2 give
                // 0.5.
                if (f.fmAnProg.anProg.apOrd[el] == 0)
                    if (f.fmAnProg.anProg.fCtrlEt == 1) this.conc[el, indStac[el]] = (s - f.fmMeasAP.shiftB[el] - f.fmMeasAP.shiftCntrlEt[el]) / f.fmMeasAP.tgA[el];
                    else this.conc[el, indStac[el]] = (s - f.fmMeasAP.shiftB[el]) / f.fmMeasAP.tgA[el];
                else
                {
                    // At least one fragment is tried even when numFrag is 0 or less.
                    int numBands = f.fmAnProg.anProg.numFrag[el] - 1;
                    if (numBands < 0) numBands = 0;

                    // Tries the fragments in order and keeps the first result not above that
                    // fragment's limit kA[4, fr, el]. If no fragment fits, the last fragment's
                    // result remains.
                    for (int fr = 0; fr <= numBands; fr++)
                    {
                        if ((f.fmAnProg.anProg.fCoefSeek[el] == 0))
                            for (int j = 0; j < 4; j++)
                                f.fmMeasAP.apc[j + 1, el] = f.fmAnProg.anProg.kA[j, fr, el];
                        this.conc[el, indStac[el]] = this.GetFragConc(s, el);
                        if (this.conc[el, indStac[el]] <= f.fmAnProg.anProg.kA[4, fr, el]) break;
                    }
                    // Influencing elements with fConcEq of 1 add apw times their own concentration
                    // to the divisor. This is a recursive call on a deeper frame, made only while
                    // that element's depth is below 49.
                    for (int i = 0; i < f.fmAnProg.anProg.numEfEl[el]; i++)
                        if (f.fmAnProg.anProg.indEfEl[i, el] > 0 &&
                            f.fmAnProg.anProg.fConcEq[i, el] == 1)
                            if (this.nStac[f.fmAnProg.anProg.indEfEl[i, el] - 1] < 49)
                            {
                                if (f.fmAnProg.anProg.fAbs[f.fmAnProg.anProg.indEfEl[i, el] - 1] == 1)
                                    s = sMSabs[f.fmAnProg.anProg.indEfEl[i, el] - 1];
                                else
                                {

                                    s = sMSrel[f.fmAnProg.anProg.indEfEl[i, el] - 1];
                                    float kmulc = f.fmMeasAP.apw[i, el] *
                                        this.GetConcMeaStr(nSmpl, s, f.fmAnProg.anProg.indEfEl[i, el] - 1);
                                    if (f.fmAnProg.anProg.fURO[el] == 0 || f.fmAnProg.anProg.fAbs[el] == 1)
                                        this.kMul[el, indStac[el]] += kmulc;
                                    else this.kMul[el, indStac[el]] += kmulc / kNorSamp[nSmpl];
                                }
                            }

                    // The divisor is 1 plus the collected terms. For example, apw = 0.1 and an
                    // influencing concentration of 5 give 1.5, so 3 becomes 2.
                    this.kMul[el, indStac[el]] += 1.0f;
                    this.conc[el, indStac[el]] /= this.kMul[el, indStac[el]];
                }

                // On a log scale, results below 2 are turned back with a power of 10; larger
                // results are kept as they are.
                if (f.fmAnProg.anProg.fScaleLog == 1 && this.conc[el, indStac[el]] < 2.0)
                    this.conc[el, indStac[el]] = Convert.ToSingle(System.Math.Pow(10.0, Convert.ToDouble(this.conc[el, indStac[el]])));
            }
            catch
            {
            }

            // Results are never below 0.0001. If a step above threw, the frame keeps whatever it
            // held before and is still floored.
            if (this.conc[el, indStac[el]] <= 0.0001f)
                this.conc[el, indStac[el]] = 0.0001f;

            float outConc = this.conc[el, indStac[el]];
            this.indStac[el]--;
            return outConc;
        }

        /// <summary>
        /// Concentration of element el for sample nSmpl from the value s. It applies
        /// influencing-element terms, the calibration by order and fragments, the matrix divisor
        /// and the log scale, then floors at 0.0001. It pushes a frame in conc and kMul for el and
        /// pops it on return, so callers must zero nStac and kMul before each top-level call.
        /// Comparison elements return 0.
        /// </summary>
        public float GetConc(int nSmpl, float s, int el)
        {
            MainFm f = (MainFm)Owner;

            if (f.fmAnProg.anProg.IsElCompare(el) == 1) return 0.0f;

            float aver = 0.0f;

            for (int i = 0; i < f.fmAnProg.anProg.numEfEl[el]; i++)
                if (f.fmAnProg.anProg.indEfEl[i, el] > 0 &&
                    f.fmAnProg.anProg.fConcEq[i, el] == 0)
                {
                    // The influencing element's mean is taken in the form that matches fAbs of el,
                    // not of the influencing element.
                    int fAbs = f.fmAnProg.anProg.fAbs[el];
                    aver = GetAverSampEl(nSmpl, f.fmAnProg.anProg.indEfEl[i, el] - 1, fAbs);
                    s += f.fmMeasAP.apu[i, el] * aver;
                }

            this.nStac[el]++;
            this.indStac[el] = this.nStac[el];

            try
            {
                if (f.fmAnProg.anProg.apOrd[el] == 0)
                {
                    if (f.fmAnProg.anProg.fCtrlEt == 1) conc[el, indStac[el]] = (s - f.fmMeasAP.shiftB[el] - f.fmMeasAP.shiftCntrlEt[el]) / f.fmMeasAP.tgA[el];
                    else conc[el, indStac[el]] = (s - f.fmMeasAP.shiftB[el]) / f.fmMeasAP.tgA[el];
                }
                else
                {
                    int numBands = f.fmAnProg.anProg.numFrag[el] - 1;
                    if (numBands < 0) numBands = 0;

                    for (int fr = 0; fr <= numBands; fr++)
                    {
                        if ((f.fmAnProg.anProg.fCoefSeek[el] == 0))
                            for (int j = 0; j < 4; j++)
                                f.fmMeasAP.apc[j + 1, el] = f.fmAnProg.anProg.kA[j, fr, el];
                        conc[el, indStac[el]] = this.GetFragConc(s, el);
                        if (conc[el, indStac[el]] <= f.fmAnProg.anProg.kA[4, fr, el]) break;
                    }
                    // The divisor terms use each influencing element's own fAbs to choose between
                    // the bufMSabs and bufMSrel mean before converting it recursively.
                    for (int i = 0; i < f.fmAnProg.anProg.numEfEl[el]; i++)
                        if (f.fmAnProg.anProg.indEfEl[i, el] > 0 &&
                            f.fmAnProg.anProg.fConcEq[i, el] == 1)
                            if (nStac[f.fmAnProg.anProg.indEfEl[i, el] - 1] < 49)
                                if (f.fmAnProg.anProg.fAbs[f.fmAnProg.anProg.indEfEl[i, el] - 1] == 1)
                                    kMul[el, indStac[el]] += f.fmMeasAP.apw[i, el] *
                                        GetConc(nSmpl, bufMSabs[nSmpl,
                                        f.fmAnProg.anProg.indEfEl[i, el] - 1],
                                        f.fmAnProg.anProg.indEfEl[i, el] - 1);
                                else
                                {
                                    float kmulc = f.fmMeasAP.apw[i, el] *
                                        GetConc(nSmpl, bufMSrel[nSmpl,
                                        f.fmAnProg.anProg.indEfEl[i, el] - 1], f.fmAnProg.anProg.indEfEl[i, el] - 1);
                                    // For URO elements that are not absolute, the influencing
                                    // concentration is scaled by the sample's kNorSamp, which must
                                    // be set beforehand as GetConcURO does.
                                    if (f.fmAnProg.anProg.fURO[el] == 0 || f.fmAnProg.anProg.fAbs[el] == 1)
                                        this.kMul[el, indStac[el]] += kmulc;
                                    else this.kMul[el, indStac[el]] += kmulc / kNorSamp[nSmpl];
                                }
                    this.kMul[el, indStac[el]] += 1.0f;
                    this.conc[el, indStac[el]] /= kMul[el, indStac[el]];
                }

                if (f.fmAnProg.anProg.fScaleLog == 1 && conc[el, indStac[el]] < 2.0)
                    conc[el, indStac[el]] = Convert.ToSingle(System.Math.Pow(10.0, Convert.ToDouble(conc[el, indStac[el]])));
            }
            catch
            {
            }
            if (conc[el, indStac[el]] <= 0.0001f)
                conc[el, indStac[el]] = 0.0001f;

            float outConc = this.conc[el, indStac[el]];
            this.indStac[el]--;
            return outConc;
        }

        /// <summary>
        /// Evaluates af for element el at s using the apc coefficients loaded by the caller. Any
        /// exception gives 0, or the first af result if the exception comes later.
        /// </summary>
        private float GetFragConc(float s, int el)
        {
            MainFm f = (MainFm)Owner;

            float outConc = 0.0f;

            try
            {
                outConc = f.fmMeasAP.af(el, s);
                // With both fCtrlEt and fScaleLog set, approx is rerun for every non-comparison
                // element. The result is then shifted by cOn, the difference between af at
                // gs[indCtrlEt + 1, el] and cEt[indCtrlEt, el].
                if ((f.fmAnProg.anProg.fCtrlEt == 1) && (f.fmAnProg.anProg.fScaleLog == 1))
                {
                    float cOn;
                    for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
                    {
                        if (f.fmAnProg.anProg.IsElCompare(i) == 1) continue;
                        f.fmMeasAP.approx(i);
                    }
                    cOn = f.fmMeasAP.af(el, f.fmMeasAP.gs[f.fmAnProg.anProg.indCtrlEt + 1, el]) - f.fmAnProg.anProg.cEt[f.fmAnProg.anProg.indCtrlEt, el];
                    outConc = f.fmMeasAP.af(el, s) - cOn;
                }
            }
            catch
            {
            }
            return outConc;
        }

        /// <summary>
        /// Fills Sigma[sample, element] with the coefficient of variation in percent: 100 *
        /// sqrt(sum of squared deviations / (n - 1)) / mean, over the included readings. For
        /// example, 9, 10 and 11 give a mean of 10 and a sum of 2, so sqrt(2 / 2) = 1, which is
        /// 10%.
        /// </summary>
        private void GetSigma()
        {
            MainFm f = (MainFm)Owner;

            for (int ns = 0; ns < this.nSamp; ns++)
            {
                for (int el = 0; el < f.fmAnProg.anProg.nEl; el++)
                {
                    int n0 = 0;
                    int fCompEl = f.fmAnProg.anProg.IsElCompare(el);
                    float sigma = 0.0f;
                    float aver = 0.0f;

                    float met, flBp;
                    for (int n = 0; n < this.nSMeas[ns] - 1; n++)
                    {
                        this.str = this.dtMSDel[ns].Rows[n][el].ToString();
                        met = Convert.ToSingle(this.dtMeasSampl[ns].Rows[n][el]);
                        // Uses the same relative scaling and fCtrlEt2 correction as the averages,
                        // but without the log scale. A reference of exactly 0 becomes 1.
                        if ((f.fmAnProg.anProg.fAbs[el] == 0) && (fCompEl == 0))
                        {
                            flBp = Convert.ToSingle(this.dtMeasSampl[ns].Rows[n][f.fmAnProg.anProg.elCompare[el]]);
                            if (flBp == 0.0f) flBp = 1.0f;
                            met /= flBp;
                        }

                        if ((f.fmAnProg.anProg.fCtrlEt2 == 1) && (fCompEl == 0))
                            met = met * f.fmAnProg.anProg.mulShRec[el] + f.fmAnProg.anProg.addShRec[el];
                        if (this.str != "1")
                        {
                            aver += met;
                            n0++;
                        }
                    }
                    // First pass: the mean of the included readings, with n0 counting them.
                    aver /= n0;

                    // Second pass: the transform is repeated for each reading so that its
                    // deviation from the mean can be summed.
                    for (int n = 0; n < this.nSMeas[ns] - 1; n++)
                    {
                        this.str = this.dtMSDel[ns].Rows[n][el].ToString();
                        met = Convert.ToSingle(this.dtMeasSampl[ns].Rows[n][el]);
                        if ((f.fmAnProg.anProg.fAbs[el] == 0) && (fCompEl == 0))
                        {
                            flBp = Convert.ToSingle(this.dtMeasSampl[ns].Rows[n][f.fmAnProg.anProg.elCompare[el]]);
                            if (flBp == 0.0f) flBp = 1.0f;
                            met /= flBp;
                        }

                        if ((f.fmAnProg.anProg.fCtrlEt2 == 1) && (fCompEl == 0))
                            met = met * f.fmAnProg.anProg.mulShRec[el] + f.fmAnProg.anProg.addShRec[el];
                        met -= aver;
                        met *= met;
                        if (this.str != "1") sigma += met;
                    }
                    // n0 - 1 gives the sample standard deviation.
                    n0--;
                    sigma = Convert.ToSingle(System.Math.Sqrt((double)(sigma / n0)));
                    this.Sigma[ns, el] = 100.0f * sigma / aver;
                }
            }
        }

        /// <summary>
        /// Mean of element el in sample nS over the readings not marked "1". With fabs of 0 each
        /// reading is first divided by its comparison element, where 0 becomes 1. The matching
        /// fCtrlEt2 correction and the log scale follow. It returns 0 when MSDel marks every
        /// reading excluded.
        /// </summary>
        private float GetAverSampEl(int nS, int el, int fabs)
        {
            MainFm f = (MainFm)Owner;

            float aver = 0.0f;
            float flBp;
            int n = this.nSMeas[nS] - 1;

            // This check has to come first, because with no included readings n would be 0 and the
            // division would fail.
            if (this.MSDel[nS, el] == 1) return 0.0f;

            for (int i = 0; i < this.nSMeas[nS] - 1; i++)
            {
                string str = this.dtMSDel[nS].Rows[i][el].ToString();
                float fl = Convert.ToSingle(this.dtMeasSampl[nS].Rows[i][el]);
                if (fabs == 0)
                {
                    flBp = Convert.ToSingle(this.dtMeasSampl[nS].Rows[i][
                        f.fmAnProg.anProg.elCompare[el]]);
                    if (flBp == 0.0f) flBp = 1.0f;
                    fl /= flBp;
                }
                if (f.fmAnProg.anProg.fCtrlEt2 == 1 &&
                    f.fmAnProg.anProg.IsElCompare(el) == 0)
                    if (fabs == 1) fl = fl * f.fmAnProg.anProg.mulShRecAbs[el] + f.fmAnProg.anProg.addShRecAbs[el];
                    else fl = fl * f.fmAnProg.anProg.mulShRecRel[el] + f.fmAnProg.anProg.addShRecRel[el];
                if (f.fmAnProg.anProg.fScaleLog == 1 && fl > 0.0f)
                    fl = Convert.ToSingle(System.Math.Log(Convert.ToDouble(fl), 10));
                if (str != "1") aver += fl;
                else n--;
            }
            aver /= n;
            return aver;
        }

        /// <summary>
        /// Colours the cells. Excluded measurement cells use Style1, and header rows use Style2.
        /// When range checking is on in concentration mode, a value outside (distrEl[1],
        /// distrEl[0]] switches to Style3; so does any element whose upper limit is below 0 or
        /// above 100.
        /// </summary>
        private void gvMeasSampl_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            MainFm f = (MainFm)Owner;

            int i = e.RowHandle;
            int j = e.Column.VisibleIndex;
            // Measurement rows have an empty column 0. Their sample and reading index come from
            // walking up to the header row.
            if (this.dtTmpMS.Rows[i][0].ToString() == "")
            {
                if (j > 1)
                    if (this.dtMSDel[this.GetTabRowNum(i, "tab")]
                        .Rows[this.GetTabRowNum(i, "row") - 1][j - 2].ToString() == "1")
                        e.CellStyle = this.gcMeasSampl.Styles["Style1"];
            }
            else
            {
                e.CellStyle = this.gcMeasSampl.Styles["Style2"];
                if (f.fmAnProg.anProg.fDistrEl == 1 && f.fmAnProg.anProg.fShConProbStr == 1)
                {
                    if (j > 2)
                    {
                        int tabInd = this.GetTabRowNum(i, "tab");
                        float valc = 0.0f;
                        try
                        {
                            // A blank or non-numeric cell leaves valc at 0.
                            valc = Convert.ToSingle(dtTmpMS.Rows[i][j].ToString());
                        }
                        catch
                        {
                        }
                        if (f.fmAnProg.anProg.distrEl[0, j - 2] == 0.0f || valc > f.fmAnProg.anProg.distrEl[1, j - 2] && valc <= f.fmAnProg.anProg.distrEl[0, j - 2])
                            e.CellStyle = this.gcMeasSampl.Styles["Style2"];
                        else e.CellStyle = this.gcMeasSampl.Styles["Style3"];
                    }
                }
                if (j > 2 && (f.fmAnProg.anProg.distrEl[0, j - 2] < 0.0f ||
                    f.fmAnProg.anProg.distrEl[0, j - 2] > 100.0f))
                    e.CellStyle = this.gcMeasSampl.Styles["Style3"];
            }
        }
        private void gcMeasSampl_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Walks up from row to the nearest header row or to row 0. With "tab" it returns that
        /// header's zero-based sample index; otherwise it returns the number of steps, which is the
        /// one-based position of the measurement. For example, with sample 1 open at row 1, row 3
        /// gives tab 1 and position 2.
        /// </summary>
        private int GetTabRowNum(int row, string kind)
        {
            int n = 0;
            while (true)
            {
                if (this.dtTmpMS.Rows[row][0].ToString() != "" || row == 0) break;
                row--;
                n++;
            }
            if (kind == "tab") return Convert.ToInt32(dtTmpMS.Rows[row][0]) - 1;
            else return n;
        }

        /// <summary>
        /// Left click on a header expands, switches or collapses a sample, and left click on a
        /// measurement only records it. Right click toggles exclusion marks. All cases except the
        /// recording rebuild the grid.
        /// </summary>
        private void gcMeasSampl_Click(object sender, EventArgs e)
        {
            MainFm f = (MainFm)Owner;
            
            f.fMeasSamplCreated = 1;
            f.dtMSampCreated = 1;

            if (mouseButton == "Left")
            {
                // The mouse position is turned into grid coordinates to find the row that was
                // clicked.
                GridHitInfo hitInfo = gvMeasSampl.CalcHitInfo((sender as Control).PointToClient(Control.MousePosition));
                if (hitInfo.InRow == true)
                {
                    if (dtTmpMS.Rows[hitInfo.RowHandle][0].ToString() != "")
                    {
                        fMeasChsd = 0;
                        // A header above the open sample has a row handle equal to its sample
                        // index, because nothing above it is expanded.
                        if (nOpenRow > hitInfo.RowHandle)
                        {
                            nOpenRow = hitInfo.RowHandle;
                            rowFocusInd = hitInfo.RowHandle;
                            if (nOpenRow > 0)
                            {
                                try
                                {
                                    f.fmAnProg.Correct_dtReport();
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (nOpenRow < hitInfo.RowHandle)
                        {
                            // A header below the open sample is shifted by the nSMeas rows
                            // inserted under it. For example, if sample 1 is open with nSMeas = 4,
                            // row 6 gives sample 2.
                            nOpenRow = hitInfo.RowHandle - nSMeas[nOpenRow];
                            rowFocusInd = nOpenRow;
                            try
                            {
                                f.fmAnProg.Correct_dtReport();
                            }
                            catch
                            {
                            }
                        }
                        else if (nOpenRow == hitInfo.RowHandle)
                        {
                            // Clicking the open header again collapses it, and in hand-write mode
                            // edited values are saved first.
                            if (f.fmAnProg.anProg.fHandWrite == 1)
                            {
                                for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
                                {
                                    for (int ii = 0; ii < nSMeas[nOpenRow]; ii++)
                                    {
                                        // Only the values typed over: the others are shown transformed.
                                        dtTmpMS.Rows[nOpenRow + 1 + ii].EndEdit();
                                        if (dtTmpMS.Rows[nOpenRow + 1 + ii][i + 2].ToString() != dtTmpMS.Rows[nOpenRow + 1 + ii][i + 2, DataRowVersion.Original].ToString())
                                            dtMeasSampl[nOpenRow].Rows[ii][i] = dtTmpMS.Rows[nOpenRow + 1 + ii][i + 2];
                                    }
                                }
                            }
                            nOpenRow = MANY;
                            rowFocusInd = hitInfo.RowHandle;
                        }
                    }
                    else
                    {
                        // A measurement row only records which reading was picked, and the grid is
                        // not rebuilt.
                        fMeasChsd = 1;
                        nTabToMeas = GetTabRowNum(hitInfo.RowHandle, "tab");
                        nRowToMeas = Convert.ToInt32(dtTmpMS.Rows[hitInfo.RowHandle][1]) - 1;
                        return;
                    }

                    Form_dtTmpRows();
                    // Under Mono a Report grid refilled by Correct_dtReport takes the keyboard.
                    gcMeasSampl.Focus();
                }
            }
            if (mouseButton == "Right")
            {
                int indTab = -1, indRow = -1, indColEl = -1;
                GridHitInfo hitInfo = gvMeasSampl.CalcHitInfo((sender as Control).PointToClient(Control.MousePosition));
                if (hitInfo.InRow == true)
                    if (this.dtTmpMS.Rows[hitInfo.RowHandle][0].ToString() == "")
                    {
                        indTab = GetTabRowNum(hitInfo.RowHandle, "tab");
                        indRow = Convert.ToInt32(this.dtTmpMS.Rows[hitInfo.RowHandle][1]) - 1;
                        // The else below belongs to the column test. A click in the number or name
                        // column toggles the whole reading: it clears every mark if any is set,
                        // otherwise it marks every element.
                        if (hitInfo.InRowCell == true)
                        if (hitInfo.Column.AbsoluteIndex > 1)
                        {
                            // Comparison element cells cannot be excluded on their own.
                            if (f.fmAnProg.anProg.IsElCompare(hitInfo.Column.AbsoluteIndex - 2) == 0)
                            {
                                indColEl = hitInfo.Column.AbsoluteIndex - 2;
                                if (this.dtMSDel[indTab].Rows[indRow][indColEl].ToString() == "1")
                                    this.dtMSDel[indTab].Rows[indRow][indColEl] = "";
                                else this.dtMSDel[indTab].Rows[indRow][indColEl] = "1";
                            }
                        }
                        else
                        {
                            int fDel = 0;
                            for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
                                if (this.dtMSDel[indTab].Rows[indRow][i].ToString() == "1") fDel = 1;
                            
                            if (fDel == 1)
                            {
                                for (int i = 0; i < f.fmAnProg.anProg.nEl; i++)
                                    this.dtMSDel[indTab].Rows[indRow][i] = "";
                            }
                            else
                            {
                                for (int i = 0; i < f.fmAnProg.anProg.nEl; i++) 
                                    this.dtMSDel[indTab].Rows[indRow][i] = "1";
                            }
                            
                        }
                    }
                // Focus goes to the last reading picked with the left button. That is row sample +
                // reading + 1 when no earlier sample is expanded.
                rowFocusInd = nRowToMeas + nTabToMeas + 1;
                
                Form_dtTmpRows();
                gvMeasSampl.InvalidateRow(hitInfo.RowHandle);
            }
        }

        private void FmMeasSampl_Activated(object sender, System.EventArgs e)
        {
            MainFm f = (MainFm)Owner;

            f.nActivForm = 2;
        }

        /// <summary>
        /// Without hand-write only sample names on header rows can be edited. With hand-write only
        /// element cells on measurement rows can be edited.
        /// </summary>
        private void gvMeasSampl_ShowingEditor(object sender, CancelEventArgs e)
        {
            MainFm f = (MainFm)Owner;

            GridView view = sender as GridView;
            if (f.fmAnProg.anProg.fHandWrite == 0)
            {
                if (view.FocusedColumn.ColumnHandle != 1 || this.dtTmpMS.Rows[view.FocusedRowHandle][0].ToString() == "")
                    e.Cancel = true;
            }
            else if (view.FocusedColumn.ColumnHandle < 2 || this.dtTmpMS.Rows[view.FocusedRowHandle][0].ToString() != "")
                e.Cancel = true;
        }

        private void FmMeasSampl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MainFm f = (MainFm)Owner;

            // When confirmation is on, Cancel in the dialog keeps the form open.
            if (f.fShowQuerClosSampl == 1)
                if (MessageBox.Show(clSmpl, strPr +
                f.SplitNamAP(f.fmAnProg.anProg.filNamAP) + spSmpl, MessageBoxButtons.OKCancel) == DialogResult.OK) 
                { }
                else e.Cancel = true;
            if (e.Cancel) return;

            // The flags are cleared only when the form really closes, so the next fmMeasSampl_Fill
            // recreates the raw tables.
            f.fMeasSamplCreated = 0; 
            f.dtMSampCreated = 0;
        }

        private void FmMeasSampl_SizeChanged(object sender, System.EventArgs e)
        {
            gcMeasSampl.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
        }

        private void gvMeasSampl_KeyDown(object sender, KeyEventArgs e)
        {
            MainFm f = (MainFm)Owner;

            // Space marks this form as the active one and calls Start on the owner.
            if (e.KeyCode == Keys.Space)
            {
                f.nActivForm = 2;
                f.Start();
            }
            // F3 switches the header rows between values and coefficients of variation. The group
            // panel caption shows which mode is on, and AverageMS redraws the rows.
            if (e.KeyCode == Keys.F3)
            {
                if (fShSigma == 1)
                {
                    this.fShSigma = 0;
                    this.gvMeasSampl.GroupPanelText = " ";
                }
                else
                {
                    this.fShSigma = 1;
                    this.gvMeasSampl.GroupPanelText = this.cVar;
                }
                this.AverageMS();
            }
        }

        private void gvMeasSampl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) this.mouseButton = "Right";
            if (e.Button == MouseButtons.Left) this.mouseButton = "Left";
        }

        /// <summary>
        /// Converts the edited grid row to a sample index. Below the open sample the row handle is
        /// shifted by that sample's nSMeas rows.
        /// </summary>
        private void gvMeasSampl_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // When nOpenRow is MANY this is false, so the row handle is used as it is.
            if (this.nOpenRow < e.RowHandle)
            {
                nEditRow = e.RowHandle - this.nSMeas[nOpenRow];
                nNamRow = e.RowHandle;
            }

            else
            {
                nEditRow = e.RowHandle;
                nNamRow = nEditRow;
            }
        }

        private void gvMeasSampl_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            MainFm f = (MainFm)Owner;

            // Only name edits in column 1 are stored, into samplNam, which Form_dtTmpRows writes
            // into the header rows.
            if (gvMeasSampl.FocusedColumn.ColumnHandle != 1) return;
            if (f.fmAnProg.anProg.fHandWrite == 0)
                this.samplNam[nEditRow] = Convert.ToString(dtTmpMS.Rows[nNamRow][1]);
            else
                this.samplNam[nEditRow + 1] = Convert.ToString(dtTmpMS.Rows[nNamRow][1]);
        }

        /// <summary>
        /// Fills the caption and prompt strings used by the title, the closing dialog and the sigma
        /// caption.
        /// </summary>
        private void adjustCulture()
        {
            this.strSmplPr = "Samples. Program: ";
            this.strSmpl = "Sample";
            this.clSmpl = "Clear all spectrums of samples?";
            this.strPr = "Program: ";
            this.cVar = "Coefficients of variation %";
            this.spSmpl = ". Spectrums of samples";
        }
	}
}
