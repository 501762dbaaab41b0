/*
 * Provides a settings window for an ARL spectrometer. It binds two grids to the owner form's
 * element and parameter tables, lets the user add or remove element channels, starts and stops
 * profiling of a chosen element, and shows the spectrometer state. Every handler casts Owner to
 * MainFm, so the form must be shown with a MainFm owner before Load or any click runs. OrdStart
 * sends a command sequence over the owner's port and then either starts the timer form or, in
 * debug mode, calls GetData at once. GetData fills measBuf through GetMeasDat and writes it into
 * the table of the measurement form that nActivForm selects.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Threading;
using System.Globalization;

namespace MIROTRO
{
	public class FmARL : System.Windows.Forms.Form
	{
		/// <summary>
		/// Column count at which the element grid stops growing wider.
		/// </summary>
		public const int nVisColDGSE = 8;
		public System.Windows.Forms.DataGrid dgEl;
		public System.Windows.Forms.DataGrid dgParam;
		private System.Windows.Forms.Button bAddCh;
		private System.Windows.Forms.Button bDelCh;
		private System.Windows.Forms.GroupBox gbProfil;
		private System.Windows.Forms.Button bStop;
		private System.Windows.Forms.Button bStart;
		private System.Windows.Forms.Label lElem;
		private System.Windows.Forms.TextBox tbElem;
		private System.Windows.Forms.Label lChEl;
		private System.Windows.Forms.Button bSpState;
		private System.Windows.Forms.CheckBox chbFatig;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds one reading per element. GetMeasDat fills it, and GetData copies its first nEl
		/// values.
		/// </summary>
		private float[] measBuf = new float[100];
		/// <summary>
		/// While this is 0, closing the window only hides it.
		/// </summary>
		public int fClosEnbl;
		private string unker;

		/// <summary>
		/// Column index of the element grid header last clicked. bStart_Click sends it less one.
		/// </summary>
		private int profElInd;
		/// <summary>
		/// Parses spectrometer numbers. Load sets its decimal separator to ".", so parsing does not
		/// depend on the thread culture, and commas stay free to separate fields.
		/// </summary>
		private NumberFormatInfo provider = new NumberFormatInfo();

		public FmARL()
		{
			InitializeComponent();
			// Replaces the designer's Russian texts with English ones.
			adjustCulture();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FmARL));
			this.dgEl = new System.Windows.Forms.DataGrid();
			this.dgParam = new System.Windows.Forms.DataGrid();
			this.bAddCh = new System.Windows.Forms.Button();
			this.bDelCh = new System.Windows.Forms.Button();
			this.gbProfil = new System.Windows.Forms.GroupBox();
			this.lChEl = new System.Windows.Forms.Label();
			this.lElem = new System.Windows.Forms.Label();
			this.tbElem = new System.Windows.Forms.TextBox();
			this.bStop = new System.Windows.Forms.Button();
			this.bStart = new System.Windows.Forms.Button();
			this.bSpState = new System.Windows.Forms.Button();
			this.chbFatig = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.dgEl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgParam)).BeginInit();
			this.gbProfil.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgEl
			// 
			this.dgEl.AllowNavigation = false;
			this.dgEl.AllowSorting = false;
			this.dgEl.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgEl.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgEl.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgEl.CaptionText = "Установка элементов";
			this.dgEl.DataMember = "";
			this.dgEl.GridLineColor = System.Drawing.Color.LightSeaGreen;
			this.dgEl.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgEl.Location = new System.Drawing.Point(12, 21);
			this.dgEl.Name = "dgEl";
			this.dgEl.PreferredColumnWidth = 60;
			this.dgEl.Size = new System.Drawing.Size(584, 110);
			this.dgEl.TabIndex = 1;
			this.dgEl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgEl_MouseDown);
			// 
			// dgParam
			// 
			this.dgParam.AllowNavigation = false;
			this.dgParam.AllowSorting = false;
			this.dgParam.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgParam.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgParam.BackgroundColor = System.Drawing.Color.LightSeaGreen;
			this.dgParam.CaptionText = "Установка параметров";
			this.dgParam.DataMember = "";
			this.dgParam.GridLineColor = System.Drawing.Color.LightSeaGreen;
			this.dgParam.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgParam.Location = new System.Drawing.Point(12, 181);
			this.dgParam.Name = "dgParam";
			this.dgParam.PreferredColumnWidth = 109;
			this.dgParam.Size = new System.Drawing.Size(584, 230);
			this.dgParam.TabIndex = 2;
			// 
			// bAddCh
			// 
			this.bAddCh.Location = new System.Drawing.Point(12, 144);
			this.bAddCh.Name = "bAddCh";
			this.bAddCh.Size = new System.Drawing.Size(99, 23);
			this.bAddCh.TabIndex = 3;
			this.bAddCh.Text = "Добавить канал";
			this.bAddCh.UseVisualStyleBackColor = true;
			this.bAddCh.Click += new System.EventHandler(this.bAddCh_Click);
			// 
			// bDelCh
			// 
			this.bDelCh.Location = new System.Drawing.Point(173, 144);
			this.bDelCh.Name = "bDelCh";
			this.bDelCh.Size = new System.Drawing.Size(145, 23);
			this.bDelCh.TabIndex = 4;
			this.bDelCh.Text = "Удалить канал";
			this.bDelCh.UseVisualStyleBackColor = true;
			this.bDelCh.Click += new System.EventHandler(this.bDelCh_Click);
			// 
			// gbProfil
			// 
			this.gbProfil.Controls.Add(this.lChEl);
			this.gbProfil.Controls.Add(this.lElem);
			this.gbProfil.Controls.Add(this.tbElem);
			this.gbProfil.Controls.Add(this.bStop);
			this.gbProfil.Controls.Add(this.bStart);
			this.gbProfil.Location = new System.Drawing.Point(12, 426);
			this.gbProfil.Name = "gbProfil";
			this.gbProfil.Size = new System.Drawing.Size(584, 82);
			this.gbProfil.TabIndex = 5;
			this.gbProfil.TabStop = false;
			this.gbProfil.Text = "Профилирование";
			// 
			// lChEl
			// 
			this.lChEl.AutoSize = true;
			this.lChEl.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lChEl.Location = new System.Drawing.Point(6, 54);
			this.lChEl.Name = "lChEl";
			this.lChEl.Size = new System.Drawing.Size(407, 13);
			this.lChEl.TabIndex = 4;
			this.lChEl.Text = "Для того, чтобы выбрать элемент, щелкните номер колонки верхней таблицы";
			// 
			// lElem
			// 
			this.lElem.AutoSize = true;
			this.lElem.Location = new System.Drawing.Point(6, 29);
			this.lElem.Name = "lElem";
			this.lElem.Size = new System.Drawing.Size(138, 13);
			this.lElem.TabIndex = 3;
			this.lElem.Text = "Профилируемый элемент";
			// 
			// tbElem
			// 
			this.tbElem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.tbElem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.tbElem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.tbElem.Location = new System.Drawing.Point(150, 26);
			this.tbElem.Name = "tbElem";
			this.tbElem.Size = new System.Drawing.Size(33, 20);
			this.tbElem.TabIndex = 2;
			// 
			// bStop
			// 
			this.bStop.BackColor = System.Drawing.Color.Red;
			this.bStop.ForeColor = System.Drawing.Color.White;
			this.bStop.Location = new System.Drawing.Point(503, 24);
			this.bStop.Name = "bStop";
			this.bStop.Size = new System.Drawing.Size(75, 23);
			this.bStop.TabIndex = 1;
			this.bStop.Text = "Стоп";
			this.bStop.UseVisualStyleBackColor = false;
			this.bStop.Click += new System.EventHandler(this.bStop_Click);
			// 
			// bStart
			// 
			this.bStart.BackColor = System.Drawing.Color.LightGreen;
			this.bStart.Location = new System.Drawing.Point(354, 24);
			this.bStart.Name = "bStart";
			this.bStart.Size = new System.Drawing.Size(75, 23);
			this.bStart.TabIndex = 0;
			this.bStart.Text = "Старт";
			this.bStart.UseVisualStyleBackColor = false;
			this.bStart.Click += new System.EventHandler(this.bStart_Click);
			// 
			// bSpState
			// 
			this.bSpState.Location = new System.Drawing.Point(438, 144);
			this.bSpState.Name = "bSpState";
			this.bSpState.Size = new System.Drawing.Size(152, 23);
			this.bSpState.TabIndex = 6;
			this.bSpState.Text = "Состояние спектрометра";
			this.bSpState.UseVisualStyleBackColor = true;
			this.bSpState.Click += new System.EventHandler(this.bSpState_Click);
			// 
			// chbFatig
			// 
			this.chbFatig.AutoSize = true;
			this.chbFatig.Location = new System.Drawing.Point(17, 521);
			this.chbFatig.Name = "chbFatig";
			this.chbFatig.Size = new System.Drawing.Size(383, 17);
			this.chbFatig.TabIndex = 7;
			this.chbFatig.Text = "Проверка фотометрической воспроизводимости усталостной лампой";
			this.chbFatig.UseVisualStyleBackColor = true;
			this.chbFatig.CheckedChanged += new System.EventHandler(this.chbFatig_CheckedChanged);
			// 
			// FmARL
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(610, 554);
			this.Controls.Add(this.chbFatig);
			this.Controls.Add(this.bSpState);
			this.Controls.Add(this.gbProfil);
			this.Controls.Add(this.bDelCh);
			this.Controls.Add(this.bAddCh);
			this.Controls.Add(this.dgParam);
			this.Controls.Add(this.dgEl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FmARL";
			this.Text = "Настройка ARL";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FmARL_FormClosing);
			this.Load += new System.EventHandler(this.FmARL_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgEl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgParam)).EndInit();
			this.gbProfil.ResumeLayout(false);
			this.gbProfil.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void FmARL_Load(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			// Editing is allowed when either the database flag or the debug flag is 1.
			int fSetEn = 0;
			if (s.fmBd.setElEnabl==1) fSetEn = 1; // allow setting
			if (s.fDebug==1) fSetEn = 1; // allow setting
			adjustCulture();
			sizDGSE();
			dgEl.DataSource = s.arl.dtEl;
			// Without edit rights the element grid is read-only, and both channel buttons are
			// hidden.
			dgEl.ReadOnly = fSetEn==1? false : true;
			bAddCh.Visible = fSetEn==0? false : true;
			bDelCh.Visible = fSetEn==0? false : true;
			dgParam.DataSource = s.arl.dtParam;
			provider.NumberDecimalSeparator = ".";
		}

		private void sizDGSE()
		{
			MainFm s=(MainFm)this.Owner;
			// The grid widens 60 pixels per channel, for example 5 channels give 100 + 300 = 400.
			// From 8 channels on it stays 596, and exactly 8 gives 580.
			if (s.arl.elColMax<nVisColDGSE) dgEl.Width = 100 + s.arl.elColMax*60;
			else dgEl.Width = 596;
			if (s.arl.elColMax==nVisColDGSE) dgEl.Width -= 16;
		}

		private void bAddCh_Click(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			if (!dgEl.Visible) return;
			// The new column is named after the count before the increment. The blank written next
			// goes to index elColMax after the increment, in each of the first three rows.
			s.arl.dtEl.Columns.Add(new DataColumn(s.arl.elColMax.ToString(), typeof(string)));
			s.arl.elColMax+=1;
			for (int i=0; i<3; i++) s.arl.dtEl.Rows[i][s.arl.elColMax] = " ";
			sizDGSE();
			// Marks the setup as changed for the owner form.
			s.fSetUp =1;
		}

		private void bDelCh_Click(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			// At least one channel always stays.
			if ((s.arl.elColMax>1)&(dgEl.Visible)) 
			{
				s.arl.ElCols.RemoveAt(s.arl.elColMax);
				s.arl.elColMax-=1;
				sizDGSE();
			}
		}
		
		public int OrdStart()
		{
			MainFm s=(MainFm)this.Owner;
			int ret = -1;
			// Clears the accumulated port text so that only the answers of this sequence are
			// collected.
			s.fmComPort.allString = "";
			// Each Send returns 1 on success. The sequence stops at the first failure, so later
			// commands are never sent after an error.
			ret = s.fmComPort.Send("pa", 1);
			if (ret==1) ret = s.fmComPort.Send("m1 1,4", 0); else return -1;
			if (ret==1) ret = s.fmComPort.Send("cl", 0); else return -1;
			if (ret==1) ret = s.fmComPort.Send("dc", 0); else return -1;
			if (ret==1) ret = s.fmComPort.Send("m2 1", 0); else return -1;
			if (ret==1) ret = s.fmComPort.Send("rs 0,1", 2); else return -1;
			// With hardware, the spectrometer gets 300 ms before the timer form is created and
			// started. In debug mode the data is read at once.
			if (ret==1) if (s.fDebug==0)
						{
							Thread.Sleep(300);
							s.Create_fmTime();
							s.fmTime.Esc = false;
							s.fmTime.TimeFPI(0);
						}
						else GetData();
			// A failed final command yields -1 as the earlier ones do.
			return (ret==1) ? 1 : -1;
		}

		/// <summary>
		/// Converts a string to a float directly, without an intermediate division,
		/// to keep precision.
		/// </summary>
		/// <param name="numericStr">String to convert</param>
		/// <param name="provider">Neutral provider</param>
		/// <returns>Resulting float number</returns>
		private float ConvertToSingle(string numericStr, IFormatProvider provider) 
		{ 
		    float val = 0.0f; 
		    // Convert.ToSingle throws on text that is not a number. GetMeasDat catches this.
		    val = Convert.ToSingle(numericStr, provider); 
		    return val; 
		}

		private int GetMeasDat()
		{
			MainFm s=(MainFm)this.Owner;
			int i;
			// Debug readings encode their origin. For table 0, row 2 and element 3 the value is
			// 100000 + 20000 + 3000 = 123000.
			if (s.fDebug==1) 
			{
				for (i=0; i<s.fmAnProg.anProg.nEl; i++)
				{
					if (s.nActivForm==1) measBuf[i] = (s.fmMeasAP.nTabToMeas+1)*100000 +s.fmMeasAP.nRowToMeas*10000 +i*1000;
					if (s.nActivForm==2) measBuf[i] = (s.fmMeasSampl.nTabToMeas+1)*100000 +s.fmMeasSampl.nRowToMeas*10000 +i*1000;
					if (s.nActivForm==3) measBuf[i] = (s.fmRecal.nTabToMeas+1)*100000 +s.fmRecal.nRowToMeas*10000 +i*1000;
				}
			}
			else
			{
				// Holds the answer to the last command as comma-separated fields.
				string ms = s.fmComPort.answer;		// from spectrometer
				string[] ans = ms.Split(',');
				for (i=0; i<ans.Length; i++)
				{
					try
					{
						// Each reading is scaled by 1000 before storage; a field of an element line
						// that fails to parse drops the whole reading, so no value of an earlier
						// reading is stored as new. Other fields that fail are skipped, and more
						// than 100 fields would overflow measBuf.
						this.measBuf[i] = this.ConvertToSingle(ans[i], provider)*1000;
					}
					catch
					{
						if (i < s.fmAnProg.anProg.nEl) return -1;
						continue;
					}
				}
			}
			return 1;
		}

		/// <summary>
		/// Returns -1 if a command fails or a reading is no number, 0 when no table is written, and 1
		/// after the active form's table has been updated.
		/// </summary>
		public int GetData()
		{
			MainFm s=(MainFm)this.Owner;
			int ret = -1;
			int i;
			// Clears the collected port text before the three read commands. Any failed command
			// aborts with -1.
			s.fmComPort.allString = "";
			if (s.fDebug==0) 
			{
				ret = s.fmComPort.Send("we", 1);
				if (ret==1) ret = s.fmComPort.Send("rd", 2); else return -1;
				if (ret==1) ret = s.fmComPort.Send("em", 0); else return -1;
			}
			if (GetMeasDat()!=1) return -1;
			// With hardware, data is read but written to no table unless the timing flag marks the
			// run as complete.
			if ((s.fDebug==0)&(s.fTimPerfect==0)) return 0;
			// When both flags are 0, the user sees the generic error text and nothing is stored.
			if (((s.arl.elsgd==0)&&(s.fd==0))==true)
			{
				MessageBox.Show(unker);
				return 0;
			}
			if (s.nActivForm==1)
			{
				if (s.fmMeasAP.fMeasChsd==0) return 0;
				s.fmAnProg.anProg.fBeginMeasEt = 1;
				// When this flag is set, the correction factors are fetched for every element
				// before the values are corrected.
				if (s.fmAnProg.anProg.fCtrlEt2==1)
				   for (i=0; i<s.fmAnProg.anProg.nEl; i++) s.fmAnProg.anProg.GetShRecAbs(i);
				if (s.fmMeasAP.nRowToMeas>=0 && s.fmMeasAP.Visible)
				{
					// working line															
					for (i=0; i<s.fmAnProg.anProg.nEl; i++) 
					{
						float infl = this.measBuf[i];
						// Applies a linear correction. For example, a reading of 1000 with a
						// factor of 1.02 and an offset of -5 becomes 1015.
						if (s.fmAnProg.anProg.fCtrlEt2==1) infl = infl*s.fmAnProg.anProg.mulShRecAbs[i]+s.fmAnProg.anProg.addShRecAbs[i];
						s.fmMeasAP.dtMeasAP[s.fmMeasAP.nTabToMeas].Rows[s.fmMeasAP.nRowToMeas][i] = infl;
					}
					// The focused row index counts one extra row per preceding table.
					s.fmMeasAP.rowFocusInd=s.fmMeasAP.nRowToMeas+s.fmMeasAP.nTabToMeas+1;
						
					// When the last planned row is filled, both tables get a new row. The delete
					// flags of the measured row are set to "0", and the counters advance. For
					// example, with nMeas 3 and row 2 measured, nMeas becomes 4 and the next
					// reading goes to row 3.
					if (s.fmMeasAP.nRowToMeas+1 == s.fmAnProg.anProg.nMeas[s.fmMeasAP.nTabToMeas])
					{
						s.fmMeasAP.dtMeasAP[s.fmMeasAP.nTabToMeas].Rows.Add(new string[s.fmAnProg.anProg.nEl]);
						s.fmMeasAP.dtMAPDel[s.fmMeasAP.nTabToMeas].Rows.Add(new string[s.fmAnProg.anProg.nEl]);
						for (i=0; i<s.fmAnProg.anProg.nEl; i++) s.fmMeasAP.dtMAPDel[s.fmMeasAP.nTabToMeas].Rows[s.fmMeasAP.nRowToMeas][i]="0";
						s.fmAnProg.anProg.nMeas[s.fmMeasAP.nTabToMeas]+=1;
						s.fmMeasAP.nRowToMeas+=1;
						s.fmMeasAP.rowFocusInd=s.fmMeasAP.nRowToMeas+s.fmMeasAP.nTabToMeas+1;
					}
						
					// Recomputes the derived data. Only elements whose apOrd is 0 get CalcAB.
					s.fmAnProg.SetDel();
					s.fmMeasAP.Form_dtTmpRows();
					for (i=0; i<s.fmAnProg.anProg.nEl; i++) if (s.fmAnProg.anProg.apOrd[i]==0) s.fmMeasAP.CalcAB(i);
					if (s.fmGraphCreated==1) 
					{
						s.fmGraph.fShowNet=0;
						s.fmMeasAP.RedrawFmGraf();
					}
					if (s.fmMetCreated==1) s.fmMet.Apply();
				}
			}
				
			if (s.nActivForm==2)
			{
				if (s.fmMeasSampl.fMeasChsd==0) return 0;
				s.fBeginMS = 1;
					if (s.fmMeasSampl.nRowToMeas>=0 && s.fmMeasSampl.Visible)
					{
						// Sample readings are stored uncorrected.
						for (i=0; i<s.fmAnProg.anProg.nEl; i++)  s.fmMeasSampl.dtMeasSampl[s.fmMeasSampl.nTabToMeas].Rows[s.fmMeasSampl.nRowToMeas][i] = this.measBuf[i];
						// Each table keeps the date and time of its latest reading, in invariant
						// format.
						s.fmMeasSampl.msDate[s.fmMeasSampl.nTabToMeas] = DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
						s.fmMeasSampl.msTim[s.fmMeasSampl.nTabToMeas] = DateTime.Now.ToString("H:mm:ss", CultureInfo.InvariantCulture);
						s.fmMeasSampl.rowFocusInd=s.fmMeasSampl.nRowToMeas+s.fmMeasSampl.nTabToMeas+1;
						
						if (s.fmMeasSampl.nRowToMeas+1 == s.fmMeasSampl.nSMeas[s.fmMeasSampl.nTabToMeas])
						{
							s.fmMeasSampl.dtMeasSampl[s.fmMeasSampl.nTabToMeas].Rows.Add(new string[s.fmAnProg.anProg.nEl]);
							s.fmMeasSampl.dtMSDel[s.fmMeasSampl.nTabToMeas].Rows.Add(new string[s.fmAnProg.anProg.nEl]);
							s.fmMeasSampl.nSMeas[s.fmMeasSampl.nTabToMeas]+=1;
							s.fmMeasSampl.nRowToMeas+=1;
							s.fmMeasSampl.rowFocusInd=s.fmMeasSampl.nRowToMeas+s.fmMeasSampl.nTabToMeas+1;
						}
					}
					// When the measured table index reaches the sample count, one more sample
					// table is created.
					if (s.fmMeasSampl.nTabToMeas>=s.fmMeasSampl.nSamp)
					{
						s.fmMeasSampl.nSamp+=1;
						s.fmMeasSampl.Add_dtMeasSampl(s.fmMeasSampl.nSamp);
					}
			}
				
			if (s.nActivForm==3)
			{
				if (s.fmRecal.fMeasChsd==0) return 0;
				if (s.fmRecal.nRowToMeas>=0 && s.fmRecal.Visible)
				{
					for (i=0; i<s.fmAnProg.anProg.nEl; i++)
					{
						s.fmRecal.dtRecal[s.fmRecal.nTabToMeas].Rows[s.fmRecal.nRowToMeas][i] = this.measBuf[i];
					}
					s.fmRecal.rowFocusInd=s.fmRecal.nRowToMeas+s.fmRecal.nTabToMeas+1;
						
					// Grows the table the same way as the working tables, with nMeasRecal as the
					// row count, but the delete table gets no zero flags.
					if (s.fmRecal.nRowToMeas+1 == s.fmAnProg.anProg.nMeasRecal[s.fmRecal.nTabToMeas])
					{
						s.fmRecal.dtRecal[s.fmRecal.nTabToMeas].Rows.Add(new string[s.fmAnProg.anProg.nEl]);
						s.fmRecal.dtRecalDel[s.fmRecal.nTabToMeas].Rows.Add(new string[s.fmAnProg.anProg.nEl]);
						s.fmAnProg.anProg.nMeasRecal[s.fmRecal.nTabToMeas]+=1;
						s.fmRecal.nRowToMeas+=1;
						s.fmRecal.rowFocusInd=s.fmRecal.nRowToMeas+s.fmRecal.nTabToMeas+1;
					}
					s.fBeginRecal = 1;
					s.fmRecal.Form_dtTmpRows();
					}
			}
			// Refreshes the sample temporary rows whenever that form exists, whatever form is
			// active.
			if (s.fMeasSamplCreated==1) s.fmMeasSampl.Form_dtTmpRows();
			// Autosaves after each stored reading when enabled.
			if (s.arl.autoSav>0) s.SavTmpFil();
			return 1;
		}

		private void dgEl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			DataGrid.HitTestInfo hti = dgEl.HitTest(e.X, e.Y);
			if (hti.Type == DataGrid.HitTestType.ColumnHeader)
			{
				// Only header clicks select an element. The text box shows rows 0 and 1 of that
				// column joined together.
				profElInd = hti.Column;
				tbElem.Text = s.arl.dtEl.Rows[0][profElInd].ToString() + s.arl.dtEl.Rows[1][profElInd].ToString();
			}
		}

		private void bStart_Click(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			if (!s.serialPort1.IsOpen) return;
			// Column 3, for example, gives "cp 2". It is sent only if "pr" succeeded.
			string cp = "cp " + (profElInd-1).ToString();
			int ret = s.fmComPort.Send("pr", 0);
			if (ret==1) s.fmComPort.Send(cp, 0);
		}

		private void bStop_Click(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			// Does nothing when the port is closed.
			if (s.serialPort1.IsOpen) s.fmComPort.Send("re", 0);
		}

		private void bSpState_Click(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			string msg, msgConnect, msgNoData;
			int ret = -1;
			string[] ans;

			msgConnect = "Connect to the spectrometer";
			// The answer is parsed even when Send failed. The state is shown only when Send
			// returned 1.
			if (s.serialPort1.IsOpen) ret = s.fmComPort.Send("rs 0,1", 2);
			else {MessageBox.Show(msgConnect); return;}
			string ms = s.fmComPort.answer;		// from spectrometer
			char[] sep = {','};
			ans = ms.Split(sep);
			msgNoData = "Can not get the data";
			// The state needs at least ten fields, which are read in fixed order as vacuum,
			// temperatures and supply voltages.
			if (ans.Length<10) {MessageBox.Show(msgNoData); return;}
			msg = "Vacuum: " + ans[0] + 
				"\r\nSpectrometer temp.: " + ans[1] +
				"\r\nMains voltage: " + ans[2] +
				"\r\n-1000 volt: " + ans[3] +
				"\r\nCabinet temp.: " + ans[4] +
				"\r\n+5 volt: " + ans[5] +
				"\r\n+12 volt: " + ans[6] +
				"\r\n-12 volt: " + ans[7] +
				"\r\n+24 volt: " + ans[8] +
				"\r\n-100 volt: " + ans[9];
			if (ret==1) MessageBox.Show(msg); else MessageBox.Show(msgNoData);
		}

		private void adjustCulture()
		{
			// Also sets the error text that GetData shows.
			Text = "Settings of spectrometer ARL";

			dgEl.CaptionText = "Settings of elements";
			dgParam.CaptionText = "Settings of parameters";
			bAddCh.Text = "Add channel";
			bDelCh.Text = "Delete the last channel";
			gbProfil.Text = "Profile";
			lChEl.Text = "Click a column number of the upper table to choice an element";
			lElem.Text = "Profiling element";
			bStop.Text = "Stop";
			bStart.Text = "Start";
			bSpState.Text = "State of spectrometer";
			unker = "Unknown error";
			chbFatig.Text = "Check photometric repeatability by fatigue lamp";
		}

		private void FmARL_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Hiding happens in every case, so the same instance can be shown again.
			if (fClosEnbl==0) e.Cancel = true;
			Visible = false;
		}

		private void chbFatig_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm s=(MainFm)this.Owner;
			// Checked selects light source 0, the fatigue lamp. Unchecked selects source 1.
			if (chbFatig.Checked) s.fmAnProg.anProg.lightSrc = 0;
			else s.fmAnProg.anProg.lightSrc = 1;
		}
	}
}
