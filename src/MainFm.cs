using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace MIROTRO
{
	/// <summary>
	/// Главное окно программы: меню, строка состояния и общие для форм объекты
	/// </summary>
	public class MainFm : System.Windows.Forms.Form
	{
		/// <summary>Настройки спектрометра</summary>
		public SpSetUp spSetUp = new SpSetUp();
		/// <summary>Настройки спектрометра ARL и базы данных</summary>
		public ARLSetUp arl = new ARLSetUp();
		/// <summary>Последовательный порт спектрометра</summary>
		public System.IO.Ports.SerialPort serialPort1 = new System.IO.Ports.SerialPort();

		// Окна программы
		public FmSpSetUp fmSpSetUp;
		public FmAnProg fmAnProg;
		public FmMeasAP fmMeasAP;
		public FmMeasSampl fmMeasSampl;
		public FmRecal fmRecal;
		public FmMet fmMet;
		public FmGraph fmGraph;
		public FmReport fmReport;
		public FmBd fmBd;
		public FmFragTabl fmFragTabl;
		public FmMatrixCor fmMatrixCor;
		public FmExtraMet fmExtraMet;
		public FmTime fmTime;
		public FmShowPr fmShowPr;
		public FmDistrElConc fmDistrElConc;
		public FmProgARL fmProgARL;
		public FmComPort fmComPort;
		public FmARL fmARL;

		// Признаки созданных окон и таблиц
		public int dtMeasAPCreated = 0, dtMSampCreated = 0, fMeasSamplCreated = 0, fmRecalCreated = 0;
		public int fmMetCreated = 0, fmGraphCreated = 0, fmReportCreated = 0, fmFragTablCreated = 0;
		public int fmExtraMetCreated = 0, fmDistrElConcCreated = 0, fmProgARLCreated = 0;

		// Общее состояние форм
		public int curElInd = 0, curEfElInd = 0, nActivForm = 1, nEfElSch = 0, nLightPoint = 0;
		public int fNoApply = 0, fMetFill = 0, notShow = 0, safeCal = 0, rdOldRec = 0;
		public int fShowQuerClosSampl = 1, msOpenedRow = 10000, eqSigma = 3;
		public int fNoDrawMAP = 0, fNoAverage = 0, fMinSizMAP = 0, fInitElCompare = 0, fReMeasCtrlEt = 0;
		public int fEnablSumNotDecl = 0, fSetOldMeasRecal = 0, fBeginRecal = 0, fBeginMS = 0;
		public int fAPSet = 1, fSetUp = 0, fDebug = 0, fmMatrix = 0, fTimer = 0, fTimPerfect = 0;
		/// <summary>Признак поиска корректирующих элементов: [0 - добавка, 1 - множитель, слот, элемент]</summary>
		public int[,,] fEf = new int[2, AnProg.MAXEF, AnProg.MAXEL];
		public int nProc = Environment.ProcessorCount;
		public int fd = 0;
		public int specDb = 0, fSQLConnected = 0, fACCConnected = 0, nRowsWrDb = 0;
		public string wrStr = "Records written: ", castom = "";
		public int LocXfmAP = 0, LocYfmAP = 0, SizWfmAP, SizHfmAP;

		private System.Windows.Forms.MainMenu mmMain;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miSaveAs;
		private System.Windows.Forms.MenuItem miPrint;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.MenuItem miWin;
		private System.Windows.Forms.MenuItem miAnProg;
		private System.Windows.Forms.MenuItem miMeasAP;
		private System.Windows.Forms.MenuItem miMeasSampl;
		private System.Windows.Forms.MenuItem miRecal;
		private System.Windows.Forms.MenuItem miMet;
		private System.Windows.Forms.MenuItem miGraph;
		private System.Windows.Forms.MenuItem miReport;
		private System.Windows.Forms.MenuItem miSetUp;
		private System.Windows.Forms.MenuItem miSetReg;
		private System.Windows.Forms.MenuItem miSetMode;
		private System.Windows.Forms.MenuItem miSetElem;
		private System.Windows.Forms.MenuItem miSetPort;
		private System.Windows.Forms.MenuItem miARL;
		private System.Windows.Forms.MenuItem miBd;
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
			arl.curDir = spSetUp.curDir;
			arl.ReadARLSetUp();
			// The port comes from App.config when set there (a serial line of this machine), else
			// from the spectrometer settings; a port that does not open leaves the program running.
			string port = System.Configuration.ConfigurationManager.AppSettings["ComPort"];
			serialPort1.PortName = String.IsNullOrEmpty(port) ? "COM" + spSetUp.numPort : port;
			serialPort1.BaudRate = (int)spSetUp.baudrate;
			serialPort1.ReadTimeout = 5000;
			try { serialPort1.Open(); }
			catch { }
			fmComPort = NewFm(new FmComPort());
			fmBd = NewFm(new FmBd());
			fmARL = NewFm(new FmARL());
			fmAnProg = NewFm(new FmAnProg());
			// Analytical conditions keeps its designed size.
			SizWfmAP = fmAnProg.Width; SizHfmAP = fmAnProg.Height;
			// Made before Samples is opened: the Data base window resets its count of written samples.
			fmMeasSampl = NewFm(new FmMeasSampl());
			// The report rows are corrected through the Report window while it is not shown.
			New_FmReport();
			fmAnProg.anProg.filNamAP = spSetUp.curDir + "\\New.apr";
			LoadAP();
		}

		private void InitializeComponent()
		{
			this.mmMain = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miSaveAs = new System.Windows.Forms.MenuItem();
			this.miPrint = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.miWin = new System.Windows.Forms.MenuItem();
			this.miAnProg = new System.Windows.Forms.MenuItem();
			this.miMeasAP = new System.Windows.Forms.MenuItem();
			this.miMeasSampl = new System.Windows.Forms.MenuItem();
			this.miRecal = new System.Windows.Forms.MenuItem();
			this.miMet = new System.Windows.Forms.MenuItem();
			this.miGraph = new System.Windows.Forms.MenuItem();
			this.miReport = new System.Windows.Forms.MenuItem();
			this.miSetUp = new System.Windows.Forms.MenuItem();
			this.miSetReg = new System.Windows.Forms.MenuItem();
			this.miSetMode = new System.Windows.Forms.MenuItem();
			this.miSetElem = new System.Windows.Forms.MenuItem();
			this.miSetPort = new System.Windows.Forms.MenuItem();
			this.miARL = new System.Windows.Forms.MenuItem();
			this.miBd = new System.Windows.Forms.MenuItem();
			this.ssMain = new System.Windows.Forms.StatusStrip();
			this.tsWrRowsNum = new System.Windows.Forms.ToolStripStatusLabel();
			this.mmMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.miFile, this.miWin, this.miSetUp });
			this.miFile.Text = "File";
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miNew, this.miOpen, this.miSave, this.miSaveAs, this.miPrint, this.miExit });
			this.miNew.Text = "New";
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			this.miOpen.Text = "Open";
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			this.miSave.Text = "Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			this.miSaveAs.Text = "Save As";
			this.miSaveAs.Click += new System.EventHandler(this.miSaveAs_Click);
			this.miPrint.Text = "Print the report";
			this.miPrint.Click += delegate { Create_fmReport(); fmReport.PrintReport(); };
			this.miExit.Text = "Exit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			this.miWin.Text = "Windows";
			this.miWin.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miAnProg, this.miMeasAP, this.miMeasSampl, this.miRecal, this.miMet, this.miGraph, this.miReport });
			this.miAnProg.Text = "Analytical conditions";
			this.miAnProg.Click += new System.EventHandler(this.miAnProg_Click);
			this.miMeasAP.Text = "Standards";
			this.miMeasAP.Click += delegate { MeasAP_Creat(); };
			this.miMeasSampl.Text = "Samples";
			this.miMeasSampl.Click += delegate { Create_fmMeasSampl(); };
			this.miRecal.Text = "Recalibration";
			this.miRecal.Click += delegate { Create_fmRecal(); };
			this.miMet.Text = "Methods";
			this.miMet.Click += delegate { Create_fmMet(); };
			this.miGraph.Text = "Graph";
			// As in FmGraph_Fill, a curve needs at least two standards.
			this.miGraph.Click += delegate { if (fmAnProg.anProg.nEt > 1) Create_fmGraph(); };
			this.miReport.Text = "Report";
			this.miReport.Click += delegate { Create_fmReport(); };
			this.miSetUp.Text = "Settings";
			this.miSetUp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miSetReg, this.miSetMode, this.miSetElem, this.miSetPort, this.miARL, this.miBd });
			this.miSetReg.Text = "Command register";
			this.miSetReg.Click += new System.EventHandler(this.miSetReg_Click);
			this.miSetMode.Text = "Modes";
			this.miSetMode.Click += new System.EventHandler(this.miSetMode_Click);
			this.miSetElem.Text = "Elements";
			this.miSetElem.Click += new System.EventHandler(this.miSetElem_Click);
			this.miSetPort.Text = "Port";
			this.miSetPort.Click += new System.EventHandler(this.miSetPort_Click);
			this.miARL.Text = "ARL spectrometer";
			this.miARL.Click += delegate { fmARL.Show(); };
			this.miBd.Text = "Data base";
			this.miBd.Click += delegate { fmBd.Show(); };
			this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsWrRowsNum });
			this.tsWrRowsNum.Visible = false;
			this.ClientSize = new System.Drawing.Size(800, 500);
			this.Controls.Add(this.ssMain);
			this.Menu = this.mmMain;
			this.Name = "MainFm";
			this.Text = "MIROTRO";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFm_Closing);
			// Analytical conditions opened before this window: it is brought back above it.
			this.Shown += delegate { fmAnProg.BringToFront(); };
		}

		/// <summary>
		/// Имя программы по пути к ее файлу (для заголовков окон)
		/// </summary>
		public string SplitNamAP(string path)
		{
			return System.IO.Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
		}

		/// <summary>
		/// Показ загруженной программы: окно условий и новое окно эталонов, которое другие окна
		/// используют для расчета
		/// </summary>
		private void LoadAP()
		{
			// The standards grid takes its current row only once the window has a handle.
			fmAnProg.Show();
			fmAnProg.nActivRow = 0;
			fmAnProg.fmAnProg_Fill();
			fmAnProg.sizDGAP();
			fmAnProg.sizDgPointWt();
			fmAnProg.GetPropAP();
			Text = "MIROTRO. Program: " + SplitNamAP(fmAnProg.anProg.filNamAP);
			fmMeasAP = NewFm(new FmMeasAP());
			fmMeasAP.fmMeasAP_Fill();
		}

		/// <summary>
		/// Закрытие окон программы перед загрузкой другой (как при удалении элемента в FmAnProg)
		/// </summary>
		private void CloseAP()
		{
			dtMeasAPCreated = 0;
			notShow = 1; fmMeasAP.Close(); notShow = 0;
			if (fMeasSamplCreated == 1)
			{
				fShowQuerClosSampl = 0; fmMeasSampl.Close(); fShowQuerClosSampl = 1;
			}
			fMeasSamplCreated = 0; dtMSampCreated = 0;
			foreach (Form fm in new Form[] { fmRecal, fmMet, fmGraph, fmReport, fmFragTabl, fmExtraMet, fmMatrixCor, fmDistrElConc, fmProgARL })
				if (fm != null && !fm.IsDisposed) fm.Dispose();
			fmRecalCreated = 0; fmMetCreated = 0; fmGraphCreated = 0; fmReportCreated = 0;
			fmExtraMetCreated = 0; fmDistrElConcCreated = 0; fmProgARLCreated = 0; fmFragTablCreated = 0;
		}

		private T NewFm<T>(T fm) where T : Form
		{
			fm.Owner = this;
			return fm;
		}

		private void miNew_Click(object sender, System.EventArgs e)
		{
			CloseAP();
			fmAnProg.anProg = new AnProg();
			fmAnProg.anProg.filNamAP = spSetUp.curDir + "\\New.apr";
			LoadAP();
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Programs (*.apr)|*.apr|All files|*.*";
			if (dlg.ShowDialog() != DialogResult.OK) return;
			OpenAP(dlg.FileName);
		}

		/// <summary>
		/// Чтение программы из файла и показ ее во всех окнах
		/// </summary>
		public void OpenAP(string fil)
		{
			CloseAP();
			fmAnProg.anProg = new AnProg();
			fmAnProg.anProg.filNamAP = fil;
			if (fmAnProg.anProg.ReadAnProg() == 1) MessageBox.Show("Unable to open the file: " + fil);
			else fmAnProg.anProg.ReadRec();
			LoadAP();
			ReadMeas(fil);
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			SavAP();
		}

		/// <summary>
		/// Запись программы в ее файл, рекалибровки и измерений эталонов рядом
		/// </summary>
		public void SavAP()
		{
			fmAnProg.SetPropAP();
			fmAnProg.anProg.SavAnProg();
			fmAnProg.anProg.SavRec();
			SavMeas(fmAnProg.anProg.filNamAP);
		}

		private void miSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Programs (*.apr)|*.apr";
			if (dlg.ShowDialog() != DialogResult.OK) return;
			SavAsAP(dlg.FileName);
		}

		/// <summary>
		/// Запись программы под новым именем: открытые окна и их измерения остаются
		/// </summary>
		public void SavAsAP(string fil)
		{
			string old = " " + SplitNamAP(fmAnProg.anProg.filNamAP);
			fmAnProg.anProg.filNamAP = fil;
			SavAP();
			// Only the titles take the new name.
			fmAnProg.progNam = SplitNamAP(fil);
			foreach (Form fm in new List<Form>(OwnedForms) { this })
				if (fm.Text.EndsWith(old))
					fm.Text = fm.Text.Substring(0, fm.Text.Length - old.Length) + " " + fmAnProg.progNam;
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void MainFm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The windows that only hide on close are let go, so the program really ends.
			fmAnProg.fClosEnbl = 1; fmARL.fClosEnbl = 1; fmBd.fClosEnbl = 1; fmMeasAP.fClosEnbl = 1;
			if (fmRecal != null) fmRecal.fClosEnbl = 1;
			if (fmMeasSampl != null) fmMeasSampl.fClosEnbl = 1;
			// The windows are closed while they still have their owner, which their Closing
			// handlers read; the measurements go with the program, so nothing is asked.
			notShow = 1; fShowQuerClosSampl = 0;
			if (fmFragTabl != null) fmFragTabl.Dispose();	// its Closing asks whether to clear the coefficients
			foreach (Form fm in OwnedForms) fm.Close();
			// Channels and parameters edited in the ARL window are kept for the next start.
			arl.SavARLSetUp();
		}

		private void miAnProg_Click(object sender, System.EventArgs e)
		{
			fmAnProg.Show();
		}

		public void MeasAP_Creat()
		{
			Fill_fmMeasAP();
			fmMeasAP.Show();
		}

		/// <summary>
		/// Таблицы эталонов по текущим строкам программы (окно эталонов может быть скрыто)
		/// </summary>
		private void Fill_fmMeasAP()
		{
			if (fmMeasAP.IsDisposed) fmMeasAP = NewFm(new FmMeasAP());
			fmMeasAP.fmMeasAP_Fill();
		}

		public void Create_fmMeasSampl()
		{
			if (fMeasSamplCreated == 0 || fmMeasSampl.IsDisposed)
			{
				fmMeasSampl = NewFm(new FmMeasSampl());
				fmMeasSampl.fmMeasSampl_Fill();
				fMeasSamplCreated = 1;
			}
			fmMeasSampl.Show();
		}

		public void Create_fmRecal()
		{
			if (fmRecalCreated == 0 || fmRecal.IsDisposed) fmRecal = NewFm(new FmRecal());
			fmRecalCreated = 1;
			fmRecal.Show();
		}

		public void Create_fmMet()
		{
			// After lines are added or deleted the standards' tables are made again first, and an
			// open Methods window is made anew with the criteria that hold its per-line arrays.
			bool crit = false;
			if (dtMeasAPCreated == 0)
			{
				Fill_fmMeasAP();
				crit = fmMatrixCor != null && !fmMatrixCor.IsDisposed;
				foreach (Form fm in new Form[] { fmMet, fmMatrixCor })
					if (fm != null && !fm.IsDisposed) fm.Dispose();
			}
			// Methods shows and hides the fragments window of the chosen line.
			New_FmFragTabl();
			if (fmMetCreated == 0 || fmMet.IsDisposed)
			{
				fmMet = NewFm(new FmMet());
				fmMet.Closed += delegate { fmMetCreated = 0; };
			}
			fmMetCreated = 1;
			fmMet.Show();
			if (crit) Create_FmMatrixCor();
		}

		public void Create_fmGraph()
		{
			if (fmGraphCreated == 0 || fmGraph.IsDisposed) fmGraph = NewFm(new FmGraph());
			else fmGraph.FmGraph_Fill();
			fmGraphCreated = 1;
			fmGraph.Show();
		}

		public void Create_fmReport()
		{
			// The report rows are built as the Data base window builds them, and count as built
			// once Samples holds its table; the open window shows each table built.
			if (fmReport.IsDisposed) New_FmReport();
			if (fmReportCreated == 0)
			{
				fmAnProg.Create_dtReport();
				fmReport.dgReport.DataSource = fmAnProg.anProg.dtReport;
				fmAnProg.anProg.ReportCols = fmAnProg.anProg.dtReport.Columns;
			}
			else fmAnProg.Correct_dtReport();
			fmReportCreated = dtMSampCreated;
			fmReport.Show();
		}

		private void New_FmReport()
		{
			fmReport = NewFm(new FmReport());
			fmReport.Closed += delegate { fmReportCreated = 0; };
		}

		public void Create_FmFragTabl()
		{
			New_FmFragTabl();
			fmFragTabl.Show();
		}

		private void New_FmFragTabl()
		{
			if (fmFragTablCreated == 0 || fmFragTabl.IsDisposed) fmFragTabl = NewFm(new FmFragTabl());
			fmFragTablCreated = 1;
		}

		public void Create_FmMatrixCor()
		{
			if (fmMatrixCor == null || fmMatrixCor.IsDisposed) fmMatrixCor = NewFm(new FmMatrixCor());
			fmMatrixCor.Show();
		}

		public void Create_FmExtraMet()
		{
			if (fmExtraMetCreated == 0 || fmExtraMet.IsDisposed) fmExtraMet = NewFm(new FmExtraMet());
			fmExtraMetCreated = 1;
			fmExtraMet.Show();
		}

		public void Create_fmDistrElConc()
		{
			if (fmDistrElConcCreated == 0 || fmDistrElConc.IsDisposed)
			{
				fmAnProg.Create_dtDistrElConc();
				fmDistrElConc = NewFm(new FmDistrElConc());
			}
			fmDistrElConcCreated = 1;
			fmDistrElConc.Show();
		}

		public void Create_fmProgARL()
		{
			if (fmProgARLCreated == 0 || fmProgARL.IsDisposed) fmProgARL = NewFm(new FmProgARL());
			fmProgARLCreated = 1;
			fmProgARL.Show();
		}

		public void Create_fmShowPr()
		{
			fmShowPr = NewFm(new FmShowPr());
			fmShowPr.Show();
		}

		/// <summary>
		/// Окно времени обжига показывается немодально: OrdStart сразу запускает TimeFPI
		/// </summary>
		public void Create_fmTime()
		{
			fmTime = NewFm(new FmTime());
			fmTime.Show();
		}

		/// <summary>
		/// Пуск обжига для окна nActivForm
		/// </summary>
		public void Start()
		{
			fTimPerfect = 0;
			fmARL.OrdStart();
		}

		/// <summary>
		/// Чтение результата обжига в активное окно
		/// </summary>
		public int GetData()
		{
			return fmARL.GetData();
		}

		/// <summary>
		/// Передача одного байта в спектрометр
		/// </summary>
		public void TrByt(int b)
		{
			try { serialPort1.Write(new byte[] { (byte)b }, 0, 1); }
			catch { }
		}

		/// <summary>
		/// Сохранение программы и таблиц измерений во временный файл рядом с файлом программы
		/// </summary>
		public void SavTmpFil()
		{
			AnProg ap = fmAnProg.anProg;
			string fil = ap.filNamAP;
			ap.filNamAP = fil + ".tmp";
			ap.SavAnProg();
			ap.filNamAP = fil;
			SavMeas(fil + ".tmp");
		}

		/// <summary>
		/// Запись измерений (эталонов с отбраковкой, образцов, рекалибровки) в файл fil + ".mes"
		/// </summary>
		private void SavMeas(string fil)
		{
			System.Data.DataSet ds = new System.Data.DataSet("Meas");
			if (dtMeasAPCreated == 1)
			{
				AddTabls(ds, "Et", fmMeasAP.dtMeasAP);
				AddTabls(ds, "EtDel", fmMeasAP.dtMAPDel);
			}
			AddTabls(ds, "Sampl", dtMSampCreated == 1 ? fmMeasSampl.dtMeasSampl : null);
			AddTabls(ds, "Recal", fmRecalCreated == 1 ? fmRecal.dtRecal : null);
			ds.WriteXml(fil + ".mes", System.Data.XmlWriteMode.WriteSchema);
		}

		/// <summary>
		/// Чтение измерений эталонов, записанных с программой, и расчет градуировок по ним
		/// </summary>
		private void ReadMeas(string fil)
		{
			if (!System.IO.File.Exists(fil + ".mes")) return;
			System.Data.DataSet ds = new System.Data.DataSet();
			ds.ReadXml(fil + ".mes");
			for (int i = 0; i < fmAnProg.anProg.nEt; i++)
				if (ds.Tables.Contains("Et" + i) && ds.Tables.Contains("EtDel" + i))
				{
					fmMeasAP.dtMeasAP[i] = ds.Tables["Et" + i].Copy();
					fmMeasAP.dtMAPDel[i] = ds.Tables["EtDel" + i].Copy();
					fmAnProg.anProg.nMeas[i] = fmMeasAP.dtMeasAP[i].Rows.Count;
				}
			fmMeasAP.fmMeasAP_Fill();
		}

		private void AddTabls(System.Data.DataSet ds, string nam, System.Data.DataTable[] dts)
		{
			if (dts == null) return;
			for (int i = 0; i < dts.Length; i++)
				if (dts[i] != null)
				{
					System.Data.DataTable dt = dts[i].Copy();
					dt.TableName = nam + i;
					ds.Tables.Add(dt);
				}
		}

		/// <summary>
		/// Создание (или повторный показ) окна настроек спектрометра
		/// </summary>
		public FmSpSetUp Create_fmSpSetUp()
		{
			if (fmSpSetUp == null || fmSpSetUp.IsDisposed)
			{
				fmSpSetUp = NewFm(new FmSpSetUp());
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
