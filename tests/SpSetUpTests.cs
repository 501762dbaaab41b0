/*
 * Fills a few cells of dtSetReg, one mode page and dtSetElem, then saves them into a temporary
 * folder and reads them into a fresh SpSetUp. Cells that were set must come back, and unset cells
 * must read as a single space.
 */
using System;
using System.IO;
using Xunit;

namespace MIROTRO.Tests
{
	public class SpSetUpTests
	{
		[Fact]
		public void SavedSettingsReadBackTheSame()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			SpSetUp sp = new SpSetUp();
			sp.curDir = dir;
			sp.dtSetReg.Rows[1][1] = "1"; sp.dtSetReg.Rows[3][8] = "1"; sp.dtSetReg.Rows[0][2] = "Arc";
			sp.nRowMode = 2; sp.placeBitMode[0] = 1; sp.placeBitMode[1] = 6; sp.nPagSM = 2;
			sp.CreatModePags();
			sp.dtSetMode[1].Rows[1][2] = "1"; sp.Text_tabPagSetMode[0] = "A"; sp.Text_tabPagSetMode[1] = "B";
			// A column is added and elColMax is raised to 2 by hand, so column 2 lies within
			// elColMax and is saved.
			sp.dtSetElem.Columns.Add("1"); sp.elColMax = 2;
			sp.dtSetElem.Rows[0][2] = "Fe"; sp.dtSetElem.Rows[1][2] = "3"; sp.dtSetElem.Rows[2][2] = "271.4";
			sp.SavSpSetUp();

			SpSetUp rd = new SpSetUp();
			rd.curDir = dir;
			rd.ReadSpSetUp();
			Assert.Equal("1", rd.dtSetReg.Rows[1][1]);
			Assert.Equal("1", rd.dtSetReg.Rows[3][8]);
			Assert.Equal(" ", rd.dtSetReg.Rows[2][1]);
			Assert.Equal(2, rd.nPagSM);
			Assert.Equal("B", rd.Text_tabPagSetMode[1]);
			Assert.Equal("1", rd.dtSetMode[1].Rows[1][2]);
			Assert.Equal(" ", rd.dtSetMode[1].Rows[0][2]);
			Assert.Equal("Arc", rd.dtSetMode[1].Rows[0][0]);	// the name of bit 6, its row's bit
			Assert.Equal(2, rd.elColMax);
			Assert.Equal("Fe", rd.dtSetElem.Rows[0][2]);
			Assert.Equal("271.4", rd.dtSetElem.Rows[2][2]);

			// A file cut short is reported, and the settings can be saved over it.
			File.WriteAllLines(Path.Combine(dir, "SESA.spi"), new string[] { "CATO 525. Spectrometer properties initialise.", "9600", "x" });
			Assert.Single(WindowsTests.Answer(rd.ReadSpSetUp));
			rd.SavSpSetUp();
			Directory.Delete(dir, true);
		}
	}
}
