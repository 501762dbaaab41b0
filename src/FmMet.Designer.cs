using System.Globalization;
using System.Windows.Forms;

namespace MIROTRO
{
	public class FmMet : System.Windows.Forms.Form
	{
        public string no = "Нет";

		public int fCrOrdDisp = 1;

		public int fCrDisp = 1;

		public int findAnEls = 1;

		public int findElCompares = 1;

		public int numElCompares = 1;

		public int nCompEls = 1;

		public int bestElCompare = 0;

		public int bCtrl = 0;

		public int nMaxEfElAS = 4;

		public int fMaxInflecEnabl = 1;

		public int fDelPntsEnabl = 1;

		public int fCutEndsEnabl = 1;

		public float critBetterDel = 1.2f;

		public float limDisEr = 10;

		public float absMaxInflec = 0.8f;

		public float minDevWch = 0.15f;

		public float minContRet = 0.3f;

		public float maxContRet = 0.4f;

		public string titMet;

		public string met;

		public string imposGr;

		public string replac1_2;

		public string replac2_1;

		public string incorDig;

		public string errOrdAp;

		public string deviat;

		public string conc;

		public string kVar;

		public string elNam;

		public string refElNam;

		public int np;

		public int fCtrlSch;

		public int fEsc;

		public int fEndOrdDis;

		public int fSetFeats;

		public int maxels;

		public int nElCmp;

		public int fstEl;

		public int fInflecEnabl;

		private float minD = 10000;

		private float midlDis = 0;

		public string[] inflec;

		public string[] maxCalcRoz;

		public string[] maxStagRoz;

		public float[] inflecMmax;

		public float[] critAddEl;

		public float[] enoughDisp;

		private float[,] ordDisp;

		private float[,] dispErCsch;

		private float[] dGs;

		private int[,] asOrd;

		private int[] maxAsEls;

		private int[] usedEl;

		private int[] delLin;

		private int[,] delEndPoints;

		private int[,] maxCEndPoints;

		private float[,] maxCEndRow;

		private float[,] dIdC;

		private float[,] tstElEtDel;

		private float[,] tstElEtOldErr;

		private float[,] tstElEtNewErr;

		private int[] numDelPnts;

		private double[] apcs = new double[10];

		private float[] ordDisabl = new float[4];

		private float[,] dispsOfEls = new float[25, 4];

        private GroupBox gbScale;

		public RadioButton rbLin;

		public RadioButton rbLog;

		public CheckBox chbCntEt;

		private GroupBox gbCntEt;

		private Label lApprox;

		private GroupBox gbCorr;

		private GroupBox gbGraph;

		public NumericUpDown nudApprox;

		private GroupBox gbMatrix;

		private Label lElem;

		private GroupBox gbElem;

		public TextBox tbAdd;

		public TextBox tbMul;

		private Label lEfEl;

		private Label lAdd;

		private Label lMul;

		private Label lStruct;

		public ComboBox cbCntrEt;

		private CheckBox chbShConProbStr;

		public CheckBox chbShConGr;

		private CheckBox chbCntEt2;

		public TextBox tbDispers;

		public Label lDispers;

		public CheckBox chbURO;

		private Button bWrEf;

		private Label lA0;

		private Label lA1;

		public TextBox tbA0;

		public TextBox tbA1;

		public TextBox tbA2;

		public TextBox tbA3;

		private Label lA2;

		private Label lA3;

		public ComboBox chbElem;

		public ComboBox chbEfEl;

		public NumericUpDown nudNumEfEl;

		private Label lSeekEf;

		private Label lNumEfEl;

		private Label lEt;

		public CheckBox chbASeek;

		private CheckBox chbMulSeek;

		private CheckBox chbAddSeek;

		public CheckBox chbTabl;

		private Button bRefresh;

		public CheckBox chbNoShDel;

		private Button bExtra;

		public CheckBox cbWeight;

		private Button bAutoSearch;

		public NumericUpDown nudMaxEfElAS;

		private CheckBox chbShConcEt;

		public CheckBox chbUseNotDeclC;

		private CheckBox chbShErr;

		private CultureInfo culture;

		private CheckBox chbShConMeaStr;

		public NumericUpDown nudPoint;

		private Label lPoint;

		public CheckBox chbAbs;

		private GroupBox gbRelAbs;

		public RadioButton rbRel;

		public RadioButton rbAbs;

		private Button bMatrCor;

		private System.ComponentModel.Container components = null;

		public FmMet()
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

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FmMet));
            this.cbCntrEt = new System.Windows.Forms.ComboBox();
            this.gbScale = new System.Windows.Forms.GroupBox();
            this.rbLog = new System.Windows.Forms.RadioButton();
            this.rbLin = new System.Windows.Forms.RadioButton();
            this.chbCntEt = new System.Windows.Forms.CheckBox();
            this.gbCntEt = new System.Windows.Forms.GroupBox();
            this.lEt = new System.Windows.Forms.Label();
            this.chbCntEt2 = new System.Windows.Forms.CheckBox();
            this.nudApprox = new System.Windows.Forms.NumericUpDown();
            this.lApprox = new System.Windows.Forms.Label();
            this.gbCorr = new System.Windows.Forms.GroupBox();
            this.lA3 = new System.Windows.Forms.Label();
            this.lA2 = new System.Windows.Forms.Label();
            this.tbA3 = new System.Windows.Forms.TextBox();
            this.tbA2 = new System.Windows.Forms.TextBox();
            this.tbA1 = new System.Windows.Forms.TextBox();
            this.tbA0 = new System.Windows.Forms.TextBox();
            this.lA0 = new System.Windows.Forms.Label();
            this.lA1 = new System.Windows.Forms.Label();
            this.chbASeek = new System.Windows.Forms.CheckBox();
            this.chbTabl = new System.Windows.Forms.CheckBox();
            this.gbGraph = new System.Windows.Forms.GroupBox();
            this.lDispers = new System.Windows.Forms.Label();
            this.tbDispers = new System.Windows.Forms.TextBox();
            this.gbMatrix = new System.Windows.Forms.GroupBox();
            this.nudMaxEfElAS = new System.Windows.Forms.NumericUpDown();
            this.lNumEfEl = new System.Windows.Forms.Label();
            this.lSeekEf = new System.Windows.Forms.Label();
            this.bAutoSearch = new System.Windows.Forms.Button();
            this.nudNumEfEl = new System.Windows.Forms.NumericUpDown();
            this.chbMulSeek = new System.Windows.Forms.CheckBox();
            this.chbAddSeek = new System.Windows.Forms.CheckBox();
            this.lStruct = new System.Windows.Forms.Label();
            this.lMul = new System.Windows.Forms.Label();
            this.lAdd = new System.Windows.Forms.Label();
            this.lEfEl = new System.Windows.Forms.Label();
            this.tbMul = new System.Windows.Forms.TextBox();
            this.tbAdd = new System.Windows.Forms.TextBox();
            this.chbEfEl = new System.Windows.Forms.ComboBox();
            this.chbURO = new System.Windows.Forms.CheckBox();
            this.bWrEf = new System.Windows.Forms.Button();
            this.chbElem = new System.Windows.Forms.ComboBox();
            this.lElem = new System.Windows.Forms.Label();
            this.gbElem = new System.Windows.Forms.GroupBox();
            this.chbAbs = new System.Windows.Forms.CheckBox();
            this.cbWeight = new System.Windows.Forms.CheckBox();
            this.bRefresh = new System.Windows.Forms.Button();
            this.chbShConProbStr = new System.Windows.Forms.CheckBox();
            this.chbShConGr = new System.Windows.Forms.CheckBox();
            this.chbNoShDel = new System.Windows.Forms.CheckBox();
            this.bExtra = new System.Windows.Forms.Button();
            this.chbShConcEt = new System.Windows.Forms.CheckBox();
            this.chbUseNotDeclC = new System.Windows.Forms.CheckBox();
            this.chbShErr = new System.Windows.Forms.CheckBox();
            this.chbShConMeaStr = new System.Windows.Forms.CheckBox();
            this.nudPoint = new System.Windows.Forms.NumericUpDown();
            this.lPoint = new System.Windows.Forms.Label();
            this.gbRelAbs = new System.Windows.Forms.GroupBox();
            this.rbRel = new System.Windows.Forms.RadioButton();
            this.rbAbs = new System.Windows.Forms.RadioButton();
            this.bMatrCor = new System.Windows.Forms.Button();
            this.gbScale.SuspendLayout();
            this.gbCntEt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudApprox)).BeginInit();
            this.gbCorr.SuspendLayout();
            this.gbGraph.SuspendLayout();
            this.gbMatrix.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxEfElAS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumEfEl)).BeginInit();
            this.gbElem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPoint)).BeginInit();
            this.gbRelAbs.SuspendLayout();
            this.SuspendLayout();
            //
            // cbCntrEt
            //
            this.cbCntrEt.BackColor = System.Drawing.SystemColors.Window;
            this.cbCntrEt.ForeColor = System.Drawing.Color.DarkGreen;
            this.cbCntrEt.Location = new System.Drawing.Point(152, 24);
            this.cbCntrEt.Name = "cbCntrEt";
            this.cbCntrEt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbCntrEt.Size = new System.Drawing.Size(88, 21);
            this.cbCntrEt.TabIndex = 0;
            this.cbCntrEt.SelectedIndexChanged += new System.EventHandler(this.cbCntrEt_SelectedIndexChanged);
            //
            // gbScale
            //
            this.gbScale.BackColor = System.Drawing.SystemColors.Control;
            this.gbScale.Controls.Add(this.rbLog);
            this.gbScale.Controls.Add(this.rbLin);
            this.gbScale.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbScale.Location = new System.Drawing.Point(0, 4);
            this.gbScale.Name = "gbScale";
            this.gbScale.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.gbScale.Size = new System.Drawing.Size(134, 56);
            this.gbScale.TabIndex = 1;
            this.gbScale.TabStop = false;
            this.gbScale.Text = "Масштаб";
            this.gbScale.Visible = false;
            //
            // rbLog
            //
            this.rbLog.Location = new System.Drawing.Point(8, 33);
            this.rbLog.Name = "rbLog";
            this.rbLog.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rbLog.Size = new System.Drawing.Size(120, 17);
            this.rbLog.TabIndex = 1;
            this.rbLog.Text = "Логарифмический";
            this.rbLog.CheckedChanged += new System.EventHandler(this.rbLog_CheckedChanged);
            //
            // rbLin
            //
            this.rbLin.Location = new System.Drawing.Point(8, 16);
            this.rbLin.Name = "rbLin";
            this.rbLin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rbLin.Size = new System.Drawing.Size(80, 19);
            this.rbLin.TabIndex = 0;
            this.rbLin.Text = "Линейный";
            this.rbLin.CheckedChanged += new System.EventHandler(this.rbLog_CheckedChanged);
            //
            // chbCntEt
            //
            this.chbCntEt.Location = new System.Drawing.Point(8, 16);
            this.chbCntEt.Name = "chbCntEt";
            this.chbCntEt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chbCntEt.Size = new System.Drawing.Size(144, 24);
            this.chbCntEt.TabIndex = 3;
            this.chbCntEt.Text = "Контрольного эталона";
            this.chbCntEt.CheckedChanged += new System.EventHandler(this.chbCntEt_CheckedChanged);
            //
            // gbCntEt
            //
            this.gbCntEt.Controls.Add(this.lEt);
            this.gbCntEt.Controls.Add(this.chbCntEt2);
            this.gbCntEt.Controls.Add(this.chbCntEt);
            this.gbCntEt.Controls.Add(this.cbCntrEt);
            this.gbCntEt.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbCntEt.Location = new System.Drawing.Point(30, 4);
            this.gbCntEt.Name = "gbCntEt";
            this.gbCntEt.Size = new System.Drawing.Size(216, 62);
            this.gbCntEt.TabIndex = 4;
            this.gbCntEt.TabStop = false;
            this.gbCntEt.Text = "Методы";
            this.gbCntEt.Visible = false;
            //
            // lEt
            //
            this.lEt.Location = new System.Drawing.Point(168, 8);
            this.lEt.Name = "lEt";
            this.lEt.Size = new System.Drawing.Size(64, 16);
            this.lEt.TabIndex = 8;
            this.lEt.Text = "Эталон";
            //
            // chbCntEt2
            //
            this.chbCntEt2.Checked = true;
            this.chbCntEt2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbCntEt2.Location = new System.Drawing.Point(8, 36);
            this.chbCntEt2.Name = "chbCntEt2";
            this.chbCntEt2.Size = new System.Drawing.Size(104, 24);
            this.chbCntEt2.TabIndex = 7;
            this.chbCntEt2.Text = "Двух эталонов";
            this.chbCntEt2.CheckedChanged += new System.EventHandler(this.chbCntEt2_CheckedChanged);
            //
            // nudApprox
            //
            this.nudApprox.BackColor = System.Drawing.Color.White;
            this.nudApprox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.nudApprox.ForeColor = System.Drawing.Color.DarkGreen;
            this.nudApprox.Location = new System.Drawing.Point(56, 24);
            this.nudApprox.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudApprox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudApprox.Name = "nudApprox";
            this.nudApprox.ReadOnly = true;
            this.nudApprox.Size = new System.Drawing.Size(32, 20);
            this.nudApprox.TabIndex = 5;
            this.nudApprox.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudApprox.ValueChanged += new System.EventHandler(this.nudApprox_ValueChanged);
            //
            // lApprox
            //
            this.lApprox.Location = new System.Drawing.Point(0, 26);
            this.lApprox.Name = "lApprox";
            this.lApprox.Size = new System.Drawing.Size(56, 16);
            this.lApprox.TabIndex = 6;
            this.lApprox.Text = "Степень";
            //
            // gbCorr
            //
            this.gbCorr.Controls.Add(this.lA3);
            this.gbCorr.Controls.Add(this.lA2);
            this.gbCorr.Controls.Add(this.tbA3);
            this.gbCorr.Controls.Add(this.tbA2);
            this.gbCorr.Controls.Add(this.tbA1);
            this.gbCorr.Controls.Add(this.tbA0);
            this.gbCorr.Controls.Add(this.lA0);
            this.gbCorr.Controls.Add(this.lA1);
            this.gbCorr.Controls.Add(this.chbASeek);
            this.gbCorr.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbCorr.Location = new System.Drawing.Point(0, 56);
            this.gbCorr.Name = "gbCorr";
            this.gbCorr.Size = new System.Drawing.Size(96, 152);
            this.gbCorr.TabIndex = 8;
            this.gbCorr.TabStop = false;
            this.gbCorr.Text = "Коэффициент";
            //
            // lA3
            //
            this.lA3.Location = new System.Drawing.Point(8, 96);
            this.lA3.Name = "lA3";
            this.lA3.Size = new System.Drawing.Size(24, 16);
            this.lA3.TabIndex = 17;
            this.lA3.Text = "A3";
            //
            // lA2
            //
            this.lA2.Location = new System.Drawing.Point(8, 72);
            this.lA2.Name = "lA2";
            this.lA2.Size = new System.Drawing.Size(24, 16);
            this.lA2.TabIndex = 16;
            this.lA2.Text = "A2";
            //
            // tbA3
            //
            this.tbA3.BackColor = System.Drawing.SystemColors.Window;
            this.tbA3.ForeColor = System.Drawing.Color.DarkGreen;
            this.tbA3.Location = new System.Drawing.Point(32, 96);
            this.tbA3.Name = "tbA3";
            this.tbA3.Size = new System.Drawing.Size(48, 20);
            this.tbA3.TabIndex = 15;
            //
            // tbA2
            //
            this.tbA2.BackColor = System.Drawing.SystemColors.Window;
            this.tbA2.ForeColor = System.Drawing.Color.DarkGreen;
            this.tbA2.Location = new System.Drawing.Point(32, 72);
            this.tbA2.Name = "tbA2";
            this.tbA2.Size = new System.Drawing.Size(48, 20);
            this.tbA2.TabIndex = 14;
            this.tbA2.TextChanged += new System.EventHandler(this.tbA2_TextChanged);
            //
            // tbA1
            //
            this.tbA1.BackColor = System.Drawing.SystemColors.Window;
            this.tbA1.ForeColor = System.Drawing.Color.DarkGreen;
            this.tbA1.Location = new System.Drawing.Point(32, 48);
            this.tbA1.Name = "tbA1";
            this.tbA1.Size = new System.Drawing.Size(48, 20);
            this.tbA1.TabIndex = 13;
            //
            // tbA0
            //
            this.tbA0.BackColor = System.Drawing.SystemColors.Window;
            this.tbA0.ForeColor = System.Drawing.Color.DarkGreen;
            this.tbA0.Location = new System.Drawing.Point(32, 24);
            this.tbA0.Name = "tbA0";
            this.tbA0.Size = new System.Drawing.Size(48, 20);
            this.tbA0.TabIndex = 12;
            //
            // lA0
            //
            this.lA0.Location = new System.Drawing.Point(8, 24);
            this.lA0.Name = "lA0";
            this.lA0.Size = new System.Drawing.Size(24, 16);
            this.lA0.TabIndex = 10;
            this.lA0.Text = "A0";
            //
            // lA1
            //
            this.lA1.Location = new System.Drawing.Point(8, 48);
            this.lA1.Name = "lA1";
            this.lA1.Size = new System.Drawing.Size(24, 16);
            this.lA1.TabIndex = 11;
            this.lA1.Text = "A1";
            //
            // chbASeek
            //
            this.chbASeek.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbASeek.Location = new System.Drawing.Point(8, 125);
            this.chbASeek.Name = "chbASeek";
            this.chbASeek.Size = new System.Drawing.Size(64, 24);
            this.chbASeek.TabIndex = 7;
            this.chbASeek.Text = "Поиск";
            this.chbASeek.CheckedChanged += new System.EventHandler(this.chbASeek_CheckedChanged);
            //
            // chbTabl
            //
            this.chbTabl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbTabl.Location = new System.Drawing.Point(8, 280);
            this.chbTabl.Name = "chbTabl";
            this.chbTabl.Size = new System.Drawing.Size(80, 24);
            this.chbTabl.TabIndex = 19;
            this.chbTabl.Text = "Кусочная";
            this.chbTabl.CheckedChanged += new System.EventHandler(this.chbTabl_CheckedChanged);
            //
            // gbGraph
            //
            this.gbGraph.Controls.Add(this.lApprox);
            this.gbGraph.Controls.Add(this.nudApprox);
            this.gbGraph.Controls.Add(this.gbCorr);
            this.gbGraph.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbGraph.Location = new System.Drawing.Point(0, 69);
            this.gbGraph.Name = "gbGraph";
            this.gbGraph.Size = new System.Drawing.Size(96, 208);
            this.gbGraph.TabIndex = 9;
            this.gbGraph.TabStop = false;
            this.gbGraph.Text = "Полином";
            //
            // lDispers
            //
            this.lDispers.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lDispers.Location = new System.Drawing.Point(8, 314);
            this.lDispers.Name = "lDispers";
            this.lDispers.Size = new System.Drawing.Size(72, 16);
            this.lDispers.TabIndex = 11;
            //
            // tbDispers
            //
            this.tbDispers.BackColor = System.Drawing.SystemColors.Window;
            this.tbDispers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(94)))), ((int)(((byte)(104)))));
            this.tbDispers.Location = new System.Drawing.Point(88, 311);
            this.tbDispers.Name = "tbDispers";
            this.tbDispers.ReadOnly = true;
            this.tbDispers.Size = new System.Drawing.Size(88, 20);
            this.tbDispers.TabIndex = 10;
            //
            // gbMatrix
            //
            this.gbMatrix.Controls.Add(this.nudMaxEfElAS);
            this.gbMatrix.Controls.Add(this.lNumEfEl);
            this.gbMatrix.Controls.Add(this.lSeekEf);
            this.gbMatrix.Controls.Add(this.bAutoSearch);
            this.gbMatrix.Controls.Add(this.nudNumEfEl);
            this.gbMatrix.Controls.Add(this.chbMulSeek);
            this.gbMatrix.Controls.Add(this.chbAddSeek);
            this.gbMatrix.Controls.Add(this.lStruct);
            this.gbMatrix.Controls.Add(this.lMul);
            this.gbMatrix.Controls.Add(this.lAdd);
            this.gbMatrix.Controls.Add(this.lEfEl);
            this.gbMatrix.Controls.Add(this.tbMul);
            this.gbMatrix.Controls.Add(this.tbAdd);
            this.gbMatrix.Controls.Add(this.chbEfEl);
            this.gbMatrix.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbMatrix.Location = new System.Drawing.Point(96, 69);
            this.gbMatrix.Name = "gbMatrix";
            this.gbMatrix.Size = new System.Drawing.Size(152, 187);
            this.gbMatrix.TabIndex = 12;
            this.gbMatrix.TabStop = false;
            this.gbMatrix.Text = "Влияние состава";
            //
            // nudMaxEfElAS
            //
            this.nudMaxEfElAS.Location = new System.Drawing.Point(106, 152);
            this.nudMaxEfElAS.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudMaxEfElAS.Name = "nudMaxEfElAS";
            this.nudMaxEfElAS.Size = new System.Drawing.Size(38, 20);
            this.nudMaxEfElAS.TabIndex = 15;
            this.nudMaxEfElAS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudMaxEfElAS.ValueChanged += new System.EventHandler(this.nudMaxEfElAS_ValueChanged);
            //
            // lNumEfEl
            //
            this.lNumEfEl.Location = new System.Drawing.Point(24, 50);
            this.lNumEfEl.Name = "lNumEfEl";
            this.lNumEfEl.Size = new System.Drawing.Size(16, 16);
            this.lNumEfEl.TabIndex = 11;
            this.lNumEfEl.Text = "№";
            //
            // lSeekEf
            //
            this.lSeekEf.Location = new System.Drawing.Point(8, 76);
            this.lSeekEf.Name = "lSeekEf";
            this.lSeekEf.Size = new System.Drawing.Size(40, 16);
            this.lSeekEf.TabIndex = 10;
            this.lSeekEf.Text = "Поиск";
            //
            // bAutoSearch
            //
            this.bAutoSearch.BackColor = System.Drawing.SystemColors.Control;
            this.bAutoSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bAutoSearch.Location = new System.Drawing.Point(16, 149);
            this.bAutoSearch.Name = "bAutoSearch";
            this.bAutoSearch.Size = new System.Drawing.Size(80, 24);
            this.bAutoSearch.TabIndex = 14;
            this.bAutoSearch.Text = "Автопоиск";
            this.bAutoSearch.UseVisualStyleBackColor = false;
            this.bAutoSearch.Click += new System.EventHandler(this.bAutoSearch_Click);
            this.bAutoSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.bAutoSearch_KeyUp);
            this.bAutoSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bAutoSearch_KeyDown);
            //
            // nudNumEfEl
            //
            this.nudNumEfEl.BackColor = System.Drawing.SystemColors.Window;
            this.nudNumEfEl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.nudNumEfEl.Location = new System.Drawing.Point(48, 48);
            this.nudNumEfEl.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudNumEfEl.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudNumEfEl.Name = "nudNumEfEl";
            this.nudNumEfEl.ReadOnly = true;
            this.nudNumEfEl.Size = new System.Drawing.Size(32, 20);
            this.nudNumEfEl.TabIndex = 9;
            this.nudNumEfEl.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudNumEfEl.ValueChanged += new System.EventHandler(this.nudNumEfEl_ValueChanged);
            //
            // chbMulSeek
            //
            this.chbMulSeek.Location = new System.Drawing.Point(11, 122);
            this.chbMulSeek.Name = "chbMulSeek";
            this.chbMulSeek.Size = new System.Drawing.Size(16, 16);
            this.chbMulSeek.TabIndex = 8;
            this.chbMulSeek.CheckedChanged += new System.EventHandler(this.chbMul_CheckedChanged);
            //
            // chbAddSeek
            //
            this.chbAddSeek.Location = new System.Drawing.Point(11, 98);
            this.chbAddSeek.Name = "chbAddSeek";
            this.chbAddSeek.Size = new System.Drawing.Size(16, 16);
            this.chbAddSeek.TabIndex = 7;
            this.chbAddSeek.CheckedChanged += new System.EventHandler(this.chbAdd_CheckedChanged);
            //
            // lStruct
            //
            this.lStruct.Location = new System.Drawing.Point(56, 76);
            this.lStruct.Name = "lStruct";
            this.lStruct.Size = new System.Drawing.Size(90, 16);
            this.lStruct.TabIndex = 6;
            this.lStruct.Text = "Коэффициенты:";
            //
            // lMul
            //
            this.lMul.Location = new System.Drawing.Point(35, 122);
            this.lMul.Name = "lMul";
            this.lMul.Size = new System.Drawing.Size(56, 16);
            this.lMul.TabIndex = 5;
            this.lMul.Text = "Мултипл.";
            //
            // lAdd
            //
            this.lAdd.Location = new System.Drawing.Point(35, 98);
            this.lAdd.Name = "lAdd";
            this.lAdd.Size = new System.Drawing.Size(56, 16);
            this.lAdd.TabIndex = 4;
            this.lAdd.Text = "Аддитив.";
            //
            // lEfEl
            //
            this.lEfEl.Location = new System.Drawing.Point(8, 24);
            this.lEfEl.Name = "lEfEl";
            this.lEfEl.Size = new System.Drawing.Size(128, 16);
            this.lEfEl.TabIndex = 3;
            this.lEfEl.Text = "Влияющий элемент";
            //
            // tbMul
            //
            this.tbMul.BackColor = System.Drawing.SystemColors.Window;
            this.tbMul.ForeColor = System.Drawing.Color.DarkGreen;
            this.tbMul.Location = new System.Drawing.Point(96, 120);
            this.tbMul.Name = "tbMul";
            this.tbMul.Size = new System.Drawing.Size(48, 20);
            this.tbMul.TabIndex = 2;
            //
            // tbAdd
            //
            this.tbAdd.BackColor = System.Drawing.SystemColors.Window;
            this.tbAdd.ForeColor = System.Drawing.Color.DarkGreen;
            this.tbAdd.Location = new System.Drawing.Point(96, 96);
            this.tbAdd.Name = "tbAdd";
            this.tbAdd.Size = new System.Drawing.Size(48, 20);
            this.tbAdd.TabIndex = 1;
            //
            // chbEfEl
            //
            this.chbEfEl.BackColor = System.Drawing.SystemColors.Window;
            this.chbEfEl.ForeColor = System.Drawing.Color.DarkGreen;
            this.chbEfEl.Location = new System.Drawing.Point(96, 48);
            this.chbEfEl.Name = "chbEfEl";
            this.chbEfEl.Size = new System.Drawing.Size(48, 21);
            this.chbEfEl.TabIndex = 0;
            this.chbEfEl.SelectedIndexChanged += new System.EventHandler(this.chbEfEl_SelectedIndexChanged);
            //
            // chbURO
            //
            this.chbURO.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbURO.Location = new System.Drawing.Point(104, 262);
            this.chbURO.Name = "chbURO";
            this.chbURO.Size = new System.Drawing.Size(128, 16);
            this.chbURO.TabIndex = 18;
            this.chbURO.Text = "Учёт разб. основы";
            this.chbURO.CheckedChanged += new System.EventHandler(this.chbURO_CheckedChanged);
            //
            // bWrEf
            //
            this.bWrEf.BackColor = System.Drawing.SystemColors.Control;
            this.bWrEf.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bWrEf.Location = new System.Drawing.Point(184, 309);
            this.bWrEf.Name = "bWrEf";
            this.bWrEf.Size = new System.Drawing.Size(52, 22);
            this.bWrEf.TabIndex = 8;
            this.bWrEf.Text = "Ввод";
            this.bWrEf.UseVisualStyleBackColor = false;
            this.bWrEf.Click += new System.EventHandler(this.bWrEf_Click);
            //
            // chbElem
            //
            this.chbElem.BackColor = System.Drawing.SystemColors.Window;
            this.chbElem.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.chbElem.ForeColor = System.Drawing.Color.Red;
            this.chbElem.ItemHeight = 17;
            this.chbElem.Location = new System.Drawing.Point(88, 12);
            this.chbElem.Name = "chbElem";
            this.chbElem.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chbElem.Size = new System.Drawing.Size(64, 25);
            this.chbElem.TabIndex = 10;
            this.chbElem.SelectedIndexChanged += new System.EventHandler(this.chbElem_SelectedIndexChanged);
            //
            // lElem
            //
            this.lElem.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lElem.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lElem.Location = new System.Drawing.Point(8, 12);
            this.lElem.Name = "lElem";
            this.lElem.Size = new System.Drawing.Size(72, 16);
            this.lElem.TabIndex = 11;
            this.lElem.Text = "Элемент";
            //
            // gbElem
            //
            this.gbElem.BackColor = System.Drawing.SystemColors.Control;
            this.gbElem.Controls.Add(this.chbAbs);
            this.gbElem.Controls.Add(this.gbGraph);
            this.gbElem.Controls.Add(this.gbMatrix);
            this.gbElem.Controls.Add(this.bWrEf);
            this.gbElem.Controls.Add(this.tbDispers);
            this.gbElem.Controls.Add(this.lDispers);
            this.gbElem.Controls.Add(this.lElem);
            this.gbElem.Controls.Add(this.chbElem);
            this.gbElem.Controls.Add(this.cbWeight);
            this.gbElem.Controls.Add(this.bRefresh);
            this.gbElem.Controls.Add(this.chbURO);
            this.gbElem.Controls.Add(this.chbTabl);
            this.gbElem.ForeColor = System.Drawing.Color.MediumBlue;
            this.gbElem.Location = new System.Drawing.Point(-2, 86);
            this.gbElem.Name = "gbElem";
            this.gbElem.Size = new System.Drawing.Size(248, 340);
            this.gbElem.TabIndex = 11;
            this.gbElem.TabStop = false;
            //
            // chbAbs
            //
            this.chbAbs.ForeColor = System.Drawing.Color.Black;
            this.chbAbs.Location = new System.Drawing.Point(8, 39);
            this.chbAbs.Name = "chbAbs";
            this.chbAbs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chbAbs.Size = new System.Drawing.Size(193, 24);
            this.chbAbs.TabIndex = 21;
            this.chbAbs.Text = "Абсолютные отсчёты элемента";
            this.chbAbs.CheckedChanged += new System.EventHandler(this.chbAbs_CheckedChanged);
            //
            // cbWeight
            //
            this.cbWeight.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cbWeight.Location = new System.Drawing.Point(104, 284);
            this.cbWeight.Name = "cbWeight";
            this.cbWeight.Size = new System.Drawing.Size(120, 16);
            this.cbWeight.TabIndex = 13;
            this.cbWeight.Text = "Взвешенный МНК";
            this.cbWeight.CheckedChanged += new System.EventHandler(this.cbWeight_CheckedChanged);
            //
            // bRefresh
            //
            this.bRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.bRefresh.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bRefresh.Location = new System.Drawing.Point(176, 12);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(64, 24);
            this.bRefresh.TabIndex = 20;
            this.bRefresh.Text = "Обновить";
            this.bRefresh.UseVisualStyleBackColor = false;
            this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            //
            // chbShConProbStr
            //
            this.chbShConProbStr.Checked = true;
            this.chbShConProbStr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShConProbStr.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbShConProbStr.Location = new System.Drawing.Point(6, 498);
            this.chbShConProbStr.Name = "chbShConProbStr";
            this.chbShConProbStr.Size = new System.Drawing.Size(248, 22);
            this.chbShConProbStr.TabIndex = 12;
            this.chbShConProbStr.Text = "Показывать концентрации в строках проб";
            this.chbShConProbStr.CheckedChanged += new System.EventHandler(this.chbShConProbStr_CheckedChanged);
            //
            // chbShConGr
            //
            this.chbShConGr.Checked = true;
            this.chbShConGr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShConGr.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.chbShConGr.Location = new System.Drawing.Point(6, 475);
            this.chbShConGr.Name = "chbShConGr";
            this.chbShConGr.Size = new System.Drawing.Size(240, 16);
            this.chbShConGr.TabIndex = 15;
            this.chbShConGr.Text = "Всегда показ. концент. на сноске шкалы";
            this.chbShConGr.CheckedChanged += new System.EventHandler(this.chbShConGr_CheckedChanged);
            //
            // chbNoShDel
            //
            this.chbNoShDel.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.chbNoShDel.Location = new System.Drawing.Point(6, 457);
            this.chbNoShDel.Name = "chbNoShDel";
            this.chbNoShDel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chbNoShDel.Size = new System.Drawing.Size(212, 16);
            this.chbNoShDel.TabIndex = 21;
            this.chbNoShDel.Text = "Показывать только активные точки";
            this.chbNoShDel.CheckedChanged += new System.EventHandler(this.chbNoShDel_CheckedChanged);
            //
            // bExtra
            //
            this.bExtra.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bExtra.Location = new System.Drawing.Point(144, 587);
            this.bExtra.Name = "bExtra";
            this.bExtra.Size = new System.Drawing.Size(96, 24);
            this.bExtra.TabIndex = 22;
            this.bExtra.Text = "Дополнительно";
            this.bExtra.Click += new System.EventHandler(this.bExtra_Click);
            //
            // chbShConcEt
            //
            this.chbShConcEt.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbShConcEt.Location = new System.Drawing.Point(6, 537);
            this.chbShConcEt.Name = "chbShConcEt";
            this.chbShConcEt.Size = new System.Drawing.Size(228, 30);
            this.chbShConcEt.TabIndex = 23;
            this.chbShConcEt.Text = "Показывать конц. в строках эталонов";
            this.chbShConcEt.CheckedChanged += new System.EventHandler(this.chbShConcEt_CheckedChanged);
            //
            // chbUseNotDeclC
            //
            this.chbUseNotDeclC.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbUseNotDeclC.Location = new System.Drawing.Point(6, 68);
            this.chbUseNotDeclC.Name = "chbUseNotDeclC";
            this.chbUseNotDeclC.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chbUseNotDeclC.Size = new System.Drawing.Size(212, 16);
            this.chbUseNotDeclC.TabIndex = 24;
            this.chbUseNotDeclC.Text = "Учёт необъявленных концентраций";
            this.chbUseNotDeclC.CheckedChanged += new System.EventHandler(this.chbUseNotDeclC_CheckedChanged);
            //
            // chbShErr
            //
            this.chbShErr.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbShErr.Location = new System.Drawing.Point(6, 559);
            this.chbShErr.Name = "chbShErr";
            this.chbShErr.Size = new System.Drawing.Size(240, 22);
            this.chbShErr.TabIndex = 26;
            this.chbShErr.Text = "Показывать погрешности для эталонов";
            this.chbShErr.CheckedChanged += new System.EventHandler(this.chbShErr_CheckedChanged);
            //
            // chbShConMeaStr
            //
            this.chbShConMeaStr.Checked = true;
            this.chbShConMeaStr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShConMeaStr.ForeColor = System.Drawing.SystemColors.WindowText;
            this.chbShConMeaStr.Location = new System.Drawing.Point(6, 516);
            this.chbShConMeaStr.Name = "chbShConMeaStr";
            this.chbShConMeaStr.Size = new System.Drawing.Size(232, 22);
            this.chbShConMeaStr.TabIndex = 27;
            this.chbShConMeaStr.Text = "Показ. концентр. в строках измерений";
            this.chbShConMeaStr.CheckedChanged += new System.EventHandler(this.chbShConMeaStr_CheckedChanged);
            //
            // nudPoint
            //
            this.nudPoint.Location = new System.Drawing.Point(182, 432);
            this.nudPoint.Maximum = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.nudPoint.Name = "nudPoint";
            this.nudPoint.Size = new System.Drawing.Size(52, 20);
            this.nudPoint.TabIndex = 28;
            this.nudPoint.ValueChanged += new System.EventHandler(this.nudPoint_ValueChanged);
            //
            // lPoint
            //
            this.lPoint.AutoSize = true;
            this.lPoint.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.lPoint.Location = new System.Drawing.Point(3, 434);
            this.lPoint.Name = "lPoint";
            this.lPoint.Size = new System.Drawing.Size(166, 13);
            this.lPoint.TabIndex = 29;
            this.lPoint.Text = "Выделить точку эталона номер";
            //
            // gbRelAbs
            //
            this.gbRelAbs.BackColor = System.Drawing.SystemColors.Control;
            this.gbRelAbs.Controls.Add(this.rbRel);
            this.gbRelAbs.Controls.Add(this.rbAbs);
            this.gbRelAbs.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gbRelAbs.Location = new System.Drawing.Point(0, 4);
            this.gbRelAbs.Name = "gbRelAbs";
            this.gbRelAbs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.gbRelAbs.Size = new System.Drawing.Size(247, 60);
            this.gbRelAbs.TabIndex = 30;
            this.gbRelAbs.TabStop = false;
            this.gbRelAbs.Text = "Отсчеты";
            //
            // rbRel
            //
            this.rbRel.Location = new System.Drawing.Point(6, 35);
            this.rbRel.Name = "rbRel";
            this.rbRel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rbRel.Size = new System.Drawing.Size(105, 17);
            this.rbRel.TabIndex = 3;
            this.rbRel.Text = "Относительные";
            //
            // rbAbs
            //
            this.rbAbs.Location = new System.Drawing.Point(6, 16);
            this.rbAbs.Name = "rbAbs";
            this.rbAbs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rbAbs.Size = new System.Drawing.Size(98, 19);
            this.rbAbs.TabIndex = 2;
            this.rbAbs.Text = "Абсолютные";
            this.rbAbs.CheckedChanged += new System.EventHandler(this.rbAbs_CheckedChanged);
            //
            // bMatrCor
            //
            this.bMatrCor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.bMatrCor.Location = new System.Drawing.Point(6, 587);
            this.bMatrCor.Name = "bMatrCor";
            this.bMatrCor.Size = new System.Drawing.Size(132, 24);
            this.bMatrCor.TabIndex = 31;
            this.bMatrCor.Text = "Критерии Автопоиска";
            this.bMatrCor.Click += new System.EventHandler(this.bMatrCor_Click);
            //
            // FmMet
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(248, 626);
            this.Controls.Add(this.bMatrCor);
            this.Controls.Add(this.gbRelAbs);
            this.Controls.Add(this.lPoint);
            this.Controls.Add(this.nudPoint);
            this.Controls.Add(this.chbShErr);
            this.Controls.Add(this.chbUseNotDeclC);
            this.Controls.Add(this.chbShConcEt);
            this.Controls.Add(this.chbNoShDel);
            this.Controls.Add(this.chbShConGr);
            this.Controls.Add(this.chbShConProbStr);
            this.Controls.Add(this.gbCntEt);
            this.Controls.Add(this.gbScale);
            this.Controls.Add(this.gbElem);
            this.Controls.Add(this.bExtra);
            this.Controls.Add(this.chbShConMeaStr);
            this.ForeColor = System.Drawing.Color.DarkGreen;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(770, 30);
            this.MaximumSize = new System.Drawing.Size(256, 720);
            this.Name = "FmMet";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.FmMet_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FmMet_MouseDown);
            this.gbScale.ResumeLayout(false);
            this.gbCntEt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudApprox)).EndInit();
            this.gbCorr.ResumeLayout(false);
            this.gbCorr.PerformLayout();
            this.gbGraph.ResumeLayout(false);
            this.gbMatrix.ResumeLayout(false);
            this.gbMatrix.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxEfElAS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumEfEl)).EndInit();
            this.gbElem.ResumeLayout(false);
            this.gbElem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPoint)).EndInit();
            this.gbRelAbs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private void FmMet_Load(object sender, System.EventArgs e)
		{
			no = "No";
			titMet = "Methods. ";
			met = "Methods";
			imposGr = "Can not draw the curve";
			replac1_2 = "Replace the method \"One point\" to \"Two points\"?";
			replac2_1 = "Replace the method \"Two points\" to \"One point\"?";
			incorDig = "The number is entered incorrectly";
			errOrdAp = "The order must be not 0";
			deviat = "Relative error %";
			conc = "The concentranion %";
			kVar = "The coefficient of variation %";
			lDispers.Text = "Dispersion";
			gbRelAbs.Text = "Value";
			rbAbs.Text = "Absolute";
			rbRel.Text = "Relative";
			bMatrCor.Text = "Criteria of Autosearch";
			chbAbs.Text = "Absolute value of element";
			FmMet_Fill();
		}

		public void FmMet_Fill()
		{
			
			MainFm MF = (MainFm)Owner;
			int indCmp = 0;
			dGs = new float[MF.fmAnProg.anProg.nEl + 1];
			maxCalcRoz = new string[(MF.fmAnProg.anProg.nEl)];
			maxStagRoz = new string[(MF.fmAnProg.anProg.nEl)];
			inflec = new string[(MF.fmAnProg.anProg.nEl)];
			inflecMmax = new float[(MF.fmAnProg.anProg.nEl)];
			critAddEl = new float[(MF.fmAnProg.anProg.nEl)];
			enoughDisp = new float[(MF.fmAnProg.anProg.nEl)];
			asOrd = new int[(MF.fmAnProg.anProg.nEl), 21];
			dispErCsch = new float[(MF.fmAnProg.anProg.nEl), 21];
			maxAsEls = new int[(MF.fmAnProg.anProg.nEl)];
			usedEl = new int[(MF.fmAnProg.anProg.nEl)];
			delLin = new int[(MF.fmAnProg.anProg.nEl)];
			ordDisp = new float[(MF.fmAnProg.anProg.nEl), 4];
			if (MF.fmAnProg.rbConc.Checked == false) MF.fmAnProg.rbConc.Checked = true;
			culture = CultureInfo.CreateSpecificCulture("en");
			adjustCulture();
			MF.fNoApply = 1;
			MF.fMetFill = 1;
			Text = titMet + MF.SplitNamAP(MF.fmAnProg.anProg.filNamAP);

			if (MF.fmAnProg.anProg.fScaleLog == 0) rbLin.Checked = true;
			else rbLog.Checked = true;
			if (MF.fmAnProg.anProg.fAbs[(MF.curElInd)] == 1) chbAbs.Checked = true;
			else chbAbs.Checked = false;
			if (MF.fmAnProg.anProg.fWeight[(MF.curElInd)] == 1) cbWeight.Checked = true;
			else cbWeight.Checked = false;
			if (MF.fmAnProg.anProg.fCtrlEt == 1) chbCntEt.Checked = true;
			else chbCntEt.Checked = false;
			if (MF.fmAnProg.anProg.fCtrlEt2 == 1) chbCntEt2.Checked = true;
			else chbCntEt2.Checked = false;
			chbUseNotDeclC.Checked = MF.fmAnProg.anProg.useNotDeclC == 1 ? true: false;
			for (int i = 0; i < MF.fmAnProg.anProg.nEt; i++)
			{
				cbCntrEt.Items.Add(MF.fmAnProg.anProg.dtAnProg.Rows[i + 1][0]);
			}
			cbCntrEt.SelectedIndex = MF.fmAnProg.anProg.indCtrlEt;

			try
			{
				nudApprox.Value = MF.fmAnProg.anProg.apOrd[(MF.curElInd)];
			}
			catch
			{
			}

			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				chbElem.Items.Add(MF.fmAnProg.anProg.dtAnProg.Columns[i + 1]);
			}
			MF.fmAnProg.anProg.CreatArrC();
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				try
				{
					MF.fmAnProg.anProg.letElNam[i] = MF.fmAnProg.SplitElNam(MF.fmAnProg.anProg.dtAnProg.Columns[i + 1].ToString());
				}
				catch
				{
				}
			}
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (MF.fmAnProg.anProg.IsElCompare(i) == 1)
				{
					indCmp = i;
				}
				else
				{
					if (MF.fmAnProg.anProg.letElNam[i] != MF.fmAnProg.anProg.letElNam[indCmp])
					{
						fstEl = i;
						break;
					}
				}
			}
			MF.curElInd = fstEl;
			chbEfEl.Items.Add(no);
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				chbEfEl.Items.Add(MF.fmAnProg.anProg.dtAnProg.Columns[i + 1]);
			}
			chbEfEl.SelectedIndex = MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd];

			for (int i = 0; i < MF.fmAnProg.anProg.numEfEl[MF.curElInd]; i++)
			{
				if (MF.fmAnProg.anProg.fFragTabl[MF.curElInd] == 0)
				{
					MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] = MF.fEf[0, MF.curEfElInd, MF.curElInd];
					MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] = MF.fEf[1, MF.curEfElInd, MF.curElInd];
				}
				else
				{
					MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] = 0;
					MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] = 0;
				}
			}
			chbElem.SelectedIndex = MF.curElInd;
			if (MF.fmAnProg.anProg.fURO[(MF.curElInd)] == 1) chbURO.Checked = true;
			else chbURO.Checked = false;
			chbASeek.Checked = MF.fmAnProg.anProg.fCoefSeek[(MF.curElInd)] == 1 ? true: false;
			if (chbASeek.Checked) chbASeek.ForeColor = System.Drawing.SystemColors.WindowText;
			else chbASeek.ForeColor = System.Drawing.Color.Red;
			nudNumEfEl.Value = MF.curEfElInd + 1;
			chbTabl.Checked = MF.fmAnProg.anProg.fFragTabl[MF.curElInd] == 1 ? true: false;
			MF.fmMeasAP.InitEtCom();
			MF.fmAnProg.Apply(0);
			MF.fmMeasAP.SetEtDel();
			MF.fmMeasAP.AverageMAP();
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (i != MF.curElInd)
				{
					if (MF.fmAnProg.anProg.IsElCompare(i) == 0)
					{
						if (MF.fmAnProg.anProg.apOrd[i] == 0) MF.fmMeasAP.CalcAB(i);
						else MF.fmMeasAP.approx(i);
					}
				}
			}
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] == 0) MF.fmMeasAP.CalcAB(MF.curElInd);
			else
			{
				if (chbASeek.Checked == false)
					if ((MF.fmAnProg.anProg.kA[0, 0, MF.curElInd] == 0) &&
						(MF.fmAnProg.anProg.kA[1, 0, MF.curElInd] == 0) &&
						(MF.fmAnProg.anProg.kA[2, 0, MF.curElInd] == 0) &&
						(MF.fmAnProg.anProg.kA[3, 0, MF.curElInd] == 0))
					{
						tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
						tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
						tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
						tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
						MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] = 1;
						chbASeek.Checked = true;
					}
			}
			if (MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] == 0)
			{
				MF.fmMeasAP.apc[1, MF.curElInd] = MF.fmAnProg.anProg.kA[0, 0, MF.curElInd];
				MF.fmMeasAP.apc[2, MF.curElInd] = MF.fmAnProg.anProg.kA[1, 0, MF.curElInd];
				MF.fmMeasAP.apc[3, MF.curElInd] = MF.fmAnProg.anProg.kA[2, 0, MF.curElInd];
				MF.fmMeasAP.apc[4, MF.curElInd] = MF.fmAnProg.anProg.kA[3, 0, MF.curElInd];
			}
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
			{
				tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
				tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
				tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
				tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
			}
			else
			{
				tbA0.Text = MF.fmMeasAP.tgA[MF.curElInd].ToString();
				tbA1.Text = MF.fmMeasAP.shiftB[MF.curElInd].ToString();
				tbA2.Text = "0";
				tbA3.Text = "0";
			}
			if (MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] == 1) chbAddSeek.Checked = true;
			else chbAddSeek.Checked = false;
			if (MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] == 1) chbMulSeek.Checked = true;
			else chbMulSeek.Checked = false;
			if (MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd] < 100) tbAdd.Text = MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd].ToString();
			if (MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd] < 100) tbMul.Text = MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd].ToString();
			if (MF.fmAnProg.anProg.fShErrEt == 1) tbDispers.Text = MF.fmMeasAP.disErCel[MF.curElInd].ToString();
			else tbDispers.Text = MF.fmMeasAP.dispers[MF.curElInd].ToString() + "-G";

			chbShConGr.Checked = MF.fmAnProg.anProg.fShConGr == 1 ? true: false;
			chbShConProbStr.Checked = MF.fmAnProg.anProg.fShConProbStr == 1 ? true: false;
			chbShConMeaStr.Checked = MF.fmAnProg.anProg.fShConMeaStr == 1 ? true: false;
			chbNoShDel.Checked = MF.fmAnProg.anProg.fNoShDel == 1 ? true: false;
			int fAllAbs = 1;
			int fAllRel = 1;
			for (int i = 1; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (MF.fmAnProg.anProg.fAbs[(i)] == 0) fAllAbs = 0;
				else fAllRel = 0;
			}
			if (fAllAbs == 1) rbAbs.Checked = true;
			else if (fAllRel == 1) rbRel.Checked = true;
			refElNam = MF.fmAnProg.SplitElNam(MF.fmAnProg.anProg.dtAnProg.Columns[1].ToString());
			for (int i = 2; i < MF.fmAnProg.anProg.nEl; i++)
			{
				elNam = MF.fmAnProg.SplitElNam(MF.fmAnProg.anProg.dtAnProg.Columns[i].ToString());
				if (elNam == refElNam)
				{
					numElCompares = i;
				}
				else
				{
					break;
				}
			}

			MF.fNoApply = 0;
			MF.fMetFill = 0;

			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (MF.fmAnProg.anProg.IsElCompare(i) == 1)
				{
					nElCmp = i;
					break;
				}
			}

			delEndPoints = new int[(MF.fmAnProg.anProg.nEl), 11];
			maxCEndPoints = new int[(MF.fmAnProg.anProg.nEl), 11];
			maxCEndRow = new float[(MF.fmAnProg.anProg.nEl), 11];
			dIdC = new float[(MF.fmAnProg.anProg.nEl), 11];
			tstElEtDel = new float[(MF.fmAnProg.anProg.nEl), (MF.fmAnProg.anProg.nEt * 3)];
			tstElEtOldErr = new float[(MF.fmAnProg.anProg.nEl), (MF.fmAnProg.anProg.nEt * 3)];
			tstElEtNewErr = new float[(MF.fmAnProg.anProg.nEl), (MF.fmAnProg.anProg.nEt * 3)];
			numDelPnts = new int[(MF.fmAnProg.anProg.nEl) + 1];

			for (int i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
			{
				chbElem.SelectedIndex = i;
			}
			chbElem.SelectedIndex = fstEl;
		}

		private void rbLog_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1)
			{
				MF.fNoApply = 0;
				ShowApply();
			}
			else
			{
				MF.fNoApply = 1;
				if (rbLin.Checked == true) MF.fmAnProg.anProg.fScaleLog = 0;
				else MF.fmAnProg.anProg.fScaleLog = 1;
				chbURO.Checked = false;
				int i = 0;
				MF.fmAnProg.anProg.CreatArrC();
				MF.fmMeasAP.InitEtCom();
				for (int j = 0; j < MF.fmAnProg.anProg.nEl; j++) MF.fmAnProg.anProg.fURO[j] = 0;
				MF.fmMeasAP.Form_dtTmpRows();
				for (int j = 0; j < MF.fmAnProg.anProg.nEl; j++)
				{
					if (MF.fmAnProg.anProg.apOrd[j] == 0) MF.fmMeasAP.CalcAB(j);
					else MF.fmMeasAP.approx(j);
				}
				MF.fmMeasAP.Form_dtTmpRows();
				if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
					MF.fmMeasAP.RedrawFmGraf();
				}
				Apply();
			}
		}

		public void chbElem_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReNewElem();
		}

		private void ReNewElem()
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fmAnProg.anProg.IsElCompare(chbElem.SelectedIndex) == 0)
			{
				MF.fNoApply = 1;
				MF.curElInd = chbElem.SelectedIndex;
				MF.curEfElInd = 0;
				chbURO.Checked = MF.fmAnProg.anProg.fURO[(MF.curElInd)] == 1 ? true: false;
				chbASeek.Checked = MF.fmAnProg.anProg.fCoefSeek[(MF.curElInd)] == 1 ? true: false;
				chbAddSeek.Checked = MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] == 1 ? true: false;
				chbMulSeek.Checked = MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] == 1 ? true: false;
				try
				{
					nudApprox.Value = MF.fmAnProg.anProg.apOrd[(MF.curElInd)];
				}
				catch
				{
				}

				for (int i = AnProg.MAXEF - 1; i >= MF.fmAnProg.anProg.numEfEl[MF.curElInd]; i--) MF.fmAnProg.anProg.indEfEl[i, MF.curElInd] = 0;
				chbEfEl.SelectedIndex = MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd];
				nudNumEfEl.Value = MF.curEfElInd + 1;
				if ((MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd] > 0) &&
					(MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)) MF.fmMeasAP.AverageMAP();
				if (MF.fmAnProg.anProg.fFragTabl[MF.curElInd] == 1)
				{
					MF.fmFragTabl.Visible = true;
					MF.fmFragTabl.FmFragTabl_Fill();
					chbTabl.Checked = true;
				}
				else
				{
					MF.fmFragTabl.Visible = false;
					chbTabl.Checked = false;
				}
				if (MF.fmAnProg.anProg.apOrd[MF.curElInd] == 0) MF.fmMeasAP.CalcAB(MF.curElInd);
				else
				{
					if (chbASeek.Checked == false)
						if ((MF.fmAnProg.anProg.kA[0, 0, MF.curElInd] == 0) &&
							(MF.fmAnProg.anProg.kA[1, 0, MF.curElInd] == 0) &&
							(MF.fmAnProg.anProg.kA[2, 0, MF.curElInd] == 0) &&
							(MF.fmAnProg.anProg.kA[3, 0, MF.curElInd] == 0))
						{
							tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
							tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
							tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
							tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
							MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] = 1;
							chbASeek.Checked = true;
						}
				}
				if (MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] == 0)
				{
					MF.fmMeasAP.apc[1, MF.curElInd] = MF.fmAnProg.anProg.kA[0, 0, MF.curElInd];
					MF.fmMeasAP.apc[2, MF.curElInd] = MF.fmAnProg.anProg.kA[1, 0, MF.curElInd];
					MF.fmMeasAP.apc[3, MF.curElInd] = MF.fmAnProg.anProg.kA[2, 0, MF.curElInd];
					MF.fmMeasAP.apc[4, MF.curElInd] = MF.fmAnProg.anProg.kA[3, 0, MF.curElInd];
				}
				if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
				{
					tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
					tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
					tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
					tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
				}
				else
				{
					tbA0.Text = MF.fmMeasAP.tgA[MF.curElInd].ToString();
					tbA1.Text = MF.fmMeasAP.shiftB[MF.curElInd].ToString();
					tbA2.Text = "0";
					tbA3.Text = "0";
				}
				if (MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] == 1) chbAddSeek.Checked = true;
				else chbAddSeek.Checked = false;
				if (MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] == 1) chbMulSeek.Checked = true;
				else chbMulSeek.Checked = false;
				if (MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd] < 100) tbAdd.Text = MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd].ToString();
				if (MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd] < 100) tbMul.Text = MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd].ToString();
				MF.fmMeasAP.Form_dtTmpRows();
				if (MF.fmAnProg.anProg.fWeight[(MF.curElInd)] == 1) cbWeight.Checked = true;
				else cbWeight.Checked = false;
				MF.nEfElSch = MF.fmAnProg.anProg.numEfEl[MF.curElInd];
				nudMaxEfElAS.Value = MF.nEfElSch;
				if (MF.fmAnProg.anProg.fAbs[(MF.curElInd)] == 1) chbAbs.Checked = true;
				else chbAbs.Checked = false;

				MF.fNoApply = 0;
				Apply();

				if ((MF.fMeasSamplCreated == 1) && (MF.fmMeasSampl.Visible)) MF.fmMeasSampl.Form_dtTmpRows();
				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
					MF.fmMeasAP.RedrawFmGraf();
				}
				if (MF.fmAnProg.anProg.fShErrEt == 1) tbDispers.Text = MF.fmMeasAP.disErCel[MF.curElInd].ToString();
				else tbDispers.Text = MF.fmMeasAP.dispers[MF.curElInd].ToString() + "-G";

				if (MF.fmMatrix == 1)
				{
					if ((MF.fmMeasAP.schEfElMode == 3) || (MF.fmMeasAP.schEfElMode == 2)) ShowLbDispers();
					else
					{
						try
						{
							MF.fmMatrixCor.lbDispers.Items.Clear();
							string sGs = MF.fmMeasAP.dispers[MF.curElInd].ToString();
							string sEfEl = MF.nEfElSch.ToString();
							string sEfElOrd = MF.fmMeasAP.disErCel[MF.curElInd].ToString("F3");
							MF.fmMatrixCor.lbDispers.Items.Add(sEfElOrd + "  " + sEfEl + "   " + sGs);
						}
						catch
						{
						}
					}
					try
					{
                        TextBox tInf = MF.fmMatrixCor.tbInflec;
						if (MF.fmMeasAP.apc[3, MF.curElInd] < 0)
							tInf.Text = inflec[(MF.curElInd)];
						else tInf.Text = "";
						MF.fmMatrixCor.tbCrInflec.Text = inflecMmax[(MF.curElInd)].ToString();
						MF.fmMatrixCor.tbCrOrdDisp.Text = critAddEl[(MF.curElInd)].ToString();
						MF.fmMatrixCor.tbCrDisp.Text = enoughDisp[(MF.curElInd)].ToString();
					}
					catch
					{
					}
				}
			}
		}

		private int chkAnySch()
		{
			MainFm MF = (MainFm)Owner;
			int ok = 0;
			for (int i = 1; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (MF.fmAnProg.anProg.fCoefSeek[i] == 1) ok = 1;
			}
			return ok;
		}

		private void chbCntEt_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			chbCntEt.Checked = false;
		}

		private void chbCntEt2_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.fReMeasCtrlEt = 0;
			if (MF.fNoApply == 1) return;
			if (chbCntEt2.Checked)
			{
				if (chbCntEt.Checked) MF.fmAnProg.anProg.fCtrlEt = 0;
				MF.fmAnProg.anProg.fCtrlEt2 = 1;
				chbCntEt.Checked = false;
				try
				{
					MF.fmAnProg.anProg.GetShRec(MF.curElInd, MF.fmAnProg.anProg.elCompare[MF.curElInd]);
				}
				catch
				{
				}
			}
			else MF.fmAnProg.anProg.fCtrlEt2 = 0;
			if (MF.fMetFill == 1) return;
			MF.fNoApply = 1;
			MF.fmMeasAP.AverageMAP();
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (MF.fmAnProg.anProg.apOrd[i] == 0) MF.fmMeasAP.CalcAB(i);
				else MF.fmMeasAP.approx(i);
			}
			MF.fmMeasAP.Form_dtTmpRows();
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			MF.fNoApply = 0;
			ShowApply();
		}

		private void cbCntrEt_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;

			if (MF.fmAnProg.anProg.fScaleLog == 0) return;
			
			MF.fReMeasCtrlEt = 0;
			if (MF.fNoApply == 1) return;
			MF.fNoApply = 1;
			MF.fmAnProg.anProg.indCtrlEt = cbCntrEt.SelectedIndex;
			MF.fmMeasAP.AverageMAP();
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if (MF.fmAnProg.anProg.apOrd[i] == 0) MF.fmMeasAP.CalcAB(i);
				else MF.fmMeasAP.approx(i);
			}
			MF.fmMeasAP.Form_dtTmpRows();
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			MF.fNoApply = 0;
			ShowApply();
		}

		private void nudApprox_ValueChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			MF.fNoApply = 1;
			MF.fmAnProg.anProg.apOrd[(MF.curElInd)] = System.Convert.ToInt32(nudApprox.Value);
			if ((chbASeek.Checked == false) &&
				(MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0) &&
				(MF.fmAnProg.anProg.kA[0, 0, MF.curElInd] == 0) &&
				(MF.fmAnProg.anProg.kA[1, 0, MF.curElInd] == 0) &&
				(MF.fmAnProg.anProg.kA[2, 0, MF.curElInd] == 0) &&
				(MF.fmAnProg.anProg.kA[3, 0, MF.curElInd] == 0))
			{
				tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
				tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
				tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
				tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
				MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] = 1;
				chbASeek.Checked = true;
			}
			MF.fNoApply = 0;
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
			{
				MF.fmMeasAP.approx(MF.curElInd);
				MF.fmMeasAP.AverageMAP();
			}
			else MF.fmMeasAP.CalcAB(MF.curElInd);
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
                MF.fmGraph.nZoom = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			ShowApply();
		}

		public void chbEfEl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;

			if (MF.fmAnProg.anProg.indEfEl[0, MF.curElInd] == 0)
			{
				for (int k = 0; k <= AnProg.MAXEF - 1; k++)
				{
					MF.fmAnProg.anProg.indEfEl[k, MF.curElInd] = 0;
					MF.fmMeasAP.apu[k, MF.curElInd] = 0;
					MF.fmMeasAP.apw[k, MF.curElInd] = 0;
					MF.fmAnProg.anProg.fAddSeek[k, MF.curElInd] = 0;
					MF.fmAnProg.anProg.fMulSeek[k, MF.curElInd] = 0;
				}
			}
			if (chbEfEl.SelectedIndex != MF.curElInd + 1)
				MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd] = chbEfEl.SelectedIndex;
			if (MF.fmMeasAP.schEfElMode == 1)
			{
				MF.fmAnProg.anProg.numEfEl[MF.curElInd] = 0;
				for (int kk = AnProg.MAXEF - 1; kk >= 0; kk--)
					if (MF.fmAnProg.anProg.indEfEl[kk, MF.curElInd] > 0)
					{
						MF.fmAnProg.anProg.numEfEl[MF.curElInd] = kk + 1;
						break;
					}
			}
			else
			{
				for (int kk = AnProg.MAXEF - 1; kk >= MF.fmAnProg.anProg.numEfEl[MF.curElInd]; kk--) MF.fmAnProg.anProg.indEfEl[kk, MF.curElInd] = 0;
			}
			MF.fmAnProg.anProg.numActivEfEl[MF.curElInd] = 0;
			for (int kk = 0; kk <= MF.fmAnProg.anProg.numEfEl[MF.curElInd]; kk++)
				if (MF.fmAnProg.anProg.indEfEl[kk, MF.curElInd] > 0) MF.fmAnProg.anProg.numActivEfEl[MF.curElInd]++;
			MF.fNoApply = 0;
			if ((chbAddSeek.Checked == false) && (chbMulSeek.Checked == false))
			{
				ShowApply();
			}
			else
			{
				if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
				{
					MF.fmMeasAP.approx(MF.curElInd);
					MF.fmMeasAP.AverageMAP();
				}
				if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
                    MF.fmGraph.nZoom = 0;

					MF.fmMeasAP.RedrawFmGraf();
				}
				ShowApply();
			}
		}

		private void chbURO_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			if (MF.fmAnProg.anProg.fScaleLog == 1)
			{
				chbURO.Checked = false;
			}
			else
			{
				if (chbURO.Checked) MF.fmAnProg.anProg.fURO[(MF.curElInd)] = 1;
				else MF.fmAnProg.anProg.fURO[(MF.curElInd)] = 0;
				MF.fNoApply = 1;
				MF.fmAnProg.anProg.CreatArrC();
				MF.fmMeasAP.InitEtCom();
				for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++) MF.fmMeasAP.approx(i);
				MF.fmMeasAP.SetEtDel();
				MF.fmMeasAP.AverageMAP();
				for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++) MF.fmMeasAP.approx(i);
				MF.fmMeasAP.Form_dtTmpRows();
				if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
				MF.fNoApply = 0;
				Apply();
				MF.fmAnProg.Apply(0);
				MF.fmMeasAP.InitEtCom();
				MF.fmMeasAP.AverageMAP();
				for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++) if (MF.fmAnProg.anProg.apOrd[i] > 0) MF.fmMeasAP.approx(i);

				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
					MF.fmMeasAP.RedrawFmGraf();
				}
			}
		}

		private void chbASeek_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			MF.fNoApply = 1;
			if (chbASeek.Checked)
			{
				MF.fmAnProg.anProg.fCoefSeek[(MF.curElInd)] = 1;
				chbASeek.ForeColor = System.Drawing.SystemColors.WindowText;
			}
			else
			{
				MF.fmAnProg.anProg.fCoefSeek[(MF.curElInd)] = 0;
				chbASeek.ForeColor = System.Drawing.Color.Red;
				if (MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] == 0)
				{
					MF.fmMeasAP.apc[1, MF.curElInd] = MF.fmAnProg.anProg.kA[0, 0, MF.curElInd];
					MF.fmMeasAP.apc[2, MF.curElInd] = MF.fmAnProg.anProg.kA[1, 0, MF.curElInd];
					MF.fmMeasAP.apc[3, MF.curElInd] = MF.fmAnProg.anProg.kA[2, 0, MF.curElInd];
					MF.fmMeasAP.apc[4, MF.curElInd] = MF.fmAnProg.anProg.kA[3, 0, MF.curElInd];
					if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
					{
						tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
						tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
						tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
						tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
					}
					else
					{
						tbA0.Text = MF.fmMeasAP.tgA[MF.curElInd].ToString();
						tbA1.Text = MF.fmMeasAP.shiftB[MF.curElInd].ToString();
						tbA2.Text = "0";
						tbA3.Text = "0";
					}
				}
			}
			MF.fNoApply = 0;
			Apply();
		}

		private void bWrEf_Click(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			int asOld = 0;
			fSetFeats = 1;
			if (MF.fmExtraMetCreated != 1)
			{
				MF.Create_FmExtraMet();
				MF.fmExtraMet.fmExtraMet_Fill();
				MF.fmExtraMet.Visible = false;
			}
			int savKPol = MF.fmExtraMet.chbSchKPol.Checked ? 1: 0;
			MF.fmExtraMet.chbSchKPol.Checked = true;
			MF.fmExtraMet.chbSchKPol.Checked = false;
			if (ModifierKeys == Keys.Control)
			{
				for (int i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					MF.curElInd = i;
					MF.fNoApply = 1;
					WrCoef();
					MF.fNoApply = 0;
					MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] = 0;
				}
			}
			else
			{
				chbASeek.Checked = false;
				MF.fNoApply = 1;
				WrCoef();
				MF.fNoApply = 0;
			}
			if (savKPol == 0) MF.fmExtraMet.chbSchKPol.Checked = false;
			else MF.fmExtraMet.chbSchKPol.Checked = true;
		}

		public void WrCoef()
		{
			MainFm MF = (MainFm)Owner;
			MF.fNoApply = 1;
			try
			{
				if (MF.fmAnProg.anProg.fHandWrite == 1)
				{
					MF.fmAnProg.anProg.addEf[MF.curEfElInd, MF.curElInd] = System.Convert.ToSingle(tbAdd.Text);
					MF.fmAnProg.anProg.mulEf[MF.curEfElInd, MF.curElInd] = System.Convert.ToSingle(tbMul.Text);
					MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd] = MF.fmAnProg.anProg.addEf[MF.curEfElInd, MF.curElInd];
					MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd] = MF.fmAnProg.anProg.mulEf[MF.curEfElInd, MF.curElInd];
					MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] = 0;
					MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] = 0;
				}
				else
				{
					for (int i = 0; i < MF.fmAnProg.anProg.numEfEl[MF.curElInd]; i++)
					{
						MF.fmAnProg.anProg.fAddSeek[i, MF.curElInd] = 0;
						MF.fmAnProg.anProg.fMulSeek[i, MF.curElInd] = 0;
						MF.fmAnProg.anProg.addEf[i, MF.curElInd] = MF.fmMeasAP.apu[i, MF.curElInd];
						MF.fmAnProg.anProg.mulEf[i, MF.curElInd] = MF.fmMeasAP.apw[i, MF.curElInd];
					}
				}
				chbAddSeek.Checked = false;
				chbMulSeek.Checked = false;
				if (MF.fmAnProg.anProg.fHandWrite == 1)
				{
					MF.fmAnProg.anProg.kA[0, 0, MF.curElInd] = System.Convert.ToSingle(tbA0.Text);
					MF.fmAnProg.anProg.kA[1, 0, MF.curElInd] = System.Convert.ToSingle(tbA1.Text);
					MF.fmAnProg.anProg.kA[2, 0, MF.curElInd] = System.Convert.ToSingle(tbA2.Text);
					MF.fmAnProg.anProg.kA[3, 0, MF.curElInd] = System.Convert.ToSingle(tbA3.Text);
					MF.fmMeasAP.apc[1, MF.curElInd] = MF.fmAnProg.anProg.kA[0, 0, MF.curElInd];
					MF.fmMeasAP.apc[2, MF.curElInd] = MF.fmAnProg.anProg.kA[1, 0, MF.curElInd];
					MF.fmMeasAP.apc[3, MF.curElInd] = MF.fmAnProg.anProg.kA[2, 0, MF.curElInd];
					MF.fmMeasAP.apc[4, MF.curElInd] = MF.fmAnProg.anProg.kA[3, 0, MF.curElInd];
				}
				else if (MF.fmAnProg.anProg.fFragTabl[MF.curElInd] == 0)
				{
					MF.fmAnProg.anProg.kA[0, 0, MF.curElInd] = MF.fmMeasAP.apc[1, MF.curElInd];
					MF.fmAnProg.anProg.kA[1, 0, MF.curElInd] = MF.fmMeasAP.apc[2, MF.curElInd];
					MF.fmAnProg.anProg.kA[2, 0, MF.curElInd] = MF.fmMeasAP.apc[3, MF.curElInd];
					MF.fmAnProg.anProg.kA[3, 0, MF.curElInd] = MF.fmMeasAP.apc[4, MF.curElInd];
				}
				if (MF.fmAnProg.anProg.noSchKPol[MF.curElInd] == 0)
				{
					MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] = 0;
					chbASeek.Checked = false;
				}
			}
			catch
			{
				MessageBox.Show(incorDig);
			}
			MF.fNoApply = 0;
			Apply();
		}

		public void ShowApply()
		{
			MainFm MF = (MainFm)Owner;
			MF.fNoApply = 1;
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
			{
				tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
				tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
				tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
				tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
			}
			else
			{
				tbA0.Text = MF.fmMeasAP.tgA[MF.curElInd].ToString();
				tbA1.Text = MF.fmMeasAP.shiftB[MF.curElInd].ToString();
				tbA2.Text = "0";
				tbA3.Text = "0";
			}
			if (MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] == 1) chbAddSeek.Checked = true;
			else chbAddSeek.Checked = false;
			if (MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] == 1) chbMulSeek.Checked = true;
			else chbMulSeek.Checked = false;
			if (MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd] < 100) tbAdd.Text = MF.fmMeasAP.apu[MF.curEfElInd, MF.curElInd].ToString();
			if (MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd] < 100) tbMul.Text = MF.fmMeasAP.apw[MF.curEfElInd, MF.curElInd].ToString();
			if (MF.fmAnProg.anProg.fShErrEt == 1) tbDispers.Text = MF.fmMeasAP.disErCel[MF.curElInd].ToString();
			else tbDispers.Text = MF.fmMeasAP.dispers[MF.curElInd].ToString() + "-G";
			MF.fNoApply = 0;
		}

		private void chbAdd_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1 || MF.fmAnProg.anProg.fCoefSeek[(MF.curElInd)] == 0) return;
			MF.fNoApply = 1;
			if (chbAddSeek.Checked)
			{
				MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] = 1;
				MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] = 0;
				chbMulSeek.Checked = false;
				MF.fmAnProg.anProg.fConcEq[MF.curEfElInd, MF.curElInd] = 0;
			}
			else MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] = 0;
			for (int k = AnProg.MAXEF - 1; k >= 0; k--)
				if (MF.fmAnProg.anProg.indEfEl[k, MF.curElInd] > 0)
				{
					MF.fmAnProg.anProg.numEfEl[MF.curElInd] = k + 1;
					break;
				}
			MF.fNoApply = 0;
			if (MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd] == 0) return;
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
			{
				MF.fmMeasAP.approx(MF.curElInd);
				MF.fmMeasAP.AverageMAP();
			}
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmGraph.nZoom = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			ShowApply();
		}

		private void chbMul_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1 || MF.fmAnProg.anProg.fCoefSeek[(MF.curElInd)] == 0) return;
			MF.fNoApply = 1;
			if (chbMulSeek.Checked)
			{
				if (MF.fmAnProg.anProg.fScaleLog == 0)
				{
					MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] = 1;
					MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] = 0;
					chbAddSeek.Checked = false;
					MF.fmAnProg.anProg.fConcEq[MF.curEfElInd, MF.curElInd] = 1;
				}
				else chbMulSeek.Checked = false;
			}
			else MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] = 0;
			for (int k = AnProg.MAXEF - 1; k >= 0; k--)
				if (MF.fmAnProg.anProg.indEfEl[k, MF.curElInd] > 0)
				{
					MF.fmAnProg.anProg.numEfEl[MF.curElInd] = k + 1;
					break;
				}
			MF.fNoApply = 0;
			if (MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd] == 0) return;
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
			{
				MF.fmMeasAP.approx(MF.curElInd);
				MF.fmMeasAP.AverageMAP();
			}
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmGraph.nZoom = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			ShowApply();
		}

		public void nudNumEfEl_ValueChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			MF.fNoApply = 1;
			MF.curEfElInd = System.Convert.ToInt32(nudNumEfEl.Value) - 1;
			chbEfEl.SelectedIndex = MF.fmAnProg.anProg.indEfEl[MF.curEfElInd, MF.curElInd];
			chbAddSeek.Checked = MF.fmAnProg.anProg.fAddSeek[MF.curEfElInd, MF.curElInd] == 1 ? true: false;
			chbMulSeek.Checked = MF.fmAnProg.anProg.fMulSeek[MF.curEfElInd, MF.curElInd] == 1 ? true: false;
			MF.fNoApply = 0;
			ShowApply();
		}

		private void chbTabl_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			MF.fNoApply = 1;
			if (chbTabl.Checked)
			{
				for (int i = 0; i < MF.fmAnProg.anProg.numEfEl[MF.curElInd]; i++)
				{
					MF.fmAnProg.anProg.addEf[i, MF.curElInd] = MF.fmMeasAP.apu[i, MF.curElInd];
					MF.fmAnProg.anProg.mulEf[i, MF.curElInd] = MF.fmMeasAP.apw[i, MF.curElInd];
					MF.fEf[0, i, MF.curElInd] = MF.fmAnProg.anProg.fAddSeek[i, MF.curElInd];
					MF.fEf[1, i, MF.curElInd] = MF.fmAnProg.anProg.fMulSeek[i, MF.curElInd];
					MF.fmAnProg.anProg.fAddSeek[i, MF.curElInd] = 0;
					MF.fmAnProg.anProg.fMulSeek[i, MF.curElInd] = 0;
					chbAddSeek.Checked = false;
					chbMulSeek.Checked = false;
				}
				MF.fmAnProg.anProg.fFragTabl[MF.curElInd] = 1;
				MF.fmFragTabl.FmFragTabl_Fill();
				MF.fmFragTabl.Visible = true;
			}
			else
			{
				for (int i = 0; i < MF.fmAnProg.anProg.numEfEl[MF.curElInd]; i++)
				{
					MF.fmMeasAP.apu[i, MF.curElInd] = MF.fmAnProg.anProg.addEf[i, MF.curElInd];
					MF.fmMeasAP.apw[i, MF.curElInd] = MF.fmAnProg.anProg.mulEf[i, MF.curElInd];
					MF.fmAnProg.anProg.fAddSeek[i, MF.curElInd] = MF.fEf[0, i, MF.curElInd];
					MF.fmAnProg.anProg.fMulSeek[i, MF.curElInd] = MF.fEf[1, i, MF.curElInd];
				}
				MF.fmAnProg.anProg.fFragTabl[MF.curElInd] = 0;
				MF.fmAnProg.anProg.numFrag[MF.curElInd] = 0;
				MF.fmFragTabl.Visible = false;
			}
			MF.fNoApply = 0;
			Apply();
		}

		public void Apply()
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] == 0) MF.fmMeasAP.CalcAB(MF.curElInd);
			else
			{
				if (chbASeek.Checked == false)
					if ((MF.fmAnProg.anProg.kA[0, 0, MF.curElInd] == 0) &&
						(MF.fmAnProg.anProg.kA[1, 0, MF.curElInd] == 0) &&
						(MF.fmAnProg.anProg.kA[2, 0, MF.curElInd] == 0) &&
						(MF.fmAnProg.anProg.kA[3, 0, MF.curElInd] == 0))
					{
						tbA0.Text = MF.fmMeasAP.apc[1, MF.curElInd].ToString();
						tbA1.Text = MF.fmMeasAP.apc[2, MF.curElInd].ToString();
						tbA2.Text = MF.fmMeasAP.apc[3, MF.curElInd].ToString();
						tbA3.Text = MF.fmMeasAP.apc[4, MF.curElInd].ToString();
						if (MF.fmAnProg.anProg.noSchKPol[MF.curElInd] == 1)
						{
							MF.fmAnProg.anProg.fCoefSeek[MF.curElInd] = 1;
							chbASeek.Checked = true;
						}
					}
				MF.fmMeasAP.approx(MF.curElInd);
			}
			MF.fmMeasAP.AverageMAP();
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
                MF.fmGraph.nZoom = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			ShowApply();
		}

		private void bRefresh_Click(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.fmAnProg.Apply(0);
			MF.fmAnProg.Apply(0);
			MF.fmAnProg.Apply(0);
			Apply();
		}

		private void bExtra_Click(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.Create_FmExtraMet();
			MF.fmExtraMet.fmExtraMet_Fill();
			MF.fmExtraMet.Visible = true;
		}

		private void cbWeight_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			if (cbWeight.Checked) MF.fmAnProg.anProg.fWeight[(MF.curElInd)] = 1;
			else MF.fmAnProg.anProg.fWeight[(MF.curElInd)] = 0;
			if (MF.fmAnProg.anProg.apOrd[MF.curElInd] > 0)
			{

				MF.fmMeasAP.approx(MF.curElInd);
				MF.fmMeasAP.Form_dtTmpRows();
				if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
					MF.fmMeasAP.RedrawFmGraf();
				}
			}
			ShowApply();
		}

		private int GetOrdOfNumEfEls(int nEls, float critDisp)
		{
			MainFm MF = (MainFm)Owner;
			int ordsch = 0;
			float minOff = 1000000;
			float off = 0;
			MF.nEfElSch = nEls;
			if ((nEls == 0) || (MF.fmMeasAP.schEfElMode > 1))
			{
				MF.fmAnProg.anProg.numEfEl[MF.curElInd] = 0;
				for (int j = 0; j < AnProg.MAXEF; j++)
				{
					MF.fmAnProg.anProg.indEfEl[j, MF.curElInd] = 0;
					MF.fmMeasAP.apu[j, MF.curElInd] = 0;
					MF.fmMeasAP.apw[j, MF.curElInd] = 0;
					chbEfEl.SelectedIndex = 0;
				}
			}
			for (int j = 1; j < 4; j++) ordDisabl[j] = 0;
			for (int j = 1; j < 4; j++)
			{
				if ((j > 1) && (MF.fmAnProg.anProg.cEtMax[MF.curElInd] < 0.1f)) continue;

				MF.fmAnProg.anProg.apOrd[MF.curElInd] = j;
				if (nEls > 0) MF.fmMeasAP.AutoEfSearch(MF.curElInd, nEls);
				else MF.fmMeasAP.approx(MF.curElInd);
				MF.fmMeasAP.AverageMAP();
				for (int i = 0; i < 5; i++) apcs[i] = MF.fmMeasAP.apc[i + 1, MF.curElInd];
				if (MF.fmMeasAP.IsGraphBad(j, MF.fmAnProg.anProg.fScaleLog, ref apcs) != 0)
				{
					if (j == 1) return ordsch;
				}
				else if ((nEls > 0) && (MF.fmAnProg.anProg.indEfEl[0, MF.curElInd] == 0)) ordDisabl[j] = 1;
				else
				{
					off = MF.fmMeasAP.disErCel[MF.curElInd];
					if ((j == 1) && (off < 0.01)) return 1;
					if (off < minOff)
					{
						minOff = off;
						ordsch = j;
					}
				}
			}
			if (ordsch > 0) MF.fmAnProg.anProg.apOrd[MF.curElInd] = ordsch;
			dispErCsch[MF.curElInd, nEls] = minOff;
            MF.fmMeasAP.disSch[MF.curElInd, nEls] = MF.fmMeasAP.dispers[MF.curElInd];
			MF.fmMeasAP.dispers[MF.curElInd] = minOff;
			if ((fCrDisp == 1) && (minOff < enoughDisp[MF.curElInd]))
					if (MF.fmMeasAP.fEndGOrd == 0)
					MF.fmMeasAP.fEndGOrd = nEls;
			return ordsch;
		}

		private void SchCurElEfEls()
		{
			MainFm MF = (MainFm)Owner;
			float off = 0;
			float difOff = 0;
			float critAdd = critAddEl[MF.curElInd];
			int ordac = 0;
			int nEfElsFin = 0;
			int ordDis = MF.fmAnProg.anProg.nEl;
			int el = MF.curElInd;
			int[] maxEfElsAS = new int[MF.fmAnProg.anProg.nEl];
			MF.fmMeasAP.fEndGOrd = 0;
			for (int i = 0; i <= maxAsEls[MF.curElInd]; i++)
			{
				nudMaxEfElAS.Value = i;
				maxEfElsAS[MF.curElInd] = i;
				ordac = GetOrdOfNumEfEls(maxEfElsAS[MF.curElInd], critAdd);
				asOrd[el, maxEfElsAS[MF.curElInd]] = ordac;
			}
			for (int i = 0; i < maxEfElsAS[MF.curElInd]; i++)
			{
				difOff = dispErCsch[el, nEfElsFin] / dispErCsch[el, i + 1];
				if ((difOff > critAdd) && (fCrOrdDisp == 1))
				{
					nEfElsFin = i + 1;
					critAdd = critAddEl[(MF.curElInd)];
				}
				else critAdd *= critAddEl[(MF.curElInd)];
			}
			maxEfElsAS[MF.curElInd] = nEfElsFin;
			if (MF.fmMeasAP.fEndGOrd > 0)
				if ((MF.fmMeasAP.fEndGOrd <= nEfElsFin) ||
					(dispErCsch[el, nEfElsFin] >= limDisEr))
					maxEfElsAS[MF.curElInd] = MF.fmMeasAP.fEndGOrd;
			MF.fmAnProg.anProg.numEfEl[MF.curElInd] = maxEfElsAS[MF.curElInd];
			MF.nEfElSch = maxEfElsAS[MF.curElInd];
			nudMaxEfElAS.Value = maxEfElsAS[MF.curElInd];
			if (asOrd[el, maxEfElsAS[MF.curElInd]] > 0) MF.fmAnProg.anProg.apOrd[MF.curElInd] = asOrd[el, maxEfElsAS[MF.curElInd]];
			if ((maxEfElsAS[MF.curElInd] == 0) &&
				(asOrd[el, 0] == 0))
			{
				MF.fmAnProg.anProg.apOrd[MF.curElInd] = 1;
			}
			else
			{
				nudApprox.Value = MF.fmAnProg.anProg.apOrd[(MF.curElInd)];
				if (maxEfElsAS[MF.curElInd] > 0)
					MF.fmMeasAP.AutoEfSearch(MF.curElInd, maxEfElsAS[MF.curElInd]);
				else MF.fmMeasAP.approx(MF.curElInd);
				MF.fmMeasAP.AverageMAP();
				MF.fmAnProg.Apply(0);
				MF.fmMeasAP.AverageMAP();
				try
				{
					if (MF.fmMeasAP.apc[3, MF.curElInd] < 0)
						inflec[(MF.curElInd)] = (MF.fmMeasAP.apc[3, MF.curElInd] * MF.fmMeasAP.apc[3, MF.curElInd] / (3 * MF.fmMeasAP.apc[2, MF.curElInd] * MF.fmMeasAP.apc[4, MF.curElInd])).ToString();
					else inflec[(MF.curElInd)] = "";
				}
				catch
				{
				}
			}
		}

		private int GetMaxDis(int el)
		{
			MainFm MF = (MainFm)Owner;
			float maxDis = 0;
			int ind = 0;
			for (int i = 0; i < MF.fmAnProg.anProg.nEt; i++)
			{
				string concStr = MF.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
				if ((concStr == " ") || (concStr == ""))
				{
				}
				else
				{
					if (MF.fmMeasAP.erCet[i, el] > maxDis)
					{
						maxDis = MF.fmMeasAP.erCet[i, el];
						ind = i;
					}
				}
			}
			return ind;
		}

		private int GetMaxDiv(int el)
		{
			MainFm MF = (MainFm)Owner;
			float maxDiv = 0;
			float div = 0;
			int ind = 0;
			for (int i = 0; i < MF.fmAnProg.anProg.nEt; i++)
			{
				string concStr = MF.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
				if ((concStr == " ") || (concStr == ""))
				{
				}
				else
				{
					div = MF.fmAnProg.anProg.cEt[i, el] / MF.fmMeasAP.calcCEt[i, el];
					if (div > maxDiv)
					{
						maxDiv = div;
						ind = i;
					}
				}
			}
			return ind;
		}

		public void InitInfls(int el, int delURO)
		{
			MainFm MF = (MainFm)Owner;
			MF.fmAnProg.anProg.numEfEl[el] = 0;
			for (int j = 0; j < AnProg.MAXEF; j++)
			{
				MF.fmAnProg.anProg.indEfEl[j, el] = 0;
				MF.fmMeasAP.apu[j, el] = 0;
				MF.fmMeasAP.apw[j, el] = 0;
				MF.fmAnProg.anProg.fConcEq[j, el] = 0;
				MF.fmAnProg.anProg.addEf[j, el] = 0;
				MF.fmAnProg.anProg.mulEf[j, el] = 0;
				MF.fmMet.chbEfEl.SelectedIndex = 0;
				MF.fmMeasAP.approx(el);
			}
		}

		private void SetInitElCompares(int el)
		{
			MainFm MF = (MainFm)Owner;
			float minOff = 1000000;
			float off = 0;
			int ordsch = 0;
			int bestOrd = 0;
			MF.fInitElCompare = 1;
			minOff = 1000000;
			off = 0;
			bestElCompare = 0;
			for (int j = 0; j < numElCompares; j++)
			{
				MF.fmAnProg.anProg.elCompare[el] = j;
				MF.curElInd = el;
				ordsch = GetOrdOfNumEfEls(1, critAddEl[el]);
				off = dispErCsch[el, 0];
				if ((ordsch > 0) && (off < minOff))
				{
					bestOrd = ordsch;
					minOff = off;
					bestElCompare = j;
				}
			}
			if (bestOrd > 0) MF.fmAnProg.anProg.apOrd[MF.curElInd] = bestOrd;
			MF.fmAnProg.anProg.elCompare[el] = bestElCompare;
			MF.fmAnProg.anProg.dtAnProg.Rows[0][el + 1] = MF.fmAnProg.anProg.dtAnProg.Columns[bestElCompare + 1].ToString();
			MF.fInitElCompare = 0;
		}

		private void SetUnitElCompares(int el)
		{
			MainFm MF = (MainFm)Owner;
			float minOff = 1000000;
			float off = 0;
			int ordsch = 0;
			int bestOrd = 0;
			minOff = 1000000;
			off = 0;
			bestElCompare = 0;
			for (int j = 0; j < numElCompares; j++)
			{
				MF.fmAnProg.anProg.elCompare[el] = j;
				MF.curElInd = el;
				SchCurElEfEls();
				ordsch = MF.fmAnProg.anProg.apOrd[MF.curElInd];
				MF.fmMeasAP.Form_dtTmpRows();
				off = MF.fmMeasAP.disErCel[el];
				if ((ordsch > 0) && (off < minOff))
				{
					bestOrd = ordsch;
					minOff = off;
					bestElCompare = j;
				}
			}
			if (bestOrd > 0) MF.fmAnProg.anProg.apOrd[MF.curElInd] = bestOrd;
			MF.fmAnProg.anProg.elCompare[el] = bestElCompare;
			MF.fmAnProg.anProg.dtAnProg.Rows[0][el + 1] = MF.fmAnProg.anProg.dtAnProg.Columns[bestElCompare + 1].ToString();
		}

		private int GetMaxDivErr(int el, float errMax, float divMax)
		{
			MainFm MF = (MainFm)Owner;
			float errElEt = 0;
			float div = 0;
			float ddiv = 0;
			float dErr = 0;
			int indDiv = 0;
			int indErr = 0;
			for (int i = 0; i < MF.fmAnProg.anProg.nEt; i++)
			{
				if (MF.fmMeasAP.etMAPDel[i, el] == 1) continue;
				string concStr = MF.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
				if ((concStr == " ") || (concStr == "")) continue;
				if (MF.fmMeasAP.calcCEt[i, el] != 0) div = MF.fmAnProg.anProg.cEt[i, el] / MF.fmMeasAP.calcCEt[i, el];
				else div = 0;
				if ((div > ddiv) && (div > divMax))
				{
					ddiv = div;
					indDiv = i;
				}
				errElEt = MF.fmMeasAP.erCet[i, el];
				if ((errElEt > dErr) && (errElEt > errMax))
				{
					dErr = errElEt;
					indErr = i;
				}
			}
			if ((ddiv <= divMax) && (dErr <= errMax)) return -1;
			else if ((ddiv - 1 > dErr)) return indDiv;
			else return indErr;
		}

		private void ChkDelBetter(int el, float kB)
		{
			MainFm MF = (MainFm)Owner;
			if (fDelPntsEnabl == 0) return;
			float oldErr = 0;
			float wasErr = MF.fmMeasAP.disErCel[el];
			float newErr = 0;
			float contr = 0;
			int numd = numDelPnts[el];
			for (int k = 0; k < MF.fmAnProg.anProg.nEt; k++)
			{
				if (MF.fmMeasAP.etMAPDel[k, el] == 0) continue;
				string concStr = MF.fmAnProg.anProg.dtAnProg.Rows[k + 1][el + 1].ToString();
				if ((concStr == " ") || (concStr == "")) continue;
				numd++;
				MF.fmMeasAP.approx(el);
				MF.fmMeasAP.Form_dtTmpRows();
				tstElEtDel[el, numd] = k + 1;
				oldErr = MF.fmMeasAP.disErCel[el];
				tstElEtOldErr[el, numd] = oldErr;
				MF.fmMeasAP.etMAPDel[k, el] = 0;
				for (int i = 0; i < MF.fmAnProg.anProg.nMeas[k] - 1; i++)
				{
					byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[k].Rows[i][el].ToString());
					MF.fmMeasAP.dtMAPDel[k].Rows[i][el] = System.Convert.ToString(ch & 253);
				}
				MF.fmMeasAP.Form_dtTmpRows();
				MF.fmMeasAP.approx(el);
				MF.fmMeasAP.Form_dtTmpRows();
				MF.fmMet.ShowApply();
				newErr = MF.fmMeasAP.disErCel[el];
				tstElEtNewErr[el, numd] = newErr;
				contr = (newErr - oldErr) / oldErr;
				if (contr > kB)
				{
					tstElEtDel[el, numd] *= -1;
					for (int i = 0; i < MF.fmAnProg.anProg.nMeas[k] - 1; i++)
					{
						byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[k].Rows[i][el].ToString());
						MF.fmMeasAP.dtMAPDel[k].Rows[i][el] = System.Convert.ToString(ch | 2);
					}
					MF.fmMeasAP.etMAPDel[k, el] = 1;
					MF.fmMeasAP.approx(el);
					MF.fmMeasAP.Form_dtTmpRows();
				}
			}
			numd++;
			numDelPnts[el] = numd;
			tstElEtDel[el, numd] = 888;
			MF.fmMeasAP.Form_dtTmpRows();
		}

		private void DelErPnt(int el, float DevWch, int chkBack)
		{
			MainFm MF = (MainFm)Owner;
			if (fDelPntsEnabl == 0) return;
			float oldErr = 0;
			float wasErr = MF.fmMeasAP.disErCel[el];
			float newErr = 0;
			float contr = 0;
			float dw = DevWch;
			float up = DevWch + 1;
			int ind = 1000000;
			int numd = numDelPnts[el];
			do
			{
				numd++;
				if (numd >= MF.fmAnProg.anProg.nEt) return;
				// шаг 1: ищем точку, которая дает максимальное отклонение
				ind = GetMaxDivErr(el, dw, up);
				if (ind == -1) return;
				// шаг 2: удаляем ее
				tstElEtDel[el, numd] = ind + 1;
				oldErr = MF.fmMeasAP.disErCel[el];
				tstElEtOldErr[el, numd] = oldErr;
				MF.fmMeasAP.etMAPDel[ind, el] = 1;
				MF.fmMeasAP.fMousDel[ind, el] = 1;
				for (int i = 0; i < MF.fmAnProg.anProg.nMeas[ind] - 1; i++)
				{
					byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[ind].Rows[i][el].ToString());
					MF.fmMeasAP.dtMAPDel[ind].Rows[i][el] = System.Convert.ToString(ch | 2);
				}
				MF.fmMeasAP.Form_dtTmpRows();
				MF.fmMeasAP.approx(el);
				MF.fmMeasAP.Form_dtTmpRows();
				MF.fmMet.ShowApply();
				newErr = MF.fmMeasAP.disErCel[el];
				tstElEtNewErr[el, numd] = newErr;
				contr = (oldErr - newErr) / oldErr;
				if (contr < minContRet)
				{
					break;
				}
				// шаг 5: проверяем - не стало ли хуже после удаления?
				if ((chkBack == 1) && (contr < maxContRet))
				{
					tstElEtDel[el, numd] *= -1;
					for (int i = 0; i < MF.fmAnProg.anProg.nMeas[ind] - 1; i++)
					{
						byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[ind].Rows[i][el].ToString());
						MF.fmMeasAP.dtMAPDel[ind].Rows[i][el] = System.Convert.ToString(ch & 253);
					}
					MF.fmMeasAP.etMAPDel[ind, el] = 0;
					MF.fmMeasAP.fMousDel[ind, el] = 0;
					MF.fmMeasAP.approx(el);
					MF.fmMeasAP.Form_dtTmpRows();
				}
			} while (numd < MF.fmAnProg.anProg.nEt);
			numd++;
			numDelPnts[el] = numd;
			tstElEtDel[el, numd] = 999;
			MF.fmMeasAP.Form_dtTmpRows();
		}

		private void DelWrongPnt(int el)
		{
			MainFm MF = (MainFm)Owner;
			GetMaxConcEts(el);
			string concStr = "";
			int etDel = 0;
			int etMinSg = 0;
			float sg = 0;
			float min = 1000000;
			float minSg = 1000000;
			float avc = maxCEndRow[el, 0] / 2;
			for (int i = 0; i < MF.fmAnProg.anProg.nEt; i++)
			{
				concStr = MF.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
				if ((concStr == " ") || (concStr == "") || (MF.fmMeasAP.etMAPDel[i, el] == 1)) continue;
				sg = System.Convert.ToSingle(MF.fmMeasAP.gs[i + 1, el]);
				if (sg < minSg)
				{
					minSg = sg;
					etMinSg = i;
				}
				if (MF.fmAnProg.anProg.cEt[i, el] > avc)
				{
					if (sg < min)
					{
						min = sg;
						etDel = i;
					}
				}
			}
			MF.fmMeasAP.etMAPDel[etDel, el] = 1;
			MF.fmMeasAP.fMousDel[etDel, el] = 1;
			for (int i = 0; i < MF.fmAnProg.anProg.nMeas[etDel] - 1; i++)
			{
				byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[etDel].Rows[i][el].ToString());
				MF.fmMeasAP.dtMAPDel[etDel].Rows[i][el] = System.Convert.ToString(ch | 2);
			}
			MF.fmMeasAP.approx(el);
			for (int i = 0; i < 5; i++) apcs[i] = MF.fmMeasAP.apc[i + 1, el];
			MF.fmMeasAP.badGraphs[el] = MF.fmMeasAP.IsGraphBad(MF.fmAnProg.anProg.apOrd[el], MF.fmAnProg.anProg.fScaleLog, ref apcs);
			if (((MF.fmMeasAP.badGraphs[el] == 4)) && (etMinSg != etDel))
			{
				for (int i = 0; i < MF.fmAnProg.anProg.nMeas[etDel] - 1; i++)
				{
					byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[etDel].Rows[i][el].ToString());
					MF.fmMeasAP.dtMAPDel[etDel].Rows[i][el] = System.Convert.ToString(ch & 253);
				}
				MF.fmMeasAP.etMAPDel[etDel, el] = 0;
				MF.fmMeasAP.fMousDel[etDel, el] = 0;
				MF.fmMeasAP.approx(el);
			}
			MF.fmMeasAP.Form_dtTmpRows();
		}

		private float GetDs(int el)
		{
			MainFm MF = (MainFm)Owner;
            float maxVal = -100000000000F;
            float minVal = 100000000000F;
			for (int i = 0; i < MF.fmAnProg.anProg.nEt; i++)
			{
				if (MF.fmMeasAP.etMAPDel[i, el] == 1) continue;
				string concStr = MF.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
				if ((concStr == " ") || (concStr == "")) continue;
				float s = 0;
				s = System.Convert.ToSingle(MF.fmMeasAP.gs[i + 1, el]);
				if ((s == 0) && (MF.fmMeasAP.etMAPDel[i, el] != 0)) continue;
				if (s > maxVal) maxVal = s;
				if (s < minVal) minVal = s;
			}
			return maxVal / minVal;
		}

		private void bAutoSearch_Click(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			int oldEl = MF.curElInd;
			int fstSet = 1;
			int fSt = MF.fmAnProg.anProg.useNotDeclC;
			int i;
			int iii = 0;
			float minOff = 1000000;
			float off = 0;
			float l = 0;
			nMaxEfElAS = System.Convert.ToInt32(nudMaxEfElAS.Value);
			numDelPnts[MF.curElInd] = 0;
			for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
			{
				MF.fmAnProg.anProg.fCoefSeek[i] = 1;
				inflec[i] = "";
				MF.fmMeasAP.inflect[i] = 0;
			}
			chbElem.SelectedIndex = oldEl;
			if (MF.fmAnProg.anProg.fScaleLog == 1) MF.fmMatrixCor.rbSchPowNumEl.Checked = true;
			// Set the curves without influences
			if (MF.fmMeasAP.schEfElMode == 3)
			{
				if (MF.fmGraphCreated == 1)
					if (MF.fmMatrixCor.chbNotShGraph.Checked) MF.fmGraph.Visible = false;
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					if (MF.fmAnProg.anProg.fAbs[i] == 0) MF.fmAnProg.anProg.fWeight[i] = 1;
				}
				for (i = 0; i < MF.fmAnProg.anProg.nEl; i++)
                    InitInfls(i, 1);
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					MF.fmMeasAP.approx(i);
					// Find bad curves
					for (int ii = 0; ii < 5; ii++) apcs[ii] = MF.fmMeasAP.apc[ii + 1, i];
					MF.fmMeasAP.badGraphs[i] = MF.fmMeasAP.IsGraphBad(MF.fmAnProg.anProg.apOrd[i], MF.fmAnProg.anProg.fScaleLog, ref apcs);
					if (MF.fmMeasAP.badGraphs[i] == 4) DelWrongPnt(i);
				}

				// Try to set the pair of lines
				if (findElCompares == 1)
				{
					if (findAnEls == 1)
						if (IsSameEls() != 0)
						{
							for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
								SetInitElCompares(i);
						}
				}
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				    InitInfls(i, 1);
                if (MF.fmAnProg.anProg.fShErrEt == 0)
                {
                    MF.fmAnProg.anProg.fShErrEt = 1;
                    MF.fmMeasAP.Form_dtTmpRows();
                }

				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					maxAsEls[i] = nMaxEfElAS;
					if (MF.fmMeasAP.numActivEts[i] < 6) maxAsEls[i] = 1;
				}
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					MF.curElInd = i;
					nudMaxEfElAS.Value = maxAsEls[i];
					SchCurElEfEls();
				}
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					MF.fmAnProg.Apply(0);
					for (int ii = 0; ii < 5; ii++) apcs[ii] = MF.fmMeasAP.apc[ii + 1, i];
					MF.fmMeasAP.badGraphs[i] = MF.fmMeasAP.IsGraphBad(MF.fmAnProg.anProg.apOrd[i], MF.fmAnProg.anProg.fScaleLog, ref apcs);
					if (MF.fmMeasAP.badGraphs[i] != 0)
					{
						MF.curElInd = i;
						SchCurElEfEls();
					}
				}

				// Delete pnts with max error and set the final curves
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						MF.curElInd = i;
						DelErPnt(i, 0.5f, 1);
						MF.fmAnProg.Apply(0);
						MF.fmMeasAP.Form_dtTmpRows();
					}
				MF.fmAnProg.Apply(0);
				// Try to set the common lines for elements with pair lines
				if (findAnEls == 1)
					if (IsSameEls() != 0)
					{
						SetSinglLines();
						for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
						{
							chbElem.SelectedIndex = i;
							MF.curElInd = i;
							if (MF.fmAnProg.anProg.distrEl[1, i] != 101)
								MF.fmMeasAP.AutoEfSearch(i, MF.fmAnProg.anProg.numEfEl[i]);
							else
							{
								MF.fmAnProg.anProg.numEfEl[MF.curElInd] = 0;
								for (int j = 0; j < AnProg.MAXEF; j++)
								{
									MF.fmAnProg.anProg.indEfEl[j, MF.curElInd] = 0;
									MF.fmMeasAP.apu[j, MF.curElInd] = 0;
									MF.fmMeasAP.apw[j, MF.curElInd] = 0;
									chbEfEl.SelectedIndex = 0;
								}
							}
						}
					}
				MF.fmMeasAP.Form_dtTmpRows();
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						maxAsEls[i] = nMaxEfElAS;
						if (MF.fmMeasAP.numActivEts[i] < 6) maxAsEls[i] = 1;
						MF.curElInd = i;
						float crAd = critAddEl[i];
						if (crAd > 1.3f) critAddEl[i] -= 0.2f;
						else critAddEl[i] -= (critAddEl[i] - 1.1f);
						if (findElCompares == 1) SetUnitElCompares(i);
					}
				MF.fmMeasAP.Form_dtTmpRows();
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmAnProg.anProg.apOrd[i] != 1))
						DelEndPoints(i);

				// Delete elements with max error
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						MF.curElInd = i;
						DelErPnt(i, 0.4f, 1);
						MF.fmAnProg.Apply(0);
						MF.fmMeasAP.Form_dtTmpRows();
					}

				MF.fmAnProg.Apply(0);
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						MF.curElInd = i;
						DelErPnt(i, 0.3f, 1);
						MF.fmAnProg.Apply(0);
						MF.fmMeasAP.Form_dtTmpRows();
					}
				// Delete elements with max error (2)
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						MF.curElInd = i;
						DelErPnt(i, minDevWch, 1);
						MF.fmAnProg.Apply(0);
						MF.fmMeasAP.Form_dtTmpRows();
					}
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						MF.curElInd = i;
						DelErPnt(i, minDevWch, 1);
						MF.fmAnProg.Apply(0);
						MF.fmMeasAP.Form_dtTmpRows();
					}

				// Backward delete element with max error
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
					if ((MF.fmAnProg.anProg.distrEl[1, i] != 101) && (MF.fmMeasAP.disErCel[i] < 3 * limDisEr))
					{
						ChkDelBetter(i, minDevWch);
						MF.fmAnProg.Apply(0);
						MF.fmMeasAP.Form_dtTmpRows();
					}
				for (; oldEl < MF.fmAnProg.anProg.nEl - 1 && MF.fmAnProg.anProg.distrEl[1, oldEl] == 101; oldEl++) ;
				chbElem.SelectedIndex = oldEl;
				MF.fmAnProg.Apply(0);
				MF.fmAnProg.Apply(0);
				MF.fmAnProg.Apply(0);
				Apply();
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					MF.curElInd = i;
					for (int ii = 0; ii < 5; ii++) apcs[ii] = MF.fmMeasAP.apc[ii + 1, MF.curElInd];
					MF.fmMeasAP.badGraphs[i] = MF.fmMeasAP.IsGraphBad(MF.fmAnProg.anProg.apOrd[MF.curElInd], MF.fmAnProg.anProg.fScaleLog, ref apcs);
					if ((MF.fmMeasAP.badGraphs[i] == 2) && (fMaxInflecEnabl == 1)) inflecMmax[i] = absMaxInflec;
					if ((MF.fmMeasAP.badGraphs[i] != 0) || (MF.fmMeasAP.disErCel[i] > limDisEr))
					{
						SchCurElEfEls();
					}
				}
				SetSinglLines();
				for (i = fstEl; i < MF.fmAnProg.anProg.nEl; i++)
				{
					MF.curElInd = i;
					if (MF.fmMeasAP.apc[3, MF.curElInd] >= 0)
					{
						inflec[MF.curElInd] = "";
						MF.fmMeasAP.inflect[MF.curElInd] = 0;
					}
				}
				ShowLbDispers();
				MF.curElInd = fstEl;
				tbDispers.Text = MF.fmMeasAP.disErCel[MF.curElInd].ToString();
				MF.Create_fmGraph();
			}
			if (MF.fmMeasAP.schEfElMode == 2)
			{
				SchOnModeTwo();
			}
			if (MF.fmMeasAP.schEfElMode == 1)
			{
				if (MF.fmAnProg.anProg.apOrd[MF.curElInd] < 1)
				{
					MessageBox.Show(errOrdAp);
					return;
				}
				chbASeek.Checked = true;
				MF.fmAnProg.anProg.numEfEl[MF.curElInd] = MF.nEfElSch;
				for (int j = 0; j < AnProg.MAXEF; j++) MF.fmAnProg.anProg.fConcEq[j, MF.curElInd] = 0;
				MF.fmAnProg.anProg.numEfEl[MF.curElInd] = 0;
				for (int j = 0; j < AnProg.MAXEF; j++)
				{
					MF.fmAnProg.anProg.indEfEl[j, MF.curElInd] = 0;
					MF.fmMeasAP.apu[j, MF.curElInd] = 0;
					MF.fmMeasAP.apw[j, MF.curElInd] = 0;
					chbEfEl.SelectedIndex = 0;
					MF.fmMeasAP.approx(MF.curElInd);
				}
				MF.fmMeasAP.approx(MF.curElInd);
				if (MF.nEfElSch != 0) MF.fmMeasAP.AutoEfSearch(MF.curElInd, MF.nEfElSch);
				for (int j = AnProg.MAXEF - 1; j >= 0; j--)
					if (MF.fmAnProg.anProg.indEfEl[j, MF.curElInd] > 0)
					{
						MF.fmAnProg.anProg.numEfEl[MF.curElInd] = j + 1;
						break;
					}
				nudMaxEfElAS.Value = MF.fmAnProg.anProg.numEfEl[MF.curElInd];
				try
				{
					if (MF.fmMeasAP.apc[3, MF.curElInd] < 0)
						MF.fmMatrixCor.tbInflec.Text = (MF.fmMeasAP.apc[3, MF.curElInd] * MF.fmMeasAP.apc[3, MF.curElInd] / (3 * MF.fmMeasAP.apc[2, MF.curElInd] * MF.fmMeasAP.apc[4, MF.curElInd])).ToString();
					else MF.fmMatrixCor.tbInflec.Text = "";
				}
				catch
				{
				}
			}
			try
			{
				MF.fmMatrixCor.tbInflec.Text = inflec[MF.curElInd];
			}
			catch
			{
			}
			if (MF.fmMeasAP.schEfElMode == 3) MF.fmMatrixCor.rbSchEl.Checked = true;
			ReNewElem();
		}

		private void GetMaxConcEts(int el)
		{
			MainFm MF = (MainFm)Owner;
			float concen = 0;
			int imax = 100000;
			for (int i = 0; i < 10; i++)
			{
				concen = 0;
				imax = 100000;
				for (int k = 0; k < MF.fmAnProg.anProg.nEt; k++)
				{
					if (i == 0)
					{
					}
					else
					{
						string concStr = MF.fmAnProg.anProg.dtAnProg.Rows[k + 1][el + 1].ToString();
						if ((concStr == " ") || (concStr == "")) continue;
						int fUsed = 0;
						for (int j = 0; j < i; j++) if (k == maxCEndPoints[el, j]) fUsed = 1;
						if (fUsed == 1) continue;
					}
					if (MF.fmAnProg.anProg.cEt[k, el] > concen)
					{
						concen = MF.fmAnProg.anProg.cEt[k, el];
						imax = k;
					}
				}
				if (imax == 100000) return;
				maxCEndPoints[el, i] = imax;
				maxCEndRow[el, i] = concen;
			}
		}

		private int GetNotRiseEndPoints(int el)
		{
			MainFm MF = (MainFm)Owner;
			float minDCr = 0.2f;
			GetMaxConcEts(el);
			for (int i = 0; i < 5; i++)
				dIdC[el, i] = System.Convert.ToSingle(System.Math.Log10(MF.fmMeasAP.bufMAP[maxCEndPoints[el, i], el] / MF.fmMeasAP.bufMAP[maxCEndPoints[el, i + 1], el]) / System.Math.Log10(MF.fmAnProg.anProg.cEt[maxCEndPoints[el, i], el] / MF.fmAnProg.anProg.cEt[maxCEndPoints[el, i + 1], el]));
			int j = 0;
			for (j = 0; j < 5; j++)
			{
				if (dIdC[el, j] > minDCr)
				{
					if (j == 0) delEndPoints[el, j] = maxCEndPoints[el, j];
					else return j - 1;
				}
				else delEndPoints[el, j] = maxCEndPoints[el, j];
			}
			return j - 1;
		}

		private void DelEndPoints(int el)
		{
			MainFm MF = (MainFm)Owner;
			if (fDelPntsEnabl == 0 || fCutEndsEnabl == 0) return;
			int numBad = GetNotRiseEndPoints(el);
			// Delete end points (not ALL!!!, don't use with high boundary graph errors)
			if (numBad > 0)
				for (int k = 0; k <= numBad; k++)
				{
					int et = delEndPoints[el, k];
					for (int i = 0; i < MF.fmAnProg.anProg.nMeas[et] - 1; i++)
					{
						byte ch = System.Convert.ToByte(MF.fmMeasAP.dtMAPDel[et].Rows[i][el].ToString());
						MF.fmMeasAP.dtMAPDel[et].Rows[i][el] = System.Convert.ToString(ch | 2);
					}
				}
		}

		private void SetSinglLines()
		{
			MainFm MF = (MainFm)Owner;
			MF.Create_fmDistrElConc();
			MF.fmDistrElConc.Visible = false;
			float minOff = 10000;
			int iminOff = 0;
			int iBeg = 0;
			MF.fmMeasAP.Form_dtTmpRows();
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
			{
				if ((MF.fmAnProg.anProg.letElNam[i] == MF.fmAnProg.anProg.letElNam[nElCmp]) ||
					(MF.fmAnProg.anProg.letElNam[i] != MF.fmAnProg.anProg.letElNam[i + 1]))
				{
					minOff = 10000;
					if (iBeg != 0)
					{
						for (int j = iBeg; j <= i; j++)
						{
							if (j != iminOff)
							{
								MF.fmAnProg.anProg.dtDistrElConc.Rows[0][j + 1] = "101";
								MF.fmAnProg.anProg.dtDistrElConc.Rows[1][j + 1] = "101";
								MF.fmAnProg.anProg.distrEl[0, j] = 101;
								MF.fmAnProg.anProg.distrEl[1, j] = 101;
								MF.fmAnProg.anProg.fDistrEl = 1;
							}
							else
							{
								MF.fmAnProg.anProg.dtDistrElConc.Rows[0][j + 1] = "";
								MF.fmAnProg.anProg.dtDistrElConc.Rows[1][j + 1] = "";
								MF.fmAnProg.anProg.distrEl[0, j] = 0;
								MF.fmAnProg.anProg.distrEl[1, j] = 0;
							}
						}
					}
					iBeg = 0;
				}
				else
				{
					if (minOff == 10000) iBeg = i;
					if (MF.fmMeasAP.disErCel[i] < minOff)
					{
						minOff = MF.fmMeasAP.disErCel[i];
						iminOff = i;
					}
					if (MF.fmMeasAP.disErCel[i + 1] < minOff)
					{
						minOff = MF.fmMeasAP.disErCel[i + 1];
						iminOff = i + 1;
					}
				}
			}
			MF.fmAnProg.anProg.fDistrEl = 1;
		}

		public int IsSameEls()
		{
			MainFm MF = (MainFm)Owner;
			int yes = 0;
			for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
				if ((MF.fmAnProg.anProg.letElNam[i] != MF.fmAnProg.anProg.letElNam[nElCmp]) &&
					((MF.fmAnProg.anProg.distrEl[0, i] >= 0) && (MF.fmAnProg.anProg.distrEl[0, i] <= 100)))
				{
					if (MF.fmAnProg.anProg.letElNam[i] == MF.fmAnProg.anProg.letElNam[i + 1])
					{
						yes = 1;
						break;
					}
				}
			return yes;
		}

		private void SchOnModeTwo()
		{
			MainFm MF = (MainFm)Owner;
			for (int k = 0; k < AnProg.MAXEF; k++)
			{
				MF.fmAnProg.anProg.indEfEl[k, MF.curElInd] = 0;
				MF.fmMeasAP.apu[k, MF.curElInd] = 0;
				MF.fmMeasAP.apw[k, MF.curElInd] = 0;
				MF.fmMet.chbEfEl.SelectedIndex = 0;
				MF.fmMeasAP.approx(MF.curElInd);
			}
			if (MF.fmAnProg.anProg.fURO[(MF.curElInd)] == 1)
			{
				MF.fmMeasAP.InitEtCom();
			}
			if (MF.fmAnProg.anProg.fShErrEt == 0)
			{
				MF.fmAnProg.anProg.fShErrEt = 1;
				MF.fmMeasAP.AverageMAP();
			}
			maxAsEls[MF.curElInd] = nMaxEfElAS;
			SchCurElEfEls();
			ShowLbDispers();
		}

		public void ShowLbDispers()
		{
		}

		private void nudMaxEfElAS_ValueChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.nEfElSch = System.Convert.ToInt32(nudMaxEfElAS.Value);
		}

		private void chbNoShDel_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.fmAnProg.anProg.fNoShDel = chbNoShDel.Checked ? 1 : 0;
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
		}

		private void chbShConGr_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.fmAnProg.anProg.fShConGr = chbShConGr.Checked ? 1 : 0;
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
		}

		private void chbShConProbStr_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			if (chbShConProbStr.Checked) MF.fmAnProg.anProg.fShConProbStr = 1;
			else MF.fmAnProg.anProg.fShConProbStr = 0;
			if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
		}

		private void chbShConMeaStr_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			if (chbShConMeaStr.Checked) MF.fmAnProg.anProg.fShConMeaStr = 1;
			else MF.fmAnProg.anProg.fShConMeaStr = 0;
			if ((MF.fMeasSamplCreated == 1) && (MF.fmMeasSampl.Visible)) MF.fmMeasSampl.Form_dtTmpRows();
		}

		private void chbShConcEt_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (chbShConcEt.Checked)
			{
				MF.fmAnProg.anProg.fShErrEt = 0;
				chbShErr.Checked = false;
				MF.fmAnProg.anProg.fShEtSigma = 0;
				MF.fmAnProg.anProg.fShConcEt = 1;
				MF.fmMeasAP.gvMeasAP.GroupPanelText = conc;
			}
			else
			{
				MF.fmAnProg.anProg.fShConcEt = 0;
				MF.fmMeasAP.gvMeasAP.GroupPanelText = " ";
			}
			MF.fmMeasAP.AverageMAP();
		}

		private void chbShErr_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (chbShErr.Checked)
			{
				MF.fmAnProg.anProg.fShErrEt = 1;
				MF.fmAnProg.anProg.fShEtSigma = 0;
				MF.fmAnProg.anProg.fShConcEt = 0;
				chbShConcEt.Checked = false;
				MF.fmMeasAP.gvMeasAP.GroupPanelText = deviat;
				lDispers.Text = "SDCC";
				tbDispers.Text = MF.fmMeasAP.disErCel[MF.curElInd].ToString();
			}
			else
			{
				MF.fmAnProg.anProg.fShErrEt = 0;
				MF.fmMeasAP.gvMeasAP.GroupPanelText = " ";
				lDispers.Text = "Dispersion";
				tbDispers.Text = MF.fmMeasAP.dispers[MF.curElInd].ToString() + "-G";
			}
			MF.fmMeasAP.AverageMAP();
		}

		private void nudPoint_ValueChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			np = System.Convert.ToInt32(nudPoint.Value) - 1;
			if (np > MF.fmAnProg.anProg.nEt) np = MF.fmAnProg.anProg.nEt;
			MF.fmAnProg.nActivRow = np + 1;
			if (MF.fmAnProg.Height > 200)
			{
				MF.fmAnProg.Enabled = false;
				MF.fmAnProg.Enabled = true;
            }
            MF.nLightPoint = np + 1;
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fEt = np;
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
			if (np < 0) np = 0;
			if (MF.fmMeasAP.Visible)
			{
				try
				{
					MF.fmMeasAP.rowFocusInd = np;
					MF.fmMeasAP.nOpenRow = np;
					MF.fmMeasAP.Form_dtTmpRows();
				}
				catch
				{
				}
			}
		}

		private void chbPoint_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
		}

		private void chbUseNotDeclC_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1) return;
			MF.fmAnProg.anProg.useNotDeclC = chbUseNotDeclC.Checked ? 1 : 0;
			MF.fmMeasAP.InitEtCom();
			MF.fmMeasAP.AverageMAP();
            for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++) if (MF.fmAnProg.anProg.apOrd[i] > 0) MF.fmMeasAP.approx(i);
			if (MF.fmGraphCreated == 1)
			{
				MF.fmGraph.fShowNet = 0;
				MF.fmGraph.fWMod = 0;
				MF.fmMeasAP.RedrawFmGraf();
			}
		}

		private void chbAbs_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (MF.fNoApply == 1)
			{
				MF.fNoApply = 0;
				ShowApply();
			}
			else
			{
				if (chbAbs.Checked)
				{
					MF.fmAnProg.anProg.fAbs[(MF.curElInd)] = 1;
					MF.fmAnProg.anProg.fURO[(MF.curElInd)] = 0;
					chbURO.Checked = false;
				}
				else
				{
					if (rbAbs.Checked == false)
						MF.fmAnProg.anProg.fAbs[(MF.curElInd)] = 0;
					else chbAbs.Checked = true;
				}
				MF.fmAnProg.anProg.GetShRec(MF.curElInd, MF.fmAnProg.anProg.elCompare[MF.curElInd]);
				MF.fmMeasAP.AverageMAP();
				for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
				{
					if (MF.fmAnProg.anProg.apOrd[i] == 0) MF.fmMeasAP.CalcAB(i);
					else MF.fmMeasAP.approx(i);
				}
				MF.fmMeasAP.Form_dtTmpRows();
				if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
					MF.fmMeasAP.RedrawFmGraf();
				}
				if (MF.fmRecalCreated == 1) MF.fmRecal.Form_dtTmpRows();
				Apply();
			}
		}

		private void rbAbs_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (rbAbs.Checked) chbAbs.Checked = true;
			else chbAbs.Checked = false;

			if (MF.fNoApply == 1)
			{
				MF.fNoApply = 0;
				ShowApply();
			}
			else
			{

				if (rbAbs.Checked)
				{
					for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
					{
						MF.fmAnProg.anProg.fAbs[i] = 1;
						MF.fmAnProg.anProg.fURO[i] = 0;
					}
					chbURO.Checked = false;
				}
				else
				{
					for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
						MF.fmAnProg.anProg.fAbs[(i)] = 0;
				}
				for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
					MF.fmAnProg.anProg.GetShRec(i, MF.fmAnProg.anProg.elCompare[i]);
				MF.fmMeasAP.AverageMAP();
				for (int i = 0; i < MF.fmAnProg.anProg.nEl; i++)
				{
					if (MF.fmAnProg.anProg.apOrd[i] == 0) MF.fmMeasAP.CalcAB(i);
					else MF.fmMeasAP.approx(i);
				}
				MF.fmMeasAP.Form_dtTmpRows();
				if (MF.fMeasSamplCreated == 1) MF.fmMeasSampl.Form_dtTmpRows();
				if (MF.fmGraphCreated == 1)
				{
					MF.fmGraph.fShowNet = 0;
					MF.fmGraph.fWMod = 0;
					MF.fmMeasAP.RedrawFmGraf();
				}
				if (MF.fmRecalCreated == 1) MF.fmRecal.Form_dtTmpRows();
				Apply();
			}
		}

		private void bAutoSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (e.KeyCode == Keys.ControlKey) fCtrlSch = 1;
			if (e.KeyCode == Keys.Escape) fCtrlSch = 1;
		}

		private void bAutoSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			if (e.KeyCode == Keys.ControlKey) fCtrlSch = 0;
		}

		private void FmMet_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right) fEsc = 1;
		}

		private void bMatrCor_Click(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			MF.Create_FmMatrixCor();
			MF.fmMatrixCor.fmMatrixCor_Fill();
			MF.fmMatrixCor.Visible = true;
			MF.MeasAP_Creat();
			chbShErr.Checked = true;
			MF.fmAnProg.Apply(0);
			MF.fmAnProg.Apply(0);
			MF.fmAnProg.Apply(0);
			Apply();
		}

		private void tbA2_TextChanged(object sender, System.EventArgs e)
		{
			MainFm MF = (MainFm)Owner;
			try
			{
				if (MF.fmMeasAP.apc[3, MF.curElInd] < 0)
					MF.fmMatrixCor.tbInflec.Text = (MF.fmMeasAP.apc[3, MF.curElInd] * MF.fmMeasAP.apc[3, MF.curElInd] / (3 * MF.fmMeasAP.apc[2, MF.curElInd] * MF.fmMeasAP.apc[4, MF.curElInd])).ToString();
				else MF.fmMatrixCor.tbInflec.Text = "";
			}
			catch
			{
			}
		}

		private void adjustCulture()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager("MIROTRO.SATEmet", typeof(FmMet).Assembly);
			string sgbScale = resources.GetString("sgbScale", culture);
			string srbLog = resources.GetString("srbLog", culture);
			string srbLin = resources.GetString("srbLin", culture);
			string sgbShow = resources.GetString("sgbShow", culture);
			string srbShowAbs = resources.GetString("srbShowAbs", culture);
			string srbShowRel = resources.GetString("srbShowRel", culture);
			string sgbCntEt = resources.GetString("sgbCntEt", culture);
			string schbCntEt = resources.GetString("schbCntEt", culture);
			string schbCntEt2 = resources.GetString("schbCntEt2", culture);
			string schbUseNotDeclC = resources.GetString("schbUseNotDeclC", culture);
			string slElem = resources.GetString("slElem", culture);
			string sbRefresh = resources.GetString("sbRefresh", culture);
			string sgbGraph = resources.GetString("sgbGraph", culture);
			string slApprox = resources.GetString("slApprox", culture);
			string sgbCorr = resources.GetString("sgbCorr", culture);
			string schbASeek = resources.GetString("schbASeek", culture);
			string sgbMatrix = resources.GetString("sgbMatrix", culture);
			string slEfEl = resources.GetString("slEfEl", culture);
			string slStruct = resources.GetString("slStruct", culture);
			string slAdd = resources.GetString("slAdd", culture);
			string slMul = resources.GetString("slMul", culture);
			string schbURO = resources.GetString("schbURO", culture);
			string scbWeight = resources.GetString("scbWeight", culture);
			string schbTabl = resources.GetString("schbTabl", culture);
			string sbAutoSearch = resources.GetString("sbAutoSearch", culture);
			string sbWrEf = resources.GetString("sbWrEf", culture);
			string schbProp = resources.GetString("schbProp", culture);
			string schbNoShDel = resources.GetString("schbNoShDel", culture);
			string schbShConGr = resources.GetString("schbShConGr", culture);
			string schbShConProbStr = resources.GetString("schbShConProbStr", culture);
			string schbShConcEt = resources.GetString("schbShConcEt", culture);
			string schbShErr = resources.GetString("schbShErr", culture);
			string sbExtra = resources.GetString("sbExtra", culture);
			string schbShConMeaStr = resources.GetString("schbShConMeaStr", culture);
			string slSeekEf = resources.GetString("slSeekEf", culture);
			string slEt = resources.GetString("slEt", culture);
			string slPoint = resources.GetString("slPoint", culture);

			gbScale.Text = sgbScale;
			rbLog.Text = srbLog;
			rbLin.Text = srbLin;
			gbCntEt.Text = sgbCntEt;
			chbCntEt.Text = schbCntEt;
			chbCntEt2.Text = schbCntEt2;
			chbUseNotDeclC.Text = schbUseNotDeclC;
			lElem.Text = slElem;
			bRefresh.Text = sbRefresh;
			gbGraph.Text = sgbGraph;
			lApprox.Text = slApprox;
			gbCorr.Text = sgbCorr;
			chbASeek.Text = schbASeek;
			gbMatrix.Text = sgbMatrix;
			lEfEl.Text = slEfEl;
			lStruct.Text = slStruct;
			lAdd.Text = slAdd;
			lMul.Text = slMul;
			chbURO.Text = schbURO;
			cbWeight.Text = scbWeight;
			chbTabl.Text = schbTabl;
			bAutoSearch.Text = sbAutoSearch;
			bWrEf.Text = sbWrEf;
			chbNoShDel.Text = schbNoShDel;
			chbShConGr.Text = schbShConGr;
			chbShConProbStr.Text = schbShConProbStr;
			chbShConcEt.Text = schbShConcEt;
			chbShErr.Text = schbShErr;
			bExtra.Text = sbExtra;
			chbShConMeaStr.Text = schbShConMeaStr;
			lSeekEf.Text = slSeekEf;
			lEt.Text = slEt;
			lPoint.Text = slPoint;
		}
	}
}
