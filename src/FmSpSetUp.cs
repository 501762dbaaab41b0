/*
 * Edits the spectrometer setup held in the owner form's spSetUp object, which the handlers reach
 * by casting Owner to MainFm, so the form must be shown with a MainFm owner. On load it binds the
 * command-register table to dgSR, one grid per stored mode table inside the tabs of tcSetMode, and
 * the element table to dgSE. It then copies scalar settings into the port, code, pause and
 * failure-count controls. The context menu adds or removes channel columns and adds, renames or
 * deletes mode tabs, keeping nPagSM, nRowMode and placeBitMode in step with the tabs.
 * Value-changed handlers write each control's value straight back into spSetUp.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

/// <summary>
/// Форма установок параметров спектрометра
/// </summary>
namespace MIROTRO {
public class FmSpSetUp : System.Windows.Forms.Form {
	/// <summary>Число показываемых столбцов в dgSE</summary>
	public const int nVisColDGSE = 8;
	/// <summary>Число строк режима при загрузке формы</summary>
	private int  nRowMode;  
	/// <summary>Массив указателей на объекты типа DataGrid на установку режимов</summary>
	public System.Windows.Forms.DataGrid[]  dgSM;  
	/// <summary>Массив указателей на объекты типа TabPage </summary>
	public System.Windows.Forms.TabPage[]  tabPagSetMode;  //Массив указателей на объекты типа TabPage
	/// <summary>Указатель на объект типа DataGrid на уст. разр. рег. комманд</summary>
	public System.Windows.Forms.DataGrid dgSR;
	/// <summary>Указатель на группу установки параметров порта</summary>
	public System.Windows.Forms.GroupBox gbPort;		//Указатель на группу установки параметров порта
	/// <summary>Элемент управления, отображающий номер порта</summary>
	public System.Windows.Forms.NumericUpDown nudPort;
	/// <summary>Элемент управления, отображающий скорость порта в бодах</summary>
	public System.Windows.Forms.ComboBox cbPort; //Элемент для отображения выбора скорости
	/// <summary>Элемент управления, отображающий слова Номер порта</summary>
	public System.Windows.Forms.Label lNumPort;//Номер порта
	/// <summary>Элемент управления, отображающий слово Скорость</summary>
	public System.Windows.Forms.Label lBaudRat;                    //Скорость
	/// <summary>Указатель на объект типа DataGrid на установку элементов</summary>
	public System.Windows.Forms.DataGrid dgSE;//Указатель на объект типа DataGrid на установку элементов
	/// <summary>Массив вкладок, содержащих режимы</summary>
	public System.Windows.Forms.TabControl tcSetMode; //Массив страниц для внесения параметров режимов
	/// <summary>Указатель на объект ввода названия режима</summary>
	public System.Windows.Forms.TextBox tbModeNam;//Указатель на объект ввода названия режима
	/// <summary>Указатель на группу установки параметров кода регистра</summary>
	public System.Windows.Forms.GroupBox gbCodReg;	//Указатель на группу установки параметров кода регистра
	/// <summary>Радиокнопка прямого кода регистра комманд</summary>
	public System.Windows.Forms.RadioButton rbCodRegDir;			//Радиокнопка прямого кода регистра комманд
	/// <summary>Радиокнопка инверсного кода регистра комманд</summary>
	public System.Windows.Forms.RadioButton rbCodRegInv;            //Радиокнопка инверсного кода регистра комманд
	/// <summary>Пауза или отключение высокого напряжения во время счета</summary>
	public System.Windows.Forms.CheckBox cbPausGen; //Пауза или отключение высокого напряжения во время счета
	private System.Windows.Forms.ContextMenu cmSetUp; //Объявление переменной
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.MenuItem miAddChan; //Объявление переменной
	private System.Windows.Forms.MenuItem miDelChan; //Объявление переменной
	private System.Windows.Forms.MenuItem miSep; //Объявление переменной
	private System.Windows.Forms.MenuItem miAddMod;  //Объявление переменной
	private System.Windows.Forms.MenuItem miNamMod; //Объявление переменной
	private System.Windows.Forms.MenuItem miDelMod; //Объявление переменной
	/// <summary>
	/// Range 0 to 100000, since the minimum is the default 0; changes go to spSetUp.TESTDATA.
	/// </summary>
	public System.Windows.Forms.NumericUpDown nudNulChDat; //Элемент, отображающий значение канала, соответствующего сбою
	private System.Windows.Forms.Label lNulShDat; //Элемент, отображающий наименование лелемента отсчет нулевого канала
	private System.Windows.Forms.CheckBox chbNulChControl;  //Элемент, отображающий надо ли контролировать наличие сбоя
	private System.Windows.Forms.Label lPausTim; //Элемент, отображающий наименование NumericUpDown на установку паузы, дск
	/// <summary>
	/// Range 0 to 10 deciseconds; ReadOnly only blocks typing, so the value is still changed with
	/// the arrows.
	/// </summary>
	public System.Windows.Forms.NumericUpDown nudPausTim; //Элемент, отображающий пауза в dcsecond

	public FmSpSetUp() {
		InitializeComponent();
		}

		
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
	protected override void Dispose( bool disposing ) {
		// Managed components are released only on an explicit Dispose; the base Form then disposes
		// the child controls.
		if( disposing ){
			if (components != null){
				components.Dispose();
				}
			}
		base.Dispose( disposing );
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Grids and up-down controls are put in BeginInit and layout is suspended while properties
		/// are set, then released at the end so the changes apply as a batch; the Russian captions
		/// set here are replaced with English ones in FmSpSetUp_Load.
		/// </summary>
		private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FmSpSetUp ) );
			this.dgSR = new System.Windows.Forms.DataGrid();
			this.gbPort = new System.Windows.Forms.GroupBox();
			this.nudPort = new System.Windows.Forms.NumericUpDown();
			this.cbPort = new System.Windows.Forms.ComboBox();
			this.lNumPort = new System.Windows.Forms.Label();
			this.lBaudRat = new System.Windows.Forms.Label();
			this.dgSE = new System.Windows.Forms.DataGrid();
			this.tcSetMode = new System.Windows.Forms.TabControl();
			this.tbModeNam = new System.Windows.Forms.TextBox();
			this.gbCodReg = new System.Windows.Forms.GroupBox();
			this.rbCodRegInv = new System.Windows.Forms.RadioButton();
			this.rbCodRegDir = new System.Windows.Forms.RadioButton();
			this.cbPausGen = new System.Windows.Forms.CheckBox();
			this.cmSetUp = new System.Windows.Forms.ContextMenu();
			this.miAddChan = new System.Windows.Forms.MenuItem();
			this.miDelChan = new System.Windows.Forms.MenuItem();
			this.miSep = new System.Windows.Forms.MenuItem();
			this.miAddMod = new System.Windows.Forms.MenuItem();
			this.miNamMod = new System.Windows.Forms.MenuItem();
			this.miDelMod = new System.Windows.Forms.MenuItem();
			this.nudNulChDat = new System.Windows.Forms.NumericUpDown();
			this.lNulShDat = new System.Windows.Forms.Label();
			this.chbNulChControl = new System.Windows.Forms.CheckBox();
			this.lPausTim = new System.Windows.Forms.Label();
			this.nudPausTim = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.dgSR)).BeginInit();
			this.gbPort.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgSE)).BeginInit();
			this.gbCodReg.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNulChDat)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPausTim)).BeginInit();
			this.SuspendLayout();
			this.dgSR.AllowNavigation = false;
			this.dgSR.AllowSorting = false;
			this.dgSR.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgSR.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgSR.CaptionText = "Установка разрядов регистра команд";
			this.dgSR.DataMember = "";
			this.dgSR.GridLineColor = System.Drawing.Color.LightSeaGreen;
			this.dgSR.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgSR.Location = new System.Drawing.Point(12, 12);
			this.dgSR.Name = "dgSR";
			this.dgSR.PreferredColumnWidth = 60;
			this.dgSR.Size = new System.Drawing.Size(596, 128);
			this.dgSR.TabIndex = 0;
			this.dgSR.Visible = false;
			this.gbPort.Controls.Add(this.nudPort);
			this.gbPort.Controls.Add(this.cbPort);
			this.gbPort.Controls.Add(this.lNumPort);
			this.gbPort.Controls.Add(this.lBaudRat);
			this.gbPort.Location = new System.Drawing.Point(412, 242);
			this.gbPort.Name = "gbPort";
			this.gbPort.Size = new System.Drawing.Size(195, 99);
			this.gbPort.TabIndex = 1;
			this.gbPort.TabStop = false;
			this.gbPort.Text = "Параметры порта RS 232";
			this.gbPort.Visible = false;
			this.nudPort.BackColor = System.Drawing.Color.White;
			this.nudPort.Location = new System.Drawing.Point(104, 26);
			this.nudPort.Maximum = new System.Decimal(new int[] {
																	20,
																	0,
																	0,
																	0});
			this.nudPort.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.nudPort.Name = "nudPort";
			this.nudPort.ReadOnly = true;
			this.nudPort.Size = new System.Drawing.Size(32, 20);
			this.nudPort.TabIndex = 7;
			this.nudPort.Value = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.nudPort.ValueChanged += new System.EventHandler(this.nudPort_ValueChanged);
			this.cbPort.Items.AddRange(new object[] {
														"9600"});
			this.cbPort.Location = new System.Drawing.Point(80, 62);
			this.cbPort.Name = "cbPort";
			this.cbPort.Size = new System.Drawing.Size(64, 21);
			this.cbPort.TabIndex = 8;
			this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
			this.lNumPort.Location = new System.Drawing.Point(16, 26);
			this.lNumPort.Name = "lNumPort";
			this.lNumPort.Size = new System.Drawing.Size(80, 23);
			this.lNumPort.TabIndex = 9;
			this.lNumPort.Text = "Номер порта";
			this.lBaudRat.Location = new System.Drawing.Point(16, 62);
			this.lBaudRat.Name = "lBaudRat";
			this.lBaudRat.Size = new System.Drawing.Size(56, 23);
			this.lBaudRat.TabIndex = 2;
			this.lBaudRat.Text = "Скорость";
			this.dgSE.AllowNavigation = false;
			this.dgSE.AllowSorting = false;
			this.dgSE.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgSE.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
			this.dgSE.CaptionText = "Установка элементов";
			this.dgSE.DataMember = "";
			this.dgSE.GridLineColor = System.Drawing.Color.LightSeaGreen;
			this.dgSE.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgSE.Location = new System.Drawing.Point(12, 352);
			this.dgSE.Name = "dgSE";
			this.dgSE.PreferredColumnWidth = 60;
			this.dgSE.Size = new System.Drawing.Size(595, 110);
			this.dgSE.TabIndex = 2;
			this.dgSE.Visible = false;
			this.tcSetMode.Location = new System.Drawing.Point(12, 150);
			this.tcSetMode.Name = "tcSetMode";
			this.tcSetMode.SelectedIndex = 0;
			this.tcSetMode.Size = new System.Drawing.Size(360, 191);
			this.tcSetMode.TabIndex = 3;
			this.tcSetMode.Visible = false;
			this.tbModeNam.Location = new System.Drawing.Point(412, 180);
			this.tbModeNam.Name = "tbModeNam";
			this.tbModeNam.Size = new System.Drawing.Size(112, 20);
			this.tbModeNam.TabIndex = 4;
			this.tbModeNam.Text = "Название режима";
			this.tbModeNam.Visible = false;
			this.tbModeNam.TextChanged += new System.EventHandler(this.tbModeNam_TextChang);
			this.tbModeNam.Leave += new System.EventHandler(this.tbModeNam_Leave);
			this.gbCodReg.Controls.Add(this.rbCodRegInv);
			this.gbCodReg.Controls.Add(this.rbCodRegDir);
			this.gbCodReg.Location = new System.Drawing.Point(453, 468);
			this.gbCodReg.Name = "gbCodReg";
			this.gbCodReg.Size = new System.Drawing.Size(144, 68);
			this.gbCodReg.TabIndex = 5;
			this.gbCodReg.TabStop = false;
			this.gbCodReg.Text = "Код регистра команд";
			this.gbCodReg.Visible = false;
			this.rbCodRegInv.Location = new System.Drawing.Point(24, 46);
			this.rbCodRegInv.Name = "rbCodRegInv";
			this.rbCodRegInv.Size = new System.Drawing.Size(104, 24);
			this.rbCodRegInv.TabIndex = 1;
			this.rbCodRegInv.Text = "Инверсный";
			this.rbCodRegDir.Location = new System.Drawing.Point(24, 20);
			this.rbCodRegDir.Name = "rbCodRegDir";
			this.rbCodRegDir.Size = new System.Drawing.Size(104, 24);
			this.rbCodRegDir.TabIndex = 0;
			this.rbCodRegDir.Text = "Прямой";
			this.rbCodRegDir.CheckedChanged += new System.EventHandler(this.rbCodRegDir_CheckedChanged);
			this.cbPausGen.Location = new System.Drawing.Point(12, 504);
			this.cbPausGen.Name = "cbPausGen";
			this.cbPausGen.Size = new System.Drawing.Size(120, 24);
			this.cbPausGen.TabIndex = 6;
			this.cbPausGen.Text = "Пауза генератора";
			this.cbPausGen.Visible = false;
			this.cbPausGen.CheckedChanged += new System.EventHandler(this.cbPausGen_CheckedChanged);
			this.cmSetUp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.miAddChan,
																					this.miDelChan,
																					this.miSep,
																					this.miAddMod,
																					this.miNamMod,
																					this.miDelMod});
			this.miAddChan.Index = 0;
			this.miAddChan.Text = "Добавить канал";
			this.miAddChan.Click += new System.EventHandler(this.miAddChan_Click);
			this.miDelChan.Index = 1;
			this.miDelChan.Text = "Удалить канал";
			this.miDelChan.Click += new System.EventHandler(this.miDelChan_Click);
			this.miSep.Index = 2;
			this.miSep.Text = "-";
			this.miAddMod.Index = 3;
			this.miAddMod.Text = "Добавить режим";
			this.miAddMod.Click += new System.EventHandler(this.miAddMod_Click);
			this.miNamMod.Index = 4;
			this.miNamMod.Text = "Название режима";
			this.miNamMod.Click += new System.EventHandler(this.miNamMod_Click);
			this.miDelMod.Index = 5;
			this.miDelMod.Text = "Удалить режим";
			this.miDelMod.Click += new System.EventHandler(this.miDelMod_Click);
			this.nudNulChDat.Location = new System.Drawing.Point(356, 480);
			this.nudNulChDat.Maximum = new System.Decimal(new int[] {
																		100000,
																		0,
																		0,
																		0});
			this.nudNulChDat.Name = "nudNulChDat";
			this.nudNulChDat.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudNulChDat.Size = new System.Drawing.Size(56, 20);
			this.nudNulChDat.TabIndex = 7;
			this.nudNulChDat.ValueChanged += new System.EventHandler(this.nudNulChDat_ValueChanged);
			this.lNulShDat.Location = new System.Drawing.Point(188, 480);
			this.lNulShDat.Name = "lNulShDat";
			this.lNulShDat.Size = new System.Drawing.Size(160, 16);
			this.lNulShDat.TabIndex = 8;
			this.lNulShDat.Text = "Отсчет контрольного канала";
			this.chbNulChControl.Checked = true;
			this.chbNulChControl.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbNulChControl.Location = new System.Drawing.Point(12, 478);
			this.chbNulChControl.Name = "chbNulChControl";
			this.chbNulChControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chbNulChControl.Size = new System.Drawing.Size(144, 24);
			this.chbNulChControl.TabIndex = 9;
			this.chbNulChControl.Text = "Контролировать сбой";
			this.chbNulChControl.CheckedChanged += new System.EventHandler(this.chbNulChControl_CheckedChanged);
			this.lPausTim.Location = new System.Drawing.Point(188, 512);
			this.lPausTim.Name = "lPausTim";
			this.lPausTim.Size = new System.Drawing.Size(107, 16);
			this.lPausTim.TabIndex = 11;
			this.lPausTim.Text = "Пауза, децисекунд";
			this.nudPausTim.BackColor = System.Drawing.Color.White;
			this.nudPausTim.Location = new System.Drawing.Point(356, 510);
			this.nudPausTim.Maximum = new System.Decimal(new int[] {
																	   10,
																	   0,
																	   0,
																	   0});
			this.nudPausTim.Name = "nudPausTim";
			this.nudPausTim.ReadOnly = true;
			this.nudPausTim.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudPausTim.Size = new System.Drawing.Size(56, 20);
			this.nudPausTim.TabIndex = 10;
			this.nudPausTim.ValueChanged += new System.EventHandler(this.nudPausTim_ValueChanged);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(619, 547);
			this.ContextMenu = this.cmSetUp;
			this.Controls.Add(this.lPausTim);
			this.Controls.Add(this.nudPausTim);
			this.Controls.Add(this.chbNulChControl);
			this.Controls.Add(this.lNulShDat);
			this.Controls.Add(this.nudNulChDat);
			this.Controls.Add(this.cbPausGen);
			this.Controls.Add(this.gbCodReg);
			this.Controls.Add(this.tbModeNam);
			this.Controls.Add(this.tcSetMode);
			this.Controls.Add(this.dgSE);
			this.Controls.Add(this.gbPort);
			this.Controls.Add(this.dgSR);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FmSpSetUp";
			this.Text = "Установка параметров спектрометра";
			this.Load += new System.EventHandler(this.FmSpSetUp_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgSR)).EndInit();
			this.gbPort.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgSE)).EndInit();
			this.gbCodReg.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudNulChDat)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPausTim)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Needs Owner set to the MainFm, and spSetUp's nPagSM, nRowMode and placeBitMode must
		/// agree with its mode tables, which are indexed by them.
		/// </summary>
		private void  FmSpSetUp_Load(object  sender, System.EventArgs  e) {
			MainFm  MF;
			int  pg, nStr;
			MF = (MainFm)Owner;
			dgSR.DataSource=MF.spSetUp.dtSetReg; 
			// Both arrays get maxPagSetMode slots, and only the first nPagSM are filled here;
			// miAddMod_Click fills the next slot, so adding past maxPagSetMode throws
			// IndexOutOfRangeException.
			dgSM=new DataGrid[SpSetUp.maxPagSetMode]; 
			tabPagSetMode=new TabPage[SpSetUp.maxPagSetMode];
			pg=0; 
			Text="Setting of parameters of spectrometer";
			lPausTim.Text="Pause, geciseconds"; chbNulChControl.Text="Control a failure"; lNulShDat.Text="Count of the control channel";
			miNamMod.Text="Mode name"; miDelMod.Text="Delete the mode"; 
			miAddMod.Text="Add the mode"; miDelChan.Text="Delete the channel";
			miAddChan.Text="Add the channel"; cbPausGen.Text="Pause of source"; 
			rbCodRegDir.Text="True"; rbCodRegInv.Text="Inverse"; gbCodReg.Text="Code of the command register";
			dgSE.CaptionText="Setting of the elements"; lBaudRat.Text="Rate"; lNumPort.Text="Port number";
			gbPort.Text="Parameters of port RS 232"; dgSR.CaptionText="Setting of the command register";
			for(pg=0; pg<MF.spSetUp.nPagSM; pg=checked(pg+1)) {
				dgSM[pg]=new DataGrid(); 
				// Height fits the rows plus caption and header: nRowMode 3 gives 17*7-8 = 111
				// pixels; checked arithmetic throws OverflowException instead of wrapping.
				dgSM[pg].Height=checked(17*(MF.spSetUp.nRowMode+4)-8);
				dgSM[pg].Width=250;	dgSM[pg].PreferredColumnWidth=70;
				dgSM[pg].CaptionText="Setting of parameters of mode"; 
				dgSM[pg].AllowSorting=false; 
				dgSM[pg].DataSource=MF.spSetUp.dtSetMode[pg];
				dgSM[pg].AlternatingBackColor=Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
				dgSM[pg].BackColor=Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216)));
				dgSM[pg].GridLineColor=Color.LightSeaGreen;
				// One shared row count applies to every mode page.
				nRowMode=MF.spSetUp.nRowMode;
				// placeBitMode holds zero-based bit positions and dtSetReg column 0 is skipped, so
				// bit 4 takes its name from dtSetReg.Rows[0][5]; each mode table needs at least
				// nRowMode rows.
				if(nRowMode>0) for(nStr=0; nStr<nRowMode; nStr=checked(nStr+1)) 
						MF.spSetUp.dtSetMode[pg].Rows[nStr][0]=
								MF.spSetUp.dtSetReg.Rows[0][checked(1+MF.spSetUp.placeBitMode[nStr])];
				tabPagSetMode[pg]=new TabPage();	
				tabPagSetMode[pg].Text=MF.spSetUp.Text_tabPagSetMode[pg];
				tcSetMode.TabPages.Add(tabPagSetMode[pg]);	
				tabPagSetMode[pg].Controls.Add(dgSM[pg]);
				Controls.Add(tcSetMode);
				}
			sizDGSE();
			dgSE.DataSource=MF.spSetUp.dtSetElem;
			// These assignments fire the changed handlers, which write the values back into
			// spSetUp. cbPort holds only "9600", so indBdRat must be -1 or 0, and numPort must be
			// 1 to 20, or ArgumentOutOfRangeException is thrown.
			cbPort.SelectedIndex=MF.spSetUp.indBdRat;
			nudPort.Value=MF.spSetUp.numPort;
			// invCodReg 0 checks Direct and any other value checks Inverse; fNulChControl is not
			// read, so chbNulChControl opens checked.
			if(MF.spSetUp.invCodReg==0) rbCodRegDir.Checked=true; else rbCodRegInv.Checked=true;
			if(MF.spSetUp.pausGen==1) cbPausGen.Checked=true; else cbPausGen.Checked=false;
			nudPort.Value=MF.spSetUp.numPort; 
			cbPort.SelectedIndex=MF.spSetUp.indBdRat;
			// TESTDATA must lie in 0..100000 and pausTim in 0..10, the up-down ranges.
			nudNulChDat.Value=MF.spSetUp.TESTDATA;
			nudPausTim.Value=MF.spSetUp.pausTim;
			}
			//безопасное выполнение (int1+int2)
			Int32  cInt32(Int32  int1, Int32  int2) {return checked(int1+int2);}

		/// <summary>
		/// Определение значения ширины объекта
		/// </summary> 
		private void  sizDGSE() {
			MainFm  MF;
			MF=(MainFm)Owner;
			// Below nVisColDGSE channels the width is 100 plus 60 per channel, e.g. 5 channels
			// give 400; from 8 on it is capped at 596.
			if(MF.spSetUp.elColMax < nVisColDGSE) dgSE.Width=100+MF.spSetUp.elColMax*60;
					else dgSE.Width=596;
			// At exactly 8 the width becomes 580, the same as 100+8*60.
			if(MF.spSetUp.elColMax==nVisColDGSE) dgSE.Width-=16;
			}

		/// <summary>
		/// Дабавление канала
		/// </summary> 
		private void  miAddChan_Click(object  sender, System.EventArgs  e) {
			MainFm  MF;
			int  iRow;
			MF=(MainFm)Owner;
			if(!dgSE.Visible) return;
			// The table must hold column 0 plus elColMax channel columns. With elColMax 5, the new
			// column is named "5" and lands at index 6; elColMax becomes 6, and rows 0 to 2 of
			// column 6 get a blank, so fewer than three rows throws IndexOutOfRangeException.
			MF.spSetUp.dtSetElem.Columns.Add(new DataColumn(MF.spSetUp.elColMax.ToString(),typeof(string)));
			MF.spSetUp.elColMax++;
			for(iRow=0; iRow<3; iRow=cInt32(iRow,1)) MF.spSetUp.dtSetElem.Rows[iRow][MF.spSetUp.elColMax]=" ";
			sizDGSE();
			}

		/// <summary>
		///Удаление канала
		/// </summary> 
		private void  miDelChan_Click(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			// At least one channel always stays; the ElCols entry at index elColMax is removed
			// before the count drops and the grid is resized.
			if(MF.spSetUp.elColMax>1 && dgSE.Visible) {
				MF.spSetUp.ElCols.RemoveAt(MF.spSetUp.elColMax);
				MF.spSetUp.elColMax--;
				sizDGSE();
				}
			}

		/// <summary>
		/// Добавление режимов
		/// </summary> 
		private void  miAddMod_Click(object  sender, System.EventArgs  e) {
			MainFm  MF;
			int  pg, nStr, iCol , bitR;
			MF=(MainFm)Owner; pg=MF.spSetUp.nPagSM;
			if(!tcSetMode.Visible) return;
			// Commits pending grid edits in dtSetReg before its Modes row is read.
			MF.spSetUp.dtSetReg.AcceptChanges();
			MF.spSetUp.modeBitCnt=0; bitR=1;
			// Counts cells equal to "1" in row 4, columns 1 to 8; each cell marks a register bit
			// used by modes.
			while(bitR<=8) {
				if(MF.spSetUp.dtSetReg.Rows[4][bitR].ToString()=="1") MF.spSetUp.modeBitCnt=++MF.spSetUp.modeBitCnt;
				bitR++;
			}
			if(MF.spSetUp.modeBitCnt == 0){
				MessageBox.Show("Set units in the row Modes of the top table");
				}
			else{
					tabPagSetMode[pg]=new TabPage(); dgSM[pg]=new DataGrid();
					// Same height formula as on load, e.g. 2 mode bits give 17*6-8 = 94.
					dgSM[pg].Height=checked(17*(MF.spSetUp.modeBitCnt+4)-8);
					dgSM[pg].Width=250;	dgSM[pg].PreferredColumnWidth=70;
					dgSM[pg].CaptionText="Setting of parameters of the mode";
					MF.spSetUp.dtSetMode[pg]=new DataTable();
					dgSM[pg].DataSource=MF.spSetUp.dtSetMode[pg];
					MF.spSetUp.dtSetMode[pg].Columns.Add(new DataColumn("Function", typeof(string)));
					MF.spSetUp.dtSetMode[pg].Columns.Add(new DataColumn("Prespark", typeof(string)));
					MF.spSetUp.dtSetMode[pg].Columns.Add(new DataColumn("Integration", typeof(string)));
					// nRowMode and placeBitMode are rebuilt for this mode, and every page uses
					// them on the next load.
					MF.spSetUp.nRowMode=0;
					if(MF.spSetUp.modeBitCnt>0) {
						bitR=1; 
						while(bitR<=8) {
							// Marks in columns 2 and 5 give placeBitMode {1, 4} and two rows whose
							// Function cells take the names in row 0, columns 2 and 5.
							if(MF.spSetUp.dtSetReg.Rows[4][bitR].ToString()=="1") {
								MF.spSetUp.placeBitMode[MF.spSetUp.nRowMode]=checked(bitR-1);
								MF.spSetUp.dtSetMode[pg].Rows.Add(new string[3]);
								MF.spSetUp.dtSetMode[pg].Rows[MF.spSetUp.nRowMode][0]
								=MF.spSetUp.dtSetReg.Rows[0][bitR];
								MF.spSetUp.nRowMode=++MF.spSetUp.nRowMode;
							   };
							bitR++;
						}
					   };
					for (iCol=1; iCol<=2; iCol=cInt32(iCol,1))
					 for (nStr=0; nStr<MF.spSetUp.modeBitCnt; nStr=cInt32(nStr,1))
									MF.spSetUp.dtSetMode[pg].Rows[nStr][iCol]=" ";
					// No caption is set here; miNamMod_Click and tbModeNam_TextChang set both the
					// tab text and Text_tabPagSetMode.
					tcSetMode.TabPages.Add(tabPagSetMode[pg]);	
					tabPagSetMode[pg].Controls.Add(dgSM[pg]);
					Controls.Add(tcSetMode);
					MF.spSetUp.nPagSM=++MF.spSetUp.nPagSM;
				}
			}

		/// <summary>
		/// Установка названия вкладки
		/// </summary> 
		private void  miNamMod_Click(object  sender, System.EventArgs  e) {
			if(tcSetMode.TabCount > 0){
				// If this text differs from the box's current text, tbModeNam_TextChang fires and
				// renames the selected tab to it at once; the TabCount check ensures a tab exists
				// to rename.
				tbModeNam.Text="Mode name";
				tbModeNam.Visible=true; tbModeNam.Focus();
				gbCodReg.Visible=false;
				}
		}

		/// <summary>
		/// Удаление соответствующей вкладки
		/// </summary> 
		private void  miDelMod_Click(object  sender, System.EventArgs  e) {
			MainFm  MF;
			int  pg;
			MF=(MainFm)Owner;
			if(tcSetMode.SelectedIndex < 0) return;
			pg=tcSetMode.SelectedIndex;
			tcSetMode.TabPages.RemoveAt(tcSetMode.SelectedIndex);
			// E.g. with three modes and the first one deleted, nPagSM becomes 2 and slots 1 and 2
			// move to 0 and 1.
			MF.spSetUp.nPagSM--;
			// The later modes move down one slot, so each tab keeps its stored table and name.
			for(; pg<MF.spSetUp.nPagSM; pg++) {
				MF.spSetUp.dtSetMode[pg]=MF.spSetUp.dtSetMode[pg+1];
				MF.spSetUp.Text_tabPagSetMode[pg]=MF.spSetUp.Text_tabPagSetMode[pg+1];
				}
			}

		/// <summary>
		/// Удаление tbModeNam при потере им фокуса
		/// </summary> 
		private void  tbModeNam_Leave(object  sender, System.EventArgs  e) {
			// gbCodReg, hidden by miNamMod_Click, stays hidden while the port group is shown.
			tbModeNam.Visible=false;
			if(gbPort.Visible) gbCodReg.Visible=false;
			}
	
		/// <summary>
		/// Установка названия выбранной вкладки
		/// </summary> 
		private void  tbModeNam_TextChang(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			// The tab text and the stored name at the same index change together, which relies on
			// tab order matching slot order.
			this.tcSetMode.SelectedTab.Text=tbModeNam.Text;
			MF.spSetUp.Text_tabPagSetMode[tcSetMode.SelectedIndex]=tbModeNam.Text;
		}

		private void  cbPausGen_CheckedChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			if(cbPausGen.Checked) MF.spSetUp.pausGen=1;
			else MF.spSetUp.pausGen=0;
			}

		/// <summary>
		/// Only Direct is subscribed; both buttons share gbCodReg, so choosing Inverse unchecks
		/// Direct, which fires this handler and stores 1.
		/// </summary>
		private void  rbCodRegDir_CheckedChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			if(rbCodRegDir.Checked) MF.spSetUp.invCodReg=0;else MF.spSetUp.invCodReg=1;
			}

		private void  nudPort_ValueChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			MF.spSetUp.numPort=nudPort.Value;
			}

		private void  cbPort_SelectedIndexChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			MF.spSetUp.indBdRat=cbPort.SelectedIndex;
			// Converts the item text, e.g. "9600" gives 9600; with no selection SelectedItem is
			// null and Convert.ToDecimal returns 0.
			MF.spSetUp.baudrate=System.Convert.ToDecimal(cbPort.SelectedItem);
			}

		private void  chbNulChControl_CheckedChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			if(chbNulChControl.Checked) MF.spSetUp.fNulChControl=1;
			else MF.spSetUp.fNulChControl=0;
			}

		private void  nudNulChDat_ValueChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			MF.spSetUp.TESTDATA=nudNulChDat.Value;
			}

		private void  nudPausTim_ValueChanged(object  sender, System.EventArgs  e) {
			MainFm  MF;
			MF=(MainFm)Owner;
			MF.spSetUp.pausTim=nudPausTim.Value;
			}

		}
	}
