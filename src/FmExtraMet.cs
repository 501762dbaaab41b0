/*
 * Provides an extra-options dialog whose check boxes, radio buttons and track bar write settings
 * straight into the owning MainFm and its fmAnProg.anProg object, storing each boolean as 1 or 0.
 * On Load the captions are replaced with English text, and fmExtraMet_Fill copies the current
 * settings into the controls. Later changes flow back through the CheckedChanged and Scroll
 * handlers. Several handlers also refresh other owner forms, some only when the owner's matching
 * created flag equals 1. Every handler casts Owner to MainFm, so the form must be shown with a
 * MainFm owner.
 */
namespace MIROTRO
{
    using DevExpress.XtraEditors;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FmExtraMet : Form
    {
        private CheckBox chbAlAbsRecal;
        private GroupBox gbExtraMetRecal;
        private GroupBox gbPrint;
        private RadioButton rbCarry;
        private RadioButton rbAlbum;
        public CheckBox chbSchKPol;
        private CheckBox chbSafeCal;
        private CheckBox chbRdOldRec;
        private CheckBox chbEditRecal;
        private TrackBar trbrMetGr;
        private CheckBox chbHandWrite;
        private CheckBox chbTranspar;
        private Container components = null;

        public FmExtraMet()
        {
            this.InitializeComponent();
        }

        private void adjustCulture()
        {
        }

        /// <summary>
        /// Stores the flag, then rebuilds temporary rows in whichever of the recalibration and
        /// sample-measurement forms the owner reports as created, so open views reflect the new
        /// mode at once.
        /// </summary>
        private void chbAlAbsRecal_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.fAlAbsRecal = this.chbAlAbsRecal.Checked ? 1 : 0;
            if (owner.fmRecalCreated == 1)
            {
                owner.fmRecal.Form_dtTmpRows();
            }
            if (owner.fMeasSamplCreated == 1)
            {
                owner.fmMeasSampl.Form_dtTmpRows();
            }
        }

        private void chbEditRecal_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.fShOldRecal = this.chbEditRecal.Checked ? 1 : 0;
            if (owner.fmRecalCreated == 1)
            {
                owner.fmRecal.fmRecal_Fill();
            }
        }

        /// <summary>
        /// Hand write makes both measurement grids editable or read-only. The empty catch absorbs
        /// an exception from either grid access; if the first assignment throws, the second grid
        /// keeps its previous setting.
        /// </summary>
        private void chbHandWrite_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.fHandWrite = this.chbHandWrite.Checked ? 1 : 0;
            if (owner.fmAnProg.anProg.fHandWrite == 0)
            {
                try
                {
                    owner.fmMeasAP.gvMeasAP.OptionsBehavior.Editable = false;
                    owner.fmMeasSampl.gvMeasSampl.OptionsBehavior.Editable = false;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    owner.fmMeasAP.gvMeasAP.OptionsBehavior.Editable = true;
                    owner.fmMeasSampl.gvMeasSampl.OptionsBehavior.Editable = true;
                }
                catch
                {
                }
            }
        }

        private void chbRdOldRec_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.rdOldRec = this.chbRdOldRec.Checked ? 1 : 0;
        }

        private void chbSafeCal_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.safeCal = this.chbSafeCal.Checked ? 1 : 0;
        }

        /// <summary>
        /// The mapping is inverted and stored per element: checking writes 0 into noSchKPol at the
        /// owner's current element index, and unchecking writes 1. The index is read when the event
        /// fires, so the value lands on whichever element is current then.
        /// </summary>
        private void chbSchKPol_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.noSchKPol[owner.curElInd] = this.chbSchKPol.Checked ? 0 : 1;
        }

        /// <summary>
        /// The graph is redrawn immediately, with no guard, so fmMeasAP must exist whenever this
        /// fires.
        /// </summary>
        private void chbTranspar_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.fTranspar = this.chbTranspar.Checked ? 1 : 0;
            owner.fmMeasAP.RedrawFmGraf();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clearing fmExtraMetCreated keeps the owner's flag in step with the dialog being closed.
        /// </summary>
        private void FmExtraMet_Closing(object sender, CancelEventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmExtraMetCreated = 0;
        }

        /// <summary>
        /// Captions set here replace the designer texts, and the fill runs last so the controls
        /// show the stored settings.
        /// </summary>
        private void FmExtraMet_Load(object sender, EventArgs e)
        {
            this.Text = "Add-ins";
            this.gbExtraMetRecal.Text = "Recalibration";
            this.chbAlAbsRecal.Text = "Always absolute recalibration";
            this.gbPrint.Text = "Printing the long string table";
            this.rbAlbum.Text = "In the landscape format";
            this.rbCarry.Text = "With carry over the table";
            this.chbEditRecal.Text = "Edit the recalibration";
            this.chbRdOldRec.Text = "Read the reference recalibrations";
            this.chbSafeCal.Text = "Safe calibration";
            this.chbTranspar.Text = "Transparency of graph";
            this.chbHandWrite.Text = "Hand write";
            this.chbSchKPol.Text = "Always search coefficients of polynom";
            this.fmExtraMet_Fill();
        }

        /// <summary>
        /// Location is forced to (470, 610), replacing the designer position. Assigning Checked
        /// fires a CheckedChanged handler when the value changes; that handler writes the same
        /// value back and may refresh the owner's open forms. fAlbumPrint equal to 1 checks
        /// rbAlbum, and any other value checks rbCarry.
        /// </summary>
        public void fmExtraMet_Fill()
        {
            MainFm owner = (MainFm) base.Owner;
            base.Location = new Point(470, 610);
            this.rbAlbum.Checked = owner.fmAnProg.anProg.fAlbumPrint == 1;
            this.rbCarry.Checked = owner.fmAnProg.anProg.fAlbumPrint != 1;
            this.chbAlAbsRecal.Checked = owner.fmAnProg.anProg.fAlAbsRecal == 1;
            this.chbSafeCal.Checked = owner.safeCal == 1;
            this.chbRdOldRec.Checked = owner.rdOldRec == 1;
            this.chbTranspar.Checked = owner.fmAnProg.anProg.fTranspar == 1;
        }

        /// <summary>
        /// chbSchKPol starts checked and trbrMetGr starts at 10. rbCarry gets no handler; checking
        /// it unchecks rbAlbum in the same group box, whose handler then stores 0.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MIROTRO.FmExtraMet));
            this.chbAlAbsRecal = new CheckBox();
            this.gbExtraMetRecal = new GroupBox();
            this.chbRdOldRec = new CheckBox();
            this.chbEditRecal = new CheckBox();
            this.gbPrint = new GroupBox();
            this.rbCarry = new RadioButton();
            this.rbAlbum = new RadioButton();
            this.chbSchKPol = new CheckBox();
            this.chbSafeCal = new CheckBox();
            this.trbrMetGr = new TrackBar();
            this.chbHandWrite = new CheckBox();
            this.chbTranspar = new CheckBox();
            this.gbExtraMetRecal.SuspendLayout();
            this.gbPrint.SuspendLayout();
            this.trbrMetGr.BeginInit();
            base.SuspendLayout();
            this.chbAlAbsRecal.Location = new Point(16, 16);
            this.chbAlAbsRecal.Name = "chbAlAbsRecal";
            this.chbAlAbsRecal.Size = new Size(208, 24);
            this.chbAlAbsRecal.TabIndex = 1;
            this.chbAlAbsRecal.Text = "Всегда абсолютная рекалибровка";
            this.chbAlAbsRecal.CheckedChanged += new EventHandler(this.chbAlAbsRecal_CheckedChanged);
            this.gbExtraMetRecal.Controls.Add(this.chbRdOldRec);
            this.gbExtraMetRecal.Controls.Add(this.chbEditRecal);
            this.gbExtraMetRecal.Controls.Add(this.chbAlAbsRecal);
            this.gbExtraMetRecal.Location = new Point(4, 84);
            this.gbExtraMetRecal.Name = "gbExtraMetRecal";
            this.gbExtraMetRecal.Size = new Size(236, 89);
            this.gbExtraMetRecal.TabIndex = 2;
            this.gbExtraMetRecal.TabStop = false;
            this.gbExtraMetRecal.Text = "Рекалибровка";
            this.chbRdOldRec.Location = new Point(16, 60);
            this.chbRdOldRec.Name = "chbRdOldRec";
            this.chbRdOldRec.Size = new Size(214, 16);
            this.chbRdOldRec.TabIndex = 8;
            this.chbRdOldRec.Text = "Считывать опорные рекалибровки";
            this.chbRdOldRec.CheckedChanged += new EventHandler(this.chbRdOldRec_CheckedChanged);
            this.chbEditRecal.Location = new Point(16, 36);
            this.chbEditRecal.Name = "chbEditRecal";
            this.chbEditRecal.Size = new Size(208, 24);
            this.chbEditRecal.TabIndex = 2;
            this.chbEditRecal.Text = "Редактировать рекалибровку";
            this.chbEditRecal.CheckedChanged += new EventHandler(this.chbEditRecal_CheckedChanged);
            this.gbPrint.Controls.Add(this.rbCarry);
            this.gbPrint.Controls.Add(this.rbAlbum);
            this.gbPrint.Location = new Point(4, 12);
            this.gbPrint.Name = "gbPrint";
            this.gbPrint.Size = new Size(236, 66);
            this.gbPrint.TabIndex = 4;
            this.gbPrint.TabStop = false;
            this.gbPrint.Text = "Печать большого количества элементов";
            this.rbCarry.Location = new Point(16, 41);
            this.rbCarry.Name = "rbCarry";
            this.rbCarry.Size = new Size(167, 16);
            this.rbCarry.TabIndex = 1;
            this.rbCarry.Text = "С переносом таблицы";
            this.rbAlbum.Location = new Point(16, 19);
            this.rbAlbum.Name = "rbAlbum";
            this.rbAlbum.Size = new Size(208, 16);
            this.rbAlbum.TabIndex = 0;
            this.rbAlbum.Text = "В альбомном формате";
            this.rbAlbum.CheckedChanged += new EventHandler(this.rbAlbum_CheckedChanged);
            this.chbSchKPol.Checked = true;
            this.chbSchKPol.CheckState = CheckState.Checked;
            this.chbSchKPol.Location = new Point(4, 179);
            this.chbSchKPol.Name = "chbSchKPol";
            this.chbSchKPol.Size = new Size(242, 15);
            this.chbSchKPol.TabIndex = 6;
            this.chbSchKPol.Text = "Всегда искать коэффициенты  полинома";
            this.chbSchKPol.CheckedChanged += new EventHandler(this.chbSchKPol_CheckedChanged);
            this.chbSafeCal.Location = new Point(4, 201);
            this.chbSafeCal.Name = "chbSafeCal";
            this.chbSafeCal.Size = new Size(136, 15);
            this.chbSafeCal.TabIndex = 7;
            this.chbSafeCal.Text = "Защита калибровки";
            this.chbSafeCal.CheckedChanged += new EventHandler(this.chbSafeCal_CheckedChanged);
            this.trbrMetGr.LargeChange = 2;
            this.trbrMetGr.Location = new Point(103, 228);
            this.trbrMetGr.Name = "trbrMetGr";
            this.trbrMetGr.RightToLeft = RightToLeft.Yes;
            this.trbrMetGr.RightToLeftLayout = true;
            this.trbrMetGr.Size = new Size(132, 45);
            this.trbrMetGr.TabIndex = 20;
            this.trbrMetGr.Value = 10;
            this.trbrMetGr.Scroll += new EventHandler(this.trbrMetGr_Scroll);
            this.chbHandWrite.ForeColor = Color.DarkSlateGray;
            this.chbHandWrite.Location = new Point(4, 258);
            this.chbHandWrite.Name = "chbHandWrite";
            this.chbHandWrite.Size = new Size(110, 15);
            this.chbHandWrite.TabIndex = 19;
            this.chbHandWrite.Text = "Ручная запись";
            this.chbHandWrite.CheckedChanged += new EventHandler(this.chbHandWrite_CheckedChanged);
            this.chbTranspar.ForeColor = Color.DarkSlateGray;
            this.chbTranspar.Location = new Point(4, 223);
            this.chbTranspar.Name = "chbTranspar";
            this.chbTranspar.RightToLeft = RightToLeft.No;
            this.chbTranspar.Size = new Size(101, 31);
            this.chbTranspar.TabIndex = 18;
            this.chbTranspar.Text = "Прозрачность графика";
            this.chbTranspar.CheckedChanged += new EventHandler(this.chbTranspar_CheckedChanged);
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(248, 289);
            base.Controls.Add(this.trbrMetGr);
            base.Controls.Add(this.chbHandWrite);
            base.Controls.Add(this.chbTranspar);
            base.Controls.Add(this.chbSafeCal);
            base.Controls.Add(this.chbSchKPol);
            base.Controls.Add(this.gbPrint);
            base.Controls.Add(this.gbExtraMetRecal);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Location = new Point(348, 560);
            base.Name = "FmExtraMet";
            this.Text = "Дополнительно";
            base.Load += new EventHandler(this.FmExtraMet_Load);
            base.Closing += new CancelEventHandler(this.FmExtraMet_Closing);
            this.gbExtraMetRecal.ResumeLayout(false);
            this.gbPrint.ResumeLayout(false);
            this.trbrMetGr.EndInit();
            base.ResumeLayout(false);
            this.PerformLayout();
        }

        private void rbAlbum_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.fAlbumPrint = this.rbAlbum.Checked ? 1 : 0;
        }

        /// <summary>
        /// Opacity is the track bar value divided by ten. With the default range of 0 to 10, this
        /// gives 0.0 to 1.0; for example, a value of 7 gives a grOpas of 0.7. The bar is laid out
        /// right to left, so on screen it runs in reverse.
        /// </summary>
        private void trbrMetGr_Scroll(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.fmAnProg.anProg.grOpas = ((float) this.trbrMetGr.Value) / 10f;
            owner.fmMeasAP.RedrawFmGraf();
        }
    }
}
