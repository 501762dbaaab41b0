/*
 * Tests AnProg on a small table built by TwoLines. The tests cover a save-and-read round trip
 * through a temporary .apr file, the parsing of concentrations by CreatArrC, and the factors
 * computed by GetShRec and GetShRecAbs. Each test builds its own AnProg, so no state is shared
 * between them.
 */
using System;
using System.IO;
using System.Data;
using Xunit;

namespace MIROTRO.Tests
{
	public class AnProgTests
	{
		// Two lines (Fe1 the comparison line, Cr2 against it) and n standards.
		static AnProg TwoLines(params string[] cr)
		{
			AnProg ap = new AnProg();
			ap.dtAnProg.Columns[1].ColumnName = "Fe1";
			ap.dtAnProg.Columns.Add(new DataColumn("Cr2", typeof(string)));
			ap.nEl = 2;
			ap.dtAnProg.Rows[0][1] = "Fe1"; ap.dtAnProg.Rows[0][2] = "Fe1";
			ap.dtAnProg.Rows[1][2] = cr[0];
			for (int i = 1; i < cr.Length; i++) ap.dtAnProg.Rows.Add(new string[] { "Stand. " + (i + 1), " ", cr[i] });
			ap.nEt = cr.Length;
			return ap;
		}

		[Fact]
		public void SavedProgramReadsBackTheSame()
		{
			AnProg ap = TwoLines("0.5", " ", "2.25");
			ap.filNamAP = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".apr");
			ap.tFl = 3; ap.tPre = 7; ap.tInt = 12; ap.indAPMode = 2; ap.recFilNam = "Fe1.rec"; ap.fCtrlEt2 = 0;
			ap.fAbs[1] = 1; ap.apOrd[1] = 2; ap.numEfEl[1] = 1; ap.indEfEl[0, 1] = 1; ap.addEf[0, 1] = -0.125f;
			ap.kA[3, 1, 1] = 1.2345678e-5f; ap.kA[4, 1, 1] = 100; ap.distrEl[0, 1] = 101; ap.kw[1, 2] = 4;
			ap.lowHiNET[1, 1] = 2; ap.lowHiOldMeasRecal[1, 1] = 230; ap.mulShRec[1] = 1.2f; ap.addShRecRel[1] = -1;
			ap.nEtRecal = 2; ap.EtNamRecal[0] = "Low";
			ap.SavAnProg();

			AnProg rd = new AnProg();
			rd.filNamAP = ap.filNamAP;
			Assert.Equal(0, rd.ReadAnProg());
			File.Delete(ap.filNamAP);
			Assert.Equal(new object[] { 2, 3, "Cr2", "Stand. 3", "2.25", " ", "Fe1" },
				new object[] { rd.nEl, rd.nEt, rd.APCols[2].ColumnName, rd.APRows[3][0], rd.dtAnProg.Rows[3][2], rd.dtAnProg.Rows[2][2], rd.dtAnProg.Rows[0][2] });
			Assert.Equal(new object[] { 3m, 7m, 12m, 2, "Fe1.rec", 0, 2, "Low" },
				new object[] { rd.tFl, rd.tPre, rd.tInt, rd.indAPMode, rd.recFilNam, rd.fCtrlEt2, rd.nEtRecal, rd.EtNamRecal[0] });
			Assert.Equal(new object[] { 1, 2, 1, 1, -0.125f, 1.2345678e-5f, 100f, 101f, 4, 1 },
				new object[] { rd.fAbs[1], rd.apOrd[1], rd.numEfEl[1], rd.indEfEl[0, 1], rd.addEf[0, 1], rd.kA[3, 1, 1], rd.kA[4, 1, 1], rd.distrEl[0, 1], rd.kw[1, 2], rd.kw[0, 0] });
			Assert.Equal(new object[] { 2, -1, 230f, 230f, 1.2f, -1f, 1f },
				new object[] { rd.lowHiNET[1, 1], rd.lowHiNET[0, 1], rd.lowHiOldMeasRecal[1, 1], rd.lowHiPreMeasRecal[1, 1], rd.mulShRec[1], rd.addShRecRel[1], rd.mulShRecAbs[0] });
			Assert.Equal(2.25f, rd.cEt[2, 1]);
		}

		[Fact]
		public void CreatArrCFindsTheBadCellAndLeavesBlanksNaN()
		{
			AnProg ap = TwoLines("0.5", " ", "2.25");
			Assert.Equal(0, ap.CreatArrC());
			Assert.True(float.IsNaN(ap.cEt[1, 1]) && float.IsNaN(ap.cEt[0, 0]));
			// cEt is indexed [standard, element] from 0, with standard 0 at table row 1 and
			// element 1 at column 2. Row 1's 0.5 gives cEt[0,1], the blank row 2 gives NaN, and
			// cEtMax[1] is the largest value, 2.25.
			Assert.Equal(new float[] { 0.5f, 2.25f }, new float[] { ap.cEt[0, 1], ap.cEtMax[1] });

			ap.dtAnProg.Rows[2][2] = "1..2";
			Assert.Equal(1, ap.CreatArrC());
			// The bad cell at table row 2, column 2 is reported in the same 0-based terms as cEt,
			// hence 1 and 1.
			Assert.Equal(new int[] { 1, 1 }, new int[] { ap.errRow, ap.errCol });
		}

		[Fact]
		public void GetShRecMapsNewMeansOntoTheReference()
		{
			AnProg ap = TwoLines("1", "2");
			ap.dtAnProg.Columns.Add(new DataColumn("Mn3", typeof(string)));
			ap.nEl = 3;
			ap.lowHiNET[0, 1] = 0; ap.lowHiNET[1, 1] = 1;
			ap.lowHiNewMeasRecal[0, 1] = 100; ap.lowHiNewMeasRecal[1, 1] = 200;
			ap.lowHiOldMeasRecal[0, 1] = 110; ap.lowHiOldMeasRecal[1, 1] = 230;
			for (int k = 0; k < 2; k++) ap.lowHiRefNewMeasRecal[k, 1] = ap.lowHiRefOldMeasRecal[k, 1] = 10;

			ap.GetShRec(1, ap.elCompare[1]);
			// Absolute: mul = (230-110)/(200-100) = 1.2 and add = 110 - 1.2*100 = -10. The
			// relative pair first divides each mean by its reference of 10, giving (23-11)/(20-10)
			// = 1.2 and 11 - 1.2*10 = -1. With fAbs at 0, the chosen pair is the relative one.
			Assert.Equal(new float[] { 1.2f, -10f, 1.2f, -1f, 1.2f, -1f },
				new float[] { ap.mulShRecAbs[1], ap.addShRecAbs[1], ap.mulShRecRel[1], ap.addShRecRel[1], ap.mulShRec[1], ap.addShRec[1] }, new Tol());
			ap.fAbs[1] = 1;
			ap.GetShRec(1, ap.elCompare[1]);
			Assert.Equal(new float[] { 1.2f, -10f }, new float[] { ap.mulShRec[1], ap.addShRec[1] }, new Tol());

			ap.GetShRec(2, ap.elCompare[2]);
			ap.GetShRecAbs(2);
			Assert.Equal(new float[] { 1, 0, 1, 0, 1, 0 },
				new float[] { ap.mulShRec[2], ap.addShRec[2], ap.mulShRecAbs[2], ap.addShRecAbs[2], ap.mulShRecRel[2], ap.addShRecRel[2] });
		}

		class Tol : System.Collections.Generic.IEqualityComparer<float>
		{
			/// <summary>
			/// GetHashCode gives 0 for every value, so values within tolerance never differ by hash
			/// and Equals alone decides.
			/// </summary>
			public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4; }
			public int GetHashCode(float a) { return 0; }
		}
	}
}
