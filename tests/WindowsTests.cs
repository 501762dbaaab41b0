using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MIROTRO.Tests
{
	public class WindowsTests
	{
		// Mono leaves owned windows open when their main window closes; one whose owner is gone
		// throws when repainted, which would cut short a later test.
		internal static void Clear()
		{
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) f.Dispose();
		}

		// Runs a user action, answers OK (or res) to every message box it shows and returns their texts.
		internal static List<string> Answer(Action act, DialogResult res = DialogResult.OK)
		{
			List<string> seen = new List<string>();
			System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer { Interval = 50, Enabled = true };
			tm.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					seen.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
					f.DialogResult = res;
				}
			};
			try { act(); } finally { tm.Dispose(); }
			return seen;
		}

		// Clicks cell (col, row) of a grid control, row -1 being its header, as the mouse does.
		internal static void ClickCell(Control grid, int col, int row)
		{
			DataGridView v = (DataGridView)grid.Controls[0];
			Cursor.Position = v.PointToScreen(v.GetCellDisplayRectangle(col, row, true).Location + new System.Drawing.Size(3, 3));
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
		}

		// Types text over cell (col, row) of a grid control.
		internal static void TypeOver(Control grid, int col, int row, string text)
		{
			DataGridView v = (DataGridView)grid.Controls[0];
			v.CurrentCell = v[col, row];
			v.BeginEdit(true); v.EditingControl.Text = text; v.EndEdit();
		}

		internal static MainFm NewMain()
		{
			Clear();
			SpSetUp sp = new SpSetUp();
			sp.curDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
			sp.SavSpSetUp();
			MainFm m = new MainFm();
			m.Show();
			return m;
		}

		[Fact]
		public void EveryWindowOpensFromTheMainWindow()
		{
			// The graph needs two standards with readings to scale its axes.
			MainFm m = CalibrationTests.ProgWithStandards("0.1", "0.5", "1.0");
			CalibrationTests.HandWrite(m, 1100, 3100, 5600);
			Assert.True(m.fmAnProg.Visible);
			Func<Form>[] open = {
				() => { m.MeasAP_Creat(); return m.fmMeasAP; },
				() => { m.Create_fmMeasSampl(); return m.fmMeasSampl; },
				() => { m.Create_fmRecal(); return m.fmRecal; },
				() => { m.Create_fmMet(); return m.fmMet; },
				() => { m.Create_fmGraph(); return m.fmGraph; },
				() => { m.Create_fmReport(); return m.fmReport; },
				() => { m.Create_FmFragTabl(); return m.fmFragTabl; },
				() => { m.Create_FmMatrixCor(); return m.fmMatrixCor; },
				() => { m.Create_FmExtraMet(); return m.fmExtraMet; },
				() => { m.Create_fmDistrElConc(); return m.fmDistrElConc; },
				() => { m.Create_fmProgARL(); return m.fmProgARL; },
				() => { m.fmARL.Show(); return m.fmARL; } };
			foreach (Func<Form> f in open)
			{
				Form fm = f();
				Application.DoEvents();
				Assert.True(fm.IsHandleCreated && !fm.IsDisposed, fm.Name);
				Assert.Contains("New", fm.Text + m.Text);
			}
			m.Close();
		}

		[Fact]
		public void MethodsOpenedAgainListsEachLineOnceAndSwitchesLines()
		{
			MainFm m = DbTests.Measured();
			// Shown again, an open Methods window stays as it is.
			m.Create_fmMet();
			FmMet met = m.fmMet;
			m.Create_fmMet();
			Assert.Same(met, m.fmMet);
			Assert.Equal(2, m.fmMet.chbElem.Items.Count);
			m.Create_FmMatrixCor();
			// Add a line in Analytical conditions: it closes Standards and Samples, then the line is chosen.
			Answer(() => typeof(FmAnProg).GetMethod("miAddEl_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmAnProg, new object[] { null, null }));
			AnProg ap = m.fmAnProg.anProg;
			ap.dtAnProg.Columns.Add(new System.Data.DataColumn("Ni3", typeof(string)));
			ap.nEl++;
			for (int k = 0; k <= ap.nEt; k++) ap.dtAnProg.Rows[k][ap.nEl] = k == 0 ? "Fe1" : "1";
			m.Create_fmMet();
			Assert.Equal(new int[] { 3, 0 }, new int[] { m.fmMeasAP.dtMeasAP[0].Columns.Count, m.fMeasSamplCreated });
			// Made anew for three lines, with the criteria of autosearch for each.
			Assert.Equal(3, m.fmMet.chbElem.Items.Count);
			Assert.Equal(1.41f, m.fmMet.critAddEl[2]);
			// Choosing the new line goes through the fragments window and leaves Methods applying.
			m.fmMet.chbElem.SelectedIndex = 2;
			Assert.Equal(new int[] { 2, 0 }, new int[] { m.curElInd, m.fNoApply });
			Assert.False(m.fmFragTabl.Visible);
			m.fShowQuerClosSampl = 0;
			m.Close();
		}

		[Fact]
		public void AutosearchTakesItsCriteriaAndSearchesTheChosenLine()
		{
			MainFm m = DbTests.Measured();
			m.Create_fmMet();
			typeof(FmMet).GetMethod("bMatrCor_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmMet, new object[] { null, null });
			FmMatrixCor mc = m.fmMatrixCor;
			// Ctrl+Enter in a criterion box: an empty box says so, a number is set for every line.
			KeyEventArgs ctrlEnter = new KeyEventArgs(Keys.Enter | Keys.Control);
			foreach (string box in new[] { "tbCrOrdDisp", "tbCrDisp", "tbCrInflec" })
			{
				TextBox tb = (TextBox)typeof(FmMatrixCor).GetField(box).GetValue(mc);
				Action keyDown = () => typeof(FmMatrixCor).GetMethod(box + "_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mc, new object[] { tb, ctrlEnter });
				Answer(() => tb.Text = "");
				Assert.Equal(new[] { "Input Error" }, Answer(keyDown));
				tb.Text = "2";
				Assert.Empty(Answer(keyDown));
			}
			Assert.Equal(new float[] { 2, 2, 2, 2, 2, 2 }, new float[] { m.fmMet.critAddEl[0], m.fmMet.critAddEl[1], m.fmMet.enoughDisp[0], m.fmMet.enoughDisp[1], m.fmMet.inflecMmax[0], m.fmMet.inflecMmax[1] });
			// Autosearch for the chosen line Cr2 with up to 11 influencing lines (the box takes 20).
			Action search = () => typeof(FmMet).GetMethod("bAutoSearch_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmMet, new object[] { null, null });
			m.fmMet.chbElem.SelectedIndex = 1;
			mc.rbSchEl.Checked = true;
			m.fmMet.nudMaxEfElAS.Value = 11;
			Answer(search);
			Assert.Equal(1, m.curElInd);
			// Autosearch for all lines while the chosen line, the last one, is not used (101 in Lines).
			m.Create_fmDistrElConc();
			m.fmAnProg.anProg.dtDistrElConc.Rows[0][2] = "101";
			m.fmAnProg.anProg.dtDistrElConc.Rows[1][2] = "101";
			mc.rbSchAllEls.Checked = true;
			Answer(search);
			Assert.Equal(1, m.fmMet.chbElem.SelectedIndex);
			m.fShowQuerClosSampl = 0;
			m.Close();
			// Autosearch for all lines, Cr2 chosen, both curves falling: the wrong point of Mn3
			// (Stand. 3) stays deleted, as Mn3's refitted curve rises.
			float[] mnRead = { 1000, 690, 700, 1500, 1100, 2000 };
			m = CalibrationTests.CrMnProg(i => 4000 - 1000 * CalibrationTests.cr[i], i => mnRead[i]);
			m.Create_fmMet();
			m.fmMet.chbElem.SelectedIndex = 1;
			typeof(FmMet).GetMethod("bMatrCor_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmMet, new object[] { null, null });
			Answer(() => typeof(FmMet).GetMethod("bAutoSearch_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmMet, new object[] { null, null }));
			Assert.Equal(new object[] { "2", 0 }, new object[] { m.fmMeasAP.dtMAPDel[2].Rows[0][2], m.fmMeasAP.badGraphs[2] });
			m.Close();
		}

		[Fact]
		public void SaveAsKeepsTheWindowsAndTheirReadings()
		{
			MainFm m = DbTests.Measured();
			FmMeasAP ma = m.fmMeasAP;
			string fil = Path.Combine(Path.GetDirectoryName(m.fmAnProg.anProg.filNamAP), "Other.apr");
			m.SavAsAP(fil);
			Assert.True(File.Exists(fil) && File.Exists(fil + ".mes"));
			Assert.Single(Application.OpenForms.OfType<FmMeasAP>());
			Assert.Same(ma, m.fmMeasAP);
			Assert.Equal("Standards. Program: Other", ma.Text);
			Assert.Equal("Samples. Program: Other", m.fmMeasSampl.Text);
			Assert.NotEqual(DBNull.Value, m.fmMeasSampl.dtMeasSampl[1].Rows[0][1]);
			m.fShowQuerClosSampl = 0;
			m.Close();
		}

		[Fact]
		public void SamplesStayOpenWithTheirReadingsWhenClosingIsCancelled()
		{
			MainFm m = DbTests.Measured();
			FmMeasSampl ms = m.fmMeasSampl;
			Assert.Single(Answer(ms.Close, DialogResult.Cancel));
			m.Create_fmMeasSampl();
			Assert.Same(ms, m.fmMeasSampl);
			Assert.Equal(new int[] { 1, 1 }, new int[] { m.fMeasSamplCreated, m.dtMSampCreated });
			Assert.NotEqual(DBNull.Value, ms.dtMeasSampl[1].Rows[0][1]);
			m.fShowQuerClosSampl = 0;
			m.Close();
		}

		[Fact]
		public void ACopiedColumnPastesEveryStandard()
		{
			MainFm m = CalibrationTests.ProgWithStandards("0.1", "0.5", "1.0", "2.0");
			FmAnProg fa = m.fmAnProg;
			Action<string> menu = n => typeof(FmAnProg).GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fa, new object[] { null, null });
			typeof(FmAnProg).GetField("indCol", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fa, 1);
			menu("miCopyCol_Click");
			for (int i = 1; i <= 4; i++) fa.anProg.dtAnProg.Rows[i][1] = " ";
			menu("miPastCol_Click");
			Assert.Equal("0.1|0.5|1.0|2.0", string.Join("|", fa.anProg.dtAnProg.Rows.Cast<System.Data.DataRow>().Skip(1).Select(r => r[1])));
			m.Close();
		}

		[Fact]
		public void LinesWindowLimitsALineToItsConcentrationRange()
		{
			MainFm m = NewMain();
			m.Create_fmDistrElConc();
			System.Data.DataTable dt = m.fmAnProg.anProg.dtDistrElConc;
			Assert.Same(dt, m.fmDistrElConc.dgDistrEl.DataSource);
			dt.Rows[0][1] = "5"; dt.Rows[1][1] = "0,5";
			Assert.Equal(5f, m.fmAnProg.anProg.distrEl[0, 0]);
			Assert.Equal(0.5f, m.fmAnProg.anProg.distrEl[1, 0]);
			dt.Rows[0][1] = "101";
			Assert.Equal(101f, m.fmAnProg.anProg.distrEl[0, 0]);
			m.Close();
		}

		// Samples opened and closed by clicks on S1's header: with hand write on, a Fe reading typed
		// over is kept with the Cr reading (shown divided by Fe) and the name; with lines checked by
		// range, S2 below the open S1 is judged by its own concentration.
		[Fact]
		public void SamplesKeepTheReadingsTypedOverAndJudgeEachSampleByItsRange()
		{
			MainFm m = DbTests.Measured();
			FmMeasSampl ms = m.fmMeasSampl;
			AnProg a = m.fmAnProg.anProg;
			DevExpress.XtraGrid.GridControl gc = (DevExpress.XtraGrid.GridControl)typeof(FmMeasSampl).GetField("gcMeasSampl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ms);
			DataGridView g = (DataGridView)gc.Controls[0];
			Action click = () => ClickCell(gc, 0, 0);
			a.fHandWrite = 1; ms.gvMeasSampl.OptionsBehavior.Editable = true;
			object cr = ms.dtMeasSampl[0].Rows[0][1];
			click();
			TypeOver(gc, 2, 1, "150000");
			click();
			Assert.Equal(new object[] { "S1", "150000", cr }, new object[] { ms.samplNam[0], ms.dtMeasSampl[0].Rows[0][0], ms.dtMeasSampl[0].Rows[0][1] });
			a.fHandWrite = 0; a.fShConProbStr = 1; a.fDistrEl = 1; a.distrEl[0, 1] = 4; a.distrEl[1, 1] = 2;
			click();
			DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e = new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs(3, ms.gvMeasSampl.Columns[3]);
			typeof(FmMeasSampl).GetMethod("gvMeasSampl_RowCellStyle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ms, new object[] { ms.gvMeasSampl, e });
			Assert.Equal("S2", g[1, 3].Value);
			Assert.Same(gc.Styles["Style2"], e.CellStyle);
			// The same in Standards: Fe typed over in Stand. 1 keeps Cr as measured, not as shown.
			FmMeasAP ma = m.fmMeasAP;
			a.fHandWrite = 1; ma.gvMeasAP.OptionsBehavior.Editable = true;
			cr = ma.dtMeasAP[0].Rows[0][1];
			ClickCell(ma.gcMeasAP, 0, 0);
			TypeOver(ma.gcMeasAP, 2, 1, "150000");
			ClickCell(ma.gcMeasAP, 0, 0);
			Assert.Equal(new object[] { "150000", cr }, new object[] { ma.dtMeasAP[0].Rows[0][0], ma.dtMeasAP[0].Rows[0][1] });
			m.fShowQuerClosSampl = 0;
			m.Close();
		}
	}
}
