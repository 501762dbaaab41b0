using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MIROTRO
{
	/// <summary>
	/// Exchange with the spectrometer over MainFm.serialPort1. A command is sent as its text and
	/// "\r"; the spectrometer answers with one line ending "\r\n": "OK" acknowledges a command,
	/// a line starting with "ER" reports an error, any other line is the data payload.
	/// </summary>
	public class FmComPort : System.Windows.Forms.Form
	{
		/// <summary>Transcript of the current sequence of commands</summary>
		public string allString = "";
		/// <summary>Payload of the last reply to a mode 2 command</summary>
		public string answer = "";
		private System.Windows.Forms.TextBox tbExch;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FmComPort()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbExch = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// tbExch
			// 
			this.tbExch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbExch.Multiline = true;
			this.tbExch.Name = "tbExch";
			this.tbExch.ReadOnly = true;
			this.tbExch.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbExch.TabIndex = 0;
			// 
			// FmComPort
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Controls.Add(this.tbExch);
			this.Name = "FmComPort";
			this.Text = "Exchange with the spectrometer";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FmComPort_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sends cmd and waits for the reply line (up to serialPort1.ReadTimeout). Returns 1 when
		/// the reply came and is not an error (modes 0 and 1: the reply must be "OK"; mode 2: the
		/// reply is kept in answer), otherwise 0.
		/// </summary>
		public int Send(string cmd, int mode)
		{
			MainFm s=(MainFm)this.Owner;
			string ans;
			if (mode==2) answer = "";
			allString += "> " + cmd + "\r\n";
			try
			{
				s.serialPort1.DiscardInBuffer();
				s.serialPort1.Write(cmd + "\r");
				ans = s.serialPort1.ReadLine().Trim();
			}
			catch (Exception ex)
			{
				allString += ex.Message + "\r\n";
				tbExch.Text = allString;
				return 0;
			}
			allString += ans + "\r\n";
			tbExch.Text = allString;
			if (ans.StartsWith("ER")) return 0;
			if (mode==2) {answer = ans; return 1;}
			return ans=="OK" ? 1 : 0;
		}

		private void FmComPort_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The user's close only hides the window; Send keeps using it.
			if (e.CloseReason==CloseReason.UserClosing) {e.Cancel = true; Visible = false;}
		}
	}
}
