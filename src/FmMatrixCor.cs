/*
 * A settings window for autosearch that keeps no values of its own: every handler casts Owner to
 * MainFm and writes straight into fm0.fmMet, fm0.fmMeasAP or fm0.fmAnProg.anProg. On Load,
 * fmMatrixCor_Fill resets defaults for every element and copies the current element's values into
 * the text boxes. Setting those texts fires the TextChanged handlers, which parse the text and
 * write it back, so display and storage go through the same path. Per-element arrays are indexed
 * by fm0.curElInd, while Ctrl+Enter in three boxes copies one value to all nEl elements. Owner
 * must be a MainFm before Load and before any handler runs.
 */
namespace MIROTRO
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Форма для задания критериев автопоиска
	/// </summary>
	public class FmMatrixCor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbCrit;			//Критерий добавления эталонов
		private System.Windows.Forms.CheckBox chbCrOrdDisp;
		private System.Windows.Forms.GroupBox gbSearch;			//Поиск эталонов
		public System.Windows.Forms.RadioButton rbSchAllEls;
		public System.Windows.Forms.RadioButton rbSchEl;
		public System.Windows.Forms.RadioButton rbSchPowNumEl;
		/// <summary>
		/// Kept invisible; Enter in the three criterion boxes calls Focus on it.
		/// </summary>
		public System.Windows.Forms.ListBox lbDispers;
		public System.Windows.Forms.TextBox tbInflec;
		private System.Windows.Forms.Label lOne;
		private System.Windows.Forms.CheckBox chbCrDisp;
		private System.Windows.Forms.CheckBox chbCritInflec;
		public System.Windows.Forms.TextBox tbCrDisp;
		public System.Windows.Forms.TextBox tbCrOrdDisp;
		public System.Windows.Forms.TextBox tbCrInflec;
		private System.Windows.Forms.Button bResetEfs;
		private System.Windows.Forms.CheckBox chbSelElComp;
		private System.Windows.Forms.GroupBox gbChLin;
		private System.Windows.Forms.CheckBox chbSelElAn;
		private System.Windows.Forms.GroupBox gbDelPnts;			//Исключения эталонов
		private System.Windows.Forms.CheckBox chbCutEndsEnabl;
		private System.Windows.Forms.CheckBox chbDelPntsEnabl;
		private System.Windows.Forms.GroupBox gbInflec;             //Перегиб
		private System.Windows.Forms.CheckBox chbMaxInflec;
		public System.Windows.Forms.TextBox tbMaxInflec;
		private System.Windows.Forms.Label lPerc;
		public System.Windows.Forms.TextBox tbMinDevWch;
		private System.Windows.Forms.Label lWatchDev;
		private System.Windows.Forms.Label lContrRet;
		private System.Windows.Forms.Label lPercContRet;
		private System.Windows.Forms.Label lTo;
		public System.Windows.Forms.TextBox tbMaxContRet;
		public System.Windows.Forms.TextBox tbMinContRet;
		private System.Windows.Forms.Label lDelIfMore;
		private System.Windows.Forms.Label lPercDelIfMor;
		public System.Windows.Forms.TextBox tbDelIfMor;
		public System.Windows.Forms.CheckBox chbNotShGraph;
		private System.Windows.Forms.Label lPercCrDisp;
		/// <summary>
		/// Stays null unless the designer adds components, which is why Dispose checks it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public FmMatrixCor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the component container only on an explicit dispose (disposing true), then lets
		/// the base Form release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Each Checked = true is set before its CheckedChanged handler is attached, so none of
		/// those handlers, all of which dereference Owner, run during construction.
		/// </summary>
		private void InitializeComponent()
		{
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FmMatrixCor));
         this.gbCrit = new System.Windows.Forms.GroupBox();
         this.lPercCrDisp = new System.Windows.Forms.Label();
         this.tbCrDisp = new System.Windows.Forms.TextBox();
         this.tbCrOrdDisp = new System.Windows.Forms.TextBox();
         this.chbCrDisp = new System.Windows.Forms.CheckBox();
         this.lOne = new System.Windows.Forms.Label();
         this.chbCrOrdDisp = new System.Windows.Forms.CheckBox();
         this.gbSearch = new System.Windows.Forms.GroupBox();
         this.rbSchAllEls = new System.Windows.Forms.RadioButton();
         this.rbSchEl = new System.Windows.Forms.RadioButton();
         this.rbSchPowNumEl = new System.Windows.Forms.RadioButton();
         this.lbDispers = new System.Windows.Forms.ListBox();
         this.tbInflec = new System.Windows.Forms.TextBox();
         this.chbCritInflec = new System.Windows.Forms.CheckBox();
         this.tbCrInflec = new System.Windows.Forms.TextBox();
         this.bResetEfs = new System.Windows.Forms.Button();
         this.chbSelElComp = new System.Windows.Forms.CheckBox();
         this.gbChLin = new System.Windows.Forms.GroupBox();
         this.chbSelElAn = new System.Windows.Forms.CheckBox();
         this.gbDelPnts = new System.Windows.Forms.GroupBox();
         this.lDelIfMore = new System.Windows.Forms.Label();
         this.lPercDelIfMor = new System.Windows.Forms.Label();
         this.lPercContRet = new System.Windows.Forms.Label();
         this.tbDelIfMor = new System.Windows.Forms.TextBox();
         this.lWatchDev = new System.Windows.Forms.Label();
         this.lPerc = new System.Windows.Forms.Label();
         this.lTo = new System.Windows.Forms.Label();
         this.tbMinDevWch = new System.Windows.Forms.TextBox();
         this.chbCutEndsEnabl = new System.Windows.Forms.CheckBox();
         this.tbMaxContRet = new System.Windows.Forms.TextBox();
         this.chbDelPntsEnabl = new System.Windows.Forms.CheckBox();
         this.lContrRet = new System.Windows.Forms.Label();
         this.tbMinContRet = new System.Windows.Forms.TextBox();
         this.gbInflec = new System.Windows.Forms.GroupBox();
         this.tbMaxInflec = new System.Windows.Forms.TextBox();
         this.chbMaxInflec = new System.Windows.Forms.CheckBox();
         this.chbNotShGraph = new System.Windows.Forms.CheckBox();
         this.gbCrit.SuspendLayout();
         this.gbSearch.SuspendLayout();
         this.gbChLin.SuspendLayout();
         this.gbDelPnts.SuspendLayout();
         this.gbInflec.SuspendLayout();
         this.SuspendLayout();
         // 
         // gbCrit
         // 
         this.gbCrit.Controls.Add(this.lPercCrDisp);
         this.gbCrit.Controls.Add(this.tbCrDisp);
         this.gbCrit.Controls.Add(this.tbCrOrdDisp);
         this.gbCrit.Controls.Add(this.chbCrDisp);
         this.gbCrit.Controls.Add(this.lOne);
         this.gbCrit.Controls.Add(this.chbCrOrdDisp);
         this.gbCrit.Location = new System.Drawing.Point(4, 183);
         this.gbCrit.Name = "gbCrit";
         this.gbCrit.Size = new System.Drawing.Size(241, 69);
         this.gbCrit.TabIndex = 14;
         this.gbCrit.TabStop = false;
         this.gbCrit.Text = "Критерий добавления элемента";
         // 
         // lPercCrDisp
         // 
         this.lPercCrDisp.AutoSize = true;
         this.lPercCrDisp.Location = new System.Drawing.Point(214, 44);
         this.lPercCrDisp.Name = "lPercCrDisp";
         this.lPercCrDisp.Size = new System.Drawing.Size(15, 13);
         this.lPercCrDisp.TabIndex = 23;
         this.lPercCrDisp.Text = "%";
         // 
         // tbCrDisp
         // 
         this.tbCrDisp.Location = new System.Drawing.Point(170, 41);
         this.tbCrDisp.Name = "tbCrDisp";
         this.tbCrDisp.Size = new System.Drawing.Size(30, 20);
         this.tbCrDisp.TabIndex = 14;
         this.tbCrDisp.TextChanged += new System.EventHandler(this.tbCrDisp_TextChanged);
         this.tbCrDisp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCrDisp_KeyDown);
         // 
         // tbCrOrdDisp
         // 
         this.tbCrOrdDisp.Location = new System.Drawing.Point(170, 17);
         this.tbCrOrdDisp.Name = "tbCrOrdDisp";
         this.tbCrOrdDisp.Size = new System.Drawing.Size(30, 20);
         this.tbCrOrdDisp.TabIndex = 13;
         this.tbCrOrdDisp.TextChanged += new System.EventHandler(this.tbCrOrdDisp_TextChanged);
         this.tbCrOrdDisp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCrOrdDisp_KeyDown);
         // 
         // chbCrDisp
         // 
         this.chbCrDisp.AutoSize = true;
         this.chbCrDisp.Checked = true;
         this.chbCrDisp.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbCrDisp.Location = new System.Drawing.Point(6, 41);
         this.chbCrDisp.Name = "chbCrDisp";
         this.chbCrDisp.Size = new System.Drawing.Size(134, 17);
         this.chbCrDisp.TabIndex = 12;
         this.chbCrDisp.Text = "Пока ошибка больше";
         this.chbCrDisp.UseVisualStyleBackColor = true;
         this.chbCrDisp.CheckedChanged += new System.EventHandler(this.chbCrDisp_CheckedChanged);
         // 
         // lOne
         // 
         this.lOne.AutoSize = true;
         this.lOne.Location = new System.Drawing.Point(206, 23);
         this.lOne.Name = "lOne";
         this.lOne.Size = new System.Drawing.Size(25, 13);
         this.lOne.TabIndex = 11;
         this.lOne.Text = "раз";
         // 
         // chbCrOrdDisp
         // 
         this.chbCrOrdDisp.AutoSize = true;
         this.chbCrOrdDisp.Checked = true;
         this.chbCrOrdDisp.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbCrOrdDisp.Location = new System.Drawing.Point(6, 19);
         this.chbCrOrdDisp.Name = "chbCrOrdDisp";
         this.chbCrOrdDisp.Size = new System.Drawing.Size(137, 17);
         this.chbCrOrdDisp.TabIndex = 0;
         this.chbCrOrdDisp.Text = "По падению ошибки в";
         this.chbCrOrdDisp.UseVisualStyleBackColor = true;
         this.chbCrOrdDisp.CheckedChanged += new System.EventHandler(this.chbCrOrdDisp_CheckedChanged);
         // 
         // gbSearch
         // 
         this.gbSearch.Controls.Add(this.rbSchAllEls);
         this.gbSearch.Controls.Add(this.rbSchEl);
         this.gbSearch.Controls.Add(this.rbSchPowNumEl);
         this.gbSearch.Location = new System.Drawing.Point(4, 12);
         this.gbSearch.Name = "gbSearch";
         this.gbSearch.Size = new System.Drawing.Size(241, 90);
         this.gbSearch.TabIndex = 13;
         this.gbSearch.TabStop = false;
         this.gbSearch.Text = "Поиск влияющих элементов";
         // 
         // rbSchAllEls
         // 
         this.rbSchAllEls.AutoSize = true;
         this.rbSchAllEls.Checked = true;
         this.rbSchAllEls.Location = new System.Drawing.Point(7, 65);
         this.rbSchAllEls.Name = "rbSchAllEls";
         this.rbSchAllEls.Size = new System.Drawing.Size(154, 17);
         this.rbSchAllEls.TabIndex = 2;
         this.rbSchAllEls.TabStop = true;
         this.rbSchAllEls.Text = "Всех для всех элементов";
         this.rbSchAllEls.UseVisualStyleBackColor = true;
         this.rbSchAllEls.CheckedChanged += new System.EventHandler(this.rbSchAllEls_CheckedChanged);
         // 
         // rbSchEl
         // 
         this.rbSchEl.AutoSize = true;
         this.rbSchEl.Location = new System.Drawing.Point(7, 42);
         this.rbSchEl.Name = "rbSchEl";
         this.rbSchEl.Size = new System.Drawing.Size(183, 17);
         this.rbSchEl.TabIndex = 1;
         this.rbSchEl.Text = "Всех для указанного элемента";
         this.rbSchEl.UseVisualStyleBackColor = true;
         this.rbSchEl.CheckedChanged += new System.EventHandler(this.rbSchEl_CheckedChanged);
         // 
         // rbSchPowNumEl
         // 
         this.rbSchPowNumEl.AutoSize = true;
         this.rbSchPowNumEl.Location = new System.Drawing.Point(7, 19);
         this.rbSchPowNumEl.Name = "rbSchPowNumEl";
         this.rbSchPowNumEl.Size = new System.Drawing.Size(210, 17);
         this.rbSchPowNumEl.TabIndex = 0;
         this.rbSchPowNumEl.Text = "По степени и количеству элементов";
         this.rbSchPowNumEl.UseVisualStyleBackColor = true;
         this.rbSchPowNumEl.CheckedChanged += new System.EventHandler(this.rbSchPowNumEl_CheckedChanged);
         // 
         // lbDispers
         // 
         this.lbDispers.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.lbDispers.HorizontalScrollbar = true;
         this.lbDispers.ItemHeight = 15;
         this.lbDispers.Location = new System.Drawing.Point(2, 563);
         this.lbDispers.Name = "lbDispers";
         this.lbDispers.Size = new System.Drawing.Size(238, 94);
         this.lbDispers.TabIndex = 12;
         this.lbDispers.Visible = false;
         // 
         // tbInflec
         // 
         this.tbInflec.Location = new System.Drawing.Point(168, 19);
         this.tbInflec.Name = "tbInflec";
         this.tbInflec.ReadOnly = true;
         this.tbInflec.Size = new System.Drawing.Size(68, 20);
         this.tbInflec.TabIndex = 9;
         // 
         // chbCritInflec
         // 
         this.chbCritInflec.AutoSize = true;
         this.chbCritInflec.Checked = true;
         this.chbCritInflec.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbCritInflec.Location = new System.Drawing.Point(6, 19);
         this.chbCritInflec.Name = "chbCritInflec";
         this.chbCritInflec.Size = new System.Drawing.Size(124, 17);
         this.chbCritInflec.TabIndex = 15;
         this.chbCritInflec.Text = "Критерий перегиба";
         this.chbCritInflec.UseVisualStyleBackColor = true;
         this.chbCritInflec.CheckedChanged += new System.EventHandler(this.chbCritInflec_CheckedChanged);
         // 
         // tbCrInflec
         // 
         this.tbCrInflec.Location = new System.Drawing.Point(130, 19);
         this.tbCrInflec.Name = "tbCrInflec";
         this.tbCrInflec.Size = new System.Drawing.Size(31, 20);
         this.tbCrInflec.TabIndex = 16;
         this.tbCrInflec.TextChanged += new System.EventHandler(this.tbCrInflec_TextChanged);
         this.tbCrInflec.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCrInflec_KeyDown);
         // 
         // bResetEfs
         // 
         this.bResetEfs.BackColor = System.Drawing.SystemColors.Control;
         this.bResetEfs.ForeColor = System.Drawing.SystemColors.WindowText;
         this.bResetEfs.Location = new System.Drawing.Point(4, 518);
         this.bResetEfs.Name = "bResetEfs";
         this.bResetEfs.Size = new System.Drawing.Size(124, 22);
         this.bResetEfs.TabIndex = 17;
         this.bResetEfs.Text = "Сброс влияний";
         this.bResetEfs.UseVisualStyleBackColor = false;
         this.bResetEfs.Click += new System.EventHandler(this.bResetEfs_Click);
         // 
         // chbSelElComp
         // 
         this.chbSelElComp.AutoSize = true;
         this.chbSelElComp.Checked = true;
         this.chbSelElComp.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbSelElComp.Location = new System.Drawing.Point(6, 21);
         this.chbSelElComp.Name = "chbSelElComp";
         this.chbSelElComp.Size = new System.Drawing.Size(160, 17);
         this.chbSelElComp.TabIndex = 18;
         this.chbSelElComp.Text = "Выбрать линии сравнения";
         this.chbSelElComp.UseVisualStyleBackColor = true;
         this.chbSelElComp.CheckedChanged += new System.EventHandler(this.chbSelElComp_CheckedChanged);
         // 
         // gbChLin
         // 
         this.gbChLin.Controls.Add(this.chbSelElAn);
         this.gbChLin.Controls.Add(this.chbSelElComp);
         this.gbChLin.Location = new System.Drawing.Point(4, 108);
         this.gbChLin.Name = "gbChLin";
         this.gbChLin.Size = new System.Drawing.Size(241, 69);
         this.gbChLin.TabIndex = 19;
         this.gbChLin.TabStop = false;
         this.gbChLin.Text = "Выбор линий";
         // 
         // chbSelElAn
         // 
         this.chbSelElAn.AutoSize = true;
         this.chbSelElAn.Checked = true;
         this.chbSelElAn.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbSelElAn.Location = new System.Drawing.Point(6, 44);
         this.chbSelElAn.Name = "chbSelElAn";
         this.chbSelElAn.Size = new System.Drawing.Size(223, 17);
         this.chbSelElAn.TabIndex = 19;
         this.chbSelElAn.Text = "Выбрать единые аналитические линии";
         this.chbSelElAn.UseVisualStyleBackColor = true;
         this.chbSelElAn.CheckedChanged += new System.EventHandler(this.chbSelElAn_CheckedChanged);
         // 
         // gbDelPnts
         // 
         this.gbDelPnts.Controls.Add(this.lDelIfMore);
         this.gbDelPnts.Controls.Add(this.lPercDelIfMor);
         this.gbDelPnts.Controls.Add(this.lPercContRet);
         this.gbDelPnts.Controls.Add(this.tbDelIfMor);
         this.gbDelPnts.Controls.Add(this.lWatchDev);
         this.gbDelPnts.Controls.Add(this.lPerc);
         this.gbDelPnts.Controls.Add(this.lTo);
         this.gbDelPnts.Controls.Add(this.tbMinDevWch);
         this.gbDelPnts.Controls.Add(this.chbCutEndsEnabl);
         this.gbDelPnts.Controls.Add(this.tbMaxContRet);
         this.gbDelPnts.Controls.Add(this.chbDelPntsEnabl);
         this.gbDelPnts.Controls.Add(this.lContrRet);
         this.gbDelPnts.Controls.Add(this.tbMinContRet);
         this.gbDelPnts.Location = new System.Drawing.Point(4, 333);
         this.gbDelPnts.Name = "gbDelPnts";
         this.gbDelPnts.Size = new System.Drawing.Size(241, 148);
         this.gbDelPnts.TabIndex = 20;
         this.gbDelPnts.TabStop = false;
         this.gbDelPnts.Text = "Исключение эталонов из анализа";
         // 
         // lDelIfMore
         // 
         this.lDelIfMore.AutoSize = true;
         this.lDelIfMore.Location = new System.Drawing.Point(3, 97);
         this.lDelIfMore.Name = "lDelIfMore";
         this.lDelIfMore.Size = new System.Drawing.Size(159, 13);
         this.lDelIfMore.TabIndex = 26;
         this.lDelIfMore.Text = "Исключать, если СКО больше";
         // 
         // lPercDelIfMor
         // 
         this.lPercDelIfMor.AutoSize = true;
         this.lPercDelIfMor.Location = new System.Drawing.Point(223, 97);
         this.lPercDelIfMor.Name = "lPercDelIfMor";
         this.lPercDelIfMor.Size = new System.Drawing.Size(15, 13);
         this.lPercDelIfMor.TabIndex = 25;
         this.lPercDelIfMor.Text = "%";
         // 
         // lPercContRet
         // 
         this.lPercContRet.AutoSize = true;
         this.lPercContRet.Location = new System.Drawing.Point(221, 122);
         this.lPercContRet.Name = "lPercContRet";
         this.lPercContRet.Size = new System.Drawing.Size(15, 13);
         this.lPercContRet.TabIndex = 28;
         this.lPercContRet.Text = "%";
         // 
         // tbDelIfMor
         // 
         this.tbDelIfMor.Location = new System.Drawing.Point(186, 94);
         this.tbDelIfMor.Name = "tbDelIfMor";
         this.tbDelIfMor.Size = new System.Drawing.Size(31, 20);
         this.tbDelIfMor.TabIndex = 24;
         this.tbDelIfMor.TextChanged += new System.EventHandler(this.tbDelIfMor_TextChanged);
         // 
         // lWatchDev
         // 
         this.lWatchDev.AutoSize = true;
         this.lWatchDev.Location = new System.Drawing.Point(3, 73);
         this.lWatchDev.Name = "lWatchDev";
         this.lWatchDev.Size = new System.Drawing.Size(178, 13);
         this.lWatchDev.TabIndex = 23;
         this.lWatchDev.Text = "Отслеживать отклонения больше";
         // 
         // lPerc
         // 
         this.lPerc.AutoSize = true;
         this.lPerc.Location = new System.Drawing.Point(220, 73);
         this.lPerc.Name = "lPerc";
         this.lPerc.Size = new System.Drawing.Size(15, 13);
         this.lPerc.TabIndex = 22;
         this.lPerc.Text = "%";
         // 
         // lTo
         // 
         this.lTo.AutoSize = true;
         this.lTo.Location = new System.Drawing.Point(165, 122);
         this.lTo.Name = "lTo";
         this.lTo.Size = new System.Drawing.Size(19, 13);
         this.lTo.TabIndex = 27;
         this.lTo.Text = "до";
         // 
         // tbMinDevWch
         // 
         this.tbMinDevWch.Location = new System.Drawing.Point(186, 70);
         this.tbMinDevWch.Name = "tbMinDevWch";
         this.tbMinDevWch.Size = new System.Drawing.Size(31, 20);
         this.tbMinDevWch.TabIndex = 21;
         this.tbMinDevWch.TextChanged += new System.EventHandler(this.tbMinDevWch_TextChanged);
         // 
         // chbCutEndsEnabl
         // 
         this.chbCutEndsEnabl.AutoSize = true;
         this.chbCutEndsEnabl.Checked = true;
         this.chbCutEndsEnabl.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbCutEndsEnabl.Location = new System.Drawing.Point(6, 44);
         this.chbCutEndsEnabl.Name = "chbCutEndsEnabl";
         this.chbCutEndsEnabl.Size = new System.Drawing.Size(178, 17);
         this.chbCutEndsEnabl.TabIndex = 19;
         this.chbCutEndsEnabl.Text = "Разрешить обрезание концов";
         this.chbCutEndsEnabl.UseVisualStyleBackColor = true;
         this.chbCutEndsEnabl.CheckedChanged += new System.EventHandler(this.chbCutEndsEnabl_CheckedChanged);
         // 
         // tbMaxContRet
         // 
         this.tbMaxContRet.Location = new System.Drawing.Point(187, 119);
         this.tbMaxContRet.Name = "tbMaxContRet";
         this.tbMaxContRet.Size = new System.Drawing.Size(31, 20);
         this.tbMaxContRet.TabIndex = 26;
         this.tbMaxContRet.TextChanged += new System.EventHandler(this.tbMaxContRet_TextChanged);
         // 
         // chbDelPntsEnabl
         // 
         this.chbDelPntsEnabl.AutoSize = true;
         this.chbDelPntsEnabl.Checked = true;
         this.chbDelPntsEnabl.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbDelPntsEnabl.Location = new System.Drawing.Point(6, 21);
         this.chbDelPntsEnabl.Name = "chbDelPntsEnabl";
         this.chbDelPntsEnabl.Size = new System.Drawing.Size(146, 17);
         this.chbDelPntsEnabl.TabIndex = 18;
         this.chbDelPntsEnabl.Text = "Разрешить исключения";
         this.chbDelPntsEnabl.UseVisualStyleBackColor = true;
         this.chbDelPntsEnabl.CheckedChanged += new System.EventHandler(this.chbDelPntsEnabl_CheckedChanged);
         // 
         // lContrRet
         // 
         this.lContrRet.AutoSize = true;
         this.lContrRet.Location = new System.Drawing.Point(3, 122);
         this.lContrRet.Name = "lContrRet";
         this.lContrRet.Size = new System.Drawing.Size(119, 13);
         this.lContrRet.TabIndex = 24;
         this.lContrRet.Text = "Контроль возврата от";
         // 
         // tbMinContRet
         // 
         this.tbMinContRet.Location = new System.Drawing.Point(128, 119);
         this.tbMinContRet.Name = "tbMinContRet";
         this.tbMinContRet.Size = new System.Drawing.Size(31, 20);
         this.tbMinContRet.TabIndex = 25;
         this.tbMinContRet.TextChanged += new System.EventHandler(this.tbMinContRet_TextChanged);
         // 
         // gbInflec
         // 
         this.gbInflec.Controls.Add(this.tbMaxInflec);
         this.gbInflec.Controls.Add(this.chbMaxInflec);
         this.gbInflec.Controls.Add(this.chbCritInflec);
         this.gbInflec.Controls.Add(this.tbInflec);
         this.gbInflec.Controls.Add(this.tbCrInflec);
         this.gbInflec.Location = new System.Drawing.Point(4, 258);
         this.gbInflec.Name = "gbInflec";
         this.gbInflec.Size = new System.Drawing.Size(241, 69);
         this.gbInflec.TabIndex = 21;
         this.gbInflec.TabStop = false;
         this.gbInflec.Text = "Перегиб графиков";
         // 
         // tbMaxInflec
         // 
         this.tbMaxInflec.Location = new System.Drawing.Point(168, 43);
         this.tbMaxInflec.Name = "tbMaxInflec";
         this.tbMaxInflec.Size = new System.Drawing.Size(68, 20);
         this.tbMaxInflec.TabIndex = 20;
         this.tbMaxInflec.TextChanged += new System.EventHandler(this.tbMaxInflec_TextChanged);
         // 
         // chbMaxInflec
         // 
         this.chbMaxInflec.AutoSize = true;
         this.chbMaxInflec.Checked = true;
         this.chbMaxInflec.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbMaxInflec.Location = new System.Drawing.Point(6, 44);
         this.chbMaxInflec.Name = "chbMaxInflec";
         this.chbMaxInflec.Size = new System.Drawing.Size(152, 17);
         this.chbMaxInflec.TabIndex = 19;
         this.chbMaxInflec.Text = "Максимальный перегиб ";
         this.chbMaxInflec.UseVisualStyleBackColor = true;
         this.chbMaxInflec.CheckedChanged += new System.EventHandler(this.chbMaxInflec_CheckedChanged);
         // 
         // chbNotShGraph
         // 
         this.chbNotShGraph.AutoSize = true;
         this.chbNotShGraph.Checked = true;
         this.chbNotShGraph.CheckState = System.Windows.Forms.CheckState.Checked;
         this.chbNotShGraph.Location = new System.Drawing.Point(10, 489);
         this.chbNotShGraph.Name = "chbNotShGraph";
         this.chbNotShGraph.Size = new System.Drawing.Size(227, 17);
         this.chbNotShGraph.TabIndex = 22;
         this.chbNotShGraph.Text = "Не покаывать график во время поиска";
         this.chbNotShGraph.UseVisualStyleBackColor = true;
         // 
         // FmMatrixCor
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(249, 557);
         this.Controls.Add(this.chbNotShGraph);
         this.Controls.Add(this.gbInflec);
         this.Controls.Add(this.gbDelPnts);
         this.Controls.Add(this.gbChLin);
         this.Controls.Add(this.bResetEfs);
         this.Controls.Add(this.gbCrit);
         this.Controls.Add(this.gbSearch);
         this.Controls.Add(this.lbDispers);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Location = new System.Drawing.Point(500, 100);
         this.Name = "FmMatrixCor";
         this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
         this.Text = "Критерии Автопоиска";
         this.Load += new System.EventHandler(this.FmMatrixCor_Load);
         this.gbCrit.ResumeLayout(false);
         this.gbCrit.PerformLayout();
         this.gbSearch.ResumeLayout(false);
         this.gbSearch.PerformLayout();
         this.gbChLin.ResumeLayout(false);
         this.gbChLin.PerformLayout();
         this.gbDelPnts.ResumeLayout(false);
         this.gbDelPnts.PerformLayout();
         this.gbInflec.ResumeLayout(false);
         this.gbInflec.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

		}
		#endregion

		//-------------------------------------------------------------
		//Выбор критерия автопоиска
		//-------------------------------------------------------------
		private void FmMatrixCor_Load(object sender, System.EventArgs e)
		{
			// The fill runs on every Load, so reopening the form resets all criteria to defaults.
			fmMatrixCor_Fill();
		}

		//-------------------------------------------------------------
		//Занесение данных на форму 
		//-------------------------------------------------------------
		public void fmMatrixCor_Fill()
		{
			// A null Owner fails at the first member access, and an Owner of another form type
			// throws on the cast.
			MainFm fm0 = (MainFm) Owner;
			fm0.fmMet.chbUseNotDeclC.Checked = true;
			// Resets defaults for element indices 0 to nEl-1, so each per-element array must hold
			// at least nEl entries.
			for(int i=0;i<fm0.fmAnProg.anProg.nEl;i++)
			{
				fm0.fmMet.critAddEl[i]=1.41f;
				fm0.fmMet.enoughDisp[i] = 3;
				fm0.fmMet.inflecMmax[i] = 0.2f;
				fm0.fmAnProg.anProg.fWeight[i] = 1;				
			}
			fm0.fmMet.cbWeight.Checked = true;
			fm0.fmMet.absMaxInflec = 0.8f;
			fm0.fmMet.limDisEr = 10;
			fm0.fmMet.minDevWch = 0.15f;
			fm0.fmMet.minContRet = 0.3f;
			fm0.fmMet.maxContRet = 0.4f;
			fm0.fmMet.fMaxInflecEnabl = 1;
			fm0.fmMet.fDelPntsEnabl = 1;
			fm0.fmMet.fCutEndsEnabl = 1;

			// Only the current element's values are shown. Setting Text fires the matching
			// TextChanged, which parses the text back into the same slot; for example, 1.41 is
			// stored again as 1.41 because it is above the 1.1 floor.
			tbCrOrdDisp.Text = fm0.fmMet.critAddEl[fm0.curElInd].ToString();
			tbCrDisp.Text = fm0.fmMet.enoughDisp[fm0.curElInd].ToString();
			tbCrInflec.Text = fm0.fmMet.inflecMmax[fm0.curElInd].ToString();
			tbMaxInflec.Text = fm0.fmMet.absMaxInflec.ToString();
			// Fractions are shown as percentages and the TextChanged handlers divide by 100 again:
			// 0.15 appears as 15 and is stored back as 0.15. ToString and Convert.ToSingle both
			// use the current culture, so the text round-trips.
			tbMinDevWch.Text = (fm0.fmMet.minDevWch*100).ToString();
			// limDisEr is shown unscaled, so 10 appears as 10.
			tbDelIfMor.Text = fm0.fmMet.limDisEr.ToString();
			tbMinContRet.Text = (fm0.fmMet.minContRet*100).ToString();
			tbMaxContRet.Text = (fm0.fmMet.maxContRet*100).ToString();

			// These values match the designer's initial states of chbCritInflec (checked) and
			// rbSchAllEls (selected, mode 3).
			fm0.fmMet.fInflecEnabl = 1;
			fm0.fmMeasAP.schEfElMode = 3;

			// fmMatrix is set only after the text boxes are filled, so a parse failure during the
			// fill shows a message only if the flag was already 1.
			fm0.fmMatrix = 1;
			fm0.fmMet.nudMaxEfElAS.Value = 3;

			// Overwrites the designer's Russian captions with English ones on every fill.
			gbSearch.Text = "Quest of influencing elements";

			rbSchPowNumEl.Text = "By degree and number of elements";

			rbSchEl.Text = "All for chosen element";

			rbSchAllEls.Text = "All for all elements";

			gbChLin.Text = "Choice of lines";

			chbSelElComp.Text = "Сhoose reference lines";

			chbSelElAn.Text = "Choose single analytical lines";

			gbCrit.Text = "Criteria for adding element";

			chbCrOrdDisp.Text = "By falling error in";

			lOne.Text = "times";

			chbCrDisp.Text = "While error more than";

			gbInflec.Text = "Inflection of graph";

			chbCritInflec.Text = "Criterion of inflection";

			chbMaxInflec.Text = "Maximal inflection";

			gbDelPnts.Text = "Exception of standards";

			chbDelPntsEnabl.Text = "Exception is allowed";

			chbCutEndsEnabl.Text = "Allow to cut the tail";

			lWatchDev.Text = "Watch SDCC more than";

			lDelIfMore.Text = "Except if SDCC more then";

			lContrRet.Text = "Control of return from";

			lTo.Text = "to";

			chbNotShGraph.Text = "Not show graph during searching";

			bResetEfs.Text = "Reset of influences";

			this.Text = "Criteria of Autosearch";
		}

		//-------------------------------------------------------
		//Установка ключей критериев добавления элементов
		//-------------------------------------------------------
		private void chbCrOrdDisp_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(chbCrOrdDisp.Checked)
				fm0.fmMet.fCrOrdDisp = 1;
			else fm0.fmMet.fCrOrdDisp = 0;
		}

		private void chbCrDisp_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(chbCrDisp.Checked)
				fm0.fmMet.fCrDisp = 1;
			else fm0.fmMet.fCrDisp = 0;
		}

		//-------------------------------------------------------
		//Установка критерия добавления _текущего_ элемента
		//-------------------------------------------------------
		private void tbCrOrdDisp_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			float crit=1.41f;
			// If the text does not parse, crit keeps 1.41, so a bad entry resets the criterion to
			// 1.41 instead of keeping the old value.
			try{ crit=System.Convert.ToSingle(tbCrOrdDisp.Text);}
			catch{ if(fm0.fmMatrix==1) errEnter();}
			// The floor applies whether or not the text parsed: typing 0.9 stores 1.1 while the
			// box still shows 0.9.
			if(crit>=1.1f)
				fm0.fmMet.critAddEl[fm0.curElInd]=crit;
			else
				fm0.fmMet.critAddEl[fm0.curElInd]=(float)1.1;
		}

		/// <summary>
		/// No range check here; because the assignment follows the parse, bad text leaves the
		/// previous value in place.
		/// </summary>
		private void tbCrDisp_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			try{fm0.fmMet.enoughDisp[fm0.curElInd] =
					 System.Convert.ToSingle(tbCrDisp.Text);}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}

		//---------------------------------------------------------------
		// Установка режима выбора влиний
		//---------------------------------------------------------------
		public void rbSchPowNumEl_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires for both the button losing and the button gaining the check.
			// The Checked test lets only the newly selected button write its mode (1, 2 or 3).
			MainFm fm0 = (MainFm) Owner;
			if(rbSchPowNumEl.Checked)
				fm0.fmMeasAP.schEfElMode = 1;
		}

		public void rbSchEl_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(rbSchEl.Checked)
				fm0.fmMeasAP.schEfElMode = 2;
		}

		private void rbSchAllEls_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(rbSchAllEls.Checked)
				fm0.fmMeasAP.schEfElMode = 3;
		}

		//-------------------------------------------------------
		//Установка критерия перегиба
		//-------------------------------------------------------
		private void tbCrInflec_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Per element like enoughDisp, with no range check; text that does not parse keeps the
			// old value.
			try{fm0.fmMet.inflecMmax[fm0.curElInd] =
					 System.Convert.ToSingle(tbCrInflec.Text);}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}

		//-------------------------------------------------------
		//Установка ключа использования перегиба
		//-------------------------------------------------------
		private void chbCritInflec_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(chbCritInflec.Checked)
				fm0.fmMet.fInflecEnabl = 1;
			else 
				fm0.fmMet.fInflecEnabl = 0;
		}

		//-------------------------------------------------------
		//Сбросить установленные влияния при автопоиске
		//-------------------------------------------------------
		private void bResetEfs_Click(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Calls InitInfls with argument 1 once for each element index from 0 to nEl-1.
			for(int i=0;i<fm0.fmAnProg.anProg.nEl;i++)
				fm0.fmMet.InitInfls(i,1);
		}


		//-------------------------------------------------------
		//Выбор линий сравнения
		//-------------------------------------------------------
		private void chbSelElComp_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(chbSelElComp.Checked)
				fm0.fmMet.findElCompares = 1;
			else fm0.fmMet.findElCompares = 0;
		}

		private void chbSelElAn_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(chbSelElAn.Checked)
				fm0.fmMet.findAnEls = 1;
			else fm0.fmMet.findAnEls = 0;
		}

		//---------------------------------------------------
		//Установка критерия добавления всех эталонов
		//---------------------------------------------------
		private void tbCrOrdDisp_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Ctrl+Enter meets both conditions, so the focus moves and then the copy runs.
			// Modifiers must equal Control exactly, so Ctrl+Shift+Enter only moves the focus.
			if(e.KeyCode == Keys.Enter)lbDispers.Focus();
			if(e.KeyCode == Keys.Enter && e.Modifiers == Keys.Control)
			{
				// Unlike TextChanged, this copy has no 1.1 floor, so the value is stored for every
				// element exactly as parsed; text that does not parse is reported and stores nothing.
				try{for(int i=0;i<fm0.fmAnProg.anProg.nEl;i++)
					fm0.fmMet.critAddEl[i] = System.Convert.ToSingle(tbCrOrdDisp.Text);}
				catch{ errEnter();}
			}
		}

		private void tbCrDisp_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(e.KeyCode == Keys.Enter)lbDispers.Focus();
			// The text is converted once per element, so bad text fails at the first element and
			// changes none. With nEl zero, nothing is parsed and no error is shown.
			if(e.KeyCode == Keys.Enter && e.Modifiers == Keys.Control)
			{
				// The current text is applied to all elements at once.
				try{for(int i=0;i<fm0.fmAnProg.anProg.nEl;i++)
					fm0.fmMet.enoughDisp[i] = System.Convert.ToSingle(tbCrDisp.Text);}
				catch{ errEnter();}
			}
		}

		private void tbCrInflec_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			if(e.KeyCode == Keys.Enter)lbDispers.Focus();
			if(e.KeyCode == Keys.Enter && e.Modifiers == Keys.Control)
			{
				// Copies the value to every element with no range check, as the two handlers above
				// do.
				try{for(int i=0;i<fm0.fmAnProg.anProg.nEl;i++)
					fm0.fmMet.inflecMmax[i] =
									System.Convert.ToSingle(tbCrInflec.Text);}
				catch{ errEnter();}
			}
		}

		//-------------------------------------------------------
		//Установка ключа использования макс.перегиба
		//-------------------------------------------------------
		private void chbMaxInflec_CheckedChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Unlike fInflecEnabl, this flag governs the single absMaxInflec limit rather than the
			// per-element inflecMmax values.
			if(chbMaxInflec.Checked)
				fm0.fmMet.fMaxInflecEnabl = 1;
			else 
				fm0.fmMet.fMaxInflecEnabl = 0;
		}

		//-------------------------------------------------------
		//Установка макс.перегиба
		//-------------------------------------------------------
		private void tbMaxInflec_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// A single value shared by all elements, not indexed by curElInd.
			try{fm0.fmMet.absMaxInflec =
					 System.Convert.ToSingle(tbMaxInflec.Text);}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}

		//-------------------------------------------------------
		//Установка ключа разрешения исключений
		//-------------------------------------------------------
		private void chbDelPntsEnabl_CheckedChanged(object sender, System.EventArgs e)
		{
			// Defaults to 1 in the fill, matching the checkbox's designer state.
			MainFm fm0 = (MainFm) Owner;
			if(chbDelPntsEnabl.Checked)
				fm0.fmMet.fDelPntsEnabl = 1;
			else 
				fm0.fmMet.fDelPntsEnabl = 0;
		}

		//-------------------------------------------------------
		//Установка ключа разрешения обрезания концов
		//-------------------------------------------------------
		private void chbCutEndsEnabl_CheckedChanged(object sender, System.EventArgs e)
		{
			// Like fDelPntsEnabl, the fill sets this to 1, matching the checked designer state.
			MainFm fm0 = (MainFm) Owner;
			if(chbCutEndsEnabl.Checked)
				fm0.fmMet.fCutEndsEnabl = 1;
			else 
				fm0.fmMet.fCutEndsEnabl = 0;
		}

		//-------------------------------------------------------
		//Установка порога отслеживания отклонения 
		//-------------------------------------------------------
		private void tbMinDevWch_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Entered as a percentage: typing 20 stores 0.2.
			try{fm0.fmMet.minDevWch =
					 System.Convert.ToSingle(tbMinDevWch.Text)/100;}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}

		//-------------------------------------------------------
		//Установка величины КСО для исключения эталона
		//-------------------------------------------------------
		private void tbDelIfMor_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Stored as typed with no division by 100, although the label beside it reads %.
			try{fm0.fmMet.limDisEr =
					 System.Convert.ToSingle(tbDelIfMor.Text);}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}

		//-------------------------------------------------------
		//Установка минимального порога возврата
		//-------------------------------------------------------
		private void tbMinContRet_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Entered as a percentage (30 stores 0.3); nothing compares it with maxContRet.
			try{fm0.fmMet.minContRet =
					 System.Convert.ToSingle(tbMinContRet.Text)/100;}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}

		//-------------------------------------------------------
		//Установка максимального порога возврата
		//-------------------------------------------------------
		private void tbMaxContRet_TextChanged(object sender, System.EventArgs e)
		{
			MainFm fm0 = (MainFm) Owner;
			// Typing 40 stores 0.4; nothing enforces that it exceeds minContRet.
			try{fm0.fmMet.maxContRet =
					 System.Convert.ToSingle(tbMaxContRet.Text)/100;}
			catch{ if(fm0.fmMatrix==1) errEnter();}
		}


		/// <summary>
		/// Called from TextChanged only when fmMatrix is 1, but from the Ctrl+Enter copies every
		/// time.
		/// </summary>
		private void errEnter()
		{
			MessageBox.Show("Input Error");
		}

	}
}
