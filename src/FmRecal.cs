/*
 * Shows and edits the recalibration data of the analysis program held by the owning MainFm. The
 * lower grid lists the standards with their readings and averages. The upper grid shows each
 * element's shift and factor, plus the Low and High attribute values from the reference and from
 * the previous calibration. fmRecal_Fill runs on Load and builds one reading table and one
 * exclusion-mark table per standard. Form_dtTmpRows then flattens these into the displayed table
 * and calls AverageRecal, which averages the included readings, updates the Low/High arrays on the
 * owner's program and refills the upper grid. Clicks and keys change shared state (the open
 * standard, Low/High arming, exclusion marks, sigma mode) and then rebuild through Form_dtTmpRows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;


namespace MIROTRO
{
	/// <summary>
	/// Element data lives in per-standard tables indexed by standard number, and the bound tables
	/// are rebuilt from them on every click. Edits made in the display therefore survive only if
	/// they are copied back, as the hand-entry branch of gcRecal_Click does.
	/// </summary>
	public class FmRecal : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set to "Left" or "Right" by gvRecal_MouseDown before the grid raises Click, so
        /// gcRecal_Click can tell the buttons apart. It starts as a single space, which matches
        /// neither branch.
        /// </summary>
        public string mouseButton = " ";											
        /// <summary>
        /// Scratch holder for an exclusion mark read from dtRecalDel; several methods reuse it, so
        /// its value means something only right after it is set.
        /// </summary>
        public string str;																			
        /// <summary>
        /// Caption strings are null until adjustCulture fills them; fmRecal_Fill uses them as
        /// column names and row labels.
        /// </summary>
        public string strReclPr;																		
        public string cVar;																		
        public string strNew;																		
        public string strStand;																		
        public string strRef;																		
        public string strAtr;																		
        public string strShft;																		
        public string strLO;																		
        public string strHi;																		
        public string strPrev;																		
        public string strFac;																		
        public string repRef;																		
        public string nhlt;																		

        public bool setHi;       // указатель на правки в Hi
        public bool setLo;       // указатель на правки в Lo

        /// <summary>
        /// 1 while the standards' header rows show coefficients of variation from Sigma instead of
        /// averages; F3 in either grid toggles it.
        /// </summary>
        public int fShSigma;
        public int blank;
        public int fMeasChsd;    // указатель на состояние гр. измерений
        public int nTabToMeas = -1;   // порядковый номер экрана в группе
        public int nRowToMeas = -1;   // порядковый номер наблюдения в группе

        /// <summary>
        /// Sentinel above any row or standard index; nOpenRow equals it when no standard is
        /// expanded.
        /// </summary>
        public const int MANY = 10000;	
        /// <summary>
        /// Width in pixels of each element column; the form is sized by it for up to 14 columns.
        /// </summary>
        public const int COLWIDH = 62;		
        /// <summary>
        /// Capacity for standards: every per-standard array and the table arrays have this many
        /// slots, so at most 50 standards fit.
        /// </summary>
        public const int MAXSAMP = 50;		
        private const double TEN = 10;
            
        public int[] elRecal;			        // индексный массив выбранных элементов
        /// <summary>
        /// Per standard and element, 1 when AverageRecal found no included reading and 0 otherwise.
        /// </summary>
        public int[,] RecalDel;
        /// <summary>
        /// Index of the expanded standard. Every standard above it occupies one header row, so this
        /// is also its header's row handle in gvRecal. Rows below its block are shifted by
        /// nMeasRecal[nOpenRow].
        /// </summary>
        public int nOpenRow = MANY;
        /// <summary>
        /// Row handle that Form_dtTmpRows focuses after each rebuild.
        /// </summary>
        public int rowFocusInd;
        public int err;
        /// <summary>
        /// Number of rows the last Form_dtTmpRows built into dtTmpRecal; AverageRecal scans only
        /// these.
        /// </summary>
        public int nRowTmpRecal = 0;
        public int rowDel = MANY;
        public int colDel = MANY;
        public int fDelElbl = 0;
        public int fClosEnbl = 0;

        /// <summary>
        /// Standard index and grid row of the cell being edited, captured in
        /// gvRecal_CellValueChanging for use in gvRecal_CellValueChanged.
        /// </summary>
        public int nEditRow;
        public int nNamRow;
        public int rowNumRecal;

        /// <summary>
        /// Coefficient of variation in percent per standard and element, filled by GetSigma.
        /// </summary>
        public float[,] Sigma = new float[MAXSAMP, AnProg.MAXEL];
        /// <summary>
        /// Per standard and element: midRecal is the displayed average (a ratio in compare mode),
        /// midNotRel the plain average of the readings, and midRef the average of the compare
        /// element's readings.
        /// </summary>
        public float[,] midRecal; 
        public float[,] midNotRel;
        public float[,] midRef;

        /// <summary>
        /// One table per standard, with readings as rows and elements as columns in program order.
        /// dtRecalDel mirrors it cell for cell with marks: "1" excludes a reading from the
        /// averages, "10" and "11" are never toggled and are drawn in Style3, and an empty mark
        /// includes the reading.
        /// </summary>
        public System.Data.DataTable[] dtRecal;
		public System.Data.DataTable[] dtRecalDel;
        /// <summary>
        /// Flattened table bound to gcRecal. Column 0 holds the 1-based standard number on header
        /// rows and is empty on reading rows; column 1 holds the name or reading number; each
        /// element follows from column 2 onward.
        /// </summary>
        private System.Data.DataTable dtTmpRecal;
        /// <summary>
        /// Bound to gcShowRecal, with six fixed rows: Shift, Factor, Reference Low, Reference High,
        /// Previous Low and Previous High.
        /// </summary>
        private System.Data.DataTable dtShowRecal;    	
		/// <summary>
		/// Alias of dtTmpRecal.Rows, cleared at the start of each rebuild.
		/// </summary>
		public System.Data.DataRowCollection RecalRows;
		public System.Data.DataColumnCollection ShRecalCol;
        private DevExpress.XtraGrid.Views.Grid.GridView gvRecal;
        private DevExpress.XtraGrid.GridControl gcRecal;
        public DevExpress.XtraGrid.GridControl gcShowRecal;
        public DevExpress.XtraGrid.Views.Grid.GridView gvShowRecal;
        private System.ComponentModel.Container components = null;
		
		public FmRecal()		
		{
			InitializeComponent();
		}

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

		/// <summary>
		/// Designer layout with gcShowRecal on top and gcRecal below, each carrying its own named
		/// styles. The RowCellStyle handlers pick Style1 to Style6 by name, so renaming a style
		/// here breaks the cell colouring. Mouse, key, edit and form events are wired to the
		/// handlers below.
		/// </summary>
		private void InitializeComponent()
		{
            ResourceManager resources = new ResourceManager(typeof(FmRecal));
            this.gcRecal = new DevExpress.XtraGrid.GridControl();
            this.gvRecal = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcShowRecal = new DevExpress.XtraGrid.GridControl();
            this.gvShowRecal = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gcRecal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvRecal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcShowRecal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvShowRecal)).BeginInit();
            this.SuspendLayout();
            // 
            // gcRecal
            // 
            // 
            // gcRecal.EmbeddedNavigator
            // 
            this.gcRecal.EmbeddedNavigator.Name = "";
            this.gcRecal.Location = new System.Drawing.Point(0, 138);
            this.gcRecal.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gcRecal.LookAndFeel.UseWindowsXPTheme = false;
            this.gcRecal.MainView = this.gvRecal;
            this.gcRecal.Name = "gcRecal";
            this.gcRecal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.gcRecal.Size = new System.Drawing.Size(384, 200);
            this.gcRecal.Styles.AddReplace("Preview", new DevExpress.Utils.ViewStyleEx("Preview", "Grid", new System.Drawing.Font("Arial", 8F), "", true, true, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(196)), ((System.Byte)(252)), ((System.Byte)(244))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Style6", new DevExpress.Utils.ViewStyleEx("Style6", "", System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(157)), ((System.Byte)(241))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Style5", new DevExpress.Utils.ViewStyleEx("Style5", "", System.Drawing.Color.FromArgb(((System.Byte)(138)), ((System.Byte)(167)), ((System.Byte)(251))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("FooterPanel", new DevExpress.Utils.ViewStyleEx("FooterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("GroupButton", new DevExpress.Utils.ViewStyleEx("GroupButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("FilterCloseButton", new DevExpress.Utils.ViewStyleEx("FilterCloseButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Black, System.Drawing.Color.FromArgb(((System.Byte)(104)), ((System.Byte)(138)), ((System.Byte)(131))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcRecal.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(2), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcRecal.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", System.Drawing.Color.Moccasin, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(214)), ((System.Byte)(205))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(142)), ((System.Byte)(198)), ((System.Byte)(187))), System.Drawing.Drawing2D.LinearGradientMode.Vertical));
            this.gcRecal.Styles.AddReplace("FixedLine", new DevExpress.Utils.ViewStyleEx("FixedLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(2)), ((System.Byte)(74)), ((System.Byte)(66))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("GroupPanel", new DevExpress.Utils.ViewStyleEx("GroupPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(44)), ((System.Byte)(78)), ((System.Byte)(71))), System.Drawing.Color.White, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Empty", new DevExpress.Utils.ViewStyleEx("Empty", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("GroupFooter", new DevExpress.Utils.ViewStyleEx("GroupFooter", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(146)), ((System.Byte)(202)), ((System.Byte)(194))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("GroupRow", new DevExpress.Utils.ViewStyleEx("GroupRow", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Silver, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("ColumnFilterButton", new DevExpress.Utils.ViewStyleEx("ColumnFilterButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(178))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("FocusedCell", new DevExpress.Utils.ViewStyleEx("FocusedCell", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("OddRow", new DevExpress.Utils.ViewStyleEx("OddRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(2), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal));
            this.gcRecal.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.FromArgb(((System.Byte)(10)), ((System.Byte)(10)), ((System.Byte)(138))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.Color.LemonChiffon, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("Row", new DevExpress.Utils.ViewStyleEx("Row", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(1), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("FilterPanel", new DevExpress.Utils.ViewStyleEx("FilterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(14)), ((System.Byte)(48)), ((System.Byte)(41))), System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcRecal.Styles.AddReplace("Style4", new DevExpress.Utils.ViewStyleEx("Style4", "", System.Drawing.Color.FromArgb(((System.Byte)(222)), ((System.Byte)(231)), ((System.Byte)(254))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("RowSeparator", new DevExpress.Utils.ViewStyleEx("RowSeparator", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(1), System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.LightSeaGreen, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.Styles.AddReplace("DetailTip", new DevExpress.Utils.ViewStyleEx("DetailTip", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(225))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcRecal.TabIndex = 0;
            this.gcRecal.Text = "Калибровка";
            this.gcRecal.DoubleClick += new System.EventHandler(this.gcRecal_DoubleClick);
            this.gcRecal.Click += new System.EventHandler(this.gcRecal_Click);
            // 
            // gvRecal
            // 
            this.gvRecal.GridControl = this.gcRecal;
            this.gvRecal.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gvRecal.GroupPanelText = "";
            this.gvRecal.Name = "gvRecal";
            this.gvRecal.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gvRecal.OptionsCustomization.AllowFilter = false;
            this.gvRecal.OptionsCustomization.AllowSort = false;
            this.gvRecal.OptionsDetail.AllowZoomDetail = false;
            this.gvRecal.OptionsDetail.EnableMasterViewMode = false;
            this.gvRecal.OptionsDetail.SmartDetailExpand = false;
            this.gvRecal.OptionsNavigation.AutoFocusNewRow = true;
            this.gvRecal.OptionsView.ColumnAutoWidth = false;
            this.gvRecal.OptionsView.ShowFilterPanel = false;
            this.gvRecal.OptionsView.ShowGroupPanel = false;
            this.gvRecal.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvRecal_RowCellStyle);
            this.gvRecal.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvRecal_ShowingEditor);
            this.gvRecal.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvRecal_CellValueChanging);
            this.gvRecal.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvRecal_CellValueChanged);
            this.gvRecal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvRecal_KeyDown);
            this.gvRecal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gvRecal_MouseDown);
            // 
            // gcShowRecal
            // 
            // 
            // gcShowRecal.EmbeddedNavigator
            // 
            this.gcShowRecal.EmbeddedNavigator.Name = "";
            this.gcShowRecal.Location = new System.Drawing.Point(0, 0);
            this.gcShowRecal.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gcShowRecal.LookAndFeel.UseWindowsXPTheme = false;
            this.gcShowRecal.MainView = this.gvShowRecal;
            this.gcShowRecal.Name = "gcShowRecal";
            this.gcShowRecal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.gcShowRecal.Size = new System.Drawing.Size(384, 200);
            this.gcShowRecal.Styles.AddReplace("Preview", new DevExpress.Utils.ViewStyleEx("Preview", "Grid", new System.Drawing.Font("Arial", 8F), "", true, true, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(196)), ((System.Byte)(252)), ((System.Byte)(244))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Style5", new DevExpress.Utils.ViewStyleEx("Style5", "", System.Drawing.Color.FromArgb(((System.Byte)(138)), ((System.Byte)(167)), ((System.Byte)(251))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("FooterPanel", new DevExpress.Utils.ViewStyleEx("FooterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("GroupButton", new DevExpress.Utils.ViewStyleEx("GroupButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("FilterCloseButton", new DevExpress.Utils.ViewStyleEx("FilterCloseButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Black, System.Drawing.Color.FromArgb(((System.Byte)(104)), ((System.Byte)(138)), ((System.Byte)(131))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcShowRecal.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(2), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcShowRecal.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", System.Drawing.Color.Moccasin, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(214)), ((System.Byte)(205))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(142)), ((System.Byte)(198)), ((System.Byte)(187))), System.Drawing.Drawing2D.LinearGradientMode.Vertical));
            this.gcShowRecal.Styles.AddReplace("FixedLine", new DevExpress.Utils.ViewStyleEx("FixedLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(2)), ((System.Byte)(74)), ((System.Byte)(66))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("GroupPanel", new DevExpress.Utils.ViewStyleEx("GroupPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(44)), ((System.Byte)(78)), ((System.Byte)(71))), System.Drawing.Color.White, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Empty", new DevExpress.Utils.ViewStyleEx("Empty", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("GroupFooter", new DevExpress.Utils.ViewStyleEx("GroupFooter", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(146)), ((System.Byte)(202)), ((System.Byte)(194))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("GroupRow", new DevExpress.Utils.ViewStyleEx("GroupRow", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Silver, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("ColumnFilterButton", new DevExpress.Utils.ViewStyleEx("ColumnFilterButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(178))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("FocusedCell", new DevExpress.Utils.ViewStyleEx("FocusedCell", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("OddRow", new DevExpress.Utils.ViewStyleEx("OddRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(2), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal));
            this.gcShowRecal.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(187), System.Drawing.Color.FromArgb(((System.Byte)(10)), ((System.Byte)(10)), ((System.Byte)(138))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Style6", new DevExpress.Utils.ViewStyleEx("Style6", "", new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))), System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(214)), ((System.Byte)(205))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(142)), ((System.Byte)(198)), ((System.Byte)(187))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.Color.LemonChiffon, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("Row", new DevExpress.Utils.ViewStyleEx("Row", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(1), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("FilterPanel", new DevExpress.Utils.ViewStyleEx("FilterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(14)), ((System.Byte)(48)), ((System.Byte)(41))), System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcShowRecal.Styles.AddReplace("Style4", new DevExpress.Utils.ViewStyleEx("Style4", "", System.Drawing.Color.FromArgb(((System.Byte)(222)), ((System.Byte)(231)), ((System.Byte)(254))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("RowSeparator", new DevExpress.Utils.ViewStyleEx("RowSeparator", "Grid", new System.Drawing.Font("Arial", 8F), (DevExpress.Utils.StyleOptions)(1), System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.LightSeaGreen, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.Styles.AddReplace("DetailTip", new DevExpress.Utils.ViewStyleEx("DetailTip", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(225))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcShowRecal.TabIndex = 1;
            this.gcShowRecal.Click += new System.EventHandler(this.gcShowRecal_Click);
            // 
            // gvShowRecal
            // 
            this.gvShowRecal.GridControl = this.gcShowRecal;
            this.gvShowRecal.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gvShowRecal.GroupPanelText = "";
            this.gvShowRecal.Name = "gvShowRecal";
            this.gvShowRecal.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gvShowRecal.OptionsCustomization.AllowFilter = false;
            this.gvShowRecal.OptionsCustomization.AllowSort = false;
            this.gvShowRecal.OptionsDetail.AllowZoomDetail = false;
            this.gvShowRecal.OptionsDetail.EnableMasterViewMode = false;
            this.gvShowRecal.OptionsDetail.SmartDetailExpand = false;
            this.gvShowRecal.OptionsNavigation.AutoFocusNewRow = true;
            this.gvShowRecal.OptionsView.ColumnAutoWidth = false;
            this.gvShowRecal.OptionsView.ShowFilterPanel = false;
            this.gvShowRecal.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvShowRecal_RowCellStyle);
            this.gvShowRecal.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvShowRecal_ShowingEditor);
            this.gvShowRecal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvShowRecal_KeyDown);
            // 
            // FmRecal
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204)));
            this.ClientSize = new System.Drawing.Size(384, 310);
            this.Controls.Add(this.gcShowRecal);
            this.Controls.Add(this.gcRecal);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FmRecal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Recal";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FmRecal_Closing);
            this.SizeChanged += new System.EventHandler(this.FmRecal_SizeChanged);
            this.Load += new System.EventHandler(this.FmRecal_Load);
            this.Activated += new System.EventHandler(this.FmRecal_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.gcRecal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvRecal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcShowRecal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvShowRecal)).EndInit();
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Builds everything on first show; Owner must already be set because fmRecal_Fill casts it
        /// to MainFm.
        /// </summary>
        private void FmRecal_Load(object sender, System.EventArgs e) 
        {
                fmRecal_Fill();
        }


        /// <summary>
        /// Builds all per-standard tables and both bound tables, then sizes the form. It loads the
        /// old calibration when fShOldRecal is 1 and rebuilds the display. Tables 0 and 1 are
        /// always created here; Add_dtRecal creates the rest up to nEtRecal.
        /// </summary>
        public void fmRecal_Fill()
        {
            MainFm fm = (MainFm)this.Owner;
            // Must run before any column is created, because the caption fields become column
            // names and labels below.
            adjustCulture();
            // Each fill clears fBeginRecal on the owner. AverageRecal writes averages into header
            // rows and new Low/High measurements only when fBeginRecal is 1, or when an old
            // calibration is shown.
            fm.fBeginRecal = 0;

            this.Text = this.strReclPr + fm.SplitNamAP(fm.fmAnProg.anProg.filNamAP);

            int ne = fm.fmAnProg.anProg.nEl;

            // nEl + 3 slots; gcRecal_Click indexes it both by element and by elCompare.
            elRecal = new int[ne + 3];	

            RecalDel = new int[MAXSAMP, ne];
            midRecal = new float[MAXSAMP, ne];
            midNotRel = new float[MAXSAMP, ne];
            midRef = new float[MAXSAMP, ne];

            // Array slots for all MAXSAMP standards; only standards below nEtRecal receive tables.
            dtRecal = new System.Data.DataTable[MAXSAMP];
            dtRecalDel = new System.Data.DataTable[MAXSAMP];

            dtRecal[0] = new System.Data.DataTable();
		    dtRecalDel[0] = new System.Data.DataTable();

            int ns;
            for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
            {
                // Element names come from dtAnProg columns 1 onward, skipping column 0 of that
                // table.
                string nameCol = fm.fmAnProg.anProg.dtAnProg.Columns[el + 1].ToString();
                dtRecal[0].Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));
                dtRecalDel[0].Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));
            }
            // Each standard starts with one empty row, the slot for the next reading; this is why
            // readings are counted as nMeasRecal - 1 everywhere.
            dtRecal[0].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);
            dtRecalDel[0].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);

            // Without an old calibration the standard holds only the empty row, so its count is 1.
            // Otherwise the count comes from the saved calibration, and Fill_dtRecal adds the
            // matching rows.
            if (fm.fmAnProg.anProg.fShOldRecal == 0)
                fm.fmAnProg.anProg.nMeasRecal[0] = 1;
            else
                fm.fmAnProg.anProg.nMeasRecal[0] = fm.fmAnProg.anProg.nMeasOldRecal[0];

            dtRecal[1] = new System.Data.DataTable();
            dtRecalDel[1] = new System.Data.DataTable();
            for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
            {
                string nameCol = fm.fmAnProg.anProg.dtAnProg.Columns[el + 1].ToString();
                dtRecal[1].Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));  
                dtRecalDel[1].Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));  
            }
     	    dtRecal[1].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);

            dtRecalDel[1].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);

            if (fm.fmAnProg.anProg.fShOldRecal == 0)
                fm.fmAnProg.anProg.nMeasRecal[1] = 1;
            else
                fm.fmAnProg.anProg.nMeasRecal[1] = fm.fmAnProg.anProg.nMeasOldRecal[1];

            dtTmpRecal = new System.Data.DataTable();
			dtShowRecal = new System.Data.DataTable();

			RecalRows = dtTmpRecal.Rows;
			ShRecalCol = dtShowRecal.Columns;

            // New and Standard come first, so element el sits at column el + 2 in both bound
            // tables.
            dtTmpRecal.Columns.Add(new System.Data.DataColumn(strNew, typeof(string)));   
            dtTmpRecal.Columns.Add(new System.Data.DataColumn(strStand, typeof(string)));    

            dtShowRecal.Columns.Add(new System.Data.DataColumn(strRef, typeof(string)));
			dtShowRecal.Columns.Add(new System.Data.DataColumn(strAtr, typeof(string)));
			
            for (ns = 0; ns < fm.fmAnProg.anProg.nEl; ns++)
            {
                string nameCol = fm.fmAnProg.anProg.dtAnProg.Columns[ns + 1].ToString();
                dtTmpRecal.Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));
                dtShowRecal.Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));    
            }
			// The form is sized for at most 14 element columns and scrolls for more. Example: 20
			// elements give a width of 170 + 62 * 14 = 1038 pixels.
			int widCol = ne;
			if(ne >= 14) widCol = 14;

            this.Size = new System.Drawing.Size(170 + COLWIDH * widCol, 500);   
            gcRecal.Size = new System.Drawing.Size(180 + COLWIDH * widCol, 280);
          
            gcRecal.DataSource = dtTmpRecal;				// таблица с кэфф первоначальной калибровки
            gcShowRecal.DataSource = dtShowRecal;			// таблица со сдвигами и факторами 

            // Columns 0 to ne get the standard width, then the two label columns are widened to
            // 68.
            for(ns = 0; ns <= ne; ns++)
            {
                this.gvRecal.Columns[ns].Width = COLWIDH;
                this.gvShowRecal.Columns[ns].Width = COLWIDH;
            }
            this.gvRecal.Columns[0].Width = 68;
            this.gvShowRecal.Columns[0].Width = 68;
            this.gvRecal.Columns[1].Width = 68;
            this.gvShowRecal.Columns[1].Width = 68;

            
			// Six rows are added in two steps. Rows 0 and 1 are labelled Shift and Factor, rows 2
			// and 3 Low and High of the reference, and rows 4 and 5 Low and High of the previous
			// calibration.
			dtShowRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
			dtShowRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
			dtShowRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
            dtShowRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);

			dtShowRecal.Rows[0][0] = " ";
			dtShowRecal.Rows[1][0] = " ";
			this.gvShowRecal.GroupPanelText = " ";
			dtShowRecal.Rows[0][1] = strShft;
            dtShowRecal.Rows[1][1] = strFac;

            dtShowRecal.Rows[2][1] = strLO;
			dtShowRecal.Rows[3][1] = strHi;

			dtShowRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
			dtShowRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
			
            dtShowRecal.Rows[4][1] = strLO;
			dtShowRecal.Rows[5][1] = strHi;
			dtShowRecal.Rows[2][0] = strRef;
			dtShowRecal.Rows[3][0] = strRef;
			dtShowRecal.Rows[4][0] = strPrev;
			dtShowRecal.Rows[5][0] = strPrev;


            // Standards beyond the first two, up to nEtRecal from the program, get their tables
            // here.
            for (ns = 2; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
                Add_dtRecal(ns);
		
            gcShowRecal.Size = new System.Drawing.Size(185 + COLWIDH * widCol, 174);	

            gcRecal.Location = new System.Drawing.Point(0, 173);		// Экран измерений	
            this.Location = new System.Drawing.Point(0, 100);			// Текущая форма

			// Runs only after every standard's tables exist, since it grows and fills each of
			// them.
			if(fm.fmAnProg.anProg.fShOldRecal == 1) Fill_dtRecal();
            

            Form_dtTmpRows();
        }

        // заполняем таблицу со старой калибровкой
        public void Fill_dtRecal()
        {
            // Grows each standard's tables from one row to nMeasRecal rows. It then copies the
            // saved readings and marks into all rows but the last, which stays empty for the next
            // reading. Example: nMeasRecal 4 adds 3 rows for 4 in all, and rows 0 to 2 are filled.
            MainFm fm = (MainFm)this.Owner;
            int i;

            for (int ns = 0; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
            {
                for (i = 0; i < fm.fmAnProg.anProg.nMeasRecal[ns] - 1; i++)
                {
                    dtRecal[ns].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);
                    dtRecalDel[ns].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);
                }
            }

            for (int ns = 0; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
            {
                for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                {
                    for (i = 0; i < fm.fmAnProg.anProg.nMeasRecal[ns] - 1; i++)
                    {
                        dtRecal[ns].Rows[i][el] = fm.fmAnProg.anProg.OldRecalArr[ns,i,el];
                        dtRecalDel[ns].Rows[i][el] = fm.fmAnProg.anProg.OldRecalDel[ns,i,el];
                    }
                }
            }
        }

        //  создание экранов измерений для других проб 
        public void Add_dtRecal(int ns)
        {
            // Creates the reading and mark tables for standard ns with one empty row and sets its
            // count the same way fmRecal_Fill does for standards 0 and 1. Besides the fill,
            // gvRecal_CellValueChanging calls it when editing reaches the last standard.
            MainFm fm = (MainFm)this.Owner;

            dtRecal[ns] = new System.Data.DataTable();
            dtRecalDel[ns] = new System.Data.DataTable();
            for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
            {
                string nameCol = fm.fmAnProg.anProg.dtAnProg.Columns[el + 1].ToString();
                dtRecal[ns].Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));  
                dtRecalDel[ns].Columns.Add(new System.Data.DataColumn(nameCol, typeof(string)));
            }
            dtRecal[ns].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);
            dtRecalDel[ns].Rows.Add(new string[fm.fmAnProg.anProg.nEl]);

            if (fm.fmAnProg.anProg.fShOldRecal == 0)
                fm.fmAnProg.anProg.nMeasRecal[ns] = 1;
            else
                fm.fmAnProg.anProg.nMeasRecal[ns] = fm.fmAnProg.anProg.nMeasOldRecal[ns];
        }  

        // общая калибровка
        // сопряжение таблиц экранов со всей калибровкой
		public void Form_dtTmpRows()
		{
            MainFm fm = (MainFm)this.Owner;
            // Nothing is rebuilt unless fCtrlEt or fCtrlEt2 is set on the program; in that case
            // the averages are not recomputed either.
            if (fm.fmAnProg.anProg.fCtrlEt2 == 0 && fm.fmAnProg.anProg.fCtrlEt == 0)
			    return;
			DevExpress.XtraGrid.Views.Base.ColumnView view =  gcRecal.MainView as DevExpress.XtraGrid.Views.Base.ColumnView;

			// Rebuilds from scratch: one header row per standard, plus the reading rows of the
			// expanded standard only.
			RecalRows.Clear();
            nRowTmpRecal = 0;
            for (int ns = 0; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
            {
                int i = 0;
	
				dtTmpRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
                dtTmpRecal.Rows[nRowTmpRecal][1] = fm.fmAnProg.anProg.EtNamRecal[ns];
                dtTmpRecal.Rows[nRowTmpRecal][0] = (ns + 1).ToString();
				nRowTmpRecal++;	
				
                // Only the standard at nOpenRow is expanded. Its rows number the readings from 1,
                // and the last row stays blank as the slot for the next reading.
                if (nOpenRow == ns)
				{
					int rowCount = fm.fmAnProg.anProg.nMeasRecal[ns];
                    for (i = 0; i < rowCount; i++)
					{
						dtTmpRecal.Rows.Add(new string[fm.fmAnProg.anProg.nEl + 2]);
                            
						dtTmpRecal.Rows[nRowTmpRecal][1] = (i + 1).ToString();
                        for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
							if(i < rowCount - 1)
							{
								try
								{
									// A cell that fails to convert, such as an empty reading, is
									// skipped by the catch and stays blank.
									float val = System.Convert.ToSingle(dtRecal[ns].Rows[i][el]);
									dtTmpRecal.Rows[nRowTmpRecal][el+2] = val;
									// An element measured against its compare element shows the
									// ratio to that element's reading in the same row. A reference
									// of zero or below is replaced by 1. Example: a reading of 250
									// with a reference of 50 shows 5.
									if(fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
									{
										float valRef = System.Convert.ToSingle(dtRecal[ns].Rows[i][fm.fmAnProg.anProg.elCompare[el]]);
										if(valRef <= 0f) valRef = 1f;
										dtTmpRecal.Rows[nRowTmpRecal][el+2] = val/valRef;
									}
								}
								catch 
								{}
							}
						nRowTmpRecal++;
					}
					// The grid only grows: 3 readings and 5 standards need (3 + 5) * 20 = 160
					// pixels.
					if(gcRecal.Height < (rowCount + fm.fmAnProg.anProg.nEtRecal) * 20)	
						gcRecal.Height = (rowCount + fm.fmAnProg.anProg.nEtRecal) * 20;
				}
            }
			// Averages refill the header rows, the focus is restored, and the table is marked
			// unchanged. The hand-entry branch of gcRecal_Click relies on this mark, comparing
			// cells against their Original version to spot typed values.
			AverageRecal();
			view.FocusedRowHandle = rowFocusInd;
			dtTmpRecal.AcceptChanges();
		}

        // обработка результатов
		public void AverageRecal()
		{
            // Three passes. The first averages each standard's included readings per element,
            // along with the compare element's readings. The second fills the header rows and the
            // Low/High measurement arrays. The third fills dtShowRecal.
            MainFm fm = (MainFm)this.Owner;
            for (int ns = 0; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
            {
                for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                {
                    // A reading that fails to convert leaves that standard and element with the
                    // sums reached so far; the catch swallows the error.
                    try
                    {
                        int n = fm.fmAnProg.anProg.nMeasRecal[ns] - 1;
                        midRecal[ns, el] = 0;
                        midRef[ns, el] = 0;
                        midNotRel[ns, el] = 0;
                        RecalDel[ns, el] = 1;  // признак калибровки данного элемента

                        for (int i = 0; i < fm.fmAnProg.anProg.nMeasRecal[ns] - 1; i++)
                        {
                            str = dtRecalDel[ns].Rows[i][el].ToString();
                            float valRef = System.Convert.ToSingle(dtRecal[ns].Rows[i][fm.fmAnProg.anProg.elCompare[el]]);
                            float val = System.Convert.ToSingle(dtRecal[ns].Rows[i][el]);
                            if (str != "1")
                            {
                                midRef[ns, el] += valRef;
                                midNotRel[ns, el] += val;
                                RecalDel[ns, el] = 0;
                            }
                            else
                                n--;
                        }

                        // n counts readings not tagged "1" in dtRecalDel; if every reading of a
                        // standard is excluded n is 0, the averages become NaN, and the display
                        // loop below blanks that cell because of the float.IsNaN check.
                        midNotRel[ns, el] /= n;
                        midRef[ns, el] /= n;
                        midRecal[ns, el] = midNotRel[ns, el];

                        // In compare mode the displayed value is the ratio of the two averages,
                        // not the average of ratios. Example: readings 10 and 30 with references 5
                        // and 5 give 20 / 5 = 4.
                        if (fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
                            midRecal[ns, el] /= midRef[ns, el];

                    }
                    catch
                    { }

                }

            }
            // считаем коэффициенты вариации
            if (fShSigma == 1)
                GetSigma();
            
            // Header rows are found by a non-empty column 0, whose value is the 1-based standard
            // number, so ns - 1 indexes the arrays.
            for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
            {
                for (int row = 0; row < nRowTmpRecal; row++)
                    if (dtTmpRecal.Rows[row][0].ToString() != "")
                    {
                        int ns = System.Convert.ToInt32(dtTmpRecal.Rows[row][0]);
                        if (fShSigma == 0)
                        {
                            if (ns <= fm.fmAnProg.anProg.nEtRecal)
                            {
                                if (!float.IsNaN(midRecal[ns - 1, el]))
                                {
                                    // Header cells get the average only during a recalibration run
                                    // or while an old calibration is shown; otherwise they keep
                                    // their previous content.
                                    if (fm.fBeginRecal == 1 || fm.fmAnProg.anProg.fShOldRecal == 1)
                                        dtTmpRecal.Rows[row][el + 2] = midRecal[ns - 1, el];

                                    // lowHiNET[0, el] and lowHiNET[1, el] hold the standard index
                                    // tagged Low and High for the element; the matching standard's
                                    // raw and reference averages feed the new values during a
                                    // recalibration run and the old values otherwise, or when
                                    // fSetOldMeasRecal asks to overwrite the references.
                                    for (int hi = 0; hi < 2; hi++)
                                        if (ns - 1 == fm.fmAnProg.anProg.lowHiNET[hi, el])
                                        {
                                            if (fm.fBeginRecal == 1)
                                            {
                                                fm.fmAnProg.anProg.lowHiNewMeasRecal[hi, el] = midNotRel[ns - 1, el];
                                                fm.fmAnProg.anProg.lowHiRefNewMeasRecal[hi, el] = midRef[ns - 1, el];
                                            }
                                            if (fm.fBeginRecal != 1 || fm.fSetOldMeasRecal == 1)
                                            {
                                                fm.fmAnProg.anProg.lowHiOldMeasRecal[hi, el] = midNotRel[ns - 1, el];
                                                fm.fmAnProg.anProg.lowHiRefOldMeasRecal[hi, el] = midRef[ns - 1, el];
                                            }
                                        }
                                }
                                else
                                    dtTmpRecal.Rows[row][el + 2] = "";
                            }

                        }
                        else
                        {
                            // In sigma mode the last standard, where ns equals nEtRecal, is
                            // blanked.
                            if (ns < fm.fmAnProg.anProg.nEtRecal)
                                dtTmpRecal.Rows[row][el + 2] = Sigma[ns - 1, el];
                            else
                                dtTmpRecal.Rows[row][el + 2] = "";
                        }

                    }
                // Called per element with its compare element, before the next loop reads mulShRec
                // and addShRec for display.
                fm.fmAnProg.anProg.GetShRec(el, fm.fmAnProg.anProg.elCompare[el]);
            }
         
            for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                {
                    // Reference Low and High come from the old measurements. In compare mode they
                    // are divided by their reference averages, so they sit on the same scale as
                    // the header rows.
                    float attrLo = fm.fmAnProg.anProg.lowHiOldMeasRecal[0, el];
                    float attrHi = fm.fmAnProg.anProg.lowHiOldMeasRecal[1, el];
                    // Shift and factor get four decimals for relative elements and seven for
                    // absolute ones.
                    if (fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
                    {
						    dtShowRecal.Rows[1][el + 2] = fm.fmAnProg.anProg.mulShRec[el].ToString("F4");
						    dtShowRecal.Rows[0][el + 2] = fm.fmAnProg.anProg.addShRec[el].ToString("F4");
                    }
                    else
                    {
						    dtShowRecal.Rows[1][el + 2] = fm.fmAnProg.anProg.mulShRec[el].ToString("F7");
						    dtShowRecal.Rows[0][el + 2] = fm.fmAnProg.anProg.addShRec[el].ToString("F7");
                    }
                    if (fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
                    {
						attrLo /= fm.fmAnProg.anProg.lowHiRefOldMeasRecal[0, el];
						attrHi /= fm.fmAnProg.anProg.lowHiRefOldMeasRecal[1, el];
                    }
					    dtShowRecal.Rows[2][el + 2] = attrLo;
					    dtShowRecal.Rows[3][el + 2] = attrHi;		
                    // предыдущая калибровка
					float attrLo2=0;
					float attrHi2=0;
                    // Previous values come from lowHiPreMeasRecal unless an old calibration is
                    // shown; in that case both row pairs show the same old values.
                    if (fm.fmAnProg.anProg.fShOldRecal == 0)
					{
						attrLo2 = fm.fmAnProg.anProg.lowHiPreMeasRecal[0, el];
						attrHi2 = fm.fmAnProg.anProg.lowHiPreMeasRecal[1, el];
					}
					else
					{
						attrLo2 = fm.fmAnProg.anProg.lowHiOldMeasRecal[0, el];
						attrHi2 = fm.fmAnProg.anProg.lowHiOldMeasRecal[1, el];
					}
					if (fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
						if (fm.fmAnProg.anProg.fShOldRecal == 0)
					    {
							attrLo2 /= fm.fmAnProg.anProg.lowHiRefPreMeasRecal[0, el];
							attrHi2 /= fm.fmAnProg.anProg.lowHiRefPreMeasRecal[1, el];
					    }
					    else
					    {
							attrLo2 /= fm.fmAnProg.anProg.lowHiRefOldMeasRecal[0, el];
							attrHi2 /= fm.fmAnProg.anProg.lowHiRefOldMeasRecal[1, el];
						}

					dtShowRecal.Rows[4][el + 2] = attrLo2;
					dtShowRecal.Rows[5][el + 2] = attrHi2;		
                }
            // The overwrite request set by gcShowRecal_Click is cleared here unless an old
            // calibration is shown.
            if(fm.fmAnProg.anProg.fShOldRecal == 0)
                fm.fSetOldMeasRecal = 0;     
        }

        // считаем коэффициенты вариации
        private void GetSigma()
        {
            // Uses the same readings and exclusions as AverageRecal. In compare mode, however, it
            // averages the per-reading ratios, whereas AverageRecal takes the ratio of the
            // averages.
            MainFm fm = (MainFm)this.Owner;
            for (int ns = 0; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
            {
                for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                {
                    int n = 0;
                    int idComEl = fm.fmAnProg.anProg.IsElCompare(el);
                    float sigma = 0;
                    float aver = 0;

                    for (int i = 0; i < fm.fmAnProg.anProg.nMeasRecal[ns] - 1; i++)
                    {
                        str = dtRecalDel[ns].Rows[i][el].ToString();
                        float val = System.Convert.ToSingle(dtRecal[ns].Rows[i][el]);
                        if (fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
                        {
                            float  valRef = System.Convert.ToSingle(dtRecal[ns].Rows[i][fm.fmAnProg.anProg.elCompare[el]]);
                            val /= valRef;
                        }
                        if (str != "1")
                        {
                            aver += val;
                            n++;
                        }
                    }
                    // With every reading excluded n is 0 and aver is NaN, so Sigma becomes NaN
                    // for that standard and element; with a single kept reading n*(n-1) is 0
                    // and the square root gives NaN.
                    aver /= n;
                    
                    // The second pass adds the squared deviations of included readings only; the
                    // squares of excluded readings are computed but not added.
                    for (int i = 0; i < fm.fmAnProg.anProg.nMeasRecal[ns] - 1; i++)
                    {
                        str = dtRecalDel[ns].Rows[i][el].ToString();
                        float val = System.Convert.ToSingle(dtRecal[ns].Rows[i][el]);
                        if (fm.fmAnProg.anProg.fAbs[el] == 0 && fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.fAlAbsRecal == 0)
                        {
                            float valRef = System.Convert.ToSingle(dtRecal[ns].Rows[i][fm.fmAnProg.anProg.elCompare[el]]);
                            val /= valRef;
                        }
                        val -= aver;
                        val *= val;
                        if (str != "1")
                        {
                            sigma += val;
                        }
                        
                    }
                    // n becomes n·(n-1), so Sigma is the standard error of the mean as a
                    // percentage of the mean rather than the sample deviation: values 9, 10, 11
                    // give sqrt(2 / 6) = 0.577, and 5.77% of 10.
                    n *= (n - 1);
                    sigma = Convert.ToSingle(Math.Sqrt(sigma / n));
                    Sigma[ns, el] = 100 * sigma / aver;
                }
            }
        }

        // обработка событий
        private void gcRecal_Click(object sender, System.EventArgs e) 
        {
            MainFm fm = (MainFm)this.Owner;
            // On a left click, the header panel toggles element selection. Then, unless Low/High
            // tagging is armed, a header row opens or closes a standard and a reading row picks a
            // measurement target. When tagging is armed, an element cell tags a standard instead.
            if (mouseButton == "Left")
            {
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gvRecal.CalcHitInfo((sender as Control).PointToClient(Control.MousePosition));

                if (hitInfo.Column == null) 
                    return;

                // Turning an element on also turns on its compare element; turning it off leaves
                // the compare element set.
                if (hitInfo.InColumnPanel && hitInfo.Column.AbsoluteIndex > 1)
                {
                    int k = hitInfo.Column.AbsoluteIndex - 2;
                    if (elRecal[k] == 0)
                    {
                        elRecal[k] = 1;
                        elRecal[fm.fmAnProg.anProg.elCompare[k]] = 1;
                    }
                    else
                        elRecal[k] = 0;
                }
                // Clicking the number cell or the row indicator disarms Low/High tagging.
                if ((hitInfo.InRowCell && hitInfo.Column.AbsoluteIndex == 0) || (hitInfo.InRow && !hitInfo.InRowCell))
                {
                    setLo = false;
                    setHi = false;
                }
                
                if (setLo == false && setHi == false)
                {
                    if (hitInfo.InRow)
                    {
                        if (dtTmpRecal.Rows[hitInfo.RowHandle][0].ToString() != "")
                        {
                            fMeasChsd = 0; // обнуляем указатель на гр. измерений
                            // Example with standards 0 to 3 and standard 1 open with 3 rows: the
                            // grid rows are headers 0 and 1, readings 2 to 4, then header 2 at row
                            // 5 and header 3 at row 6. Clicking row 0 opens standard 0, row 5
                            // opens 5 - 3 = 2, and row 1 closes standard 1.
                            if (nOpenRow > hitInfo.RowHandle)
                            {
                                nOpenRow = hitInfo.RowHandle;
                                rowFocusInd = hitInfo.RowHandle;
                            }
                            else
                                if (nOpenRow < hitInfo.RowHandle)
                                {
								    nOpenRow = hitInfo.RowHandle - fm.fmAnProg.anProg.nMeasRecal[nOpenRow];
								    rowFocusInd = nOpenRow;
							    }
							    else
							        if (nOpenRow == hitInfo.RowHandle)
							        {
                                        // принудительно записываем вручную введенные значения
                                        if (fm.fmAnProg.anProg.fHandWrite == 1)
                                        {
                                            for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                                            {
                                                for (int i = 0; i < fm.fmAnProg.anProg.nMeasRecal[nOpenRow]; i++)
                                                {
                                                    // With hand entry on, the cells typed over are copied
                                                    // back into dtRecal before the standard closes (the
                                                    // others may show ratios); EndEdit commits a pending
                                                    // edit of dtTmpRecal first.
                                                    dtTmpRecal.Rows[nOpenRow + 1 + i].EndEdit();
                                                    if (dtTmpRecal.Rows[nOpenRow + 1 + i][el + 2].ToString() != dtTmpRecal.Rows[nOpenRow + 1 + i][el + 2, DataRowVersion.Original].ToString())
                                                        dtRecal[nOpenRow].Rows[i][el] = dtTmpRecal.Rows[nOpenRow + 1 + i][el + 2];
                                                }
                                            }
                                        }
                                        // закрываем
                                        nOpenRow = MANY;
                                        rowFocusInd = hitInfo.RowHandle;
                                    }
                        }
                        else
                        {
                            // Clicking a reading row makes it the target of the next measurement,
                            // with nTabToMeas its standard and nRowToMeas its 0-based reading
                            // index. The display is not rebuilt.
                            fMeasChsd = 1;
                            nTabToMeas = getTabRowNum(hitInfo.RowHandle, "tab");
                            nRowToMeas = System.Convert.ToInt32(dtTmpRecal.Rows[hitInfo.RowHandle][1]) - 1;
                            return;
                        }

                    }
                }
                else
                {
                    if (hitInfo.InRowCell)
                    {
                        if (hitInfo.Column.AbsoluteIndex > 1)
                        {
                            if (setLo == true)
                            {
                                // While tagging is armed, the clicked header's row handle becomes
                                // the element's Low standard (index 0) or High standard (index 1).
                                // Arming collapses the open standard, so row handle and standard
                                // index match. A standard cannot be both: the other tag is reset
                                // to -1.
                                fm.fmAnProg.anProg.lowHiNET[0, hitInfo.Column.AbsoluteIndex - 2] = hitInfo.RowHandle;
                                if (fm.fmAnProg.anProg.lowHiNET[1, hitInfo.Column.AbsoluteIndex - 2] == hitInfo.RowHandle)
                                    fm.fmAnProg.anProg.lowHiNET[1, hitInfo.Column.AbsoluteIndex - 2] = -1;

                            }
                            if (setHi == true)
                            {
                                fm.fmAnProg.anProg.lowHiNET[1, hitInfo.Column.AbsoluteIndex - 2] = hitInfo.RowHandle;
                                if (fm.fmAnProg.anProg.lowHiNET[0, hitInfo.Column.AbsoluteIndex - 2] == hitInfo.RowHandle)
                                    fm.fmAnProg.anProg.lowHiNET[0, hitInfo.Column.AbsoluteIndex - 2] = -1;
                            }
                        }


                    }
                }
				// Every left click ends in a rebuild and a fresh computation of the averages.
				Form_dtTmpRows();
				gvRecal.InvalidateRow(hitInfo.RowHandle);
				
            }
            // A right click on a reading row edits exclusion marks. On an element cell that is not
            // a compare element, it toggles that cell between "1" and empty. On the number or name
            // cell, it clears every "1" in the row if one exists and otherwise marks every
            // element. Marks "10" and "11" are never changed here.
            if (mouseButton == "Right")
            {
                int tab = -1;
                int row = -1;
                int k = -1;
                int fDel;
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gvRecal.CalcHitInfo((sender as Control).PointToClient(Control.MousePosition));
                if (hitInfo.InRow)
                    if (dtTmpRecal.Rows[hitInfo.RowHandle][0].ToString() == "")
                    {
                        tab = getTabRowNum(hitInfo.RowHandle, "tab");
                        row = System.Convert.ToInt32(dtTmpRecal.Rows[hitInfo.RowHandle][1]) - 1;
                        if (hitInfo.InRowCell)
                            if (hitInfo.Column.AbsoluteIndex > 1)
                            {
                                if (fm.fmAnProg.anProg.IsElCompare(hitInfo.Column.AbsoluteIndex - 2) == 0)
                                {
                                    k = hitInfo.Column.AbsoluteIndex - 2;
                                    str = dtRecalDel[tab].Rows[row][k].ToString();
                                    if (str != "10" && str != "11")
                                    {
                                        if (str == "1")
                                            dtRecalDel[tab].Rows[row][k] = "";
                                        else
                                            dtRecalDel[tab].Rows[row][k] = "1";
                                    }
                                }
                            }

                            else
                            {
                                fDel = 0;
                                for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                                    if (dtRecalDel[tab].Rows[row][el].ToString() == "1")
                                        fDel = 1;
                                if (fDel == 1)
                                {
                                    for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                                    {
                                        if (dtRecalDel[tab].Rows[row][el].ToString() != "10" && dtRecalDel[tab].Rows[row][el].ToString() != "11")
                                            dtRecalDel[tab].Rows[row][el] = "";
                                    }
                                }
                                else
                                {
                                    for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                                    {
                                        if (dtRecalDel[tab].Rows[row][el].ToString() != "10" && dtRecalDel[tab].Rows[row][el].ToString() != "11")
                                            dtRecalDel[tab].Rows[row][el] = "1";
                                    }
                                }
                            }

                    }
                // Focus returns to the last measurement target: the header of open standard t is
                // row t, and its reading r is row t + 1 + r.
                rowFocusInd = nRowToMeas + nTabToMeas + 1; 
				Form_dtTmpRows();
				gvRecal.InvalidateRow(hitInfo.RowHandle);

                // An open graph window is redrawn so it reflects the changed exclusions.
                if (fm.fmGraphCreated == 1)
                {
                    fm.fmGraph.fShowNet = 0;
                    fm.fmMeasAP.RedrawFmGraf();
                }

           }

       }

        // обработка событий
        // работа  с таблицей показателей дрейфа
        private void gcShowRecal_Click(object sender, System.EventArgs e) 
        {
            MainFm fm = (MainFm) this.Owner;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gvShowRecal.CalcHitInfo((sender as Control).PointToClient(Control.MousePosition));

            if (hitInfo.Column == null)
                return;
            int fNoTag = 0;

            // Clicking the first column's header during a recalibration run, outside sigma mode,
            // copies the current readings and marks over the stored old calibration after
            // confirmation; safeCal blocks this. Missing Low or High tags on non-compare elements
            // only raise a warning.
            if (hitInfo.InColumnPanel && hitInfo.Column.AbsoluteIndex == 0 && fShSigma == 0 && fm.fBeginRecal == 1)
            {
                if (fm.safeCal == 1)
                {
                    MessageBox.Show("Standardization protection.");
                    return;
                }


                if (MessageBox.Show(repRef, " ", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                        for (int hi = 0; hi < 2; hi++)
                            if (fm.fmAnProg.anProg.IsElCompare(el) == 0 && fm.fmAnProg.anProg.lowHiNET[hi, el] == -1)
                                fNoTag = 1;

                    if (fNoTag == 1)
                        MessageBox.Show(nhlt);

                    // Makes the following AverageRecal also write the current averages into the
                    // old Low/High arrays.
                    fm.fSetOldMeasRecal = 1;
                    for (int ns = 0; ns < fm.fmAnProg.anProg.nEtRecal; ns++)
                    {
                        // The stored counts include the empty slot row, matching nMeasRecal.
                        fm.fmAnProg.anProg.nMeasOldRecal[ns] = fm.fmAnProg.anProg.nMeasRecal[ns];
                        for (int el = 0; el < fm.fmAnProg.anProg.nEl; el++)
                        {
                            for (int i = 0; i < fm.fmAnProg.anProg.nMeasRecal[ns] - 1; i++)
                            {
                                try
                                {
                                    fm.fmAnProg.anProg.OldRecalArr[ns, i, el] = System.Convert.ToSingle(dtRecal[ns].Rows[i][el]);

                                }
                                catch
                                { }
                                try
                                {
                                    // An empty exclusion mark (reading included) is stored as 0.
                                    fm.fmAnProg.anProg.OldRecalDel[ns, i, el] = System.Convert.ToSingle("0" + dtRecalDel[ns].Rows[i][el]);
                                }
                                catch
                                { }
                            }

                        }

                    }
                }
                else
                    return;

            }

            // Clicking the label cell of row 2 (Low) or row 3 (High) arms or disarms tagging for
            // that side. Arming one side disarms the other and collapses the open standard, so
            // gvRecal shows one row per standard while tagging.
            if (hitInfo.InRowCell && hitInfo.Column.AbsoluteIndex == 1)
            {
                if (fm.safeCal == 1)
                {
                    MessageBox.Show("Standardization protection.");
                    return;
                }
                if (hitInfo.RowHandle == 2)
                {
                    if (setLo == true)
                        setLo = false;
                    else
                    {
                        setLo = true;
                        setHi = false;
                        nOpenRow = MANY;
                    }
                }

                if (hitInfo.RowHandle == 3)
                {
                    if (setHi == true)
                        setHi = false;
                    else
                    {
                        setHi = true;
                        setLo = false;
                        nOpenRow = MANY;
                    }
                }
            }
            // Rebuilds so the arming state and any replaced references show up.
            dtShowRecal.AcceptChanges();
            Form_dtTmpRows();

        }

        /// <summary>
        /// Walks up from row to the nearest header row (non-empty column 0) or to row 0. With "tab"
        /// it returns that header's 0-based standard number; otherwise it returns the steps walked,
        /// which is 1 for a first reading. Example: with a header showing 2 at row 1, row 3 gives 1
        /// for "tab" and 2 otherwise.
        /// </summary>
        private int getTabRowNum(int row, string kind)
        {
            int n = 0;
            for (; ; )
            {
                if (dtTmpRecal.Rows[row][0].ToString() != "" || row == 0)
                    break;
                row--;
                n++;
            }
            if (kind == "tab")
                return System.Convert.ToInt32(dtTmpRecal.Rows[row][0]) - 1;
            else
                return n;
        }

        private void gvRecal_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e) 
        {
            MainFm fm = (MainFm)this.Owner;
            int row = e.RowHandle;
            int col = e.Column.VisibleIndex;
 
           // On reading rows, excluded cells use Style1 and cells marked "10" or "11" use Style3;
           // the reading index is the walk distance minus one.
           if(dtTmpRecal.Rows[row][0].ToString() == "")
            {
				if(col > 1)
				{
					str = dtRecalDel[getTabRowNum(row, "tab")].Rows[getTabRowNum(row, "row") - 1][col - 2].ToString();
					if(str == "1")e.CellStyle = gcRecal.Styles["Style1"];
					if(str == "10" || str == "11") e.CellStyle = gcRecal.Styles["Style3"];
				}
            }
           else
           {
                // Header rows use Style2, with the element's Low standard in Style4 and its High
                // standard in Style5. Rows below the open block are shifted back by its row count
                // to give the standard index.
                e.CellStyle = gcRecal.Styles["Style2"];
                if (col > 1)
                    if (nOpenRow >= row)
                    {
                        if (row == fm.fmAnProg.anProg.lowHiNET[1, col - 2])
                            e.CellStyle = gcRecal.Styles["Style5"];
                        if (row == fm.fmAnProg.anProg.lowHiNET[0, col - 2])
                            e.CellStyle = gcRecal.Styles["Style4"];
                    }
                    else
                    {
                        int n = fm.fmAnProg.anProg.nMeasRecal[nOpenRow];
                        if (row - n == fm.fmAnProg.anProg.lowHiNET[1, col - 2])
                            e.CellStyle = gcRecal.Styles["Style5"];
                        if (row - n == fm.fmAnProg.anProg.lowHiNET[0, col - 2])
                            e.CellStyle = gcRecal.Styles["Style4"];
                    
                    }


           }
 
        }

        /// <summary>
        /// The labels of rows 2 and 3 are highlighted while Low or High tagging is armed.
        /// </summary>
        private void gvShowRecal_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            MainFm fm = (MainFm)this.Owner;
            int row = e.RowHandle;
            int col = e.Column.VisibleIndex;

            e.CellStyle = gcShowRecal.Styles["Style2"];
            if (col == 1)
            {
                if (row == 2)
                    if (setLo == true)
                        e.CellStyle = gcShowRecal.Styles["Style4"];
                    else
                        e.CellStyle = gcShowRecal.Styles["Style6"];

                if (row == 3)
                    if (setHi == true)
                        e.CellStyle = gcShowRecal.Styles["Style5"];
                    else
                        e.CellStyle = gcShowRecal.Styles["Style6"];
            }
        }
        
        private void gcRecal_DoubleClick(object sender, System.EventArgs e)
		{
		}
        
        /// <summary>
        /// Without hand entry, only the name cell of a header row can be edited. With hand entry,
        /// only element cells of reading rows can, and gcRecal_Click copies those edits into
        /// dtRecal when the standard is closed from its header.
        /// </summary>
        private void gvRecal_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (fm.fmAnProg.anProg.fHandWrite == 0)
            {
                if (view.FocusedColumn.ColumnHandle != 1 || dtTmpRecal.Rows[view.FocusedRowHandle][0].ToString() == "")
                    e.Cancel = true;
            }
            else
            {
                if (view.FocusedColumn.ColumnHandle < 2 || dtTmpRecal.Rows[view.FocusedRowHandle][0].ToString() != "")
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// The upper grid is read-only; it changes only through clicks.
        /// </summary>
        private void gvShowRecal_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MainFm fm = (MainFm)this.Owner;
  
                e.Cancel = true;     
 
        }


        /// <summary>
        /// F3 switches the header rows between averages and coefficients of variation; the group
        /// panel text shows which mode is on.
        /// </summary>
        private void gvShowRecal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            MainFm fm = (MainFm)this.Owner;
            if (e.KeyCode == Keys.F3)
            {
                if (fShSigma == 1)
                {
                    fShSigma = 0;
                    this.gvShowRecal.GroupPanelText = " ";
                }
                else
                {
                    fShSigma = 1;
                    this.gvShowRecal.GroupPanelText = cVar;
                }
                AverageRecal();
            }
      
        }

        /// <summary>
        /// Space marks this form as active on the owner and calls its Start; F3 behaves as in the
        /// upper grid.
        /// </summary>
        private void gvRecal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            MainFm fm = (MainFm)this.Owner;
            if (e.KeyCode == Keys.Space)
            {
                fm.nActivForm = 3;
                fm.Start();
            }
            if (e.KeyCode == Keys.F3)
            {
                if (fShSigma == 1)
                {
                    fShSigma = 0;
                    this.gvShowRecal.GroupPanelText = " ";
                }
                else
                {
                    fShSigma = 1;
                    this.gvShowRecal.GroupPanelText = cVar;
                }
                AverageRecal();
            }   
        }

	
		/// <summary>
		/// Tells the owner this form is the active one, the same value Space sets.
		/// </summary>
		private void FmRecal_Activated(object sender, System.EventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
            fm.nActivForm = 3;
  
		}

		/// <summary>
		/// Clears the owner's flag for this form when it closes; the close is never cancelled.
		/// </summary>
		private void FmRecal_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
            fm.fmRecalCreated = 0;
		}

		/// <summary>
		/// Runs before Click and records the button; other buttons leave the previous value in
		/// place.
		/// </summary>
		private void gvRecal_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
			
				if(e.Button == MouseButtons.Right) mouseButton = "Right";
				if(e.Button == MouseButtons.Left) mouseButton = "Left";
		}

		private void gvRecal_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
            // nEditRow and nNamRow are set in CellValueChanging, which runs before this handler;
            // a reading typed in by hand is no name.
            if (gvRecal.FocusedColumn.ColumnHandle != 1) return;
            // The new name goes into the program's name list at the standard index found by
            // CellValueChanging.
            fm.fmAnProg.anProg.EtNamRecal[nEditRow] = dtTmpRecal.Rows[nNamRow][1].ToString();
		}

		/// <summary>
		/// Maps the edited row handle to a standard index with the same open-block offset that
		/// gcRecal_Click uses. Editing a cell of the last standard appends a new empty standard,
		/// which leaves a fresh blank standard after it.
		/// </summary>
		private void gvRecal_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
			if(nOpenRow >= e.RowHandle)
			{
				nEditRow = e.RowHandle;
				nNamRow = nEditRow;
			}
			else
			{
				nEditRow = e.RowHandle - fm.fmAnProg.anProg.nMeasRecal[nOpenRow];
				nNamRow = e.RowHandle;
			}
			
			nTabToMeas = getTabRowNum(nNamRow, "tab");
            if (fm.fmRecal.nTabToMeas >= fm.fmAnProg.anProg.nEtRecal - 1)
            {
				fm.fmAnProg.anProg.nEtRecal++;
				fm.fmRecal.Add_dtRecal(fm.fmAnProg.anProg.nEtRecal - 1);
            }		
	
		}	

		private void FmRecal_SizeChanged(object sender, System.EventArgs e)
		{
            MainFm fm = (MainFm)this.Owner;
            // The upper grid keeps 174 pixels of height and the lower one takes the client height
            // minus 160; both are 20 pixels narrower than the client area.
            this.gcShowRecal.Size = new System.Drawing.Size(ClientSize.Width - 20, 174);
                this.gcRecal.Size = new System.Drawing.Size(ClientSize.Width - 20, ClientSize.Height - 160);
		}

		
		/// <summary>
		/// Sets the English captions; fmRecal_Fill calls it before building columns, since the
		/// captions become column names.
		/// </summary>
		private void adjustCulture()
		{
			strReclPr = "Recalibration. Program: ";
            cVar = "Coefficients of variation %";
			strNew = "New";
			strStand = "Standard";
			strRef = "Reference";
			strAtr  = "Attribute";
			strShft = "Shift";
			strFac = "Factor";
			strLO = "Low";
			strHi = "High";
			strPrev  = "Previous";
			repRef = "Replace references. Are you sure?";
			nhlt = "Not all Highs and Lows are tagged";
		}
		
	}
}
