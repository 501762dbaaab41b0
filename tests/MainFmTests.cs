using System;
using System.IO;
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
			FmSpSetUp fm = m.Create_fmSpSetUp();
			fm.nudPort.Value = 7;
			fm.Close();
			// A parameter typed into the ARL window's table (ARL.spi) is kept too.
			string par = Guid.NewGuid().ToString("N");
			m.fmARL.Show();
			m.arl.dtParam.Rows.Add(par, "5");
			m.Close();

			MainFm again = new MainFm();
			Assert.Equal(7m, again.spSetUp.numPort);
			Assert.Equal("5", again.arl.dtParam.Select("Parameter = '" + par + "'")[0][1]);
			again.Show();
			again.Close();
		}
	}
}
