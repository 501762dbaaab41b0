using System;
using System.Windows.Forms;
using Xunit;

namespace MIROTRO.Tests
{
	public class WindowsTests
	{
		internal static MainFm NewMain()
		{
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
			MainFm m = NewMain();
			m.MeasAP_Creat();
			m.Create_fmMeasSampl();
			m.Create_fmRecal();
			m.Create_fmMet();
			m.Create_fmGraph();
			m.Create_fmReport();
			m.Create_FmFragTabl();
			m.Create_FmMatrixCor();
			m.Create_FmExtraMet();
			m.Create_fmDistrElConc();
			m.Create_fmProgARL();
			m.fmARL.Show();
			m.fmBd.Show();
			Application.DoEvents();
			foreach (Form f in new Form[] { m.fmAnProg, m.fmMeasAP, m.fmMeasSampl, m.fmRecal, m.fmMet, m.fmGraph, m.fmReport,
				m.fmFragTabl, m.fmMatrixCor, m.fmExtraMet, m.fmDistrElConc, m.fmProgARL, m.fmARL, m.fmBd })
				Assert.True(f.Visible, f.Name);
			m.Close();
		}
	}
}
