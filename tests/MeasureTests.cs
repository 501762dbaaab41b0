using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MIROTRO.Tests
{
	// Sparks through the spectrometer stand-in (stubs/arl): socat links two pseudo-terminals, arlsim.py
	// plays the ARL on one end and the program's serialPort1 opens the other. The test process needs
	// LD_PRELOAD=/tmp/libptyioctl.so (see README).
	public class MeasureTests : IDisposable
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Process socat, sim;
		MainFm m;

		// Fe1 (the comparison line) and Cr2 (absolute) with the declared Cr2 contents of the standards.
		static AnProg Prog(params string[] cr)
		{
			AnProg ap = new AnProg();
			ap.dtAnProg.Columns[1].ColumnName = "Fe1";
			ap.dtAnProg.Columns.Add(new DataColumn("Cr2", typeof(string)));
			ap.nEl = 2; ap.fAbs[1] = 1;
			ap.dtAnProg.Rows[0][1] = ap.dtAnProg.Rows[0][2] = "Fe1";
			ap.dtAnProg.Rows[1][2] = cr[0];
			for (int i = 1; i < cr.Length; i++) ap.dtAnProg.Rows.Add(new string[] { "Stand. " + (i + 1), " ", cr[i] });
			ap.nEt = cr.Length;
			ap.tFl = ap.tPre = ap.tInt = 1;
			return ap;
		}

		// The stand-in answers rd with the data lines in turn ("Fe1,Cr2"); the program opens ap and is
		// pointed at the stand-in; the test's own code sets fd.
		void Start(AnProg ap, params string[] data)
		{
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Path.Combine(dir, "data.txt"), data);
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
			socat = Run("socat", "pty,link=" + dir + "/a,raw,echo=0 pty,link=" + dir + "/b,raw,echo=0");
			for (int i = 0; i < 100 && !File.Exists(dir + "/b"); i++) Thread.Sleep(50);
			sim = Run("python3", root + "/stubs/arl/arlsim.py " + dir + "/b " + dir + "/data.txt");
			ap.filNamAP = dir + "/t.apr";
			ap.SavAnProg();
			m = WindowsTests.NewMain();
			m.OpenAP(ap.filNamAP);
			m.serialPort1.PortName = dir + "/a";
			m.serialPort1.Open();
			m.fd = 1;
		}

		static Process Run(string exe, string args)
		{
			ProcessStartInfo si = new ProcessStartInfo(exe, args);
			si.UseShellExecute = false;
			si.RedirectStandardOutput = true;
			return Process.Start(si);
		}

		public void Dispose()
		{
			if (m != null) { m.serialPort1.Close(); foreach (Form f in m.OwnedForms) f.Dispose(); m.Dispose(); }
			foreach (Process p in new Process[] { sim, socat })
				if (p != null && !p.HasExited) p.Kill();
			Directory.Delete(dir, true);
		}

		// Arms reading row r of table t in window n as a click on that row does, starts the spark as
		// Space does (nActivForm, Start) and waits until FmTime has closed; once at() holds, stop()
		// ends the spark from the timer window.
		void Spark(int n, int t, int r, Func<bool> at = null, Action<FmTime> stop = null)
		{
			if (n == 1) { m.fmMeasAP.fMeasChsd = 1; m.fmMeasAP.nTabToMeas = t; m.fmMeasAP.nRowToMeas = r; }
			if (n == 2) { m.fMeasSamplCreated = m.dtMSampCreated = 1; m.fmMeasSampl.fMeasChsd = 1; m.fmMeasSampl.nTabToMeas = t; m.fmMeasSampl.nRowToMeas = r; }
			if (n == 3) { m.fmRecal.fMeasChsd = 1; m.fmRecal.nTabToMeas = t; m.fmRecal.nRowToMeas = r; }
			Application.DoEvents();
			m.nActivForm = n;
			m.Start();
			Assert.Equal(1, m.fTimer);
			for (DateTime end = DateTime.Now.AddSeconds(20); m.fTimer == 1 && DateTime.Now < end; Thread.Sleep(20))
			{
				if (at != null && at()) { stop(m.fmTime); at = null; }
				Application.DoEvents();
			}
			Assert.Equal(new int[] { 0, stop == null ? 1 : 0 }, new int[] { m.fTimer, m.fTimPerfect });
		}

		static float F(object cell)
		{
			return Convert.ToSingle(cell);
		}

		[Fact]
		public void StandardsReadingIsStoredAndRefitsTheLine()
		{
			Start(Prog("0.1", "0.5", "1.0"), "100,1.1", "100,3.0", "100,5.6", "100,x");
			m.MeasAP_Creat();
			for (int t = 0; t < 3; t++) Spark(1, t, 0);
			FmMeasAP ma = m.fmMeasAP;
			Assert.Equal(new float[] { 100000, 1100, 3000, 5600, 2 },
				new float[] { F(ma.dtMeasAP[0].Rows[0][0]), F(ma.dtMeasAP[0].Rows[0][1]), F(ma.dtMeasAP[1].Rows[0][1]), F(ma.dtMeasAP[2].Rows[0][1]), m.fmAnProg.anProg.nMeas[2] });
			// Least squares of I on C: tgA = 2036.667/0.406667, shiftB = 3233.333 - tgA*0.533333
			Assert.Equal(5008.197, ma.tgA[1], 1);
			Assert.Equal(562.295, ma.shiftB[1], 1);
			// An answer with a field that is no number stores nothing, not the values of the last one.
			Spark(1, 0, 1);
			Assert.Equal(DBNull.Value, ma.dtMeasAP[0].Rows[1][1]);
		}

		[Fact]
		public void SampleReadingIsStoredAndGivesTheCalibratedConcentration()
		{
			Start(Prog("0.1", "1.0"), "100,1.1", "100,5.6", "100,2.35");
			m.MeasAP_Creat();
			Spark(1, 0, 0);
			Spark(1, 1, 0);
			m.fmAnProg.anProg.fShConProbStr = 1;	// "Show concentrations" of samples
			m.Create_fmMeasSampl();
			Spark(2, 0, 0);
			FmMeasSampl ms = m.fmMeasSampl;
			Assert.Equal(2350f, F(ms.dtMeasSampl[0].Rows[0][1]));
			// I = 5000*C + 600, so 2350 is C = 0.35
			Assert.Equal(0.35, F(ms.dtTmpMS.Rows[0][3]), 4);
			Assert.Equal(DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture), ms.msDate[0]);
			DateTime.ParseExact(ms.msTim[0], "H:mm:ss", CultureInfo.InvariantCulture);
		}

		// A new program recalibrates by two standards: Low/High measured and made the references (a
		// click on the drift table's first header), measured again; saved and opened, the program keeps
		// factor, shift, sample result and the reference readings (its .rec file), shown with "Edit the
		// recalibration" on.
		[Fact]
		public void RecalibrationKeptWithTheProgram()
		{
			AnProg ap = Prog("0.1", "1.0");
			ap.nEtRecal = 2; ap.EtNamRecal[0] = "Low"; ap.EtNamRecal[1] = "High"; ap.recFilNam = "Fe1.rec";
			ap.lowHiNET[0, 1] = 0; ap.lowHiNET[1, 1] = 1;	// Cr2 tagged: Low on "Low", High on "High"
			Start(ap, "100,1.1", "100,5.6", "50,1.05", "40,20.5", "50,1.0", "40,19.0", "100,2.35", "100,2.35");
			m.MeasAP_Creat();
			Spark(1, 0, 0);
			Spark(1, 1, 0);
			m.Create_fmRecal();
			Spark(3, 0, 0);
			Spark(3, 1, 0);
			Control rc = (Control)typeof(FmRecal).GetField("gcRecal", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m.fmRecal);
			Action<string, int, int> click = (b, col, row) =>
			{
				m.fmRecal.mouseButton = b;
				WindowsTests.ClickCell(rc, col, row);
			};
			Action replace = () => Assert.Single(WindowsTests.Answer(() => WindowsTests.ClickCell(m.fmRecal.gcShowRecal, 0, -1)));
			// Low opened, its Cr reading excluded by a right click for one replacement and
			// included again for the next: the references keep it.
			click("Left", 0, 0);
			click("Right", 3, 1);
			replace();
			click("Right", 3, 1);
			replace();
			Assert.Equal(0f, m.fmAnProg.anProg.OldRecalDel[0, 0, 1]);
			// With hand entry on, the Cr reading typed over is kept when Low closes, and so is its name.
			m.fmAnProg.anProg.fHandWrite = 1;
			WindowsTests.TypeOver(rc, 3, 1, "1051");
			click("Left", 0, 0);
			Assert.Equal(new object[] { "Low", "1051" }, new object[] { m.fmAnProg.anProg.EtNamRecal[0], m.fmRecal.dtRecal[0].Rows[0][1] });
			m.fmAnProg.anProg.fHandWrite = 0;
			Spark(3, 0, 0);
			Spark(3, 1, 0);
			AnProg a = m.fmAnProg.anProg;
			// 1000*f + s = 1050 and 19000*f + s = 20500
			Assert.Equal(1.080556, a.mulShRec[1], 5);
			Assert.Equal(-30.5556, a.addShRec[1], 3);
			float[] fs = { 1050, 20500, a.mulShRec[1], a.addShRec[1] };
			a.fShConProbStr = 1;	// "Show concentrations" of samples
			m.Create_fmMeasSampl();
			Spark(2, 0, 0);
			object c = m.fmMeasSampl.dtTmpMS.Rows[0][3];
			Assert.Equal(0.38175, F(c), 3);	// 2350*f + s = 2508.75 = 5000*C + 600

			m.SavAP();
			Assert.True(File.Exists(dir + "/Fe1.rec"));
			m.OpenAP(dir + "/t.apr");
			a = m.fmAnProg.anProg;
			a.fShOldRecal = 1;
			m.Create_fmRecal();
			Assert.Equal(fs, new float[] { F(m.fmRecal.dtRecal[0].Rows[0][1]), F(m.fmRecal.dtRecal[1].Rows[0][1]), a.mulShRec[1], a.addShRec[1] });
			a.fShConProbStr = 1;
			m.Create_fmMeasSampl();
			Spark(2, 0, 0);
			Assert.Equal(c, m.fmMeasSampl.dtTmpMS.Rows[0][3]);
		}

		// Escape, or the close button, once the flush count is down stops the spark: no pre-spark
		// starts after it, nothing is stored, and the next spark stores the next reading.
		[Fact]
		public void EscapeOrCloseStopsTheSparkWithNothingStored()
		{
			Start(Prog("0.1"), "100,1.1", "100,2.2", "100,3.3");
			m.MeasAP_Creat();
			Action<FmTime>[] stops = { f => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new KeyEventArgs(Keys.Escape) }), f => f.Close() };
			foreach (Action<FmTime> stop in stops)
			{
				Spark(1, 0, 0, () => m.fmTime.cntFl == 0, stop);
				Thread.Sleep(2000);
				Assert.Null(m.fmTime.tmrPre);
			}
			Assert.Equal(DBNull.Value, m.fmMeasAP.dtMeasAP[0].Rows[0][1]);
			Spark(1, 0, 0);
			Assert.Equal(3300f, F(m.fmMeasAP.dtMeasAP[0].Rows[0][1]));
		}

		[Fact]
		public void WithBothFlagsZeroTheReadingIsNotStored()
		{
			Start(Prog("0.1"), "100,1.1");
			m.fd = 0;
			m.MeasAP_Creat();
			// GetData's "Unknown error" box, whether or not the ARL window was ever shown.
			Assert.Equal(new string[] { "Unknown error" }, WindowsTests.Answer(() => Spark(1, 0, 0)));
			Assert.Equal(DBNull.Value, m.fmMeasAP.dtMeasAP[0].Rows[0][1]);
			Assert.Equal(1, m.fmAnProg.anProg.nMeas[0]);
		}
	}
}
