/*
 * A progress window times three phases in turn (flush, prespark, integration), one step per
 * second, with System.Threading timers. TimeFPI loads each phase's second count from the owning
 * MainFm and starts the first timer. When a phase's counter reaches zero, its callback disposes
 * its own timer and starts the next phase's timer. Escape or any close sets Esc, and the running
 * callback then disposes its timer and closes the form. Closing always asks the owner to collect
 * data and clears the owner's fTimer flag, which Load set to 1.
 */
namespace MIROTRO
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Resources;
	using System.Threading;

	public class FmTime : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read at the start of every tick, so a stop takes effect on the next tick of the current
		/// phase, up to a second later.
		/// </summary>
		public bool Esc = false;
		//-------------------
		//---- Переменные для контроля за комплексным процессом ---
		public decimal timCnt = 0;
		/// <summary>
		/// Seconds left in each phase, decremented once per tick; a phase lasts count + 1 ticks
		/// because the tick that finds zero also runs. For example, 3 gives ticks 3→2, 2→1, 1→0,
		/// and the fourth tick starts the next phase.
		/// </summary>
		public decimal cntFl = 0;
		public decimal cntPre = 0;
		public decimal cntInt = 0;
		public System.Threading.Timer tmrFl;
		public System.Threading.Timer tmrPre;
		public System.Threading.Timer tmrInt;
		//---------------------------
		private System.Windows.Forms.ProgressBar pbPre;
		private System.Windows.Forms.ProgressBar pbInt;
		public System.Windows.Forms.ProgressBar pbFlash;
		//--------------------
		public System.Windows.Forms.Label lFlash;
		private System.Windows.Forms.Label lPre;
		private System.Windows.Forms.Label lInt;
		//------------
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public FmTime()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FmTime));
			this.pbFlash = new System.Windows.Forms.ProgressBar();
			this.pbPre = new System.Windows.Forms.ProgressBar();
			this.pbInt = new System.Windows.Forms.ProgressBar();
			this.lFlash = new System.Windows.Forms.Label();
			this.lPre = new System.Windows.Forms.Label();
			this.lInt = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pbFlash
			// 
			this.pbFlash.Location = new System.Drawing.Point(104, 8);
			this.pbFlash.Name = "pbFlash";
			this.pbFlash.Size = new System.Drawing.Size(176, 23);
			this.pbFlash.TabIndex = 0;
			// 
			// pbPre
			// 
			this.pbPre.Location = new System.Drawing.Point(104, 48);
			this.pbPre.Name = "pbPre";
			this.pbPre.Size = new System.Drawing.Size(176, 23);
			this.pbPre.TabIndex = 1;
			// 
			// pbInt
			// 
			this.pbInt.Location = new System.Drawing.Point(104, 88);
			this.pbInt.Name = "pbInt";
			this.pbInt.Size = new System.Drawing.Size(176, 23);
			this.pbInt.TabIndex = 2;
			this.pbInt.VisibleChanged += new System.EventHandler(this.pbInt_VisibleChanged);
			// 
			// lFlash
			// 
			this.lFlash.Location = new System.Drawing.Point(16, 15);
			this.lFlash.Name = "lFlash";
			this.lFlash.Size = new System.Drawing.Size(72, 16);
			this.lFlash.TabIndex = 3;
			this.lFlash.Text = "Продувка";
			// 
			// lPre
			// 
			this.lPre.Location = new System.Drawing.Point(16, 55);
			this.lPre.Name = "lPre";
			this.lPre.Size = new System.Drawing.Size(72, 16);
			this.lPre.TabIndex = 4;
			this.lPre.Text = "Обжиг";
			// 
			// lInt
			// 
			this.lInt.Location = new System.Drawing.Point(16, 95);
			this.lInt.Name = "lInt";
			this.lInt.Size = new System.Drawing.Size(82, 16);
			this.lInt.TabIndex = 5;
			this.lInt.Text = "Накопление";
			// 
			// FmTime
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 134);
			this.Controls.Add(this.lInt);
			this.Controls.Add(this.lPre);
			this.Controls.Add(this.lFlash);
			this.Controls.Add(this.pbInt);
			this.Controls.Add(this.pbPre);
			this.Controls.Add(this.pbFlash);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FmTime";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.FmTime_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FmTime_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FmTime_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void FmTime_Load(object sender, System.EventArgs e)
		{
			// The form must be shown with a MainFm as Owner, or this cast and the later member
			// access fail.
			MainFm fm = (MainFm)Owner;
			//-------------------- Langs	-------------------------		
			lFlash.Text="Flush";
			lPre.Text="Prespark";
			lInt.Text="Integration";
		//----------------------------------------------	
			fm.fTimer = 1;
		}
		public void TimeFPI(int noPB)
		{   //------------------------ progres -------
			MainFm fm = (MainFm)Owner;
			// This static property turns off the cross-thread check for the whole process, so the
			// timer callbacks, which run on pool threads, can step the bars and call Close.
			CheckForIllegalCrossThreadCalls =false;
			cntFl = fm.fmAnProg.anProg.tFl;
			// A nonzero noPB shortens prespark to two ticks (1→0, then start), while pbPre keeps
			// the full tPre maximum.
			if (noPB == 0) cntPre = fm.fmAnProg.anProg.tPre ;
			else cntPre = 1;
			cntInt = fm.fmAnProg.anProg.tInt;
			pbFlash.Maximum = (System.Convert.ToInt32 (fm.fmAnProg.anProg.tFl));
			pbFlash.Minimum = 1;
			pbFlash.Value = 1;
			pbFlash.Step = 1;
			pbPre.Maximum = (System.Convert.ToInt32 (fm.fmAnProg.anProg.tPre));
			pbPre.Minimum = 1;
			pbPre.Value = 1;
			pbPre.Step = 1; 
			pbInt.Maximum = (System.Convert.ToInt32 (fm.fmAnProg.anProg.tInt));
			pbInt.Minimum = 1;
			pbInt.Value = 1;
			pbInt.Step = 1;
			// A due time of 0 fires the first tick at once; the later phases are started from
			// inside the callbacks.
			tmrFl = new System.Threading.Timer (new TimerCallback(ChkFl), null, 0, 1000);    
   		}
		//---------------------------- FPI time counter ---------------------

		private void ChkFl (object state)
		{
			//--------------------- 
			if (Esc == true)
			{
				tmrFl.Dispose();
				Close();
				return;
			}	
			if (cntFl <= 0)
			{ 
					tmrFl.Dispose();
					tmrPre = new System.Threading.Timer (new TimerCallback(ChkPre), null, 0, 1000);   
			}
			else cntFl = cntFl - 1;
			pbFlash.PerformStep();     							
		}
		private void ChkPre (object state)
		{
			//--------------------- 
			MainFm fm = (MainFm)Owner;		
			if (Esc == true)
			{
				tmrPre.Dispose();
				Close();
				return;
			}	
			if (cntPre <= 0)
			{ 
				tmrPre.Dispose();
				// An optional pause that blocks this pool thread for pausTim × 100 ms before
				// integration starts, e.g. pausTim 5 gives 500 ms.
				if (fm.spSetUp.pausGen > 0) System.Threading.Thread.Sleep (System.Convert.ToInt32(fm.spSetUp.pausTim * 100));
				tmrInt = new System.Threading.Timer (new TimerCallback(ChkInt), null, 0, 1000);   
			}
			else cntPre = cntPre - 1;
			pbPre.PerformStep();     							
		}

		private void ChkInt (object state)
		{
			//------------------------ 
			MainFm fm = (MainFm)Owner;						
			if (Esc == true)
			{
				tmrInt.Dispose();
				Close();
				return;
			}
			if (cntInt <=0 )
			{
				tmrInt.Dispose();
				if (fm.spSetUp.pausGen > 0) System.Threading.Thread.Sleep (System.Convert.ToInt32(fm.spSetUp.pausTim * 100));
				// No Visible=false here: from this timer thread Mono's X11 driver deadlocks unmapping the window.
				// Set only when integration runs to zero; an Escape stop leaves it unchanged.
				fm.fTimPerfect = 1;
				// Closing from the timer thread raises FmTime_Closing, which collects the data.
				Close();
			}else cntInt=cntInt-1;
			pbInt.PerformStep();     										
		}

		//---------------------------------------	
		private void FmTime_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			MainFm fm = (MainFm)Owner;
			// Runs on every close, including an Escape stop, so data is collected whether or not
			// the run finished. A close from the title bar stops the running phase as Escape does:
			// its callback ends on its next tick instead of running on into later phases.
			Esc = true;
			// Esc is set first, so no further ticks run phases while the owner reads data.
			fm.GetData();
			fm.fTimer = 0;						
		}
		//----------------------------------------------
		private void FmTime_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			MainFm fm = (MainFm)Owner;
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				// On Escape the owner is notified at once, but the timing stops only at the next
				// tick.
				fm.TrByt(128);
				Esc = true;				
			}

		}

		private void pbInt_VisibleChanged(object sender, System.EventArgs e)
		{
			
		}

	}
}
