using System;
using System.IO;
using System.Reflection;
using Xunit;

// The windows share the settings file in the test folder and one message loop: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIROTRO.Tests
{
	public class MainFmTests
	{
		[Fact]
		public void SettingsEditedInTheWindowSurviveARestart()
		{
			// The main window reads SESA.spi from its own folder; NewMain writes one so no message box waits.
			MainFm m = WindowsTests.NewMain();
			// Modes A and B, B with its prespark bit set; the first tab, A, is deleted.
			m.spSetUp.nRowMode = 1; m.spSetUp.nPagSM = 2; m.spSetUp.CreatModePags();
			m.spSetUp.Text_tabPagSetMode[0] = "A"; m.spSetUp.Text_tabPagSetMode[1] = "B"; m.spSetUp.dtSetMode[1].Rows[0][1] = "1";
			FmSpSetUp fm = m.Create_fmSpSetUp();
			fm.nudPort.Value = 7;
			fm.tcSetMode.SelectedIndex = 0;
			typeof(FmSpSetUp).GetMethod("miDelMod_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fm, new object[] { null, null });
			fm.Close();
			// A parameter typed into the ARL window's table (ARL.spi) is kept too.
			string par = Guid.NewGuid().ToString("N");
			m.fmARL.Show();
			m.arl.dtParam.Rows.Add(par, "5");
			m.Close();

			MainFm again = new MainFm();
			Assert.Equal(7m, again.spSetUp.numPort);
			Assert.Equal(new object[] { 1, "B", "1" }, new object[] { again.spSetUp.nPagSM, again.spSetUp.Text_tabPagSetMode[0], again.spSetUp.dtSetMode[0].Rows[0][1] });
			Assert.Equal("5", again.arl.dtParam.Select("Parameter = '" + par + "'")[0][1]);
			again.Show();
			again.Close();
		}
	}
}
