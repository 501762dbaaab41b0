/*
 * Shows repeated readings of calibration standards in a grid and turns them into per-element
 * calibrations that map a corrected reading to a concentration. fmMeasAP_Fill sizes the shared
 * arrays from the owner's program and builds dtTmpMAP. Form_dtTmpRows and AverageMAP then average
 * each standard's accepted readings into bufMAP and related arrays, using flag bits kept per
 * reading in dtMAPDel. CalcAB fits a straight line; approx fits a polynomial through bpl and can
 * search correction coefficients from other elements with RosMin, scoring each try with GetDisp or
 * GetDispSch, while AutoEfSearch chooses which elements correct which. GetConcEt inverts a fitted
 * calibration and needs nStac and kMul zeroed before each top-level call, and averaging has to
 * come before any fit or concentration call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;

using System.Windows.Forms;
using System.Data;
using System.IO.Ports;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;

namespace MIROTRO
{
	/// <summary>
	/// Summary description for FmMeasAP.
	/// </summary>
	public class FmMeasAP : Form
	{
        /// <summary>
        /// As nOpenRow, MANY means no standard is expanded: Form_dtTmpRows compares nOpenRow with
        /// standard indices 0 to nEt - 1, and MANY matches none of them. It also seeds several
        /// private settings until approx copies the real values in.
        /// </summary>
        public const int MANY = 10000;   // для присваивания n-го номера графическим узлам и обработке ноль результатов
        /// <summary>
        /// Pixel width of each element column; fmMeasAP_Fill also sizes the form as 120 plus this
        /// width per shown column, with at most 14 columns counted.
        /// </summary>
        public const int COLWIDH = 62;   // Ширина колонки грида
		/// <summary>
		/// Only the starting value of M; approx sets M from the element's order, while af evaluates
		/// just the four coefficients apc[1..4].
		/// </summary>
		public const int MAXORD = 4;     // Аппроксимация полиномами 3 степени.
		private int[] schChEfEl = new int[80];
		private int[] par = new int[80];		
		/// <summary>
		/// approx sets an entry to 1 for a correction slot whose additive or multiplicative
		/// coefficient is being searched. GetDisp adds the stored apu or apw of a slot only when
		/// its entry is 0.
		/// </summary>
		public int[,] fEfSeek = new int[AnProg.MAXEF, AnProg.MAXEL]; // Признак необходимости вычисления эффективных поправок
		
		/// <summary>
		/// Base for every Math.Log and Math.Pow call, so the log scale is log10 and GetConcEt turns
		/// a log value back with a power of ten.
		/// </summary>
		private const double TEN = 10.0;
		/// <summary>
		/// BestDisp and GetEfPar return it for rejected tries, so such a candidate never wins the
		/// minimum search in AutoEfSearch.
		/// </summary>
		private const float DISMANY = 1000000.0f;	// DISMANY - равноценно "Бесконечности" при поиске минимального рассогласования среди положительных чисел.

        /// <summary>
        /// Count of polynomial coefficients that GetNotEfAp, GetDisp and approx copy from c into
        /// apc[1..M]; approx sets it to the element's order plus one, and to at least 2.
        /// </summary>
        public int M = MAXORD;	        public float[] kStart = new float[80];
        public float[] dK = new float[80];
		
        /// <summary>
        /// Per standard and element, filled by GetEtSigma and shown in the standard rows instead of
        /// values while fShEtSigma is 1.
        /// </summary>
        public float[,] Sigma = new float[AnProg.MAXET, AnProg.MAXEL];
        /// <summary>
        /// Indices 1 to M hold the coefficients of the best fit; approx copies them back into apc
        /// at its end when coefficients are searched.
        /// </summary>
        public float[] aDisMin = new float[5];
        public float[] sumNorm = new float[200];
        public float[] kEfMin = new float[AnProg.MAXEF];
        /// <summary>
        /// Work arrays handed to bpl by GetNotEfAp and GetDisp: x holds the corrected reading, y
        /// the concentration and w the weight of each included standard, packed from index 0.
        /// </summary>
        public double[] x = new double[AnProg.MAXET];
        public double[] y = new double[AnProg.MAXET];
        public double[] w = new double[AnProg.MAXET];    
        /// <summary>
        /// Polynomial coefficients from bpl, lowest power first; bpl replaces the array with a new
        /// one of ten entries on each fit.
        /// </summary>
        private double[] c = new double[10];
        private double[] tmpAPC = new double[6];
		private string strCancel = "Отмена";
		/// <summary>
		/// Set by gvMeasAP_MouseDown and read by gcMeasAP_Click, whose event data carries no
		/// button; MouseDown fires before Click.
		/// </summary>
		public string mouseButton = "Left";
		public int rowDel = MANY;
		public int colDel = MANY;		public int fDelElbl = 0;	  
		/// <summary>
		/// Row handle of the expanded standard, or MANY. Its readings are inserted right below it,
		/// so no reading rows lie above it and its handle equals its standard index, which lets
		/// Form_dtTmpRows compare it with i.
		/// </summary>
		public int nOpenRow = MANY;
		/// <summary>
		/// Number of rows Form_dtTmpRows put into dtTmpMAP; loops over grid rows and the
		/// right-click check stop at it.
		/// </summary>
		public int nRowTmpMAP = 0;
		/// <summary>
		/// Standard index and 0-based reading index of the last reading row clicked with the left
		/// button; the right-click handler uses them to place the focus after rebuilding.
		/// </summary>
		public int nTabToMeas = -1;
		public int nRowToMeas = -1;
		/// <summary>
		/// When 0, AutoEfSearch skips a candidate already chosen for an earlier slot of the same
		/// element.
		/// </summary>
		public int sameEfElEnabl = 0;
        public int fClosEnbl = 0;
		public string strEtPr, strEt, clEt, strPr, cVar, clChBConc, clChBEr;
        /// <summary>
        /// Copies of the program's settings taken in approx. apOrd is the order that GetDisp,
        /// GetNotEfAp and GetDispSch pass to bpl, and BestDisp passes to IsGraphBad, so approx has
        /// to run for an element before a search on it.
        /// </summary>
        private int fScaleLog = MANY;
        private int fCtrlEt = MANY;
        private int indCtrlEt = MANY;
        private int apOrd = MANY; 
        /// <summary>
        /// Penalty set by IsGraphBad when it rejects a curve shape; GetDisp multiplies the
        /// squared-residual sum by it and GetDispSch adds it.
        /// </summary>
        private double badGrCorDat = 1.0;
        /// <summary>
        /// fGetAddShrec becomes 1 once AverageMAP recomputes addShRec, and gcMeasAP_Click then
        /// clears the owner's fReMeasCtrlEt when another standard is opened. With notEfDistrElBad
        /// at 1, AutoEfSearch drops candidates whose distrEl[1, ...] exceeds 100.
        /// </summary>
        public int fGetAddShrec = 0; public int notEfDistrElBad;
        /// <summary>
        /// With the value 1, AutoEfSearch reruns itself with fewer slots when a slot stayed empty.
        /// </summary>
        public int schEfElMode = 0;
		public int rowNumMAP = 0;
        /// <summary>
        /// Row handle given the focus at the end of Form_dtTmpRows.
        /// </summary>
        public int rowFocusInd = 0;
        public int err = 0;
        public int height = 0;
        /// <summary>
        /// When 1, GetDisp fits without any correction and stores the fit in aDisMin; when 0,
        /// approx takes apu and apw from the search result.
        /// </summary>
        public int notEf = 0;
        /// <summary>
        /// Both are 1 while AutoEfSearch runs and are cleared when it ends.
        /// </summary>
        public int fCalcEfEls = 0;
        public int fMesCalcNoSh = 0;
		public int blank = 0;
        private int[] schEfEl;
        private int[] schPar;
        private float[] schDisp;
        /// <summary>
        /// Becomes 1 once AverageMAP has saved the control standard's values in cntrEtOld; only
        /// then can a re-measure compute addShRec from them.
        /// </summary>
        public int fGetOldCntrlEt = 0;
        /// <summary>
        /// 1 after a reading row was clicked with the left button, 0 after a standard row.
        /// </summary>
        public int fMeasChsd = 0;
        /// <summary>
        /// Set by GetDispSch when any included standard has a negative corrected reading or
        /// concentration; BestDisp then rejects the try in linear scale.
        /// </summary>
        public int XorYofEtIsMinus = 0;
        /// <summary>
        /// Lets AutoEfSearch call itself once more: the outer call sets it to 1 before recursing
        /// and the inner call resets it to 0, so the repeat does not nest further.
        /// </summary>
        public int rptAES = 0;
        public int fEndGOrd = 0;
        /// <summary>
        /// True when no reading of the standard has flag bit 1 clear, which includes a standard
        /// with no readings.
        /// </summary>
        public bool[,] fShDelEt;
        /// <summary>
        /// 1 when no reading of the standard has both low flag bits clear; CalcAB and approx then
        /// leave the standard out of that element's fit.
        /// </summary>
        public int[,] etMAPDel;
        /// <summary>
        /// Derived like etMAPDel, but set to 0 for a standard that has no readings.
        /// </summary>
        public int[,] fMousDel;
        public int[] apm;
        /// <summary>
        /// gsMAP row of the control standard saved by AverageMAP, so a later re-measure can be
        /// compared against it.
        /// </summary>
        public float[] cntrEtOld;
        /// <summary>
        /// Indexed [element, correction slot, 1-based standard]: the working concentration of each
        /// correcting element, clamped at zero; approx fills it and GetNotEfAp, GetDisp and
        /// GetBeginDisp read it.
        /// </summary>
        public float[,,] cEf;
        /// <summary>
        /// Working concentrations [standard, element]: declared values from the program, log10 of
        /// them in log scale, 0 where none is declared; SumConcEt and approx may replace entries
        /// with computed concentrations.
        /// </summary>
        public float[,] cEtCom;
        /// <summary>
        /// Per-standard factor from InitEtCom, 100 / (100 - sum of in-range declared
        /// concentrations); a sum of 20 gives 1.25, and log scale stores log10(1.25), about 0.097.
        /// </summary>
        public float[] kNorm;
        /// <summary>
        /// shiftB is the intercept of the line from CalcAB and shiftCntrlEt the control standard's
        /// distance from that line.
        /// </summary>
        public float[] shiftB, dispers, shiftCntrlEt; // среднеквадратическое отклонение рез-та обработ.
        /// <summary>
        /// Additive correction coefficient for each slot and element: it multiplies a correcting
        /// element's reading, and the product is added to the element's own reading.
        /// </summary>
        public float[,] apu;
        /// <summary>
        /// Multiplicative correction coefficient per slot and element: the concentration is scaled
        /// by 1 plus the sum of these times the correcting elements' concentrations.
        /// </summary>
        public float[,] apw;
        /// <summary>
        /// Rows 1 to 4 hold each element's polynomial coefficients, lowest power first, as read by
        /// af.
        /// </summary>
        public float[,] apc;
        /// <summary>
        /// Slope from CalcAB: change of reading per unit of concentration.
        /// </summary>
        public float[] tgA;
		/// <summary>
		/// datMAP holds only the readings of the standard being averaged, overwritten for each
		/// standard, with room for 100 readings; tmpMAP is the average of the readings whose flag
		/// is 0.
		/// </summary>
		public float[,] datMAP; public float[,] tmpMAP;
		/// <summary>
		/// AverageMAP zeroes it and, outside Sigma display, copies in tmpMAP where that is a
		/// number; fits and concentration calls read it.
		/// </summary>
		public float[,] bufMAP;
        /// <summary>
        /// The ef variants keep readings for use as corrections: Abs never divides by the
        /// comparison element, Rel divides for every non-comparison element whatever fAbs says; a
        /// zero divisor counts as 1.
        /// </summary>
        public float[,] datMAPefAbs;
        public float[,] tmpMAPefAbs;
        public float[,] bufMAPefAbs;
        public float[,] datMAPefRel;
        public float[,] tmpMAPefRel;
        public float[,] bufMAPefRel;
		/// <summary>
		/// Indexed [1-based standard, element]: the reading after additive corrections, set by
		/// CalcAB, approx, GetNotEfAp and GetDisp and read through af in the residual sums.
		/// </summary>
		public double[,] gs;
		/// <summary>
		/// Average reading of a standard plus, for polynomial elements, each apu times the
		/// correcting element's average, built in AverageMAP.
		/// </summary>
		public float[,] gsMAP;
        public float[] maxS;
        public float[] minS;
		/// <summary>
		/// Average of readings with flag bits 0 and 2 clear but a nonzero flag, or of all readings
		/// when there is none; for polynomial elements it is replaced by gsMAP.
		/// </summary>
		public float[,] grMAP;
		/// <summary>
		/// Averages of readings whose two low flag bits are clear, 0 when there is none; with
		/// useNotDeclC on they replace the tmpMAP averages.
		/// </summary>
		public float[,] exMousDel;
        public float[,] exMousDelAbs;
        public float[,] exMousDelRel;
        /// <summary>
        /// Concentration per 1-based standard, rebuilt by GetNotEfAp, GetDisp and approx.
        /// </summary>
        public float[] con;
        /// <summary>
        /// Set by IsGraphBad for cubic fits with no turning point; approx shows a positive value in
        /// the methods form.
        /// </summary>
        public double[] inflect;
        /// <summary>
        /// disMin holds the last mean squared residual from GetNotEfAp, GetDisp or BestDisp;
        /// disAMin is the best one found for the current slot in AutoEfSearch.
        /// </summary>
        public float disMin, disAMin, blanc;
        public int nvf,                   // значащих порядков в аппроксимиующем многочлене
		           N;                     // число реперных точек для аппроксимации
        /// <summary>
        /// Indexed [element, 1-based standard]; approx writes 1 for a standard left out of fits: no
        /// declared value, no reading with both low flag bits clear, or the control standard while
        /// fCtrlEt is on.
        /// </summary>
        public int[,] exclude;
        /// <summary>
        /// Recursion bookkeeping of GetConcEt: nStac counts calls per element, and indStac picks
        /// the slot in conc and kMul for the call that is running.
        /// </summary>
        public int[] nStac;
        public int[] indStac;
        /// <summary>
        /// Per element and recursion slot 1 to 50: kMul sums the multiplicative terms and conc
        /// holds the result. Because kMul is added to, callers of GetConcEt zero it and nStac
        /// first.
        /// </summary>
        public float[,] kMul;
        public float[,] conc;
        /// <summary>
        /// Relative error of the computed against the declared concentration, the computed
        /// concentration itself, and the per-element RMS error in percent, all written by
        /// AverageMAP in error display.
        /// </summary>
        public float[,] erCet;
        public float[,] calcCEt;
        public float[] disErCel;
        public float[,] disSch;		public int[] goodErEl; public int[] badGraphs;
        /// <summary>
        /// Number of standards included in the error RMS of each element.
        /// </summary>
        public int[] numActivEts;
        /// <summary>
        /// Indexed [order, slot]: the lowest dispersion AutoEfSearch found for that slot.
        /// </summary>
        public float[,] dispNumEfEls;
		/// <summary>
		/// One table per standard: rows are readings, columns elements, values strings. A table
		/// starts with one blank row and nMeas 1, so loops read only the first nMeas - 1 rows.
		/// </summary>
		public DataTable[] dtMeasAP;
		/// <summary>
		/// Parallel to dtMeasAP: one integer flag string per reading and element, "0" by default.
		/// Set bits mark a reading as rejected for that element, and the averaging tests mask bits
		/// 0, 1 and 2 in different ways. MAPRows is the row collection of dtTmpMAP.
		/// </summary>
		public DataTable[] dtMAPDel;		public DataRowCollection MAPRows;
		/// <summary>
		/// Grid source: column 0 is the 1-based standard number (empty on reading rows), column 1
		/// the standard name or reading number, columns from 2 on the elements.
		/// </summary>
		public DataTable dtTmpMAP;
		/// <summary>
		/// AverageMAP binds the grid to this table while rewriting dtTmpMAP and then binds dtTmpMAP
		/// again.
		/// </summary>
		private DataTable dtBlank;
		private Thread[] schEfParThr;
        public GridControl gcMeasAP;
        public GridView gvMeasAP;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only builds the controls. Most methods reach the program through Owner cast to MainFm,
        /// so fmMeasAP_Fill must run after the owner is set and before other methods use the
        /// arrays.
        /// </summary>
        public FmMeasAP()
		{
			InitializeComponent();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer code: sets up the grid styles and attaches the handlers; Style1, Style2 and
        /// Style3 are the ones picked in gvMeasAP_RowCellStyle.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FmMeasAP));
            this.gcMeasAP = new DevExpress.XtraGrid.GridControl();
            this.gvMeasAP = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gcMeasAP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMeasAP)).BeginInit();
            this.SuspendLayout();
            // 
            // gcMeasAP
            // 
            // 
            // gcMeasAP.EmbeddedNavigator
            // 
            this.gcMeasAP.EmbeddedNavigator.Name = "";
            this.gcMeasAP.Location = new System.Drawing.Point(0, 0);
            this.gcMeasAP.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gcMeasAP.LookAndFeel.UseWindowsXPTheme = false;
            this.gcMeasAP.MainView = this.gvMeasAP;
            this.gcMeasAP.Name = "gcMeasAP";
            this.gcMeasAP.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.gcMeasAP.Styles.AddReplace("Preview", new DevExpress.Utils.ViewStyleEx("Preview", "Grid", new System.Drawing.Font("Arial", 8F), "", true, true, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(252)))), ((int)(((byte)(244))))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("FooterPanel", new DevExpress.Utils.ViewStyleEx("FooterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("GroupButton", new DevExpress.Utils.ViewStyleEx("GroupButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("FilterCloseButton", new DevExpress.Utils.ViewStyleEx("FilterCloseButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200))))), System.Drawing.Color.Black, System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(138)))), ((int)(((byte)(131))))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcMeasAP.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.Black, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcMeasAP.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200))))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", System.Drawing.Color.Moccasin, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(214)))), ((int)(((byte)(205))))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(198)))), ((int)(((byte)(187))))), System.Drawing.Drawing2D.LinearGradientMode.Vertical));
            this.gcMeasAP.Styles.AddReplace("FixedLine", new DevExpress.Utils.ViewStyleEx("FixedLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(74)))), ((int)(((byte)(66))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("GroupPanel", new DevExpress.Utils.ViewStyleEx("GroupPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(78)))), ((int)(((byte)(71))))), System.Drawing.Color.White, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("Empty", new DevExpress.Utils.ViewStyleEx("Empty", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(212)))), ((int)(((byte)(204))))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("GroupFooter", new DevExpress.Utils.ViewStyleEx("GroupFooter", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(202)))), ((int)(((byte)(194))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("GroupRow", new DevExpress.Utils.ViewStyleEx("GroupRow", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(144)))), ((int)(((byte)(136))))), System.Drawing.Color.Silver, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(144)))), ((int)(((byte)(136))))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("ColumnFilterButton", new DevExpress.Utils.ViewStyleEx("ColumnFilterButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(212)))), ((int)(((byte)(204))))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(178))))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(192)))), ((int)(((byte)(184))))), System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(144)))), ((int)(((byte)(136))))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("FocusedCell", new DevExpress.Utils.ViewStyleEx("FocusedCell", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(224)))), ((int)(((byte)(216))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("OddRow", new DevExpress.Utils.ViewStyleEx("OddRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(224)))), ((int)(((byte)(216))))), System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal));
            this.gcMeasAP.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseDrawFocusRect | DevExpress.Utils.StyleOptions.UseFont | DevExpress.Utils.StyleOptions.UseForeColor | DevExpress.Utils.StyleOptions.UseImage, System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(138))))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.Color.LemonChiffon, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("Row", new DevExpress.Utils.ViewStyleEx("Row", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled, System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(224)))), ((int)(((byte)(216))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("FilterPanel", new DevExpress.Utils.ViewStyleEx("FilterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Near, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(48)))), ((int)(((byte)(41))))), System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200))))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gcMeasAP.Styles.AddReplace("RowSeparator", new DevExpress.Utils.ViewStyleEx("RowSeparator", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled, System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.LightSeaGreen, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.Styles.AddReplace("DetailTip", new DevExpress.Utils.ViewStyleEx("DetailTip", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(225))))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gcMeasAP.TabIndex = 0;
            this.gcMeasAP.Text = "gcMeasAP";
            this.gcMeasAP.DoubleClick += new System.EventHandler(this.gcMeasAP_DoubleClick);
            this.gcMeasAP.Click += new System.EventHandler(this.gcMeasAP_Click);
            // 
            // gvMeasAP
            // 
            this.gvMeasAP.GridControl = this.gcMeasAP;
            this.gvMeasAP.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gvMeasAP.GroupPanelText = "";
            this.gvMeasAP.Name = "gvMeasAP";
            this.gvMeasAP.OptionsBehavior.Editable = false;
            this.gvMeasAP.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gvMeasAP.OptionsCustomization.AllowFilter = false;
            this.gvMeasAP.OptionsCustomization.AllowSort = false;
            this.gvMeasAP.OptionsDetail.AllowZoomDetail = false;
            this.gvMeasAP.OptionsDetail.EnableMasterViewMode = false;
            this.gvMeasAP.OptionsDetail.SmartDetailExpand = false;
            this.gvMeasAP.OptionsNavigation.AutoFocusNewRow = true;
            this.gvMeasAP.OptionsView.ColumnAutoWidth = false;
            this.gvMeasAP.OptionsView.ShowFilterPanel = false;
            this.gvMeasAP.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvMeasAP_RowCellStyle);
            this.gvMeasAP.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvMeasAP_ShowingEditor);
            this.gvMeasAP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvMeasAP_KeyDown);
            this.gvMeasAP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gvMeasAP_MouseDown);
            // 
            // FmMeasAP
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(212)))), ((int)(((byte)(204)))));
            this.ClientSize = new System.Drawing.Size(384, 198);
            this.Controls.Add(this.gcMeasAP);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FmMeasAP";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FmMeasAP_Closing);
            this.SizeChanged += new System.EventHandler(this.FmMeasAP_SizeChanged);
            this.Load += new System.EventHandler(this.FmMeasAP_Load);
            this.VisibleChanged += new System.EventHandler(this.FmMeasAP_VisibleChanged);
            this.Activated += new System.EventHandler(this.FmMeasAP_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.gcMeasAP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMeasAP)).EndInit();
            this.ResumeLayout(false);
        }

		private void FmMeasAP_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Sizes every shared array from the program's element and standard counts, builds the grid
		/// columns and rows, and computes the first calibration of each element. Arrays sized by
		/// nEl and nEt are allocated only here, so a change of those counts needs this method to
		/// run again.
		/// </summary>
		public void fmMeasAP_Fill()
		{
            MainFm m = (MainFm)Owner;
			adjustCulture();
            this.Text = strEtPr + m.SplitNamAP(m.fmAnProg.anProg.filNamAP);           			
			int	nEl = m.fmAnProg.anProg.nEl,
				nEt = m.fmAnProg.anProg.nEt;
			schEfParThr = new Thread[m.nProc];  // храним здесь ссылки на нити расчета на разных ядрах
            inflect = new double[nEl];
			dtTmpMAP = new DataTable();
			disSch = new float [nEl, 21];
            cntrEtOld = new float [nEl];
            numActivEts = new int[nEl]; 		
			kMul = new float[nEl, 51];
			conc = new float[nEl, 51];
			tgA = new float [nEl];
			shiftB = new float [nEl];
            shiftCntrlEt = new float[nEl];
			datMAP = new float [100, nEl];			          // исходные значения 
			tmpMAP = new float [nEt, nEl];				      // результат фильтрации выбросов (обнос ошиб. и усред.)
			bufMAP = new float [nEt, nEl];				      // k-ый коэфф. аппр. для разных эл-в в разных проб.					
			datMAPefAbs = new float [100, nEl];			          // исходные значения 
			tmpMAPefAbs = new float [nEt, nEl];				      // результат фильтрации выбросов (обнос ошиб. и усред.)
			bufMAPefAbs = new float [nEt, nEl];				      // k-ый коэфф. аппр. для разных эл-в в разных проб.				
			datMAPefRel = new float [100, nEl];			          // исходные значения 
			tmpMAPefRel = new float [nEt, nEl];				      // результат фильтрации выбросов (обнос ошиб. и усред.)
			bufMAPefRel = new float [nEt, nEl];				      // k-ый коэфф. аппр. для разных эл-в в разных проб.
			fShDelEt = new bool[nEt, nEl];        													          
			cEtCom = new float [nEt, nEl];       
			kNorm = new float [nEt];
			grMAP = new float [nEt, nEl];
			exMousDel = new float [nEt, nEl];
            exMousDelAbs = new float[nEt, nEl];
            exMousDelRel = new float[nEt, nEl];
			etMAPDel = new int [nEt, nEl];		
			fMousDel = new int [nEt, nEl];
			// One extra row and column because standards are indexed from 1 in gs, con, cEf and
			// exclude.
			gs =  new double [nEt+1, nEl+1];
			gsMAP =  new float [nEt+1, nEl+1];
			maxS = new float [nEl+1];
			minS = new float [nEl+1];
			nStac = new int[nEl+1];
			indStac = new int[nEl+1];
            apm = new int[nEl + 1 ];
            dispers = new float[nEl];                                      // среднеквадратическое отклонение рез-та обработ.
            schEfEl = new int[nEl + 1 ];
            schPar = new int[nEl + 1 ];
            schDisp = new float[nEl + 1];
			apc = new float[6, nEl+1];		

			apu = new float[AnProg.MAXEF, m.fmAnProg.anProg.nEl+1] ;		
			apw = new float[AnProg.MAXEF, m.fmAnProg.anProg.nEl+1] ;
			con = new float[m.fmAnProg.anProg.nEt+1] ;
            erCet = new float[nEt, nEl];
            calcCEt = new float[nEt, nEl];
            disErCel = new float[nEl];

			cEf = new float[m.fmAnProg.anProg.nEl + 1, AnProg.MAXEF, m.fmAnProg.anProg.nEt+1];

			exclude = new int[m.fmAnProg.anProg.nEl + 1, m.fmAnProg.anProg.nEt+1];
			goodErEl = new int[nEl+1];
			badGraphs = new int[nEl+1];                        
			
			m.fReMeasCtrlEt = 0;
			// The reading tables survive refills until closing the form with Yes resets the
			// owner's flag, so earlier readings are kept.
			if( m.dtMeasAPCreated == 0 )
				creat_dtMeasAP();
			MAPRows = dtTmpMAP.Rows;
			dtTmpMAP.Columns.Add(new DataColumn("N", typeof(string)));
			dtTmpMAP.Columns.Add(new DataColumn(strEt, typeof(string)));
			int i;
			for(i = 0; i < nEl; ++i)
			{
				// Column 0 of the program table is the standard name, so element i is column i +
				// 1.
				string syg = m.fmAnProg.anProg.dtAnProg.Columns[i+1].ToString();
				dtTmpMAP.Columns.Add(new DataColumn(syg, typeof(string)));
			}				
			int wid = nEl;

			// Example: 20 elements and 10 standards give a width of 120 + 62 * 14 = 988 and a
			// height of 100 + 20 * 10 = 300; the height cap of 760 is reached at 33 standards.
			if( nEl >= 14 ) wid = 14;            // Ширина столбцов грида
			int hei = 100 + 20 * m.fmAnProg.anProg.nEt;                                    // Высота грида измерения образцов сравнения
			if( hei > 760 ) hei = 760;
			this.Size = new System.Drawing.Size(120 + FmMeasAP.COLWIDH * wid, hei );

            gcMeasAP.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			
            m.fmAnProg.anProg.CreatArrC();                      // создание матриц

			InitEtCom();                                        // Расчет nKNorm
			// The first rebuild averages the readings into bufMAP, which CalcAB and approx need;
			// the second shows the values under the new fits.
			Form_dtTmpRows();

            // Order 0 means a straight line from CalcAB; any other order goes through approx.
            for (i = 0; i < m.fmAnProg.anProg.nEl; ++i)
                if (m.fmAnProg.anProg.apOrd[i] == 0) m.fmMeasAP.CalcAB(i);
                else m.fmMeasAP.approx(i);
			Form_dtTmpRows();            
            gcMeasAP.DataSource = dtTmpMAP;            
            // Column 0 is the standard number and columns 2 to nEl + 1 are elements; column 1
            // keeps its default width.
            this.gvMeasAP.Columns[0].Width = 20;
			for(i = 2; i <= nEl + 1; ++i)
			{
                this.gvMeasAP.Columns[i].Width = FmMeasAP.COLWIDH;
			}
            dispNumEfEls = new float[11, nEl + 1];
            // Cells can be typed into only in hand-write mode; gvMeasAP_ShowingEditor narrows that
            // to element cells of reading rows.
            if (m.fmAnProg.anProg.fHandWrite == 0)
                this.gvMeasAP.OptionsBehavior.Editable = false;
            else
                this.gvMeasAP.OptionsBehavior.Editable = true;
		}

		/// <summary>
		/// Refines kNorm in six rounds: each round computes every element's concentration with the
		/// current fits, sets kNorm to 1 + sum / 100, resets the working concentrations and refits.
		/// Example: a computed sum of 20 gives 1.2. This formula differs from the one in InitEtCom.
		/// </summary>
		public void GetKNorm()
		{
            MainFm m = (MainFm)Owner;
			for (int pass = 0; pass < 6; ++pass)
			{
				for (int k = 0; k < m.fmAnProg.anProg.nEt; ++k)
				{
					// SumConcEt also overwrites the standard's whole cEtCom row with computed
					// concentrations.
					kNorm[k] = 1.0f + SumConcEt(k) / 100.0f;
                    if (m.fmAnProg.anProg.fScaleLog == 1)
                        kNorm[k] = Convert.ToSingle(Math.Log(Convert.ToDouble(kNorm[k]), FmMeasAP.TEN));
				}

				for (int j = 0; j < m.fmAnProg.anProg.nEt; ++j)
				{
                    for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
                    {
                        string syg0 = m.fmAnProg.anProg.dtAnProg.Rows[j+1][i+1].ToString();
                        // Declared cells get their declared value back (log10 in log scale);
                        // undeclared ones keep the concentration from SumConcEt, divided by kNorm
                        // when fURO is set and fAbs is not.
                        if (syg0 != " " && syg0 != "") cEtCom[j, i] = m.fmAnProg.anProg.fScaleLog == 1 ? Convert.ToSingle(Math.Log(Convert.ToDouble(m.fmAnProg.anProg.cEt[j, i]), FmMeasAP.TEN)) : m.fmAnProg.anProg.cEt[j, i];
                        else if (m.fmAnProg.anProg.fURO[i] == 1 && m.fmAnProg.anProg.fAbs[i] == 0) cEtCom[j, i] /= kNorm[j];
                    }					
				}

                int ii;
                // The refit uses approx for every element whatever its order; comparison elements
                // return at once.
                for (ii = 0; ii < m.fmAnProg.anProg.nEl; ++ii)
                    approx(ii);

			}
		}

		/// <summary>
		/// Returns the sum of computed concentrations of one standard, counting only non-comparison
		/// elements within their distrEl range, where a zero upper bound distrEl[0, ...] means no
		/// range. Each value comes from GetConcEt on bufMAP and is stored in cEtCom, whose row is
		/// zeroed first; a NaN result leaves 0 there.
		/// </summary>
		public float SumConcEt(int et)
		{
            MainFm m = (MainFm)Owner;
			float sum = 0.0f, elConc = 0.0f;


			int i;
			for (i = 0; i < m.fmAnProg.anProg.nEl; ++i)cEtCom[et, i] = 0.0f;
			for (i = 0; i < m.fmAnProg.anProg.nEl; ++i)
			{
				if (m.fmAnProg.anProg.IsElCompare(i) == 1) continue;          // 10-02-2015	
					    // GetConcEt relies on zeroed nStac and kMul, so they are reset before
					    // every top-level call.
					    for (int jj = 0; jj < m.fmAnProg.anProg.nEl; ++jj)          // reset redim, итерационные нулевые параметры
					    {
						    nStac[jj] = 0;
						    for (int kkk = 0; kkk <= 50; ++kkk) kMul[jj, kkk] = 0.0f;
					    }
					    elConc = GetConcEt(et, bufMAP[et, i], i);
					    if (!Single.IsNaN(elConc))
					    {
						    cEtCom[et, i] = elConc;
						    if (m.fmAnProg.anProg.IsElCompare(i) == 0 && (m.fmAnProg.anProg.distrEl[0, i] == 0 || (elConc > m.fmAnProg.anProg.distrEl[1, i] && elConc <= m.fmAnProg.anProg.distrEl[0, i])))
							    sum += elConc;
					    }				
			}
			return sum;
		}

		/// <summary>
		/// For each standard, sums the declared concentrations of non-comparison elements within
		/// their distrEl range, sets kNorm to 100 / (100 - sum), and fills cEtCom with declared
		/// values or 0. In log scale both kNorm and cEtCom hold log10 values. NaN declared values
		/// are left out of the sum.
		/// </summary>
		public void InitEtCom()								// Холостые считываются только в sch, metal и rpt. Замены синонимов не производ. т.к. не влияет на шаблон(98/2k).
		{
            MainFm m = (MainFm)Owner;
			for (int j = 0; j < m.fmAnProg.anProg.nEt; ++j)
			{
				float sum = 0.0f;												// 18-05-2018 Испр. ошиб. Была переменная k вм. j. 
				for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
				{
					if (m.fmAnProg.anProg.IsElCompare(i) == 1) continue;	// 10-02-2015	
					if (Single.IsNaN(m.fmAnProg.anProg.cEt[j, i])) continue;
                    // With useNotDeclC on and fEnablSumNotDecl at 0, blank cells are left out of
                    // the sum; otherwise the stored cEt value counts even for a blank cell.
                    if (m.fmAnProg.anProg.useNotDeclC == 1) 
                    {
                        string syg = m.fmAnProg.anProg.dtAnProg.Rows[j+1][i+1].ToString();		// Признак того, что этот нагр. эл. не "объявлен"
                        if (m.fEnablSumNotDecl == 0 && (syg == " " || syg == "")) continue;     // Либо просто создание (при первой загр. сист.)
                    }                                                                           // Либо идет сохр. сист. во время работы программы с признаком fEnablSumNotDecl == 0
                    // The range check reads the declared concentration that it sums.
                    if (m.fmAnProg.anProg.distrEl[0, i] == 0 || (m.fmAnProg.anProg.cEt[j, i] > m.fmAnProg.anProg.distrEl[1, i] && m.fmAnProg.anProg.cEt[j, i] <= m.fmAnProg.anProg.distrEl[0, i])) sum += m.fmAnProg.anProg.cEt[j, i];
				}
				// This loop also fills comparison elements, which the sum above skips.
				for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
				{
					string syg = m.fmAnProg.anProg.dtAnProg.Rows[j+1][i+1].ToString();
					if (syg != " " && syg != "")
					{
						cEtCom[j, i] = m.fmAnProg.anProg.cEt[j, i];
                        if (m.fmAnProg.anProg.fScaleLog == 1)
                            cEtCom[j, i] = Convert.ToSingle(Math.Log(Convert.ToDouble(cEtCom[j, i]), FmMeasAP.TEN));
					}
                    else cEtCom[j, i] = 0.0f; 
				}
				kNorm[j] = 100.0f / (100.0f - sum); // 18-05-2018 Испр. ошиб. Была переменная k вм. j. 
                if (m.fmAnProg.anProg.fScaleLog == 1)
                    kNorm[j] = Convert.ToSingle(Math.Log(Convert.ToDouble(kNorm[j]), FmMeasAP.TEN));               
			}
		}

		/// <summary>
		/// Creates an empty reading table and flag table for every standard. The arrays are sized
		/// to MAXET so Add_dtMeasAP can add one later; each table gets one blank row and nMeas 1,
		/// meaning no reading yet.
		/// </summary>
		public void creat_dtMeasAP()
		{
            MainFm m = (MainFm)Owner;
			dtMeasAP = new DataTable[AnProg.MAXET];
			dtMAPDel = new DataTable[AnProg.MAXET];
			for(int j = 0; j < m.fmAnProg.anProg.nEt; ++j)
			{				
				dtMeasAP[j] = new DataTable();
				dtMAPDel[j] = new DataTable();
				for(int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
				{					
					string syg = m.fmAnProg.anProg.dtAnProg.Columns[i+1].ToString();										
					dtMeasAP[j].Columns.Add(new DataColumn(syg, typeof(string)));
					dtMAPDel[j].Columns.Add(new DataColumn(syg, typeof(string)));
				}				
				dtMeasAP[j].Rows.Add(new string[m.fmAnProg.anProg.nEl]);
				dtMAPDel[j].Rows.Add(new string[m.fmAnProg.anProg.nEl]);
                for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
                    dtMAPDel[j].Rows[0][i] = "0";
				m.fmAnProg.anProg.nMeas[j] = 1;
			}
			m.dtMeasAPCreated = 1;
		}
        
        /// <summary>
        /// Adds the tables of the last standard only, so the owner's nEt must already count it and
        /// stay within MAXET; other standards' tables are kept.
        /// </summary>
        public void Add_dtMeasAP()
        {
            MainFm m = (MainFm)Owner;
            int j = m.fmAnProg.anProg.nEt - 1;

            dtMeasAP[j] = new DataTable();
            dtMAPDel[j] = new DataTable();
            for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
            {
                string syg = m.fmAnProg.anProg.dtAnProg.Columns[i + 1].ToString();                
                dtMeasAP[j].Columns.Add(new DataColumn(syg, typeof(string)));
                dtMAPDel[j].Columns.Add(new DataColumn(syg, typeof(string)));
            }
            dtMeasAP[j].Rows.Add(new string[m.fmAnProg.anProg.nEl]);
            dtMAPDel[j].Rows.Add(new string[m.fmAnProg.anProg.nEl]);
            for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)
                dtMAPDel[j].Rows[0][i] = "0";
            m.fmAnProg.anProg.nMeas[j] = 1;
            m.dtMeasAPCreated = 1;
        }

		/// <summary>
		/// Derives etMAPDel and fMousDel for every standard and element from the flags: a pair
		/// stays 1 unless some reading has both low flag bits clear. Example: flags "3" and "0"
		/// give 0, flags "1" and "2" give 1. It runs at the start of every Form_dtTmpRows.
		/// </summary>
		public void SetEtDel()
		{
            MainFm m = (MainFm)Owner;
			for(int j = 0; j < m.fmAnProg.anProg.nEl; ++j)
			{
				for(int i = 0; i < m.fmAnProg.anProg.nEt; ++i)
				{						
					etMAPDel[i, j] = 1;
                    fMousDel[i, j] = 1;
                    if (i == 67) blank = 0;
					for(int k = 0; k < m.fmAnProg.anProg.nMeas[i] - 1; ++k)						
					{
                        int fDel = Convert.ToInt32(dtMAPDel[i].Rows[k][j].ToString());
						int etBits = fDel & 3;
						// etBits and mousBits use the same mask, so the two arrays can differ only
						// through the nMeas < 2 rule.
						int mousBits = fDel & 3;
						if (etBits == 0) etMAPDel[i, j] = 0;
						if (mousBits == 0) fMousDel[i, j] = 0;
					}
					// With no readings the inner loop does not run, so etMAPDel stays 1 and the
					// standard is out of every fit, while fMousDel is set to 0.
					if(m.fmAnProg.anProg.nMeas[i] < 2) fMousDel[i, j] = 0;
				}
			}
		}

		/// <summary>
		/// Rebuilds dtTmpMAP: one row per standard and, below the expanded one, one row per table
		/// row of its readings, the last left blank. Comparison elements show raw readings, fAbs
		/// elements raw or log10 values, and other elements a ratio or log ratio to their
		/// comparison element. AverageMAP then fills the standard rows.
		/// </summary>
		public void Form_dtTmpRows()
		{
            MainFm m = (MainFm)Owner;
            DevExpress.XtraGrid.Views.Base.ColumnView view = gcMeasAP.MainView as DevExpress.XtraGrid.Views.Base.ColumnView;
			// MAPRows is dtTmpMAP.Rows, so this empties the grid table before rows are added
			// again.
			MAPRows.Clear();
			nRowTmpMAP = 0;		
			SetEtDel();

            for (int i = 0; i < m.fmAnProg.anProg.nEt; ++i)
            {
                int k = 0;
                dtTmpMAP.Rows.Add(new string[m.fmAnProg.anProg.nEl + 2]);
                dtTmpMAP.Rows[nRowTmpMAP][1] = m.fmAnProg.anProg.dtAnProg.Rows[i + 1][0];
                dtTmpMAP.Rows[nRowTmpMAP][0] = (i + 1).ToString();
                ++nRowTmpMAP;
                if (nOpenRow == i)
                {
                    // nMeas rows are added, but the last one gets no values because the reading
                    // table keeps a blank row after the readings.
                    int nMeasEt = m.fmAnProg.anProg.nMeas[i];                    
                    for (k = 0; k < nMeasEt; ++k)
                    {
                        dtTmpMAP.Rows.Add(new string[m.fmAnProg.anProg.nEl + 2]);
                        dtTmpMAP.Rows[nRowTmpMAP][1] = (k + 1).ToString();
                        for (int j = 0; j < m.fmAnProg.anProg.nEl; ++j)
                        {
                            if (k < nMeasEt - 1)          // результаты для измерений образцов сравнения
                            {
                                if (m.fmAnProg.anProg.IsElCompare(j) == 0)      // присваивание по параметр. нескомпар. элементам
                                {                                               // абсолютные зн. или урав. по отношению к элементам сравнения
                                    if (m.fmAnProg.anProg.fAbs[j] == 1)
                                        if (m.fmAnProg.anProg.fScaleLog == 1)
                                        {
                                            // In log scale an fAbs element shows log10 of the raw
                                            // reading.
                                            double db = Math.Log(Convert.ToDouble(dtMeasAP[i].Rows[k][j]), FmMeasAP.TEN);
                                            dtTmpMAP.Rows[nRowTmpMAP][j + 2] = db;
                                        }
                                        else dtTmpMAP.Rows[nRowTmpMAP][j + 2] = dtMeasAP[i].Rows[k][j];
                                    else
                                        if (m.fmAnProg.anProg.fScaleLog == 1)
                                        {
                                            // log10(a) - log10(b) is the log of the ratio: a
                                            // reading of 200 with a comparison reading of 50 shows
                                            // 0.602, or 4 in linear scale.
                                            double db0 = Math.Log(Convert.ToDouble(dtMeasAP[i].Rows[k][m.fmAnProg.anProg.elCompare[j]]), FmMeasAP.TEN);
                                            double db1 = Math.Log(Convert.ToDouble(dtMeasAP[i].Rows[k][j]), FmMeasAP.TEN);
                                            dtTmpMAP.Rows[nRowTmpMAP][j + 2] = db1 - db0;
                                        }
                                        else dtTmpMAP.Rows[nRowTmpMAP][j + 2] = Convert.ToSingle(dtMeasAP[i].Rows[k][j]) / Convert.ToSingle(dtMeasAP[i].Rows[k][m.fmAnProg.anProg.elCompare[j]]); ;
                                }
                                else dtTmpMAP.Rows[nRowTmpMAP][j + 2] = dtMeasAP[i].Rows[k][j];
                            }
                        }                        
                        ++nRowTmpMAP;
                    }                
                }                        
            }
            if (m.fNoAverage == 0)
			    AverageMAP();
            // AcceptChanges makes the values just written the Original version, so gcMeasAP_Click
            // can find the cells typed over by comparing current and Original.
            dtTmpMAP.AcceptChanges();

            view.FocusedRowHandle = rowFocusInd;
        }

        /// <summary>
        /// Averages each standard's readings per element under the flag rules, fills tmpMAP,
        /// bufMAP, grMAP, gsMAP and the ef variants, then writes the standard rows of dtTmpMAP as
        /// averages, concentrations, errors, deviations or Sigma depending on the program's display
        /// flags. Cells are written only while the owner's fmMeasAP is visible, not minimized and
        /// drawing is allowed.
        /// </summary>
        public void AverageMAP()
        {
            MainFm m = (MainFm)Owner;
            int nEl = m.fmAnProg.anProg.nEl,
                nEt = m.fmAnProg.anProg.nEt;
            gcMeasAP.DataSource = dtBlank;          
            
            for (int i = 0; i < nEt; ++i)
            {
                for (int j = 0; j < nEl; ++j)
                {
                    int nAcc = 0;
                    int nGr = 0;
                    int nBit1Clear = 0;
                    int nExMous = 0;
                    // With fixPar set, IsElCompOnly decides which elements count as comparison
                    // elements here instead of IsElCompare.
                    int indComprEl = m.fmAnProg.anProg.fixPar == 0 ? m.fmAnProg.anProg.IsElCompare(j) : m.fmAnProg.anProg.IsElCompOnly(j);                    
                    float sumAll;
                    tmpMAP[i, j] = 0;
                    tmpMAPefAbs[i, j] = 0;
                    tmpMAPefRel[i, j] = 0;
                    grMAP[i, j] = 0;
                    gsMAP[i, j] = 0;
					exMousDel[i, j] = 0;                    					
                    bufMAP[i, j] = 0;
                    bufMAPefRel[i, j] = 0;
                    bufMAPefAbs[i, j] = 0;
                    exMousDelAbs[i, j] = 0;
                    exMousDelRel[i, j] = 0;
                    sumAll = 0;
                    // The last table row is blank, hence nMeas - 1 readings.
                    for (int k = 0; k < m.fmAnProg.anProg.nMeas[i] - 1; ++k)
                    {						
                        int fDel = Convert.ToInt32(dtMAPDel[i].Rows[k][j].ToString());
                        datMAP[k, j] = Convert.ToSingle(dtMeasAP[i].Rows[k][j]);
                        datMAPefAbs[k, j] = datMAP[k, j];
                        datMAPefRel[k, j] = datMAP[k, j];
                        if (indComprEl == 0)
                        {
                            float elComprConc = Convert.ToSingle(dtMeasAP[i].Rows[k][m.fmAnProg.anProg.elCompare[j]]);
                            // A zero comparison reading is replaced by 1, so the division keeps
                            // the raw value.
                            if (elComprConc == 0) elComprConc = 1; // 18-08-2018
							datMAPefRel[k, j] /= elComprConc;
							// datMAP is divided only for relative elements, datMAPefRel for every
							// non-comparison element.
							if( m.fmAnProg.anProg.fAbs[j] == 0 )
								datMAP[k, j] /= elComprConc;
                        }
                        if (m.fmAnProg.anProg.fScaleLog == 1 && indComprEl == 0)
                        {
                            // Only positive values are turned to log10; zero or negative readings
                            // stay as they are.
                            if(datMAP[k, j] > 0) datMAP[k, j] = Convert.ToSingle(Math.Log(Convert.ToDouble(datMAP[k, j]), FmMeasAP.TEN));
                            if (datMAPefAbs[k, j] > 0) datMAPefAbs[k, j] = Convert.ToSingle(Math.Log(Convert.ToDouble(datMAPefAbs[k, j]), FmMeasAP.TEN));
                            if (datMAPefRel[k, j] > 0) datMAPefRel[k, j] = Convert.ToSingle(Math.Log(Convert.ToDouble(datMAPefRel[k, j]), FmMeasAP.TEN));                            
                        }
						
						// Flag rules per reading: value 0 counts in tmpMAP; otherwise bits 0 and 2
						// both clear count in grMAP; bits 0 and 1 both clear count in exMousDel.
						// Example with flags 0, 2, 1 and readings 10, 12, 20: tmpMAP 10, grMAP 12,
						// exMousDel 10, and two readings have bit 1 clear.
						int bits02 = fDel & 5;
                        if (fDel == 0)
                        {
                            tmpMAP[i, j] += datMAP[k, j];
                            tmpMAPefAbs[i, j] += datMAPefAbs[k, j];
                            tmpMAPefRel[i, j] += datMAPefRel[k, j];
                            ++nAcc;
                        }
                        else if (bits02 == 0)
                        {
                            grMAP[i, j] += datMAP[k, j];
                            ++nGr;
                        }

                        sumAll += datMAP[k, j];

						int bit1 = fDel & 2;
						if (bit1 == 0) ++nBit1Clear;
						int bits01 = fDel & 3;
                        if (bits01 == 0)
                        {
                            exMousDel[i, j] += datMAP[k, j];
                            exMousDelAbs[i, j] += datMAPefAbs[k, j];
                            exMousDelRel[i, j] += datMAPefRel[k, j];
                            ++nExMous;
                        }
                    }
                    // With no fully accepted reading, nAcc is 0 and the average becomes NaN. Later
                    // code checks for NaN to blank those cells.
                    tmpMAP[i, j] /= nAcc;
                    tmpMAPefAbs[i, j] /= nAcc;
                    tmpMAPefRel[i, j] /= nAcc;
                    if (nGr != 0) grMAP[i, j] /= nGr;
                    else grMAP[i, j] = sumAll / (m.fmAnProg.anProg.nMeas[i] - 1);
					// fShDelEt is true only when no reading has bit 1 clear.
					if (nBit1Clear == 0) fShDelEt[i, j] = true;
					else fShDelEt[i, j] = false;
                    if (nExMous != 0)
                    {
                        exMousDel[i, j] /= nExMous;
                        exMousDelAbs[i, j] /= nExMous;
                        exMousDelRel[i, j] /= nExMous;
                    }
                    else
                    {
                        exMousDel[i, j] = 0;
                        exMousDelAbs[i, j] = 0;
                        exMousDelRel[i, j] = 0;
                    }
                    // useNotDeclC swaps in the exMousDel averages, which also accept readings with
                    // bit 2 set.
                    if( m.fmAnProg.anProg.useNotDeclC == 1 )
					{
						tmpMAP[i, j] = exMousDel[i, j];
						tmpMAPefAbs[i, j] = exMousDelAbs[i, j];
						tmpMAPefRel[i, j] = exMousDelRel[i, j];
					}	
                    // For polynomial elements, gsMAP adds to the average each apu times the
                    // correcting element's average; a standard excluded for the correcting element
                    // contributes 0.
                    if (m.fmAnProg.anProg.apOrd[j] > 0 && indComprEl == 0)
                    {
                        if (!Single.IsNaN(tmpMAP[i, j])) gsMAP[i, j] = tmpMAP[i, j];
                        for( int k = 0; k < m.fmAnProg.anProg.numEfEl[j]; ++k )
                            if (m.fmAnProg.anProg.indEfEl[k, j] > 0)
                            {
                                float av = GetAverEfElMAP(i, m.fmAnProg.anProg.indEfEl[k, j] - 1, j);
                                gsMAP[i, j] += m.fmMeasAP.apu[k, j] * av;
                            }
                        grMAP[i, j] = gsMAP[i, j];
                    }
                }
            }  

            if (m.fmAnProg.anProg.fShEtSigma == 1)
                GetEtSigma();
            else
				for (int j = 0; j < nEl; ++j)
                    for (int i = 0; i < nRowTmpMAP; ++i)
                        if (dtTmpMAP.Rows[i][0].ToString() != "")
                        {
                            int etNum = Convert.ToInt32(dtTmpMAP.Rows[i][0]);
                            if (!Single.IsNaN(tmpMAP[etNum - 1, j]))
                            {
                                bufMAP[etNum - 1, j] = tmpMAP[etNum - 1, j];
                                bufMAPefAbs[etNum - 1, j] = tmpMAPefAbs[etNum - 1,j];
                                bufMAPefRel[etNum - 1, j] = tmpMAPefRel[etNum - 1, j];
                            }
						}

            for (int j = 0; j < nEl; ++j)
                for (int i = 0; i < nRowTmpMAP; ++i)
                    if (dtTmpMAP.Rows[i][0].ToString() != "")
                    {
                        int etNum = Convert.ToInt32(dtTmpMAP.Rows[i][0]);
                        if (m.fmAnProg.anProg.fShEtSigma == 0)
                        {
                            if (!Single.IsNaN(tmpMAP[etNum - 1, j]))
                            {
                                // In log scale with a control standard, the first standard's
                                // average is saved as OldMeasContrEt unless a re-measure of the
                                // control standard is running.
                                if (m.fmAnProg.anProg.fCtrlEt == 1 && m.fmAnProg.anProg.fScaleLog == 1 && m.fReMeasCtrlEt == 0 && etNum == 1)
                                    m.fmAnProg.anProg.OldMeasContrEt[j] = tmpMAP[0, j];
                                // Deviation mode shows the percent change of the first standard's
                                // average against OldMeasContrEt: 110 against 100 shows 10.
                                if (m.fmAnProg.anProg.fShDeviation == 1 && m.fmAnProg.anProg.IsElCompare(j) == 0)
                                    dtTmpMAP.Rows[i][j + 2] = (tmpMAP[0, j] - m.fmAnProg.anProg.OldMeasContrEt[j]) * 100 / m.fmAnProg.anProg.OldMeasContrEt[j];
                                else if (m.fmMeasAP.Visible && m.fmMeasAP.WindowState != FormWindowState.Minimized && m.fNoDrawMAP == 0)
                                    if (m.fmAnProg.anProg.fShConcEt == 1 || m.fmAnProg.anProg.fShErrEt == 1)
                                    {
                                        float cet = 0;
                                        for (int jj = 0; jj < m.fmAnProg.anProg.nEl; ++jj)          // reset redim, итерационные нулевые параметры
                                        {
                                            nStac[jj] = 0;
                                            for (int kkk = 0; kkk <= 50; ++kkk) kMul[jj, kkk] = 0.0f;
                                        }
                                        cet = GetConcEt(etNum - 1, bufMAP[etNum - 1, j], j);
                                        // For fURO elements given relative to a comparison
                                        // element, the computed concentration is divided by the
                                        // standard's kNorm.
                                        if (m.fmAnProg.anProg.fURO[j] == 1 && m.fmAnProg.anProg.fAbs[j] == 0)
                                            cet /= kNorm[etNum - 1];
                                        // A concentration is shown only when some reading has both
                                        // low flag bits clear; otherwise the cell is blanked.
                                        if (exMousDel[etNum - 1, j] != 0)
                                        {
                                            calcCEt[etNum - 1, j] = cet;
                                            if (m.fmAnProg.anProg.fShConcEt == 1)
                                                dtTmpMAP.Rows[i][j + 2] = cet;
                                            if (m.fmAnProg.anProg.fShErrEt == 1)
                                            {
                                                try
                                                {
                                                    float cetc = Convert.ToSingle(m.fmAnProg.anProg.dtAnProg.Rows[etNum][j + 1]);
                                                    // Relative error against the declared value: 9.5
                                                    // against 10 gives 0.05, shown as 5.00. A declared
                                                    // cell that does not parse blanks the cell.
                                                    erCet[etNum - 1, j] = Math.Abs(cet - cetc) / cetc;
                                                    dtTmpMAP.Rows[i][j + 2] = (100.0f * erCet[etNum - 1, j]).ToString("F2");
                                                }
                                                catch
                                                {
                                                    dtTmpMAP.Rows[i][j + 2] = "";
                                                }
                                            }
                                        }
                                        else
                                            dtTmpMAP.Rows[i][j + 2] = "";
                                    }
                                    else
                                    {
                                        // Polynomial elements show gsMAP when the slot selected in
                                        // the owner by curEfElInd holds a correcting element; the
                                        // rest show bufMAP.
                                        if (m.fmAnProg.anProg.indEfEl[m.curEfElInd, j] > 0 && m.fmAnProg.anProg.apOrd[j] > 0 && m.fmAnProg.anProg.IsElCompare(j) == 0)
                                            dtTmpMAP.Rows[i][j + 2] = gsMAP[etNum - 1, j];
                                        else
                                            dtTmpMAP.Rows[i][j + 2] = bufMAP[etNum - 1, j];
                                    }
                            }
                            else if (m.fmMeasAP.Visible && m.fmMeasAP.WindowState != FormWindowState.Minimized && m.fNoDrawMAP == 0)
                                dtTmpMAP.Rows[i][j + 2] = "";
                        }
                        else
                            if (m.fmMeasAP.Visible && m.fmMeasAP.WindowState != FormWindowState.Minimized && m.fNoDrawMAP == 0)
                                dtTmpMAP.Rows[i][j + 2] = Sigma[etNum - 1, j];
                    }
            
            // Per element, the root mean square of the relative errors over included standards,
            // with n - 1 in the divisor, in percent. Errors 0.02 and 0.04 over two standards give
            // sqrt(0.002) = 0.0447, so 4.47; one standard or none gives 0.
            if( m.fmAnProg.anProg.fShErrEt == 1 )
            {
                for( int i = 0; i < nEl; ++i )
                {
                    int nforsSum = 0;
                    float errSumCel = 0;
                    for (int j = 0; j < nEt; ++j)
                        if (exclude[i, j + 1] == 0)
                        {
                            ++nforsSum;
                            errSumCel += erCet[j, i] * erCet[j, i];
                        }
                    numActivEts[i] = nforsSum;
                    --nforsSum;
                    if (nforsSum > 0)
                    {
                        errSumCel /= nforsSum;
                        disErCel[i] = 100.0f * Convert.ToSingle(Math.Sqrt((double)errSumCel));
                    }
                    else
                        disErCel[i] = 0;                  
                }
            }

            // Linear control-standard mode: after a re-measure of the control standard, addShRec
            // gets the old value minus the new one times mulShRec for each element; otherwise the
            // current gsMAP row of the control standard is saved as the old values.
            if (m.fmAnProg.anProg.fCtrlEt == 1 && m.fmAnProg.anProg.fScaleLog == 0)
            {
                if( m.fReMeasCtrlEt == 1 && nOpenRow == m.fmAnProg.anProg.indCtrlEt && fGetOldCntrlEt == 1)
                {
                    for (int i = 0; i < nEl; ++i)
                        m.fmAnProg.anProg.addShRec[i] = cntrEtOld[i] - gsMAP[m.fmAnProg.anProg.indCtrlEt, i] * m.fmAnProg.anProg.mulShRec[i]; 
					fGetAddShrec = 1;
                }
                else
                {
                    for (int i = 0; i < nEl; ++i)
                        cntrEtOld[i] = gsMAP[m.fmAnProg.anProg.indCtrlEt, i];
                    fGetOldCntrlEt = 1;
                }
            }
                        
            gcMeasAP.DataSource = dtTmpMAP;
        }

		/// <summary>
		/// Turns a reading s of standard et into the concentration of element el under the current
		/// calibration; comparison elements give 0. Additive corrections are added to s first.
		/// Order 0 inverts the line from CalcAB; other orders evaluate the polynomial through
		/// GetFragConcEt and divide by 1 plus the multiplicative terms, recursing into the
		/// correcting elements. Errors are swallowed and negative results become 0.
		/// </summary>
		public float GetConcEt(int et, float s, int el)
		{
            MainFm m = (MainFm)Owner;

			if (m.fmAnProg.anProg.IsElCompare(el) == 1) return 0.0f;

			int cTab = m.fmAnProg.anProg.indCtrlEt;
            for (int i = 0; i < m.fmAnProg.anProg.numEfEl[el]; ++i)                         // !!--- X значения (градуирочные)
				if ( m.fmAnProg.anProg.indEfEl[i, el] > 0 )                     // 10-02-2015 Индекс от нуля.
                    if (m.fmAnProg.anProg.fConcEq[i, el] == 0) // Линейные поправки
					{
                        // The correcting element's average is taken as a ratio to its comparison
                        // element unless el itself is in fAbs mode.
                        if (m.fmAnProg.anProg.fAbs[el] == 0)
                            s += m.fmMeasAP.apu[i, el] * bufMAPefRel[et, m.fmAnProg.anProg.indEfEl[i, el] - 1];
                        else
                            s += m.fmMeasAP.apu[i, el] * bufMAPefAbs[et, m.fmAnProg.anProg.indEfEl[i, el] - 1];
					}
            // Each call takes a new slot in conc and kMul; nStac is not decremented here, so slot
            // numbers keep growing across the call tree until the caller resets them.
            nStac[el] += 1; indStac[el] = nStac[el];
			try
			{
                // Line inverse of s = tgA * conc + shiftB: s 50, shiftB 10 and tgA 4 give 10. With
                // a control standard its offset shiftCntrlEt is removed as well.
                if (m.fmAnProg.anProg.apOrd[el] == 0)
                    if (m.fmAnProg.anProg.fCtrlEt == 1)
                            conc[el, indStac[el]] = (s - m.fmMeasAP.shiftB[el] - m.fmMeasAP.shiftCntrlEt[el]) / m.fmMeasAP.tgA[el];
					else
                            conc[el, indStac[el]] = (s - m.fmMeasAP.shiftB[el]) / m.fmMeasAP.tgA[el];
				else
				{
                    // With several fragments each is tried in order, loading its coefficients from
                    // kA unless coefficients are being searched; the first fragment whose result
                    // is below its bound kA[4, fr, el] is kept, otherwise the last fragment's
                    // result stands.
                    int lastFrag = m.fmAnProg.anProg.numFrag[el] - 1;
					if (lastFrag < 0) lastFrag = 0;
					for (int fr = 0; fr <= lastFrag; ++fr)
					{
                        if (m.fmAnProg.anProg.fCoefSeek[el] == 0)
						{
                            for (int pr = 0; pr < 4; ++pr) apc[pr+1, el] = m.fmAnProg.anProg.kA[pr, fr, el];
						}
                        conc[el, indStac[el]] = GetFragConcEt(s, el);

                        if (lastFrag > 0 && conc[el, indStac[el]] < m.fmAnProg.anProg.kA[4, fr, el])
						{
							break;
						}
					}

                    for (int i = 0; i < m.fmAnProg.anProg.numEfEl[el]; ++i)                         // !!--- Y значения (градуирочные)
                        if (m.fmAnProg.anProg.indEfEl[i, el] > 0 && m.fmAnProg.anProg.fConcEq[i, el] == 1) // Мультипликативные
						{
                            if (nStac[m.fmAnProg.anProg.indEfEl[i, el] - 1] < 49) // ограничение глубины рекурсии
							{
                                int efEl = m.fmAnProg.anProg.indEfEl[i, el] - 1;
								float elProd = 0.0f;
                                if (m.fmAnProg.anProg.fAbs[efEl] == 0)
									elProd = GetConcEt(et, bufMAPefRel[et, efEl], efEl);
								else
									elProd = GetConcEt(et, bufMAPefAbs[et, efEl], efEl);
                                kMul[el, indStac[el]] += apw[i, el] * elProd;
							}							
						}

                    if (m.fmAnProg.anProg.fURO[el] == 1 && m.fmAnProg.anProg.fAbs[el] == 0)
                        kMul[el, indStac[el]] /= kNorm[et];
                    // Example: conc 10, apw 0.02 and a correcting concentration of 5 give kMul 1.1
                    // and a result of about 9.09.
                    kMul[el, indStac[el]] += 1.0f;
                    conc[el, indStac[el]] /= kMul[el, indStac[el]];
				}
                // In log scale results below 2 are turned back as 10 to that power; larger values
                // are kept as they are.
                if(m.fmAnProg.anProg.fScaleLog == 1 && conc[el, indStac[el]] < 2 )
                    conc[el, indStac[el]] = Convert.ToSingle(Math.Pow(FmMeasAP.TEN, Convert.ToDouble(conc[el, indStac[el]])));
			}
			catch{}
			if (conc[el, indStac[el]] < 0) conc[el, indStac[el]] = 0;
			float res = conc[el, indStac[el]];
            --indStac[el];	
			return res;
		}

		/// <summary>
		/// Evaluates the current polynomial at the reading s, which gives the concentration. In log
		/// scale with a control standard the result is shifted so the control standard yields its
		/// declared value: if af at its reading gives 5.2 and it declares 5.0, 0.2 is subtracted
		/// from every result.
		/// </summary>
		private float GetFragConcEt(float s, int el)
        {
            MainFm m = (MainFm)Owner;
			float kx = 0.0f;
			try
			{
                kx = m.fmMeasAP.af(el, s);
                if (m.fmAnProg.anProg.fCtrlEt == 1 && m.fmAnProg.anProg.fScaleLog == 1)
				{
					float shiftCntrl;
                    double bas = m.fmMeasAP.gs[m.fmAnProg.anProg.indCtrlEt + 1, el];
					shiftCntrl = m.fmMeasAP.af(el, bas) - m.fmAnProg.anProg.cEt[m.fmAnProg.anProg.indCtrlEt, el];
					kx = m.fmMeasAP.af(el, s) - shiftCntrl;
				}
			}
			catch{}
			return kx;
		}

        /// <summary>
        /// Fills Sigma with a variation measure per standard and element, from the accepted
        /// readings. Only formula 3 is reached, because eqSigma is set to 3 just before; it gives
        /// the sum of squared deviations divided by the squared mean. With no accepted reading, av
        /// is NaN.
        /// </summary>
        private void GetEtSigma()
        {
            MainFm m = (MainFm)Owner;
            for (int i = 0; i < m.fmAnProg.anProg.nEt; ++i)
            {
                for (int j = 0; j < m.fmAnProg.anProg.nEl; ++j)
                {
                    int n = 0;
                    int isC = m.fmAnProg.anProg.IsElCompare(j);
                    float sum = 0;
                    float av = 0;

                    // Only readings with flag 0 count; relative elements are divided by their
                    // comparison reading first, a zero divisor counting as 1.
                    for (int k = 0; k < m.fmAnProg.anProg.nMeas[i] - 1; ++k)
                    {
                        int fDel = Convert.ToInt32(dtMAPDel[i].Rows[k][j].ToString());
                        float datwrk = Convert.ToSingle(dtMeasAP[i].Rows[k][j]);
                        if (m.fmAnProg.anProg.fAbs[j] == 0 && isC == 0)
                        {
                            float elComprConc = Convert.ToSingle(dtMeasAP[i].Rows[k][m.fmAnProg.anProg.elCompare[j]]);
                            if (elComprConc == 0) elComprConc = 1;
                            datwrk /= elComprConc;
                        }
                        if (fDel == 0)
                        {
                            av += datwrk;
                            ++n;
                        }
                    }

                    av /= n;

                    // The second pass needs the mean from the first.
                    for (int k = 0; k < m.fmAnProg.anProg.nMeas[i] - 1; ++k)
                    {
                        int fDel = Convert.ToInt32(dtMAPDel[i].Rows[k][j].ToString());
                        float datwrk = Convert.ToSingle(dtMeasAP[i].Rows[k][j]);
                        if (m.fmAnProg.anProg.fAbs[j] == 0 && isC == 0)
                        {
                            float elComprConc = Convert.ToSingle(dtMeasAP[i].Rows[k][m.fmAnProg.anProg.elCompare[j]]);
                            if (elComprConc == 0) elComprConc = 1;
                            datwrk /= elComprConc;
                        }
                        datwrk -= av;
                        datwrk *= datwrk;
                        if (fDel == 0)
                            sum += datwrk;
                    }
                    m.eqSigma = 3;
                    if (m.eqSigma == 1)
                    {
                        sum = Convert.ToSingle(Math.Sqrt((double)(sum / (n * (n - 1)))));
                        Sigma[i, j] = 100 * sum / av;
                    }
                    if (m.eqSigma == 2)
                    {
                        --n;
                        sum = Convert.ToSingle(Math.Sqrt((double)(sum / n)));
                        Sigma[i, j] = 100 * sum / av;
                    }
                    // Example: readings 9, 10 and 11 give a mean of 10 and a squared-deviation sum
                    // of 2, so Sigma is 2 / 100 = 0.02.
                    if (m.eqSigma == 3)
                    {
                        Sigma[i, j] = (sum / (av * av));
                    }                       
                }
            }
        }

        /// <summary>
        /// Sum of squared relative errors of element u over all standards, without checking
        /// exclude; erCet is refreshed only in error display.
        /// </summary>
        public float GetAllEtSigma(int u)
        {
            MainFm m = (MainFm)Owner;
            float sum = 0;
            for (int i = 0; i < m.fmAnProg.anProg.nEt; ++i)
                sum += erCet[i, u] * erCet[i, u];
            return sum;
        }

		/// <summary>
		/// Average reading of correcting element el in standard nS, for use in the gsMAP of element
		/// corrEl. Readings with both low flag bits clear count; they are taken as a ratio to el's
		/// comparison element unless corrEl is in fAbs mode, and as log10 in log scale when
		/// positive. Returns 0 when the standard is excluded for el or no reading counts.
		/// </summary>
		private float GetAverEfElMAP(int nS, int el, int corrEl)
		{
            MainFm m = (MainFm)Owner;
			if( etMAPDel[nS, el] != 0) return 0;
            float av = 0.0f;
            int schavAv = 0;
            for (int i = 0; i < m.fmAnProg.anProg.nMeas[nS] - 1; ++i)
            {                
                int fDel = Convert.ToInt32(dtMAPDel[nS].Rows[i][el].ToString());
                int bits01 = fDel & 3;
                float infl = Convert.ToSingle(dtMeasAP[nS].Rows[i][el]);
                if (m.fmAnProg.anProg.fAbs[corrEl] == 0)
                {
                    float elComprConc = Convert.ToSingle(dtMeasAP[nS].Rows[i][m.fmAnProg.anProg.elCompare[el]]);
                    if (elComprConc == 0) elComprConc = 1;
                    infl /= elComprConc;
                }
                if (m.fmAnProg.anProg.fScaleLog == 1 && infl > 0)
                    infl = Convert.ToSingle(Math.Log(Convert.ToDouble(infl), FmMeasAP.TEN));
                if (bits01 == 0)
                {
                    av += infl;
                    ++schavAv;
                }
            }
            if (schavAv > 0) av /= schavAv;
            return av;
		}

		/// <summary>
		/// Left button on a standard row moves or toggles the expanded standard and rebuilds the
		/// grid; on a reading row it only records which reading was picked. Right button on a
		/// reading toggles rejection flags for one cell or the whole reading, refits linear
		/// elements, and refreshes the grid and the forms that depend on it.
		/// </summary>
		private void gcMeasAP_Click(object sender, System.EventArgs e)
		{	
            MainFm m = (MainFm)Owner;
            if (mouseButton == "Left")
            {
                GridHitInfo hi;
                hi = gvMeasAP.CalcHitInfo(((Control)sender).PointToClient(Control.MousePosition));
                if (hi.InRow)
                {                    
                    string s = dtTmpMAP.Rows[hi.RowHandle][0].ToString();
                    if (dtTmpMAP.Rows[hi.RowHandle][0].ToString() != "")
                    {
                        fMeasChsd = 0;
                        // Clicking above the expanded standard, or with none expanded, gives a
                        // handle equal to the standard index, since no reading rows lie above it.
                        if (nOpenRow > hi.RowHandle)
                        {
                            nOpenRow = hi.RowHandle;
                            rowFocusInd = hi.RowHandle;
                        }
                        else if (nOpenRow < hi.RowHandle)
                        {
                            nOpenRow = hi.RowHandle - m.fmAnProg.anProg.nMeas[nOpenRow];
                            rowFocusInd = nOpenRow;
                        }
                        else if (nOpenRow == hi.RowHandle)
                        {
							// Collapsing in hand-write mode first copies into dtMeasAP the cells
							// whose text differs from the Original version left by AcceptChanges.
							if (m.fmAnProg.anProg.fHandWrite == 1)
							{
                                for (int jj = 0; jj < m.fmAnProg.anProg.nEl; ++jj)
								{
                                    for (int ii = 0; ii < m.fmAnProg.anProg.nMeas[nOpenRow]; ++ii)
                                    {
                                        // Only the values typed over: the others are shown transformed.
                                        dtTmpMAP.Rows[nOpenRow + 1 + ii].EndEdit();
                                        if (dtTmpMAP.Rows[nOpenRow + 1 + ii][jj + 2].ToString() != dtTmpMAP.Rows[nOpenRow + 1 + ii][jj + 2, DataRowVersion.Original].ToString())
                                            dtMeasAP[nOpenRow].Rows[ii][jj] = dtTmpMAP.Rows[nOpenRow + 1 + ii][jj + 2];
                                    }
								}
							}
                            nOpenRow = MANY;
                            rowFocusInd = hi.RowHandle;
                        }
                    }
                    else
                    {
                        fMeasChsd = 1;
                        nTabToMeas = GetTabRowNum(hi.RowHandle, "tab");
                        nRowToMeas = Convert.ToInt32(dtTmpMAP.Rows[hi.RowHandle][1]) - 1;
                        return;
                    }
                    Form_dtTmpRows();
                    try
                    {
                        // Standard k is row k + 1 of the program table, matching dtAnProg, where
                        // standard k also sits at row k + 1.
                        m.fmAnProg.nActivRow = rowFocusInd + 1;
                        m.fmAnProg.dgAP.CurrentRowIndex = m.fmAnProg.nActivRow;
                        if (m.fmAnProg.Height > 200)
                        {
                            m.fmAnProg.Enabled = false;
                            m.fmAnProg.Enabled = true;
                            gcMeasAP.Focus();
                        }
                        m.fmGraph.fEt = m.fmAnProg.dgAP.CurrentRowIndex;
                        m.fmGraph.fWMod = 0;
                        m.fmMet.nudPoint.Value = Convert.ToInt32(m.fmAnProg.dgAP.CurrentRowIndex);
                    }
                    catch { }
                    // Opening any standard other than the control standard ends a re-measure of it
                    // once addShRec was computed.
                    if(nOpenRow != m.fmAnProg.anProg.indCtrlEt && fGetAddShrec == 1)
                        m.fReMeasCtrlEt = 0;
                }
            }
            if (mouseButton == "Right" )            /* Индексация в процессе измерения РСА */
            {
                int tabR = -1;
                int rowR = -1;
                int colR = -1;				
                GridHitInfo hi;
                hi = gvMeasAP.CalcHitInfo(((Control)sender).PointToClient(Control.MousePosition));
                if (hi.InRow && hi.RowHandle < nRowTmpMAP)
                    if (dtTmpMAP.Rows[hi.RowHandle][0].ToString() == "")
                    {
                        tabR = GetTabRowNum(hi.RowHandle, "tab");
                        rowR = Convert.ToInt32(dtTmpMAP.Rows[hi.RowHandle][1]) - 1;
                        if (hi.InRowCell)
                        {
                            int i;		// оператор удаления единичного измерения
							byte val;
                            string s;
                            // Columns 0 and 1 act on the whole reading; element columns act on one
                            // cell and skip comparison elements.
                            if (hi.Column.AbsoluteIndex > 1)
							{
								if (m.fmAnProg.anProg.IsElCompare(hi.Column.AbsoluteIndex - 2) == 0)
								{
									colR = hi.Column.AbsoluteIndex - 2;
									s = dtMAPDel[tabR].Rows[rowR][colR].ToString();
									try
									{
										val = Convert.ToByte(s);
									}
									catch
									{
										val = 0;
									}
									// Toggle of one cell: if bit 0 or 1 is set both are cleared,
									// else bit 0 is set, and higher bits stay. "3" becomes "0",
									// "0" becomes "1", "4" becomes "5". A flag that does not parse
									// as a byte counts as 0.
									i = Convert.ToInt32(val) & 3;
									if (i != 0)
									{
										dtMAPDel[tabR].Rows[rowR][colR] = Convert.ToString(val & 252);
										// Clearing a cell marks the standard usable again at once,
										// before SetEtDel recomputes it in the rebuild.
										etMAPDel[tabR, colR] = 0;
									}
									else dtMAPDel[tabR].Rows[rowR][colR] = Convert.ToString(val | 1);
								}
							}
							else
							{						
                                // If any element of the reading has the flag "1", the low two bits
                                // are cleared in every element; otherwise bit 0 is set in every
                                // element.
                                int fAccept = 0;
								for (i = 0; i < m.fmAnProg.anProg.nEl; ++i)
									if (dtMAPDel[tabR].Rows[rowR][i].ToString() == "1") fAccept = 1;
								for (i = 0; i < m.fmAnProg.anProg.nEl; ++i)
                                {
									s = dtMAPDel[tabR].Rows[rowR][i].ToString();
									try
									{
                                        val = Convert.ToByte(s);
									}
									catch
									{
                                        val = 0;
									}
									if(fAccept == 1) dtMAPDel[tabR].Rows[rowR][i] = Convert.ToString(val & 252);
									else dtMAPDel[tabR].Rows[rowR][i] = Convert.ToString(val | 1);
                                }
							}
						}
					}						
                for (int i = 0; i < m.fmAnProg.anProg.nEl; ++i)            // Пересчет из-за того, что все отбраковано для одного эл-та
                    if (m.fmAnProg.anProg.apOrd[i] == 0) CalcAB(i);
				// Focus goes to the handle of the reading picked by the last left click: its
				// standard's row plus one plus the reading index.
				rowFocusInd = nRowToMeas + nTabToMeas + 1;
				Form_dtTmpRows();
				gvMeasAP.InvalidateRow(hi.RowHandle);	

                // The sample, graph and methods forms are refreshed only if the owner reports them
                // created.
                if (m.fMeasSamplCreated == 1)
                    m.fmMeasSampl.Form_dtTmpRows();
                if (m.fmGraphCreated == 1)
                {
                    m.fmGraph.fShowNet = 0;
                    m.fmGraph.fWMod = 0;
                    m.fmMeasAP.RedrawFmGraf();
                }
                if (m.fmMetCreated == 1)
                    m.fmMet.Apply();
            }		
		}

		/// <summary>
		/// Colours reading cells by their flag value: 1 to 3 with Style1, 4 and above with Style3,
		/// 0 keeps the row style; standard rows get Style2.
		/// </summary>
		private void gvMeasAP_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            MainFm m = (MainFm)Owner;
			int rowHandle = e.RowHandle;
			int vInd = e.Column.VisibleIndex;		
			if (dtTmpMAP.Rows[rowHandle][0].ToString() == "")
            {                
                if (vInd > 1)
                {
                    byte val = 0;
                    // GetTabRowNum gives the standard index and the steps back to its row; the
                    // steps minus 1 are the reading's row in dtMAPDel, and the visible index minus
                    // 2 is its element.
                    string s = dtMAPDel[GetTabRowNum(rowHandle, "tab")].Rows[GetTabRowNum(rowHandle, "row") - 1][vInd - 2].ToString();
                    try
                    {
                        val = Convert.ToByte(s);
                    }
                    catch
                    {
                        val = 0;
                    }
                    if (val > 0 && val < 4) e.CellStyle = gcMeasAP.Styles["Style1"];
                    if (val >= 4) e.CellStyle = gcMeasAP.Styles["Style3"];
                }
            }
            else
                e.CellStyle = gcMeasAP.Styles["Style2"];
        }

		/// <summary>
		/// Walks up from a grid row to the nearest standard row, where column 0 is not empty, or to
		/// row 0. With "tab" it returns that standard's 0-based index, otherwise the number of
		/// steps, which is the 1-based reading number. Example: a standard at handle 3 and a
		/// reading at handle 5 give 2 steps.
		/// </summary>
		private int GetTabRowNum(int row, string ind)			// поиск строки результата для этого измерения. номер вкладки или сколько строк отступить
		{
			int count = 0;
			while(true)
			{
                if (dtTmpMAP.Rows[row][0].ToString() != "" || row == 0) break;
				row--;
				count++;				
			}
            if (ind == "tab") return Convert.ToInt32(dtTmpMAP.Rows[row][0]) - 1;
            else return count;
		}

        private void gcMeasAP_DoubleClick(object sender, EventArgs e)
        {

        }

		/// <summary>
		/// Asks whether to clear all standards' readings. Yes lets the form close, marks the
		/// reading tables for recreation and closes the sample form with its own question
		/// suppressed; No hides the form; Cancel keeps it. While safeCal is 1 the form is hidden
		/// without asking; with fmAnProg disposed or notShow set it closes without asking.
		/// </summary>
		private void FmMeasAP_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            MainFm m = (MainFm)Owner;
            if (!m.fmAnProg.IsDisposed && m.notShow == 0 && m.safeCal == 0)
            {
                switch( MessageBox.Show(clEt, strPr + m.SplitNamAP(m.fmAnProg.anProg.filNamAP), MessageBoxButtons.YesNoCancel) )
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        m.dtMeasAPCreated = 0;
                        if (m.fMeasSamplCreated == 1)
                        {
                            m.fShowQuerClosSampl = 0;
                            m.fmMeasSampl.Close();
                            m.fShowQuerClosSampl = 1;
                        }
                        m.fMeasSamplCreated = 0;
                        m.dtMSampCreated = 0;
                        break;
                    case DialogResult.No:
                        e.Cancel = true;
                        Visible = false;
                        break;
                }
            }
            else if (m.safeCal == 1)
            {
                e.Cancel = true;
                Visible = false;
            }
		}

        /// <summary>
        /// Refills and repaints the graph form if it exists; exceptions from the graph code are
        /// swallowed.
        /// </summary>
        public void RedrawFmGraf()
        {
            MainFm m = (MainFm)Owner;
            if (m.fmGraphCreated == 1)
            {
                try
                {
                    m.fmGraph.FmGraph_Fill();
                    m.fmGraph.Invalidate();
                    m.fmGraph.Update();
                }
                catch { }
            }
        }

		private void FmMeasAP_Activated(object sender, EventArgs e)
		{
            MainFm m = (MainFm)Owner;
			// Records 1 in the owner's nActivForm whenever this form gets focus.
			m.nActivForm = 1;
		}

		private void gvMeasAP_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
            MainFm m = (MainFm)Owner;
            // In hand-write mode editing is allowed only in element columns of reading rows;
            // standard rows and the first two columns are refused.
            if (m.fmAnProg.anProg.fHandWrite == 0)
                return;
			DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			if(gridView.FocusedColumn.ColumnHandle < 2 || dtTmpMAP.Rows[gridView.FocusedRowHandle][0].ToString() != "" )
				e.Cancel = true;
		}

        private void FmMeasAP_SizeChanged(object sender, EventArgs e)
        {
            MainFm m = (MainFm)Owner;
            // Keeps the grid filling the form. Because AverageMAP skips cell writes while
            // minimized, fMinSizMAP marks a minimize, and the next visible, non-minimized size
            // change rebuilds the grid once.
            gcMeasAP.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
			if(this.WindowState == FormWindowState.Minimized) m.fMinSizMAP = 1; 
			if(this.Visible && m.fmMeasAP.WindowState != FormWindowState.Minimized && m.fMinSizMAP == 1 ) Form_dtTmpRows();
			if(this.WindowState != FormWindowState.Minimized) m.fMinSizMAP = 0;
        }

//-------------------------------------------------------------------------------------------------------------
//  Линейная градуировка: наклон и сдвиг по образцам сравнения.
//-------------------------------------------------------------------------------------------------------------
		public int CalcAB(int el)
		{	
            // Least-squares line of averaged reading against concentration for element el, giving
            // slope tgA and intercept shiftB, over standards that have a declared value, a reading
            // with both low flag bits clear, and are not the control standard while fCtrlEt is on.
            // Example: concentrations 1, 2, 3 with readings 12, 14, 16 give tgA 2 and shiftB 10.
            // Returns the number of standards used, or 0 when the slope is 0, leaving shiftB as it
            // was.
            MainFm m = (MainFm)Owner;
			int numValidEt = 0;
            int nEtm = m.fmAnProg.anProg.nEt;
			int cTab = m.fmAnProg.anProg.indCtrlEt;
            int cntrEtEn = m.fmAnProg.anProg.fCtrlEt;
			float sumAFst = 0.0f; float sumASec = 0.0f;
			float x, y, p, q;
			string syg;
			float[] grStat = new float[nEtm];			
			for (int i = 0; i < nEtm; i++)
            {					//  Отбрасывается контр. обр. и испр. рез. анализа для этого обр. и т.д. etMAPDel[i, el] == 1
				syg = m.fmAnProg.anProg.dtAnProg.Rows[i+1][el+1].ToString();
				grStat[i] = 0.0f;
				// gs gets every standard's reading, included or not.
				gs[i + 1, el] = bufMAP[i, el];
                if (i == cTab && cntrEtEn == 1 || syg == " " || syg == "" || etMAPDel[i, el] == 1) continue;
                grStat[i] = bufMAP[i, el];
                sumAFst += grStat[i];
				sumASec += cEtCom[i, el];                   // cEtCom <--- конц. из разб. анал. сист.
                numValidEt++;                               // кол-во анал. сист. для расчета
            }
			if(numValidEt != 0)						// подсчет
			{
                sumASec /= numValidEt;
                sumAFst /= numValidEt;
            } 
			else sumAFst = sumASec = 0.0f;          // нет валид. значений

			y = 0.0f; q = 0.0f;
			for (int i = 0; i < nEtm; i++)
			{
				syg = m.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
				if (i == cTab && cntrEtEn == 1 || syg == " " || syg == "" || etMAPDel[i, el] == 1) continue;
				x = cEtCom[i, el] - sumASec;
				p = grStat[i] - sumAFst;
				y += x * x; q += x * p;
			}
			if (y == 0.0f) tgA[el] = 0.0f;
			else tgA[el] = q / y;
			if (tgA[el] == 0.0f) return 0;
			shiftB[el] = sumAFst - tgA[el] * sumASec;
            // shiftCntrlEt is how far the control standard's reading lies from the line; GetConcEt
            // subtracts it when fCtrlEt is on.
            shiftCntrlEt[el] = bufMAP[m.fmAnProg.anProg.indCtrlEt, el] - (tgA[el] * cEtCom[cTab, el] + shiftB[el]);
            if (m.fmMetCreated == 1) m.fmMet.tbDispers.Text = " ";
			return numValidEt;
		}

    /// <summary>
    /// Scores candidate ii for slot nEfEl of element u: BestDisp runs with the slot additive and,
    /// in linear scale when the candidate's distrEl[1, ...] is at most 100 and fInitElCompare is 0,
    /// multiplicative as well. The lower dispersion goes to disp[ii] and its kind to imul[ii], a
    /// tie going to additive. mul is the caller's slot-kind array and is left at the last kind
    /// tried.
    /// </summary>
    public void GetEfPar( int ii, int nEfEl, ref int[] chEfEl, int u, ref int[] mul, ref int[] imul, ref float[] disp)    // Поиск поправки эфф. элемента: аддитивной или мультипликативной /nEfEl - номер колонки ef /u - номер эл.
            {
                MainFm m = (MainFm)Owner;
                int indGl = m.fmAnProg.anProg.indEfEl[nEfEl, u];
                float disAddSeek = DISMANY;
                float disMulSeek = DISMANY;
                int[] indSch = new int[m.fmAnProg.anProg.nEl + 1];
                for (int jjj = 0; jjj < m.fmAnProg.anProg.nEl; ++jjj)
                    indSch[jjj] = m.fmAnProg.anProg.indEfEl[jjj, u];
                // When the owner's nEfElSch is above 0 the candidate comes from chEfEl[ii];
                // otherwise the slot's current element is used.
                if (m.nEfElSch > 0)
                    indGl = chEfEl[ii];
                // A slot without an element returns with disp left as it was.
                if (indGl <= 0) return;
                indSch[nEfEl] = indGl;
                imul[ii] = 0;
                mul[nEfEl] = 0;
                disAddSeek = BestDisp(indGl, u, mul, indSch);
                // A multiplicative correction is tried only in linear scale, when the candidate
                // element's (indGl) range bound is at most 100 and the comparison-element setup is
                // not running. In every other case the additive result stands.
                if (m.fmAnProg.anProg.fScaleLog == 0 && m.fmAnProg.anProg.distrEl[1, indGl - 1] <= 100.0f && m.fInitElCompare == 0)     // тип аппроксимации, поиск аддитивных и мультипликативных поправок 
                {
                    imul[ii] = 1;
                    mul[nEfEl] = 1;
                    disMulSeek = BestDisp(indGl, u, mul, indSch);
                }
                else
                {
                    disMulSeek = DISMANY;
                    disp[ii] = disAddSeek;
                    imul[ii] = 0;
                    return;
                }
                if (disAddSeek <= disMulSeek)
                {
                    disp[ii] = disAddSeek;
                    imul[ii] = 0;
                }
                else
                {
                    disp[ii] = disMulSeek;
                    imul[ii] = 1;
                }
                                
            } 
    
        /// <summary>
        /// Greedy search of which elements correct element u and how. All slots are cleared, then
        /// ordSize + 1 passes go over numSchAller slots; in each slot every candidate is scored by
        /// GetEfPar and the lowest dispersion wins, setting indEfEl and the additive or
        /// multiplicative flags. In the first pass numEfEl grows with the slot, so each slot is
        /// chosen with only earlier ones active; later passes revisit slots with all active.
        /// </summary>
        public void AutoEfSearch( int u, int nEfElsFnd)          // Подбор матрицы эфф-ких поправок:  индексов - indEfEl, вычисление коэф. - kab
        {
            MainFm m = (MainFm)Owner;
            int k;
            fCalcEfEls = 1; fMesCalcNoSh = 1;                    // fMesCalcNoSh - отключает вывод Message из "BestDisp"
            int numEf = 0, indGl = 0, fMulFnd = 0, fFound = 0, numEfGl = 0,
                percent = 0, oldPercent = 0, schav = 0;
            int[] subChFnd = new int[m.fmAnProg.anProg.nEl + 1];
            int[] mulCand = new int[m.fmAnProg.anProg.nEl + 1];
            int[] mulSlot = new int[m.fmAnProg.anProg.nEl + 1];
            int[] indSch = new int[m.fmAnProg.anProg.nEl + 1];
            int[] mulAddSch = new int[m.fmAnProg.anProg.nEl + 1];
			float[] disSch = new float[m.fmAnProg.anProg.nEl + 1];
            char[] sygSep = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ' '};			
            // Trailing digits and spaces are trimmed from column names, so columns that differ
            // only in those, such as "X 1" and "X2", count as one element and are not offered as
            // corrections for each other.
            string syg0, syg2 = m.fmAnProg.anProg.dtAnProg.Columns[u + 1].ToString().TrimEnd(sygSep);
            string[] syg1 = new string[AnProg.MAXEL];
            int ordSize = 2, indFnd = 0, numSchAller = nEfElsFnd;
            float disWrk = 0.0f, dispAp = dispers[u];
            for( int i = 0; i < m.fmAnProg.anProg.nEl; ++i )
            {
                m.fmAnProg.anProg.fAddSeek[i, u] = 0;
                m.fmAnProg.anProg.fMulSeek[i, u] = 0;
                m.fmAnProg.anProg.fConcEq[i, u] = 0;
				m.fmAnProg.anProg.addEf[i, u] = 0;
                m.fmAnProg.anProg.mulEf[i, u] = 0;
                apu[i, u] = 0;
                apw[i, u] = 0;                
                mulSlot[i] = 0;
            }
            // Pass count: ordSize is 3 when the order exceeds 2 or more than 6 slots are searched,
            // 1 when fewer than 3 slots are searched, else 2.
            if( m.fmAnProg.anProg.apOrd[u] > 2 || numSchAller > 6) ordSize = 3;
			if(numSchAller < 3) ordSize = 1;
            m.Create_fmShowPr();
            for( int i = 0; i < m.fmAnProg.anProg.nEl; ++i )	// Отбор всех значимых эл-тов
            {				
                syg1[i] = m.fmAnProg.anProg.dtAnProg.Columns[i+1].ToString().TrimEnd(sygSep);	// отсекается метод аппроксимации
                if (m.fmAnProg.anProg.IsElCompare(i) == 1 || syg2 == syg1[i]) continue;
				if (m.fmAnProg.anProg.distrEl[1, i] > 100.0f && notEfDistrElBad == 1) continue;
				indSch[numEf] = i+1;			// здесь! расположен массив indSch[] с индексами всех элементов в пакете за исключением опорного элемента.
				numEf++;				
            }
            // No more slots are searched than there are candidates.
            if (numSchAller > numEf) numSchAller = numEf; 			
            m.fmShowPr.pbShowPr.Maximum = (numEf * numSchAller * (1 + ordSize)) / 15;   // 21.05.17
            for( k = 0; k < numEf; ++k )
            {
                m.fmAnProg.anProg.indEfEl[k, u] = 0;
                m.fmAnProg.anProg.fConcEq[k, u] = 0;
                m.fmAnProg.anProg.fAddSeek[k, u] = 0;
                m.fmAnProg.anProg.fMulSeek[k, u] = 0;
            }
            // A fit with all slots cleared gives the starting apc and dispersion before any
            // candidate is tried.
            approx(u);
            for( int om = 0; om < ordSize + 1; ++om )
            {
                for( int i = 0; i < numSchAller; ++i )
                {
                    m.fmAnProg.anProg.fAddSeek[i, u] = 1;
                    m.fmAnProg.anProg.fMulSeek[i, u] = 0;
                    m.fmAnProg.anProg.fConcEq[i, u] = 0;
                    mulSlot[i] = 0;
                    // numEfEl is raised only in the first pass.
                    if( om == 0 ) m.fmAnProg.anProg.numEfEl[u] = i + 1;
                    indGl = m.fmAnProg.anProg.indEfEl[i, u];
                    disAMin = DISMANY;
                    for( k = 0; k < numEf; ++k )
                    {
                        int fUsed = 0;
                        disSch[k] = DISMANY;
                        mulCand[k] = 0;
                        if (sameEfElEnabl == 0)
                        {
                            for (int j = 0; j < i; ++j)
                                if (m.fmAnProg.anProg.indEfEl[j, u] == indSch[k]) fUsed = 1;
                            if (fUsed == 1) continue;
                        }

                        GetEfPar( k, i, ref indSch, u, ref mulSlot, ref mulCand, ref disSch );  
                    }
                    for (k = 0; k < numEf; ++k)
                    {
                        // Candidates skipped or rejected keep DISMANY and cannot win; distrEl is
                        // checked here as when the candidate list was built.
                        if (disSch[k] >= disAMin) continue;
                        if (m.fmAnProg.anProg.distrEl[1, indSch[k] - 1] > 100.0f && notEfDistrElBad == 1) continue;
                        disAMin = disSch[k];
                        indFnd = k;
                        numEfGl = i;
                        fFound = 1;
                    }
                    dispNumEfEls[m.fmAnProg.anProg.apOrd[u], i] = disSch[indFnd];
                    if (fFound == 0) break;
                    if (dispNumEfEls[m.fmAnProg.anProg.apOrd[u], i] < DISMANY) // для минимального количества эфф. эл.
                    {
                        indGl = indSch[indFnd];
                        fMulFnd = mulCand[indFnd];
                        m.fmAnProg.anProg.indEfEl[numEfGl, u] = indGl;
                        switch (fMulFnd)
                        {
                            case 0:
                                m.fmAnProg.anProg.fAddSeek[i, u] = 1;
                                m.fmAnProg.anProg.fMulSeek[i, u] = 0;
                                m.fmAnProg.anProg.fConcEq[i, u] = 0;
                                mulSlot[i] = 0;
                                break;
                            case 1:
                                m.fmAnProg.anProg.fAddSeek[i, u] = 0;
                                m.fmAnProg.anProg.fMulSeek[i, u] = 1;
                                m.fmAnProg.anProg.fConcEq[i, u] = 1;
                                mulSlot[i] = 1;
                                break;
                        }
                    }
                    schav++;
                    // percent counts slot visits against numSchAller * (1 + ordSize); the bar
                    // steps whenever the whole-number percent changes.
                    percent = Convert.ToInt32(100.0 * schav / (numSchAller * (1 + ordSize)));
                    if (percent > 100) m.fmShowPr.pbShowPr.Dispose();
                    if( percent != oldPercent ) m.fmShowPr.pbShowPr.PerformStep();
                    oldPercent = percent;
                }
            } 

            // Slots beyond numSchAller are cleared.
            for (int kkkk = numSchAller; kkkk < numEf;++kkkk)
				m.fmAnProg.anProg.indEfEl[kkkk, u] = 0;
			if (rptAES == 0)
			{
				// With schEfElMode 1, the position of the first empty slot becomes the slot count
				// for one more run.
				for (int kkkk = 0; kkkk < numSchAller; ++kkkk)
					if (schEfElMode == 1 && kkkk <= numSchAller - 1 && m.fmAnProg.anProg.indEfEl[kkkk, u] == 0)
					{
						nEfElsFnd = kkkk;
						rptAES = 1;
						break;
					}
			}
			else rptAES = 0;
            fCalcEfEls = 0; fMesCalcNoSh = 0;
            m.curEfElInd = 0;
            m.fmMet.chbEfEl.SelectedIndex = m.fmAnProg.anProg.indEfEl[m.curEfElInd, m.curElInd];     
            if (m.fmShowPr.Visible) m.fmShowPr.Close();
            if (rptAES > 0)
                AutoEfSearch(u, nEfElsFnd); 
            m.fmMet.Apply();
        }

        /// <summary>
        /// Fits the polynomial of element u with the stored corrections: additive ones, apu times
        /// the correcting reading sEf, go into each included standard's reading; multiplicative
        /// ones, apw times the correcting concentration cEf, scale its concentration. The fit goes
        /// through bpl into c, apc and aDisMin, and disMin gets the mean squared residual over
        /// included standards, relative when weights are on.
        /// </summary>
        public void GetNotEfAp(int u, ref double[,] sEf, ref float[,,] cEf)                 // Расчет градуирочной функции с заданными поправками эфф. эл.
        {
            MainFm m = (MainFm)Owner;
            int nEt = m.fmAnProg.anProg.nEt;
            int numc = 0;
            int nEtIncl;        
            int numEfEls1 = m.fmAnProg.anProg.numEfEl[u]; 
            numc = 0;
            
            for (int indEt = 1; indEt <= nEt; ++indEt)             // Заполняем массив x,y,w
            {
                if (exclude[u, indEt] == 1) continue;
                gs[indEt, u] = bufMAP[indEt - 1, u];
                con[indEt] = cEtCom[indEt - 1, u];
                float conMul = 0;   
                for (int ii0 = 0; ii0 < numEfEls1; ++ii0)
                    if (m.fmAnProg.anProg.indEfEl[ii0, u] > 0)
                        if (m.fmAnProg.anProg.fConcEq[ii0, u] == 0)                     // Линейная поправка
                            gs[indEt, u] += apu[ii0, u] * sEf[ii0, indEt];
						else															// Мультипликативная поправка
							conMul += apw[ii0, u] * cEf[u, ii0, indEt];
                conMul += 1;
                con[indEt] *= conMul;

                if (m.fmAnProg.anProg.fURO[u] == 1 && m.fmAnProg.anProg.fAbs[u] == 0) con[indEt] *= kNorm[indEt - 1];         // Добавление знач.
                x[numc] = gs[indEt, u];
                y[numc] = con[indEt];
                // With weights on in linear scale a standard weighs 1 / its reading, times the
                // program's per-standard factor kw.
                if (m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) w[numc] = 1.0 / x[numc];
                else w[numc] = 1.0;
                w[numc] *= m.fmAnProg.anProg.kw[u, indEt - 1];
                numc++;
            }
            bpl(ref x, ref y, ref w, numc, apOrd, ref c);	
            for (int ii = 1; ii <= M; ++ii)
            {
                apc[ii, u] = Convert.ToSingle(c[ii - 1]);
                aDisMin[ii] = apc[ii, u];
            }
            double disSum = 0;
            nEtIncl = 0;
            for (int indEt = 1; indEt <= nEt; ++indEt)
            {                             
                // cCal is computed for every standard, but only included standards enter the sum.
                float cCal = af(u, gs[indEt, u]);
                double disWrk = cCal - con[indEt];
                if (exclude[u, indEt] == 0)
                {
                    double wWrk = disWrk * disWrk;
                    if (m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) wWrk /= cCal * cCal;
                    disSum += wWrk;
                    nEtIncl++;
                }
            }
            disMin = Convert.ToSingle(disSum / nEtIncl);
        }

        /// <summary>
        /// Evaluates apc[1] + apc[2]·ds + apc[3]·ds² + apc[4]·ds³ for element u, where ds is a
        /// reading and the result a concentration; coefficients beyond apc[4] are not read.
        /// </summary>
        public float af( int u, double ds )                                                     // Вычисление значений аппроксимирующего многочлена
        {             
            MainFm m = (MainFm)Owner;
            float af = Convert.ToSingle(apc[1, u] + ds * apc[2, u] + ds * ds * apc[3, u] + ds * ds * ds * apc[4, u]);            
            return af;
        }

		/// <summary>
		/// The same cubic with 0-based coefficients apcs, as filled by bpl in GetDispSch.
		/// </summary>
		public float afSch( int u, double ds, double[] apcs )                           
		{
            MainFm m = (MainFm)Owner;
            float afSch = Convert.ToSingle(apcs[0] + ds * apcs[1] + ds * ds * apcs[2] + ds * ds * ds * apcs[3]);  
            return afSch;
		}

		/// <summary>
		/// Scores one trial set of correcting elements indEfElSch for element u: RosMin with
		/// GetDispSch finds the correction coefficients, and their dispersion is returned unless a
		/// coefficient exceeds 2 in size, data went negative in linear scale, the curve shape is
		/// rejected or an exception occurs, each giving DISMANY. The work arrays are local, but the
		/// final GetConcEt call overwrites nStac, kMul and conc.
		/// </summary>
		public float BestDisp(int ind, int u, int[] mul, int[] indEfElSch)
		{
            MainFm m = (MainFm)Owner;
			if(ind < 1) return DISMANY;								// нет эфф поправки в первом стэке индексов
            int numEfEls1 = m.fmAnProg.anProg.numEfEl[u];
            int nEt = m.fmAnProg.anProg.nEt;
			int icyc = 5000, maxkat = 50;			
			float dispx = 0.0f, disMin = DISMANY;
			float[,,] cEf1 = new float[m.fmAnProg.anProg.nEl + 1, numEfEls1 + 1, nEt + 1];
			float[] rkEf = new float[numEfEls1+1];
			float[] kMulEf = new float[numEfEls1+1];
			double[,] sEf = new double[numEfEls1+1, nEt+1];
			double[] xx = new double[numEfEls1+1];
			double[] stp = new double[numEfEls1+1];
			double fmin = 1000000;
			double[] apcs = new double[10];
			try
			{
				// Every search direction starts with a step of 0.1, from all coefficients at zero.
				for(int ii = 0; ii < numEfEls1 +1; ++ii) stp[ii] = 0.1;
				for (int jj = 1; jj <= nEt; ++jj)
				{
                    for (int ii = 0; ii < numEfEls1; ++ii)
					{
                        if (m.fmAnProg.anProg.fAbs[u] == 1)
                            sEf[ii, jj] = bufMAPefAbs[jj - 1, indEfElSch[ii] - 1];
                        else
                            sEf[ii, jj] = bufMAPefRel[jj - 1, indEfElSch[ii] - 1];
						// Correcting concentrations below zero count as zero.
						cEf1[u, ii, jj] = cEtCom[jj - 1, indEfElSch[ii] - 1];
						if (cEf1[u, ii, jj] < 0) cEf1[u, ii, jj] = 0;
					}
				}
				// Limits: at most 5000 evaluations and 50 stages, 10 sweeps per stage; steps grow
				// by 3 on a gain and by -0.5 on a loss; the search stops when a stage gains 1e-8
				// or less. sch 1 selects GetDispSch.
				RosMin(u, numEfEls1, ref xx, ref fmin, stp, ref icyc, ref maxkat, 10, 3.0, 0.5, 1, 1.0e-08, ref sEf, ref cEf1, 1, mul, ref apcs);
				// Evaluated again at the best point, so apcs and XorYofEtIsMinus match it for the
				// checks below.
				disMin = Convert.ToSingle(GetDispSch(u, xx, ref sEf, ref cEf1, mul, ref apcs));
				for(int ii = 0; ii < numEfEls1; ++ii)				// копируются значения поправок соотв. эфф. элементов
				{
				    if( mul[ii] == 0) rkEf[ii] = Convert.ToSingle(xx[ii+1]);         // Адд. поправка
		    	        else kMulEf[ii] = Convert.ToSingle(xx[ii+1]);                     // Мульт. поправка
					if(Math.Abs(xx[ii+1]) > 2) return DISMANY;
				}
					if(m.fmAnProg.anProg.fScaleLog == 0 && XorYofEtIsMinus == 1) return DISMANY;	// значение аппроксимации, исх. данные или ординаты < 0
					if (IsGraphBad(apOrd, m.fmAnProg.anProg.fScaleLog, ref apcs) != 0) return DISMANY;
                int indMaxEt = 0;
                float sMax = 0;
                float cMaxEt = 0;
                for (int oo = 0; oo < m.fmAnProg.anProg.numEfEl[u]; ++oo)
                {
                    bool aaa = true;
                    if (Math.Abs(rkEf[oo]) > 100.0f || Math.Abs(kMulEf[oo]) > 100.0f) return DISMANY;		// 08-02-2018 для отброса мульт. модели без останова поиска
                }

                // This finds the standard with the largest intensity. The
                // concentration computed from it is not used further.
                for (int oo = 0; oo < m.fmAnProg.anProg.nEt; ++oo)
                {
                    if (bufMAP[oo, u] > sMax)
                    {
                        sMax = bufMAP[oo, u];
                        indMaxEt = oo;
                    }
                }

                for (int oo = 0; oo < m.fmAnProg.anProg.nEl; ++oo)          // reset redim, итерационные нулевые параметры
                {
                    nStac[oo] = 0;
                    for (int kkk = 0; kkk <= 50; ++kkk) kMul[oo, kkk] = 0.0f;
                }

                cMaxEt = GetConcEt(indMaxEt, bufMAP[indMaxEt, u], u);  

                return disMin;
			}
			catch 
            {
                return DISMANY;
            }			
		}	
        /// <summary>
        /// Checks the shape of a fitted curve apcs of order ord, coefficients lowest first: 0
        /// accepts, while 1, 2 or 4 reject. In linear scale each rejection also sets badGrCorDat to
        /// a penalty that grows with the violation; order 1 with slope -0.5 gives 1.5.
        /// </summary>
        public int IsGraphBad(int ord, int fLog, ref double[] apcs)                                //  фильтр графиков регрессии. Отбраковываем неорректные графики 
        {
            MIROTRO.MainFm m = (MIROTRO.MainFm)Owner;
            inflect[m.curElInd] = 0.0;
            if (fLog == 0)
            {
                if (ord == 1 && apcs[1] < 0) { badGrCorDat = 1 - apcs[1]; return 4; }
                if (ord == 2)
                {
                    if (apcs[2] < 0) { badGrCorDat = 1 - apcs[2]; return 1; }
                    // Order 2: rejects a negative square term, no real root together with a
                    // negative slope, or a positive root dr1 = (-b - sqrt(D)) / 2a.
                    double dJog = apcs[1] * apcs[1] - 4 * apcs[2] * apcs[0];
                    if (dJog < 0 && apcs[1] < 0) { badGrCorDat = 1 + dJog * apcs[1]; return 1; }
                    double dr1 = (-1 * apcs[1] - Math.Sqrt(dJog)) / (2 * apcs[2]);
                    if (dr1 > 0) { badGrCorDat = 1 + dr1; return 1; }
                }
                if (ord == 3)
                {
                    if (apcs[3] < 0) { badGrCorDat = 1 - apcs[3]; return 1; }
                    // Order 3: DD is the discriminant of the derivative apcs[1] + 2·apcs[2]·x +
                    // 3·apcs[3]·x². With real roots, a positive larger root m1 means the curve
                    // turns back at a positive reading, and it is rejected.
                    double DD = 4 * (apcs[2] * apcs[2] - 3 * apcs[1] * apcs[3]);
                    if (DD >= 0)
                    {
                        double m1 = (-2 * apcs[2] + Math.Sqrt(DD)) / (6 * apcs[3]);
                        if (m1 > 0) { badGrCorDat = 1 + DD * m1; return 1; }
                    }
                    else
                    {
                        // Without turning points, inflect gets apcs[2]² / (3·apcs[1]·apcs[3]) when
                        // apcs[2] is negative; a value above the methods form's limit rejects with
                        // code 2 and the excess as penalty.
                        if (apcs[2] < 0)
                            inflect[m.curElInd] = apcs[2] * apcs[2] / (3 * apcs[1] * apcs[3]);
                        if (m.fmMetCreated == 1 && inflect[m.curElInd] > m.fmMet.inflecMmax[m.curElInd]
                            && m.fmMet.fInflecEnabl == 1)
                        {
                            badGrCorDat = inflect[m.curElInd] - m.fmMet.inflecMmax[m.curElInd];
                            return 2;
                        }
                    }
                }
            }
            else
            {
                // Log scale: order 1 needs a slope of at least 1; order 3 rejects a negative cube
                // term and then tests DD.
                if (ord == 1 && apcs[1] < 1) return 1;
                if (ord == 3)
                {
                    if (apcs[3] < 0) return 1;
                    double DD = 4 * (apcs[2] * apcs[2] - 3 * apcs[1] * apcs[3]);
                    if (DD >= 0)
                    {
                        double m1 = (-2 * apcs[2] + Math.Sqrt(DD)) / 6 * apcs[3];
                        if (m1 > 0) return 1;
                    }                    
                }            
            }
            return 0;
        }        
    
		/// <summary>
		/// Fits the polynomial of element u and, when any slot is flagged for search, finds the
		/// correction coefficients with RosMin and GetDisp starting from zero. It sets exclude, M,
		/// sEf and cEf, dispers, apu and apw, then recomputes gs and con for display. With
		/// fCoefSeek at 0 the stored kA coefficients are kept and only the dispersion is computed.
		/// Returns M; comparison elements return 0 at once.
		/// </summary>
		public int approx( int u ) // Заполняет массивы: apu[m.fmAnProg.anProg.nEl+1, el]; apw[m.fmAnProg.anProg.nEl+1, el]; Визуально граф. проб. сравн. для отд. элемента
		{
            MainFm m = (MainFm)Owner;                       				// Аппроксимация зависимения интенсивности от концентрации
			if( m.fmAnProg.anProg.IsElCompare(u) == 1 ) return 0;
            int numEfEls1 = m.fmAnProg.anProg.numEfEl[u];
            int nEt = m.fmAnProg.anProg.nEt;
			int fSeek = 0, count = 5000, maxStag = 50;
            int[] indEf = new int[AnProg.MAXEF];
            int[] el = new int[AnProg.MAXEF];
            int[] fAdd = new int[AnProg.MAXEF];
            int[] fMul = new int[AnProg.MAXEF];
            float[] addChA = new float[AnProg.MAXEF];
            float[] mulChA = new float[AnProg.MAXEF];
			double[,] sEf = new double[AnProg.MAXEF, nEt+1];			
			double[] xx = new double[81]; 
			double[] stp = new double[81];
			double fmin = 1000000;
			double[] apcs = new double[10];
            for (int ii = 0; ii < numEfEls1 + 1; ++ii) stp[ii] = 0.1;
            fScaleLog = m.fmAnProg.anProg.fScaleLog; fCtrlEt = m.fmAnProg.anProg.fCtrlEt; indCtrlEt = m.fmAnProg.anProg.indCtrlEt; apOrd = m.fmAnProg.anProg.apOrd[u];
            for (int ii = 0; ii < m.fmAnProg.anProg.numEfEl[u]; ++ii)
            {
                el[ii] = m.fmAnProg.anProg.indEfEl[ii, u];
                fAdd[ii] = m.fmAnProg.anProg.fAddSeek[ii, u];
                fMul[ii] = m.fmAnProg.anProg.fMulSeek[ii, u];
                addChA[ii] = m.fmAnProg.anProg.addEf[ii, u];
                mulChA[ii] = m.fmAnProg.anProg.mulEf[ii, u];
                apu[ii, u] = 0;
                apw[ii, u] = 0;
                // A slot under search starts at 0; a fixed slot takes the stored addEf or mulEf.
                if (m.fmAnProg.anProg.fAddSeek[ii, u] == 1 || m.fmAnProg.anProg.fMulSeek[ii, u] == 1)
                {
                    fEfSeek[ii, u] = 1;
                    fSeek = 1;
                }
                else
                {
                    fEfSeek[ii, u] = 0;
                    if (m.fmAnProg.anProg.fAddSeek[ii, u] == 0) apu[ii, u] = m.fmAnProg.anProg.addEf[ii, u];
                    if (m.fmAnProg.anProg.fMulSeek[ii, u] == 0) apw[ii, u] = m.fmAnProg.anProg.mulEf[ii, u];
                }
                // A slot without an element is not searched.
                if (el[ii] > 0) indEf[ii] = el[ii] - 1; else fEfSeek[ii, u] = 0;
                kEfMin[ii] = 0;
            }
            // Searched coefficients start from zero; fixed ones come from the first fragment of
            // kA.
            if (m.fmAnProg.anProg.fCoefSeek[u] == 1)
                for (int ii = 1; ii < 5; ++ii) apc[ii, u] = 0;
            else
                for (int ii = 1; ii < 5; ++ii) apc[ii, u] = m.fmAnProg.anProg.kA[ii - 1, 0, u];
            for (int ii = 1; ii <= nEt; ++ii)                             // Заполнение матрицы исключенных результатов
            {
                string syg2 = m.fmAnProg.anProg.dtAnProg.Rows[ii][u + 1].ToString();
                // Standard ii is left out when it has no declared value, no reading of u with both
                // low flag bits clear, or is the control standard while fCtrlEt is on.
                if (syg2 == " " || syg2 == "" || etMAPDel[ii - 1, u] == 1 || (ii == m.fmAnProg.anProg.indCtrlEt + 1 && m.fmAnProg.anProg.fCtrlEt == 1))
                    exclude[u, ii] = 1;
                else
                    exclude[u, ii] = 0;
            }
            err = 0;                                        
			// M is the order plus one coefficients, and at least two.
			M = m.fmAnProg.anProg.apOrd[u] + 1;                                  // Степень аппроксим. многочлена.
            if (M < 2) M = 2;
			for (int jj = 1; jj <= nEt; ++jj)
			{
				for (int ii = 0; ii < numEfEls1; ++ii)
				{					
					sEf[ii, jj] = 0.0f;
					cEf[u, ii, jj] = 0.0f;

				}
			}
			for (int jj = 1; jj <= nEt; ++jj)
			{
				for (int ii = 0; ii < numEfEls1; ++ii)
					if (el[ii] > 0)
					{
                        // The correcting reading is taken as a ratio to its comparison element
                        // unless u is in fAbs mode.
                        if (m.fmAnProg.anProg.fAbs[u] == 1)
                            sEf[ii, jj] = bufMAPefAbs[jj - 1, indEf[ii]];
                        else
                            sEf[ii, jj] = bufMAPefRel[jj - 1, indEf[ii]];
                        cEf[u, ii, jj] = cEtCom[jj - 1, indEf[ii]];
                        if (cEf[u, ii, jj] < 0.0f)
							cEf[u, ii, jj] = 0.0f;              
					}
			}
            if (m.fmAnProg.anProg.fCoefSeek[u] == 0)
            {
                // Without coefficient search only the dispersion of the stored curve is computed.
                m.fmMeasAP.dispers[u] = GetBeginDisp(u);
            }
			else
			{
				disMin = DISMANY;
				dispers[u] = disMin;
				// A fit with the stored corrections comes first; its disMin is the baseline the
				// search has to beat.
				GetNotEfAp(u, ref sEf, ref cEf);
				// When nothing is to be searched (fSeek == 0), the fit from GetNotEfAp is final.
				if (fSeek != 0)
				{
					dispers[u] = disMin;
					if (numEfEls1 != 0)
					{
						if (m.fmAnProg.anProg.indEfEl[0, u] == 4 && m.fmAnProg.anProg.indEfEl[1, u] == 5) blank = 1;
						// xx is 1-based and starts at zero; after the search it holds the best
						// point.
						RosMin(u, numEfEls1, ref xx, ref fmin, stp, ref count, ref maxStag, 10, 3.0, 0.5, 1, 1.0e-08, ref sEf, ref cEf, 0, fMul, ref apcs);
						// Evaluating once more at the best point leaves c, apc and disMin matching
						// it.
						disMin = Convert.ToSingle(GetDisp(u, xx, ref sEf, ref cEf));
						if(notEf == 0)
						{
							for(int ii = 1; ii <= M; ++ii) aDisMin[ii] = Convert.ToSingle(c[ii-1]);
							for(int ii = 0; ii < numEfEls1; ++ii)
							{
							    if( fAdd[ii] == 1 ) apu[ii, u] = Convert.ToSingle(xx[ii + 1]);
							    if( fMul[ii] == 1 ) apw[ii, u] = Convert.ToSingle(xx[ii+1]);
		                        // A multiplicative coefficient above 10 is set to 0.
		                        if (apw[ii, u] > 10) apw[ii, u] = 0;
							}
						}
					}
				}
				// dispers keeps the lower of the baseline and the search dispersion.
				if( disMin < dispers[u] ) dispers[u] = disMin;		
			}
			for (int jj = 1; jj <= nEt; ++jj)				// Пересчет результатов без поправки (визуализация) после сохранения результата в матрице коэф(u)
			{
				gs[jj, u] = bufMAP[jj-1, u];                // если не измерен, то =0
                string sygn = m.fmAnProg.anProg.dtAnProg.Rows[jj][u + 1].ToString();
                // With useNotDeclC on, an undeclared standard's concentration is computed from the
                // new curve and written into cEtCom.
                if (m.fmAnProg.anProg.useNotDeclC == 1 && (sygn == " " || sygn == ""))     // Если элемент не "объявлен"
                {
                    for (int ii = 0; ii < m.fmAnProg.anProg.nEl; ++ii)          // reset redim, итерационные нулевые параметры
                    {
                        nStac[ii] = 0;
                        for (int kkk = 0; kkk <= 50; ++kkk) kMul[ii, kkk] = 0.0f;
                    }
                    con[jj] = GetConcEt(jj - 1, bufMAP[jj - 1, u], u);
                

				if (m.fmAnProg.anProg.fURO[u] == 1 && m.fmAnProg.anProg.fAbs[u] == 0)
                    con[jj] /= kNorm[jj - 1];
				
				cEtCom[jj - 1, u] = con[jj];
                }
                else con[jj] = cEtCom[jj - 1, u];
				float conMul = 0;						
				for(int ii = 0; ii < numEfEls1; ++ii)
                    if (el[ii] > 0)
						if (m.fmAnProg.anProg.fConcEq[ii, u] == 0)
							gs[jj, u] += apu[ii, u] * sEf[ii, jj];
						else
							conMul += apw[ii, u] * cEf[u, ii, jj];					
				conMul += 1.0f;
				con[jj] *= conMul;
			}
			if( m.fmAnProg.anProg.fCoefSeek[u] == 1 )
				for(int ii = 1; ii <= m.fmMeasAP.M; ++ii) apc[ii, u] = aDisMin[ii];
			else m.fmMeasAP.dispers[u] = GetBeginDisp(u);
			if( m.fmMetCreated == 1 )
			{			
				if( inflect[u] > 0.0 ) m.fmMet.inflec[u] = Convert.ToString(inflect[u]);
				else m.fmMet.inflec[u] = "";
				// count and maxStag were overwritten by RosMin with the evaluations and stages
				// used and are shown in the methods form; when no search ran they keep 5000 and
				// 50.
				m.fmMet.maxCalcRoz[u] = count.ToString();
				m.fmMet.maxStagRoz[u] = maxStag.ToString();		
			}		
            return m.fmMeasAP.M;
		}

        /// <summary>
        /// Mean squared (optionally relative) residual of the current calibration over the included
        /// standards, with multiplicative corrections applied. It is 0 for curves with several
        /// fragments. If no standard is included, nEtIncl is 0 and the result is NaN.
        /// </summary>
        private float GetBeginDisp(int u)                   // Диспарность без ЭЭ
        {
            MainFm m = (MainFm)Owner;
            if (m.fmAnProg.anProg.numFrag[u] > 1) return 0;     // диспарность не считается для мультифрагмент.
            float nEtIncl = 0;
            float dispInc = 0;
            for (int indEt = 1; indEt <= m.fmAnProg.anProg.nEt; ++indEt)
            {
                float conEt = m.fmMeasAP.cEtCom[indEt - 1, u];
                if (m.fmAnProg.anProg.numEfEl[u] > 0)
                {
                    float conMul = 0;
                    for (int ii0 = 0; ii0 < m.fmAnProg.anProg.numEfEl[u]; ++ii0)
                    {
                        if (m.fmAnProg.anProg.fConcEq[ii0, u] == 0);
                        else conMul += m.fmMeasAP.apw[ii0, u] * m.fmMeasAP.cEf[u, ii0, indEt];
                    }
                    conMul += 1;
                    conEt *= conMul;
                }
                if (m.fmAnProg.anProg.fURO[u] == 1 && m.fmAnProg.anProg.fAbs[u] == 0)
                    conEt *= kNorm[indEt - 1];
                
                // Reads gs, so the corrected readings must already be in place.
                float cCal = af(u, gs[indEt, u]);
                float disWrk = cCal - conEt;
                if (exclude[u, indEt] == 0)
                {
                    float wWrk = disWrk * disWrk;
                    if (m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) wWrk /= cCal * cCal;
                    dispInc += wWrk;
                    nEtIncl++;
                }
            }
            return dispInc / nEtIncl;
        }

        /// <summary>
        /// Rosenbrock minimisation over the n coefficients xx[1..n] of the dispersion from GetDisp
        /// (sch 0) or GetDispSch (sch 1). Each direction is stepped in turn: a gain keeps the move
        /// and multiplies the step by alpha, a loss undoes it and multiplies by -beta, so 0.1
        /// becomes 0.3 or -0.05. After each stage the directions are rotated toward the total
        /// progress. Returns 0 on convergence, 66 at the evaluation limit, 68 at the stage limit.
        /// </summary>
        private int RosMin(int u, int n, ref double[] xx, ref double f, double[] eps, ref int maxk, ref int mkat, int mcyc, double alpha, double beta, int nstep, double epsy, ref double[,] sEf, ref float[,,] cEf, int sch, int[] mul, ref double[] apcs)
        {                                                                       // Минимизация методом Розенброка
            int i, j, l, k, nEval, cyc, nSweep, res = 68;
            double[] p1 = new double[n + 1];            // суммарные шаги по направлениям
            double[] nrm = new double[n + 1];
            double[] p = new double[n + 1];             // шаги
            double[] h3 = new double[n + 1];            // признаки успеха/неудачи по направлениям
            double[] x1 = new double[n + 1];            // лучшая точка
            double[,] v = new double[n + 1, n + 1];     // направления поиска
            double[,] ort = new double[n + 1, n + 1];
            double[,] p2 = new double[n + 1, n + 1];
            double pnull = 0.0000000001;
            double d, peval, fbest, summ, temp;
            bool finished = false;

            nEval = 1;
            for (i = 1; i <= n; i++)
                for (j = 1; j <= n; j++)
                {
                    v[i, j] = 0.0;
                    if (i == j) v[i, j] = 1.0;
                }
            if (sch == 0) peval = GetDisp(u, xx, ref sEf, ref cEf);
            else peval = GetDispSch(u, xx, ref sEf, ref cEf, mul, ref apcs);
            for (i = 1; i <= n; i++) x1[i] = xx[i];
            cyc = 1;
            if (nstep != 1)
                for (i = 1; i <= n; i++) p[i] = eps[i];
            while (true)
            {
                fbest = peval;
                for (i = 1; i <= n; i++)
                {
                    // h3 per direction: 2 untried, 1 after a gain, 0 after a gain followed by a
                    // loss.
                    h3[i] = 2.0;
                    // With nstep 1, as both callers pass, every stage restarts from the initial
                    // steps eps.
                    if (nstep == 1) p[i] = eps[i];
                    p1[i] = 0.0;
                }
                nSweep = 1;
                while (true)
                {
                    bool allOff = false;
                    for (i = 1; i <= n; i++)
                    {
                        for (j = 1; j <= n; j++) xx[j] += p[i] * v[i, j];
                        if (sch == 0) d = GetDisp(u, xx, ref sEf, ref cEf);
                        else d = GetDispSch(u, xx, ref sEf, ref cEf, mul, ref apcs);
                        nEval++;
                        if (nEval >= maxk)
                        {
                            res = 66;
                            finished = true;
                            break;
                        }
                        if (d <= peval)
                        {
                            p1[i] += p[i];
                            p[i] = alpha * p[i];
                            peval = d;
                            for (j = 1; j <= n; j++) x1[j] = xx[j];
                            if (h3[i] > 1.5) h3[i] = 1.0;
                        }
                        else
                        {
                            for (j = 1; j <= n; j++) xx[j] -= p[i] * v[i, j];
                            p[i] = -beta * p[i];
                            if (h3[i] < 1.5) h3[i] = 0.0;
                        }
                        allOff = true;
                        for (j = 1; j <= n; j++)
                            if (h3[j] > 0.5)
                            {
                                allOff = false;
                                break;
                            }
                        // A stage's sweeps end once every direction had a gain and then a loss.
                        if (allOff) break;
                    }
                    if (finished || allOff) break;
                    bool again = false;
                    // Otherwise sweeping goes on without counting while some direction has a gain
                    // but no loss yet, and for up to mcyc sweeps while none has.
                    for (j = 1; j <= n; j++)
                        if (Convert.ToInt32(h3[j] + 0.5) == 1)
                        {
                            again = true;
                            break;
                        }
                    if (again) continue;
                    if (nSweep < mcyc)
                    {
                        nSweep++;
                        continue;
                    }
                    break;
                }
                if (finished) break;
                cyc++;
                if (cyc >= mkat) break;
                // A stage that improved by epsy or less ends the search as converged.
                if (fbest - peval <= epsy)
                {
                    res = 0;
                    break;
                }
                for (i = 1; i <= n; i++)
                    for (j = 1; j <= n; j++) p2[i, j] = 0.0;
                // New directions: p2[i] is the sum of moves along directions i to n, made
                // orthonormal by Gram-Schmidt; a direction whose length is not above pnull keeps
                // its old vector.
                for (i = 1; i <= n; i++)
                    for (j = 1; j <= n; j++)
                    {
                        for (l = i; l <= n; l++) p2[i, j] = v[l, j] * p1[l] + p2[i, j];
                        ort[i, j] = p2[i, j];
                    }
                nrm[1] = 0.0;
                for (j = 1; j <= n; j++) nrm[1] += ort[1, j] * ort[1, j];
                nrm[1] = Math.Sqrt(nrm[1]);
                if (Math.Abs(nrm[1]) > pnull)
                    for (j = 1; j <= n; j++) v[1, j] = ort[1, j] / nrm[1];
                for (i = 2; i <= n; i++)
                    for (j = 1; j <= n; j++)
                    {
                        summ = 0.0;
                        for (l = 1; l <= i - 1; l++)
                        {
                            temp = 0.0;
                            for (k = 1; k <= n; k++) temp += p2[i, k] * v[l, k];
                            summ = temp * v[l, j] + summ;
                        }
                        ort[i, j] = p2[i, j] - summ;
                    }
                for (i = 2; i <= n; i++)
                {
                    nrm[i] = 0.0;
                    for (k = 1; k <= n; k++) nrm[i] += ort[i, k] * ort[i, k];
                    nrm[i] = Math.Sqrt(nrm[i]);
                    if (Math.Abs(nrm[i]) > pnull)
                        for (j = 1; j <= n; j++) v[i, j] = ort[i, j] / nrm[i];
                }
            }
            // The best point found is returned, not the last one tried; mkat, maxk and f report
            // stages, evaluations and the best value.
            for (i = 1; i <= n; i++) xx[i] = x1[i];

            mkat = cyc;
            maxk = nEval;
            f = peval;
            return res;
        }

        /// <summary>
        /// Dispersion of element u's calibration for trial coefficients rkEf[1..]: searched slots
        /// use the trial value, fixed slots their stored apu or apw, and with notEf 1 no correction
        /// is used. Fills the shared x, y, w, gs, con, c and apc, fits through bpl, and multiplies
        /// the mean squared residual by badGrCorDat when IsGraphBad rejects the curve.
        /// </summary>
        private double GetDisp(int u, double[] rkEf, ref double[,] sEf, ref float[,,] cEf)                      // Дисперсия градуировки с текущими поправками эфф. элементов
        {
            MainFm m = (MainFm)Owner;
            int nEt = m.fmAnProg.anProg.nEt;
            int numc = 0;
            int nEtIncl;
            int numEfEls1 = m.fmAnProg.anProg.numEfEl[u];
            int[] fAdd = new int[AnProg.MAXEF];
            for (int indEt = 1; indEt <= nEt; ++indEt)      // Заполнение массива x,y,w
            {
                if (exclude[u, indEt] == 1) continue;
                gs[indEt, u] = bufMAP[indEt - 1, u];
                con[indEt] = cEtCom[indEt - 1, u];
                float conMul = 0;     
                if (notEf == 0)
                {
                    for (int ii0 = 0; ii0 < numEfEls1; ++ii0)
                    {
                        float ef = Convert.ToSingle(rkEf[ii0 + 1]);
                        if (m.fmAnProg.anProg.indEfEl[ii0, u] > 0)
                            if (m.fmAnProg.anProg.fConcEq[ii0, u] == 0)                             // тип поправки: индекс = 0 - аддитивная
                            {
                                if (m.fmAnProg.anProg.fAddSeek[ii0, u] == 1)                    
                                    gs[indEt, u] += ef * sEf[ii0, indEt];
                                if (fEfSeek[ii0, u] == 0)
                                    gs[indEt, u] += apu[ii0, u] * sEf[ii0, indEt];
                            }
                            else
                            {
                                if (m.fmAnProg.anProg.fMulSeek[ii0, u] == 1) conMul += ef * cEf[u, ii0, indEt];
                                if (fEfSeek[ii0, u] == 0) conMul += apw[ii0, u] * cEf[u, ii0, indEt];
                            }
                    }
                    conMul += 1;
                    con[indEt] *= conMul;
                }
                if (m.fmAnProg.anProg.fURO[u] == 1 && m.fmAnProg.anProg.fAbs[u] == 0)
                    con[indEt] *= kNorm[indEt - 1];
                x[numc] = gs[indEt, u];
                y[numc] = con[indEt];
                if( m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) w[numc] = 1.0 / x[numc];
                else w[numc] = 1.0;
                w[numc] *= m.fmAnProg.anProg.kw[u, indEt-1];
                numc++;
            }
            bpl(ref x, ref y, ref w, numc, apOrd, ref c);	
            for (int ii = 1; ii <= M; ++ii)
            {
                apc[ii, u] = Convert.ToSingle(c[ii - 1]);
                if (notEf == 1) aDisMin[ii] = apc[ii, u];
            }            
            double disSum = 0;
            nEtIncl = 0;           

            for (int indEt = 1; indEt <= nEt; ++indEt)
            {
                float cCal = af(u, gs[indEt, u]);
                double disWrk = cCal - con[indEt];
                if (exclude[u, indEt] == 0)
                {
                    double wWrk = disWrk * disWrk;
                    if (m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) wWrk /= cCal * cCal;
                    disSum += wWrk;
                    nEtIncl++;
                }
            }
            if (IsGraphBad(m.fmAnProg.anProg.apOrd[u], m.fmAnProg.anProg.fScaleLog, ref c) != 0) disSum *= badGrCorDat;  // Графики регрессии. Отбраковываем неорректные. 
            // If no standard is included, nEtIncl is 0 and the result is NaN or infinity.
            return disSum / nEtIncl;
        }        
     
        /// <summary>
        /// The score used by BestDisp: every slot takes its trial coefficient, its kind comes from
        /// mul, and the reading and concentration arrays are local, so the shared x, y, w, gs, con
        /// and apc stay untouched. The fit goes into apcs.
        /// </summary>
        private double GetDispSch(int u, double[] rkEf, ref double[,] sEf, ref float[,,] cEf, int[] mul, ref double[] apcs)
        {
            MainFm m = (MainFm)Owner;
            int nEt = m.fmAnProg.anProg.nEt;
            int numc = 0;
            int nEtIncl;
            int numEfEls1 = m.fmAnProg.anProg.numEfEl[u];
            int[] fAdd = new int[AnProg.MAXEF];
            double[] w = new double[nEt + 1], x = new double[nEt + 1], y = new double[nEt + 1], gss = new double[nEt + 1];
            float[] cont = new float[nEt + 1];
            XorYofEtIsMinus = 0;
            for (int indEt = 1; indEt <= nEt; ++indEt)      // Заполнение массива x,y,w
            {
                if (exclude[u, indEt] == 1) continue;
                
                gss[indEt] = bufMAP[indEt - 1, u];       
                cont[indEt] = cEtCom[indEt - 1, u];              
                float conMul = 0;
                for (int ii0 = 0; ii0 < numEfEls1; ++ii0)
                {
                    float ef = Convert.ToSingle(rkEf[ii0 + 1]);
                    if (mul[ii0] == 0)                             // тип поправки          
                        gss[indEt] += ef * sEf[ii0, indEt];
                    else
                        conMul += ef * cEf[u, ii0, indEt];
                }
                conMul += 1;
                cont[indEt] *= conMul;
                // A negative value is flagged before the kNorm scaling.
                if (cont[indEt] < 0 || gss[indEt] < 0) XorYofEtIsMinus = 1;
                if (m.fmAnProg.anProg.fURO[u] == 1 && m.fmAnProg.anProg.fAbs[u] == 0)
                    cont[indEt] *= kNorm[indEt - 1];
                x[numc] = gss[indEt];
                y[numc] = cont[indEt];
                if (m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) w[numc] = 1.0 / x[numc];
                else w[numc] = 1.0;
                w[numc] *= m.fmAnProg.anProg.kw[u, indEt - 1];
                numc++;
            }
            bpl(ref x, ref y, ref w, numc, apOrd, ref apcs);
            double disSum = 0;            
            nEtIncl = 0;

            for (int indEt = 1; indEt <= nEt; ++indEt)
            {
                float cCal = afSch(u, gss[indEt], apcs);
                double disSc = cCal - cont[indEt];
                if (exclude[u, indEt] == 0)
                {
                    double wWrk = disSc * disSc;
                    if (m.fmAnProg.anProg.fWeight[u] == 1 && m.fmAnProg.anProg.fScaleLog == 0) wWrk /= cCal * cCal;
                    disSum += wWrk;
                    nEtIncl++;
                }
            }
            // Here the penalty is added rather than multiplied; the shape check reads the trial
            // fit apcs.
            if (IsGraphBad(m.fmAnProg.anProg.apOrd[u], m.fmAnProg.anProg.fScaleLog, ref apcs) != 0) disSum += badGrCorDat;
            return disSum / nEtIncl;
        }
        
        /// <summary>
        /// Weighted least-squares fit of y against x with Chebyshev polynomials of degree 0 to m on
        /// [a, b]: x is mapped to t = 2(x - a)/(b - a) - 1, with T0 = 1, T1 = t and Tk = 2t·Tk-1 -
        /// Tk-2. Each row is scaled by w, so each squared residual is weighted by w². ctbl gets the
        /// m + 1 coefficients followed by a and b.
        /// </summary>
        public static void bcl(ref double[] x, ref double[] y, ref double[] w, double a, double b, int n, int m, ref double[] ctbl)
        {
            int i = 0;
            int j = 0;
            double[,] fbases = new double[0, 0];
            double[,] fcbasis = new double[0, 0];
            double[,] vt = new double[0, 0];
            double[] work = new double[0];
            double[] tau = new double[0];
            double[,] v = new double[0, 0];
            double[] sv = new double[0];
            double[] omega = new double[0];
            double[] svm = new double[0];
            bool isUpper = new bool();
            int d = 0;
            int nfunc = 0;
            double t = 0;
            d = n;
            nfunc = m + 1;
            fbases = new double[nfunc + 1, Math.Max(d, nfunc) + 1];
            work = new double[Math.Max(d, nfunc) + 1];
            for (i = 1; i <= nfunc; i++)
            {
                for (j = 1; j <= d; j++)
                {
                    t = 2 * (x[j - 1] - a) / (b - a) - 1;
                    if (i == 1) { fbases[i, j] = 1; }
                    if (i == 2) { fbases[i, j] = t; }
                    if (i > 2) { fbases[i, j] = 2 * t * fbases[i - 1, j] - fbases[i - 2, j]; }
                }
            }
            for (i = 1; i <= nfunc; i++)
            {
                for (j = 1; j <= d; j++)
                {
                    fbases[i, j] = w[j - 1] * fbases[i, j];
                }
            }
            // With fewer points than basis functions the matrix is padded with zero columns so it
            // is at least square.
            for (i = 1; i <= nfunc; i++)
            {
                for (j = d + 1; j <= nfunc; j++)
                {
                    fbases[i, j] = 0;
                }
            }
            for (j = 0; j <= d - 1; j++)
            {
                work[j + 1] = w[j] * y[j];
            }
            for (j = d + 1; j <= nfunc; j++)
            {
                work[j] = 0;
            }
            d = Math.Max(d, nfunc);
            lq.lqdecomposition(ref fbases, nfunc, d, ref tau);
            lq.unpackqfromlq(ref fbases, nfunc, d, ref tau, nfunc, ref fcbasis);
            v = new double[1 + 1, nfunc + 1];
            for (i = 1; i <= nfunc; i++)
            {
                v[1, i] = 0;
            }
            for (j = 1; j <= nfunc; j++)
            {
                t = 0;
                for (i = 1; i <= d; i++)
                {
                    t = t + work[i] * fcbasis[j, i];
                }
                v[1, j] = t;
            }
            for (i = 1; i <= nfunc - 1; i++)
            {
                for (j = i + 1; j <= nfunc; j++)
                {
                    fbases[i, j] = fbases[j, i];
                }
            }
            for (i = 2; i <= nfunc; i++)
            {
                for (j = 1; j <= i - 1; j++)
                {
                    fbases[i, j] = 0;
                }
            }
            bidiagonal.tobidiagonal(ref fbases, nfunc, nfunc, ref tau, ref omega);
            bidiagonal.multiplybyqfrombidiagonal(ref fbases, nfunc, nfunc, ref tau, ref v, 1, nfunc, true, false);
            bidiagonal.unpackptfrombidiagonal(ref fbases, nfunc, nfunc, ref omega, nfunc, ref vt);
            bidiagonal.unpackdiagonalsfrombidiagonal(ref fbases, nfunc, nfunc, ref isUpper, ref sv, ref svm);
            // If the singular value step fails, vt becomes the identity and every sv zero, so
            // every coefficient ends at 0.
            if (!bdsvd.bidiagonalsvddecomposition(ref sv, svm, nfunc, isUpper, false, ref v, 1, ref fcbasis, 0, ref vt, nfunc))
            {
                for (i = 1; i <= nfunc; i++)
                {
                    sv[i] = 0;
                    v[1, i] = 0;
                    for (j = 1; j <= nfunc; j++)
                    {
                        if (i == j)
                        {
                            vt[i, j] = 1;
                        }
                        else
                        {
                            vt[i, j] = 0;
                        }
                    }
                }
                v[1, 1] = 1;
            }
            for (i = 1; i <= nfunc; i++)
            {
                // Singular values not above 5e-15·sqrt(nfunc) times sv[1] drop their term, leaving
                // it 0.
                if ((sv[i] > 5.000000000000001E-15 * Math.Sqrt(nfunc) * sv[1]))
                {
                    v[1, i] = v[1, i] / sv[i];
                }
                else
                {
                    v[1, i] = 0;
                }
            }
            for (i = 1; i <= nfunc; i++)
            {
                work[i] = 0;
            }
            for (i = 1; i <= nfunc; i++)
            {
                t = v[1, i];
                for (j = 1; j <= nfunc; j++)
                {
                    work[j] = work[j] + t * vt[i, j];
                }
            }
            ctbl = new double[nfunc + 1 + 1];
            for (i = 1; i <= nfunc; i++)
            {
                ctbl[i - 1] = work[i];
            }
            ctbl[nfunc] = a;
            ctbl[nfunc + 1] = b;

        }

        /// <summary>
        /// Fits a degree-m polynomial to the first n points with weights w and returns its ordinary
        /// coefficients c[0..m], lowest power first, in a new array of 10. bcl makes the fit in
        /// Chebyshev form over the range of x; the result is turned into powers of t and then into
        /// powers of x by expanding (omg0·x + tt)^k.
        /// </summary>
        public static void bpl(ref double[] x, ref double[] y, ref double[] w, int n, int m, ref double[] c)
        {
            double[] ac = new double[0];
            double[] abas = new double[0];
            double mb = 0;
            double ma = 0;
            int i = 0;
            int k = 0;
            int j = 0;
            double sm = 0;
            double omg0 = 0;
            double smm = 0;
            double tt = 0;
            double[] cRes = new double[0];
            double[] bas1 = new double[0];
            mb = x[0];
            ma = x[0];

            // The fit range [ma, mb] is the smallest and largest x among the n points.
            for (i = 1; i <= n - 1; i++)
            {
                if (x[i] > mb) mb = x[i];
                if (x[i] < ma) ma = x[i];
            }
            FmMeasAP.bcl(ref x, ref y, ref w, ma, mb, n, m, ref ac);
            abas = new double[m + 1];
            for (i = 0; i <= m; i++) abas[i] = 0;
            smm = 0;
            i = 0;
            // Turns the Chebyshev coefficients ac[0..m] into power-series coefficients abas in t.
            do
            {
                k = i;
                do
                {
                    sm = abas[k];
                    abas[k] = 0;
                    if (i <= 1 & k == i) abas[k] = 1;
                    else
                    {
                        if (i != 0) abas[k] = 2 * smm;
                        if (k > i + 1) abas[k] = abas[k] - abas[k - 2];
                    }
                    smm = sm;
                    k = k + 1;
                } while (!(k > m));
                smm = abas[i];
                sm = 0;
                k = i;
                do
                {
                    sm = sm + abas[k] * ac[k];
                    k = k + 2;
                } while (k <= m);
                abas[i] = sm;
                i = i + 1;
            } while (!(i > m));
            // ac[m + 1] and ac[m + 2] are the range ends, so t = omg0·x + tt; for a range of 0 to
            // 10, omg0 is 0.2 and tt is -1.
            omg0 = 2.0 / (ac[m + 2] - ac[m + 1]);
            tt = -2 * ac[m + 1] / (ac[m + 2] - ac[m + 1]) - 1.0;
            c = new double[10];
            cRes = new double[m + 1];
            bas1 = new double[m + 1];
            c[0] = abas[0];
            bas1[0] = 1;
            cRes[0] = 1;
            i = 1;
            // The constant term is the sum over i of abas[i]*tt^i, which is the polynomial in t
            // evaluated at x = 0. A fit of degree 0 is the constant abas[0] alone.
            while(!(i > m))
            {
                cRes[i] = 1;
                bas1[i] = tt * bas1[i - 1];
                c[0] = c[0] + abas[i] * bas1[i];
                i = i + 1;
            }
            j = 1;
            // c[j] collects abas[k]·C(k, j)·omg0^j·tt^(k - j) over k ≥ j; cRes carries the
            // binomial factors times powers of omg0.
            while(!(j > m))
            {
                cRes[0] = omg0 * cRes[0];
                c[j] = abas[j] * cRes[0];
                k = j + 1;
                for(k=j+1; k<=m; k++) {
                    i = k - j;
                    cRes[i] = omg0 * cRes[i] + cRes[i - 1];
                    c[j] = c[j] + abas[k] * cRes[i] * bas1[i];
                }
                j = j + 1;
            }

        }   

    /// <summary>
    /// Space records this form as active and calls the owner's Start. F3 toggles the Sigma display
    /// and recomputes, unless concentration or error display is on, in which case a message asks to
    /// clear that tick first.
    /// </summary>
    void gvMeasAP_KeyDown(object sender, KeyEventArgs e)
    {
        MainFm m = (MainFm)Owner;
        if (e.KeyCode == Keys.Space)
        {
            m.nActivForm = 1;
            m.Start();
        }
        if (e.KeyCode == Keys.F3)
		{
            if (m.fmAnProg.anProg.fShConcEt == 1)
            {
                MessageBox.Show(clChBConc);
            }
            else if (m.fmAnProg.anProg.fShErrEt == 1)
            {
                MessageBox.Show(clChBEr);
            }
            else
            {
                if (m.fmAnProg.anProg.fShEtSigma == 1)
                {
                    m.fmAnProg.anProg.fShEtSigma = 0;
                    gvMeasAP.GroupPanelText = " ";
                }
                else
                {
                    m.fmAnProg.anProg.fShEtSigma = 1;
                    gvMeasAP.GroupPanelText = cVar;
                }
                m.fmMeasAP.AverageMAP();
            }
		}	
    }

    void gvMeasAP_MouseDown(object sender, MouseEventArgs e)
    {
            // Click carries no button, so the button is recorded here before Click runs.
            if (e.Button == MouseButtons.Right)
                mouseButton = "Right";
            if(e.Button == MouseButtons.Left)
                mouseButton = "Left";
    }

    void FmMeasAP_VisibleChanged(object sender, EventArgs e)
    {
        // AverageMAP skips cell writes while the owner's fmMeasAP is hidden, so showing the form
        // rebuilds the grid.
        if (this.Visible)
            Form_dtTmpRows();    
    }

    /// <summary>
    /// Sets the English texts for the title, the standards column, the close question and messages;
    /// fmMeasAP_Fill calls it before building the title and the standards column, which use strEtPr
    /// and strEt.
    /// </summary>
    private void adjustCulture()
    {
            bool cultureIsRus = true;
            cultureIsRus = false;
            strEtPr = "Standards. Program: ";
            strEt = "Standard";
            clEt = "Clear all spectrums of standards?";
            strPr = "Program: ";
            cVar = "Coefficients of variation %";
            clChBConc = "Clear the tick \"Show concentration in rows of standards\" in the window \"Methods\"";
            clChBEr = "Clear the tick \"Show errors for standards\" in the window \"Methods\"";
    }
    }
}
