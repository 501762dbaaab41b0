using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MIROTRO.Tests
{
	public class CalibrationTests
	{
		/// <summary>
		/// One line "Fe" and the standards with the given concentrations, typed into the
		/// Analytical conditions table, then the Standards window opened on it.
		/// </summary>
		internal static MainFm ProgWithStandards(params string[] conc)
		{
			MainFm m = WindowsTests.NewMain();
			AnProg ap = m.fmAnProg.anProg;
			ap.nEt = conc.Length;
			for (int i = 0; i < conc.Length; i++)
			{
				if (i > 0) ap.dtAnProg.Rows.Add(new string[2]);
				ap.dtAnProg.Rows[i + 1][0] = "Stand. " + (i + 1);
				ap.dtAnProg.Rows[i + 1][1] = conc[i];
			}
			Assert.Equal(0, ap.CreatArrC());
			m.dtMeasAPCreated = 0;
			m.MeasAP_Creat();
			return m;
		}

		/// <summary>
		/// A reading typed by hand into the open (last) row of each standard; as with a measured
		/// one, a new empty row follows it.
		/// </summary>
		internal static void HandWrite(MainFm m, params float[] intens)
		{
			FmMeasAP ap = m.fmMeasAP;
			for (int i = 0; i < intens.Length; i++)
			{
				int r = m.fmAnProg.anProg.nMeas[i] - 1;
				ap.dtMeasAP[i].Rows[r][0] = intens[i].ToString();
				ap.dtMeasAP[i].Rows.Add(new string[1]);
				ap.dtMAPDel[i].Rows.Add(new string[] { "0" });
				m.fmAnProg.anProg.nMeas[i]++;
			}
			ap.Form_dtTmpRows();
		}

		internal static readonly float[] cr = { 0.5f, 1, 1.5f, 2, 2.5f, 3 }, mn = { 2, 0.5f, 3, 1, 2.5f, 0 };

		/// <summary>
		/// Lines Fe1 (the comparison line), Cr2 and Mn3 declared in six standards (cr, mn), one
		/// reading of each standard typed in (Fe1 10000), then applied.
		/// </summary>
		internal static MainFm CrMnProg(Func<int, float> crRead, Func<int, float> mnRead)
		{
			AnProg ap = new AnProg();
			ap.dtAnProg.Columns[1].ColumnName = "Fe1";
			ap.dtAnProg.Columns.Add(new System.Data.DataColumn("Cr2", typeof(string)));
			ap.dtAnProg.Columns.Add(new System.Data.DataColumn("Mn3", typeof(string)));
			ap.nEl = 3; ap.nEt = 6;
			ap.dtAnProg.Rows[0][1] = ap.dtAnProg.Rows[0][2] = ap.dtAnProg.Rows[0][3] = "Fe1";
			ap.dtAnProg.Rows.RemoveAt(1);
			for (int i = 0; i < 6; i++) ap.dtAnProg.Rows.Add(new string[] { "Stand. " + (i + 1), " ", cr[i].ToString(), mn[i].ToString() });
			ap.filNamAP = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "Cor.apr");
			ap.SavAnProg();
			MainFm m = WindowsTests.NewMain();
			m.OpenAP(ap.filNamAP);
			ap = m.fmAnProg.anProg;
			FmMeasAP ma = m.fmMeasAP;
			for (int i = 0; i < 6; i++)
			{
				ma.dtMeasAP[i].Rows[0].ItemArray = new object[] { "10000", crRead(i).ToString(), mnRead(i).ToString() };
				ma.dtMeasAP[i].Rows.Add(new string[3]);
				ma.dtMAPDel[i].Rows.Add(new string[] { "0", "0", "0" });
				ap.nMeas[i]++;
			}
			m.fmAnProg.Apply(0);
			return m;
		}

		[Fact]
		public void StandardsTypedInGiveTheFittedLine()
		{
			MainFm m = ProgWithStandards("0.1", "0.5", "1.0");
			Assert.Equal(1.0f, m.fmAnProg.anProg.cEt[2, 0]);
			HandWrite(m, 1100, 3100, 5600);
			Assert.Equal(3, m.fmMeasAP.CalcAB(0));
			Assert.Equal(5000f, m.fmMeasAP.tgA[0], 1);
			Assert.Equal(600f, m.fmMeasAP.shiftB[0], 1);
			m.Close();
		}

		[Fact]
		public void BaseDilutionNormalisesByTheDeclaredConcentrations()
		{
			MainFm m = DbTests.Measured();
			AnProg ap = m.fmAnProg.anProg;
			// Cr2 limited to 10 % in Lines: its declared 1 % in Stand. 1 counts when Standards is filled.
			m.Create_fmDistrElConc();
			ap.dtDistrElConc.Rows[0][2] = "10";
			m.MeasAP_Creat();
			Assert.Equal(100f / 99f, m.fmMeasAP.kNorm[0], 5);
			// A program with base dilution on Cr2, saved while Cr2 was of order 0 (coefficients
			// searched), opened and applied: the renormalisation fits every line.
			ap.fURO[1] = 1; ap.apOrd[1] = 0;
			m.SavAP();
			m.OpenAP(ap.filNamAP);
			ap = m.fmAnProg.anProg;
			m.fmAnProg.Apply(0);
			Assert.Equal(1, ap.apOrd[1]);
			// In log scale the declared concentrations stay log10 through the renormalisation.
			ap.fScaleLog = 1;
			m.fmAnProg.Apply(0);
			Assert.Equal(Math.Log10(3), m.fmMeasAP.cEtCom[1, 1], 5);
			m.fShowQuerClosSampl = 0;
			m.Close();
		}

		[Fact]
		public void CorrectionSearchTriesAMultiplicativeCorrectionOnlyForALineInUse()
		{
			// Cr2 with a reading that Mn3 raises by 20 % per % of Mn.
			MainFm m = CrMnProg(i => 1000 * cr[i] * (1 + 0.2f * mn[i]), i => 500 * mn[i] + 100);
			AnProg ap = m.fmAnProg.anProg;
			// Autosearch by number of lines, one line for Cr2: Mn3 multiplies, unless it is marked
			// not used (101) in Lines.
			Action search = () => WindowsTests.Answer(() => typeof(FmMet).GetMethod("bAutoSearch_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmMet, new object[] { null, null }));
			m.Create_fmMet();
			m.fmMet.chbElem.SelectedIndex = 1;
			m.Create_FmMatrixCor();
			m.fmMatrixCor.rbSchPowNumEl.Checked = true;
			m.fmMet.nudMaxEfElAS.Value = 1;
			search();
			Assert.Equal(new int[] { 3, 1 }, new int[] { ap.indEfEl[0, 1], ap.fConcEq[0, 1] });
			m.Create_fmDistrElConc();
			ap.dtDistrElConc.Rows[0][3] = "101";
			ap.dtDistrElConc.Rows[1][3] = "101";
			search();
			Assert.Equal(new int[] { 3, 0 }, new int[] { ap.indEfEl[0, 1], ap.fConcEq[0, 1] });
			m.Close();
		}

		[Fact]
		public void PolynomialFitsExactData()
		{
			double[] x = { 1, 2, 3, 4, 5, 6 }, y = new double[6], w = { 1, 1, 1, 1, 1, 1 }, c = null;
			for (int i = 0; i < 6; i++) y[i] = 1 + 2 * x[i] + 3 * x[i] * x[i];
			FmMeasAP.bpl(ref x, ref y, ref w, 6, 2, ref c);
			Assert.Equal(1, c[0], 9); Assert.Equal(2, c[1], 9); Assert.Equal(3, c[2], 9);
			double[] x1 = { 10, 20, 30, 40 }, y1 = { 0.11, 0.19, 0.32, 0.39 }, w1 = { 1, 1, 1, 1 };
			FmMeasAP.bpl(ref x1, ref y1, ref w1, 4, 1, ref c);
			Assert.Equal(0.010, c[0], 6); Assert.Equal(0.0097, c[1], 6);
		}

		[Fact]
		public void ProgramSavedAndOpenedGivesTheSameCalibration()
		{
			MainFm m = ProgWithStandards("0.1", "0.5", "1.0");
			HandWrite(m, 1100, 3100, 5600);
			string fil = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".apr");
			m.fmAnProg.anProg.filNamAP = fil;
			m.SavAP();
			m.Close();

			MainFm again = WindowsTests.NewMain();
			again.OpenAP(fil);
			AnProg ap = again.fmAnProg.anProg;
			Assert.Equal(3, ap.nEt);
			Assert.Equal("0.5", ap.dtAnProg.Rows[2][1]);
			Assert.Same(ap.dtAnProg, again.fmAnProg.dgAP.DataSource);
			Assert.Contains(Path.GetFileNameWithoutExtension(fil), again.fmMeasAP.Text);
			Assert.Equal("3100", again.fmMeasAP.dtMeasAP[1].Rows[0][0]);
			Assert.Equal(5000f, again.fmMeasAP.tgA[0], 1);
			Assert.Equal(600f, again.fmMeasAP.shiftB[0], 1);
			// Stand. 3 chosen in Standards, then File → New: the new program holds its one standard only.
			again.fmAnProg.nActivRow = 3;
			typeof(MainFm).GetMethod("miNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(again, new object[] { null, null });
			Assert.Equal(1, again.fmAnProg.anProg.nEt);
			Assert.Equal(2, again.fmAnProg.anProg.dtAnProg.Rows.Count);
			again.Close();
			File.Delete(fil); File.Delete(fil + ".mes");
		}

		[Fact]
		public void FragmentsTableAndGraphOfAPiecewiseCurve()
		{
			MainFm m = ProgWithStandards("0.1", "0.5", "1.0", "2.0");
			HandWrite(m, 1100, 3100, 5600, 11000);
			m.fmMeasAP.CalcAB(0);
			// Windows → Graph before Methods was opened, and a click beside the axes: the graph draws on.
			Exception err = null;
			System.Threading.ThreadExceptionEventHandler seen = (s, e) => err = e.Exception;
			Application.ThreadException += seen;
			m.Create_fmGraph();
			Cursor.Position = m.fmGraph.PointToScreen(new System.Drawing.Point(2, 2));
			typeof(FmGraph).GetMethod("FmGraph_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m.fmGraph, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
			Application.ThreadException -= seen;
			Assert.Null(err);
			// Two fragments of C = 0.0002 I - 0.12 typed into the table by hand, the first up to 0.7 %.
			m.Create_fmMet();
			m.fmMet.nudApprox.Value = 2;
			m.fmMet.chbTabl.Checked = true;
			// The empty table: Apply, a click on the Limit header with the graph's readout in
			// concentrations, and Insert from a coefficient box that holds no number.
			FmFragTabl ft = m.fmFragTabl;
			Control gcf = (Control)typeof(FmFragTabl).GetField("gcFragTabl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ft);
			Action<string> click = n => typeof(FmFragTabl).GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ft, new object[] { gcf, EventArgs.Empty });
			click("bApply_Click");
			Assert.Equal(0, m.fmAnProg.anProg.numFrag[0]);
			m.fmMet.chbShConGr.Checked = true;
			Application.DoEvents();
			WindowsTests.ClickCell(gcf, 5, -1);
			// A limit typed in that is no number, then the Limit header again.
			ft.dtFragTabl.Rows[0][5] = "x";
			Assert.Equal(new[] { "Data was entered incorrectly" }, WindowsTests.Answer(() => WindowsTests.ClickCell(gcf, 5, -1)));
			m.fmMet.tbA0.Text = "a";
			Assert.Equal(new[] { "Data was entered incorrectly" }, WindowsTests.Answer(() => click("bInsert_Click")));
			string[] row = { "", (-0.12f).ToString(), (0.0002f).ToString(), "0", "0", (0.7f).ToString() };
			for (int k = 1; k < 6; k++) m.fmFragTabl.dtFragTabl.Rows[0][k] = m.fmFragTabl.dtFragTabl.Rows[1][k] = row[k];
			click("bApply_Click");
			// A program file with Stand. 2 as its control standard, on the linear scale: the shifted
			// curve ends both fragments at that standard's point.
			m.fmAnProg.anProg.fCtrlEt = 1; m.fmAnProg.anProg.indCtrlEt = 1;
			m.Create_fmGraph();
			m.fmGraph.Refresh();
			Func<string, object> field = n => typeof(FmGraph).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m.fmGraph);
			System.Drawing.Point pt = ((System.Drawing.Point[])field("pntEt"))[1];
			Assert.InRange((int)field("contrEtX"), pt.X - 1, pt.X + 1);
			Assert.InRange((int)field("contrEtY"), pt.Y - 1, pt.Y + 1);
			// Stand. 2's concentration cleared in Analytical conditions and applied: the graph draws on.
			m.fmAnProg.anProg.dtAnProg.Rows[2][1] = "";
			Application.ThreadException += seen;
			m.fmAnProg.Apply(1);
			m.fmGraph.Refresh();
			Application.ThreadException -= seen;
			Assert.Null(err);
			m.Close();
		}
	}
}
