using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MIROTRO.Tests
{
	// The database window (Settings / Data base) against the SQL Server stand-in stubs/tds (README, Stand-ins).
	public class DbTests
	{
		static readonly string Cs = Environment.GetEnvironmentVariable("MIROTRO_SQL")
			?? "Data Source=127.0.0.1,1433;Initial Catalog=mirotro;User ID=sa;Password=sa;";

		static DataTable Sql(string q)
		{
			DataTable t = new DataTable();
			using (SqlConnection c = new SqlConnection(Cs))
			{
				try { c.Open(); } catch (Exception e) { throw new Exception("No SQL stand-in at " + Cs + ": run the .ci/run snippet", e); }
				new SqlDataAdapter(q, c).Fill(t);
			}
			return t;
		}

		static List<string> Tables() => Sql("SELECT [TABLE_SCHEMA], [TABLE_NAME] FROM [INFORMATION_SCHEMA].[TABLES]").Rows.Cast<DataRow>().Select(r => r[1].ToString()).ToList();
		static string Rows(DataTable dt, params string[] cols) => string.Join("|", dt.Rows.Cast<DataRow>().Select(r => string.Join(";", cols.Select(c => r[c].ToString().Trim()))));

		static List<string> Click(Form f, string button) => WindowsTests.Answer(((Button)f.Controls.Find(button, true)[0]).PerformClick);

		// A mouse press on the first cell of a grid row.
		static List<string> Press(DataGrid dg, MouseButtons b, int row)
		{
			Rectangle r = dg.GetCellBounds(row, 0);
			return WindowsTests.Answer(() => typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dg, new object[] { new MouseEventArgs(b, 1, r.X + 3, r.Y + 3, 0) }));
		}

		// A program with Fe1 (comparison line), Cr2 and two standards (Cr 1 and 3). The standards and
		// the samples S1, S2 are measured in the program's debug mode, which makes up the readings;
		// with reportFirst the Report is shown before Samples opens.
		internal static MainFm Measured(bool reportFirst = false)
		{
			AnProg ap = new AnProg();
			ap.dtAnProg.Columns[1].ColumnName = "Fe1"; ap.dtAnProg.Columns.Add(new DataColumn("Cr2", typeof(string)));
			ap.nEl = 2; ap.nEt = 2;
			ap.dtAnProg.Rows[0][1] = ap.dtAnProg.Rows[0][2] = "Fe1"; ap.dtAnProg.Rows[1][2] = "1";
			ap.dtAnProg.Rows.Add(new string[] { "Stand. 2", " ", "3" });
			ap.filNamAP = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "DbProg.apr");
			ap.SavAnProg();
			MainFm m = WindowsTests.NewMain();
			m.OpenAP(ap.filNamAP);
			m.fDebug = 1; m.fd = 1; m.MeasAP_Creat();
			m.nActivForm = 1;
			for (int et = 0; et < 2; et++)
			{
				m.fmMeasAP.fMeasChsd = 1; m.fmMeasAP.nTabToMeas = et; m.fmMeasAP.nRowToMeas = 0;
				Assert.Equal(1, m.GetData());
			}
			if (reportFirst) m.Create_fmReport();
			m.Create_fmMeasSampl(); m.nActivForm = 2;
			FmMeasSampl ms = m.fmMeasSampl;
			for (int s = 0; s < 2; s++)
			{
				ms.fMeasChsd = 1; ms.nTabToMeas = s; ms.nRowToMeas = 0;
				Assert.Equal(1, m.GetData());
				ms.samplNam[s] = "S" + (s + 1);
				ms.msDate[s] = DateTime.Now.ToString("dd.MM.yyyy"); ms.msTim[s] = DateTime.Now.ToString("H:mm:ss");
			}
			ms.Form_dtTmpRows();
			return m;
		}

		// Runs act on the database window of a measured program, opened on a new table name, with
		// the culture (ru-RU dates) and the settings file ARL.spi (Add the table saves it) restored after.
		static void Run(int specDb, Action<MainFm, FmBd, DataGrid, string> act, bool reportFirst = false)
		{
			CultureInfo cult = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
			string t = "t" + Guid.NewGuid().ToString("N").Substring(0, 8), spi = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ARL.spi");
			byte[] keep = File.Exists(spi) ? File.ReadAllBytes(spi) : null;
			MainFm m = null;
			try
			{
				WindowsTests.Clear();
				m = Measured(reportFirst);
				m.specDb = specDb; m.arl.conStrSql = Cs; m.arl.SqlPath = ""; m.arl.dfltPrvdr = "SQL";
				m.arl.rowFormatDb = "COM"; m.arl.elStructDb = "MOD"; m.arl.dfltTablNam = t;
				// The window reads its table when it opens; this one does not exist yet.
				Assert.Equal(new string[] { "Can not open the table : " + t + ". Check DB parameters by menu item: Settings/Data base" }, WindowsTests.Answer(m.fmBd.Show));
				Click(m.fmBd, "bNewTable");
				act(m, m.fmBd, (DataGrid)m.fmBd.Controls.Find("dgDb", true)[0], t);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = cult;
				if (Tables().Contains(t)) Sql("DROP TABLE " + t);
				if (m != null) { m.fShowQuerClosSampl = 0; m.Close(); }
				WindowsTests.Clear();
				if (keep != null) File.WriteAllBytes(spi, keep); else File.Delete(spi);
			}
		}

		[Fact]
		public void ComTableIsCreatedWrittenReadCorrectedAndDropped()
		{
			// The Report is shown before Samples opens and left open.
			Run(0, (m, bd, dg, t) =>
			{
				// With all elements, the channels of one element make one column, As too.
				m.arl.dtEl.Columns.Add("1"); m.arl.dtEl.Columns.Add("2");
				m.arl.elColMax = 3; m.arl.dtEl.Rows[0][2] = m.arl.dtEl.Rows[0][3] = "As";
				((RadioButton)bd.Controls.Find("rbAllEl", true)[0]).Checked = true;
				Assert.Empty(Click(bd, "bCreatTabl"));
				Assert.Equal("Spectrometer|Date|Time|Sample|[As]", string.Join("|", bd.dtDb.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
				((RadioButton)bd.Controls.Find("rbModel", true)[0]).Checked = true;
				Assert.Empty(Click(bd, "bCreatTabl"));
				Assert.Same(bd.dtDb, dg.DataSource);
				string[] cols = { "Spectrometer", "Date", "Time", "Sample", "Fe", "Cr" };
				Assert.Equal(cols, bd.dtDb.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				// Add the table creates it and writes each measured sample once, as in the report.
				Assert.Empty(Click(bd, "bInsTabl"));
				DataTable db = Sql("SELECT * FROM " + t);
				string day = DateTime.Now.ToString("dd.MM.yyyy");
				Assert.Equal("ARL;" + day + ";S1;99;0.999|ARL;" + day + ";S2;97;2.99", Rows(db, "Spectrometer", "Date", "Sample", "Fe", "Cr"));
				Assert.Equal("S1;99;0,999|S2;97;2,99", Rows(m.fmAnProg.anProg.dtReport, "Sample", "Fe", "Cr"));
				m.Create_fmReport();
				Assert.Same(m.fmAnProg.anProg.dtReport, m.fmReport.dgReport.DataSource);
				Assert.Equal("2,99", m.fmReport.dgReport[1, 2]);
				Assert.Equal(new string[] { "Can not record the table: " + t }, Click(bd, "bInsTabl"));
				Assert.Equal(2, Sql("SELECT * FROM " + t).Rows.Count);
				Assert.Empty(Click(bd, "bRdDb"));
				Assert.Same(bd.dtCopDb, dg.DataSource);
				Assert.Equal(Rows(db, cols), Rows(bd.dtCopDb, cols));
				// Correct the record: select S2, type a new Cr in the grid, confirm.
				Assert.Empty(Press(dg, MouseButtons.Left, 1));
				dg[1, 5] = "3.5";
				string tim = db.Rows[1]["Time"].ToString();
				Assert.Equal(new string[] { "Modify the record of sample: S2 (date of record: " + day + ", time: " + tim + ") ?" }, Click(bd, "bUpdateDB"));
				db = Sql("SELECT * FROM " + t);
				Assert.Equal("S1;0.999|S2;3.5", Rows(db, "Sample", "Cr"));
				Assert.Equal(tim.Remove(tim.Length - 1) + "1", db.Rows[1]["Time"]);
				Assert.Equal(Rows(db, cols), Rows(bd.dtCopDb, cols));
				// A value longer than the column takes is refused, and the record stays as it was.
				dg[1, 5] = "3.5000000000000001";
				Assert.Equal(new string[] { "Modify the record of sample: S2 (date of record: " + day + ", time: " + db.Rows[1]["Time"] + ") ?", "Can not record the modified string" }, Click(bd, "bUpdateDB"));
				Assert.Equal(Rows(db, cols), Rows(Sql("SELECT * FROM " + t), cols));
				// A right click on S1 deletes it after the question.
				Assert.Equal(new string[] { "Delete the record of sample: S1 (date of record: " + day + ", time: " + db.Rows[0]["Time"] + ") ?" }, Press(dg, MouseButtons.Right, 0));
				Assert.Equal("S2;3.5", Rows(Sql("SELECT * FROM " + t), "Sample", "Cr"));
				Assert.Equal("S2;3.5", Rows(bd.dtCopDb, "Sample", "Cr"));
				// The table list shows the table until Delete the table drops it.
				Assert.Empty(Click(bd, "bShTabs"));
				Func<List<string>> listed = () => ((DataViewManager)dg.DataSource).DataSet.Tables[0].Rows.Cast<DataRow>().Select(r => r[1].ToString()).ToList();
				Assert.Contains(t, listed());
				Assert.Equal(new string[] { "Delete the table " + t + " ?" }, Click(bd, "bDelTabl"));
				Assert.DoesNotContain(t, listed());
				Assert.DoesNotContain(t, Tables());
			}, true);
		}

		[Fact]
		public void FixedLayoutRecordsEachSampleOnce()
		{
			Run(1, (m, bd, dg, t) =>
			{
				// SmallDateTime keeps whole minutes, so the samples are taken as measured on the minute.
				string tim = DateTime.Now.ToString("H:mm") + ":00";
				m.fmMeasSampl.msTim[0] = m.fmMeasSampl.msTim[1] = tim;
				Assert.Empty(Click(bd, "bInsTabl"));
				string[] cols = { "Run_date_time", "Sample_id", "Device_number", "Task", "Program", "Chan_count", "Matrix_id", "Fe", "Cr", "Cu" };
				string row = m.fmMeasSampl.msDate[0] + " " + tim + ";{0};2;DbProg;CATO;2;Fe;{1};{2};0";
				string s2 = string.Format(row, "S2", 97, "2,99"), both = string.Format(row, "S1", 99, "0,999") + "|" + s2;
				Assert.Equal(both, Rows(Sql("SELECT * FROM " + t), cols));
				Assert.Equal(both, Rows(bd.dtCopDb, cols));
				// Record strings with no new sample writes nothing and says so.
				Assert.Equal(new string[] { "Queue of records is empty. Use the cursor" }, Click(bd, "bWrBd"));
				Assert.Equal(both, Rows(Sql("SELECT * FROM " + t), cols));
				// With the report never opened, S3 is chosen as a click on its header chooses it (the
				// report rows corrected), then S4 with the report open: each is written once with its values.
				FmMeasSampl ms = m.fmMeasSampl;
				for (int s = 2; s < 4; s++)
				{
					ms.nOpenRow = s; m.fmAnProg.Correct_dtReport();
					Assert.Equal(s, ms.nOpenRow);
					ms.fMeasChsd = 1; ms.nTabToMeas = s; ms.nRowToMeas = 0;
					Assert.Equal(1, m.GetData());
					ms.samplNam[s] = "S" + (s + 1); ms.msTim[s] = tim;
					Assert.Empty(Click(bd, "bWrBd"));
					Assert.Equal("Records written: 1", m.tsWrRowsNum.Text);
					Assert.Single(Click(bd, "bWrBd"));
					m.Create_fmReport();
				}
				Assert.Equal("S1;99;0,999|S2;97;2,99|S3;96;3,66|S4;96;3,99", Rows(Sql("SELECT * FROM " + t), "Sample_id", "Fe", "Cr"));
				// Delete by a right click goes through the ru-RU date of the record.
				Assert.Equal(new string[] { "Delete the record of sample: S1 - " + m.fmMeasSampl.msDate[0] + " " + tim + " ?" }, Press(dg, MouseButtons.Right, 0));
				Assert.Equal("S2|S3|S4", Rows(Sql("SELECT * FROM " + t), "Sample_id"));
				Assert.Equal(Rows(Sql("SELECT * FROM " + t), cols), Rows(bd.dtCopDb, cols));
				// On a system with month/day/year dates, a record is corrected and deleted alike.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				Assert.Single(Press(dg, MouseButtons.Right, 0));
				Assert.Empty(Press(dg, MouseButtons.Left, 0));
				dg[0, bd.dtCopDb.Columns.IndexOf("Cr")] = "3.5";
				Assert.Single(Click(bd, "bUpdateDB"));
				Assert.Equal("S3;3.5|S4;3.99", Rows(Sql("SELECT * FROM " + t + " ORDER BY Sample_id"), "Sample_id", "Cr"));
				// Record the string asked again for S3 finds it recorded.
				((NumericUpDown)bd.Controls.Find("nudWrNumRow", true)[0]).Value = 3;
				Assert.Empty(Click(bd, "bWrOneRow"));
				Assert.Equal("S3|S4", Rows(Sql("SELECT * FROM " + t + " ORDER BY Sample_id"), "Sample_id"));
			});
		}
	}
}
