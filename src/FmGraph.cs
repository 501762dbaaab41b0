/*
 * Plots one element of the owner's program as a graph, with X values taken from the measured table
 * and Y values from the signal table. FmGraph_Fill reads the owner MainFm's tables to find the
 * data ranges, the zoom and the label scale factors. FmGraph_Paint turns those ranges into pixels
 * per unit and draws the axes, the points, the fitted line or curve and the crosshair. Paint
 * depends on fields that only Fill sets, so every handler that changes data or zoom calls Fill
 * before it invalidates. Right-click deletes or restores points, refits, and then refills and
 * repaints.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MIROTRO
{
  public class FmGraph : System.Windows.Forms.Form
	{
    /// <summary>
    /// Margins are in millimetres and become pixels through kX or kY; at 96 dpi kX is about 3.78,
    /// so XBORD is about 38 pixels.
    /// </summary>
    const float XBORD = 10;			// Borders
		const float YBORD = 7;			// Borders
		/// <summary>
		/// Half-length of a tick mark in millimetres, measured on each side of the axis.
		/// </summary>
		const float TOUCH = 0.5f;
		const float ARROW = 5;
		const float DIAM = 2;			  // diameter of a point
		/// <summary>
		/// Number of X tick intervals, so NSTEPX+1 X labels are drawn.
		/// </summary>
		const int   NSTEPX = 15;
		const int   NSTEPY = 10;
		/// <summary>
		/// Used in millimetres for hit tests: a click within NEAR*kX by NEAR*kY pixels picks a
		/// point, and a selection rectangle is widened by twice this.
		/// </summary>
		const int   NEAR = 2;				// radius of sensitivity
    public string strGrPr;
    public string ImpGrCE;
    public string ImpGrInPar;
    public string strWt;
		/// <summary>
		/// blocking is true while the left button is held for a rubber-band rectangle; rectMade
		/// becomes true once the mouse has moved during that drag.
		/// </summary>
		bool blocking=false,rectMade=false;
		Graphics g;
	  float kX;		      // dots per mm x
	  float kY;		      // dots per mm y
    float stepX;
    float stepY;
    /// <summary>
    /// X tick labels are multiplied by rateC and Y labels are divided by rateS; both factors are
    /// chosen at the end of Fill.
    /// </summary>
    float rateC,rateS;
    float wideRFX;
    float wideRFY;
    float cContrEt;   // standard content
	  float limY;
    float oldHeight;
    float oldWidth;
    /// <summary>
    /// The data range in axis units (log10 values on a log scale), widened or narrowed by the zoom.
    /// </summary>
    float cmax,cmin;
    float smax,smin;
    float sLinEnd;
    float sLinBeg;
    float dc;
    /// <summary>
    /// dpdc and dpds are pixels per axis unit on X and Y; dcdp and dsdp are their inverses and are
    /// used to turn pixels back into values.
    /// </summary>
    float dpds =1;
    float dpdc;
    float dcdp;
    float dsdp;
    float ds;
    float areaY;
    float diam;
    float circX;
    float circY;
    float tmpS;
    float cCalc;
	  float dC;
    float tempC;
	  int   ch;
    int   cw;
    int   el;
    int   fLog;
    int   nStepY;
	  int   net;
  	int   indCtrlEt;
    int   fCtrlEt;
    int   err;
    int   efEnabl;
    int   fConEq;
    int   fIntEq;
    int   contrEtX;
    int   contrEtY;
    int   fLimSet;
    int   redrFms;
	  public int fShowNet=1;
	  public int nZoom;
	  /// <summary>
	  /// Index of the point picked by the last left click, or -1 when none was picked.
	  /// </summary>
	  public int fEt=-1;// popup point number
	  public int fShift;
    public int fWMod;
    public float cNet;
    /// <summary>
    /// Each point's X value after the effect correction and normalization, written by Fill only for
    /// the points it includes.
    /// </summary>
    public float[] cCor=new float[AnProg.MAXET];
    /// <summary>
    /// Pixel X of each fragment's upper border, at which Paint clips the curve.
    /// </summary>
    public float[] limFragX=new float[AnProg.MAXFRAG];
    String strRateC;
    String strRateS;
    String strArrowX;
    String strArrowY;
    String strElNam;
    String strRefElNam;
    /// <summary>
    /// Pixel centres of the points, set by Paint and used by the mouse handlers for hit tests.
    /// </summary>
    Point[] pntEt;		// Array of coordinates
    Point mousPos;		// Coordinates
    Point ptBeg;
    Point ptEnd;
    /// <summary>
    /// Client position of the last left click; the crosshair is drawn there.
    /// </summary>
    Point mp;
    private System.ComponentModel.Container components = null;

    public FmGraph()
		{
			InitializeComponent();
		}

    protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
	  }

    private void InitializeComponent()
	  {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FmGraph));
        this.SuspendLayout();
        // 
        // FmGraph
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.Black;
        this.ClientSize = new System.Drawing.Size(472, 286);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Location = new System.Drawing.Point(0, 100);
        this.MinimumSize = new System.Drawing.Size(120, 80);
        this.Name = "FmGraph";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.TransparencyKey = System.Drawing.Color.Lime;
        this.Load += new System.EventHandler(this.FmGraph_Load);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FmGraph_MouseUp);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.FmGraph_Paint);
        this.SizeChanged += new System.EventHandler(this.FmGraph_SizeChanged);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FmGraph_MouseDown);
        this.Closing += new System.ComponentModel.CancelEventHandler(this.FmGraph_Closing);
        this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FmGraph_MouseMove);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FmGraph_KeyDown);
        this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.FmGraph_MouseWheel);
        this.ResumeLayout(false);

    }

    #region Event Handlers and Functions

    /// <summary>
    /// Sets the caption strings and the first size, then fills; Owner must already be a MainFm.
    /// </summary>
    private void FmGraph_Load(object sender, System.EventArgs e)
	  {
      strGrPr = ". Graph. Program: ";
      ImpGrCE = "Can not graph with the indicated control standard";
      ImpGrInPar = "Can not graph with incoming parameters";
      strWt = ") Weight=";
			oldWidth = this.Width;
			oldHeight = this.Height;
			FmGraph_Fill();
		}

    // Fill
    public void FmGraph_Fill()
		{ float kCor;float val;
	    int i;string s;
      // Leaves every range unchanged when the form is below its minimum size or the program has
      // fewer than two points.
      if (this.Width<120 || this.Height<80) return;
      MainFm mf=(MainFm)this.Owner;
      if (mf.fmAnProg.anProg.nEt<2) return;
      if (mf.fmAnProg.anProg.fTranspar==1)
        TransparencyKey = System.Drawing.Color.Black; 
      else
        TransparencyKey = System.Drawing.Color.Lime;
      Opacity = mf.fmAnProg.anProg.grOpas;
      // Skips elements for which IsElCompare returns 1 but never moves past the last element.
      while (mf.fmAnProg.anProg.IsElCompare(mf.curElInd)==1 && mf.curElInd<mf.fmAnProg.anProg.nEl-1)
        mf.curElInd++;
      // Column 0 is not an element column; data rows also start at 1, so row i+1 and column el+1
      // hold point i of element el.
      strElNam = mf.fmAnProg.anProg.dtAnProg.Columns[mf.curElInd + 1].ToString();
		  strRefElNam = mf.fmAnProg.anProg.dtAnProg.Columns[mf.fmAnProg.anProg.elCompare[mf.curElInd] + 1].ToString();
      this.Text=strElNam + strGrPr + mf.SplitNamAP(mf.fmAnProg.anProg.filNamAP);
      net = mf.fmAnProg.anProg.nEt;
      indCtrlEt = mf.fmAnProg.anProg.indCtrlEt;
      fCtrlEt = mf.fmAnProg.anProg.fCtrlEt;
      el = mf.curElInd;
      err = mf.fmMeasAP.err;
      cContrEt = mf.fmAnProg.anProg.cEt[indCtrlEt, el];
      // If the control standard of this element is deleted, the form is closed and the message is
      // shown.
      if (fCtrlEt==1 && mf.fmMeasAP.etMAPDel[indCtrlEt, el] == 1)
      {
        Close();
        System.Windows.Forms.MessageBox.Show(ImpGrCE);
      }
      // Effect correction is on only for a non-linear order with at least one positive indEfEl
      // entry.
      efEnabl = 0;
      if (mf.fmAnProg.anProg.apOrd[el] > 0)
      {
        for (int ief = 0 ; ief < mf.fmAnProg.anProg.numEfEl[el] ; ief++)
          if(mf.fmAnProg.anProg.indEfEl[ief, el] > 0)
            efEnabl = 1;
      }
      // The axis captions follow the scale: with log scale on, X becomes "lg %El" or a lg ratio to
      // the reference element and Y becomes lg(I/Io) or lg(I).
      if (mf.fmAnProg.anProg.fScaleLog == 1) fLog = 1; else fLog = 0;
      if (fLog == 1)
      {
        if (mf.fmAnProg.anProg.fURO[el] == 0 || mf.fmAnProg.anProg.fAbs[el] == 1)
          strArrowX = "lg %" + strElNam;
        else strArrowX = "lg (%" + strElNam + "/ %" + strRefElNam + ")";
        if (mf.fmAnProg.anProg.fAbs[el] == 0)
          strArrowY = "lg(I/Io)";
        else strArrowY = "lg(I)";
      }
      else
      {
        if (mf.fmAnProg.anProg.fURO[el] == 0 || mf.fmAnProg.anProg.fAbs[el] == 1)
          strArrowX = "%" + strElNam ;
        else strArrowX = "%" + strElNam + "/ %" + strRefElNam;
        if (mf.fmAnProg.anProg.fAbs[el] == 0)
          strArrowY = "I/Io";
        else strArrowY = "I";
      }
      mousPos = new Point();
      pntEt = new Point[net];
      // Start values ensure the first included point replaces them.
      cmax = -10; cmin = 100; smax = -1e11f; smin = 1e11f;
      for (i = 0;i < net;i++)
      {
        // A deleted point is counted only when deleted points are shown (fNoShDel not 1) and
        // fMousDel is set for it.
        if (mf.fmMeasAP.etMAPDel[i, el] == 1 &&
          (mf.fmAnProg.anProg.fNoShDel == 1 || mf.fmMeasAP.fMousDel[i, el] == 0)) continue;
          s = mf.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
          // An empty cell is skipped unless undeclared values are in use; with fNoShDel set, it is
          // skipped in every case.
          if (mf.fmAnProg.anProg.useNotDeclC == 0 && (s == " " || s == ""))
            continue;
          if (mf.fmAnProg.anProg.fNoShDel == 1 && (s == " " || s == ""))
            continue;
          val = mf.fmMeasAP.cEtCom[i, el];
          if (efEnabl > 0)
          {
            // kCor = 1 + sum of apw*cEf over the effects marked in fConcEq; for example apw 0.02
            // and cEf 5 give 1.1, so X 2 becomes 2.2.
            kCor = 0;
            for (int ief = 0 ; ief < mf.fmAnProg.anProg.numEfEl[el] ; ief++)
            {
              if (mf.fmAnProg.anProg.fConcEq[ief,el]==0) continue;
              kCor += mf.fmMeasAP.apw[ief, el] *
                mf.fmMeasAP.cEf[el, ief, i + 1];
            }
            kCor++;
            val *= kCor;
          }
          // With fURO set and fAbs clear, X is scaled by the point's kNorm.
          if (mf.fmAnProg.anProg.fURO[el] == 1 && mf.fmAnProg.anProg.fAbs[el] == 0)
            val *= mf.fmMeasAP.kNorm[i];
          cCor[i] = val;
          if (val > cmax) cmax = val;
          if (val < cmin)	cmin = val;
          dc = cmax - cmin;
      }
      // The Y range comes from gs; a deleted point whose signal is 0 is left out.
      for (i = 0;i < net;i++)
      {
        val = 0;
        if (mf.fmAnProg.anProg.fNoShDel == 1 && mf.fmMeasAP.etMAPDel[i, el] == 1)
          continue;
        s = mf.fmAnProg.anProg.dtAnProg.Rows[i + 1][el + 1].ToString();
        if (mf.fmAnProg.anProg.useNotDeclC == 0 && (s == " " || s == ""))
          continue;
        if (mf.fmAnProg.anProg.fNoShDel == 1 && (s == " " || s == ""))
          continue;
        val = Convert.ToSingle(mf.fmMeasAP.gs[i + 1, el]);
        if (val == 0 && mf.fmMeasAP.etMAPDel[i, el] != 0) continue;
        if (val > smax) smax = val;
        if (val < smin) smin = val;
      }
      // Zooming out, each step widens a log range by 0.301 on both sides or multiplies the maxima
      // and divides the minima by 1.6; nZoom -2 on a linear scale takes cmax 10 to 25.6.
      if (nZoom < 0)
      {
        for (i = 0;i > nZoom;i--)
        {
          if (fLog == 1) { cmax += 0.301f; cmin -= 0.301f; smax += 0.301f; smin -= 0.301f; }
          else
          {
            cmax *= 1.6f; cmin /= 1.6f; smax *= 1.6f; smin /= 1.6f;
          }
        }
      }
      // The inner else binds to the range test, so a log zoom-in that would make a range 0.301 or
      // narrower lowers nZoom instead. The outer else applies to linear scales: it divides cmax
      // and smax by 1.6 for a curve and resets nZoom to 0 for a line.
      if (nZoom > 0)
      {
        for (i = 0;i < nZoom;i++)
        {
          if (fLog == 1) if (cmax - cmin > 0.301f && smax - smin > 0.301f)
            { cmax -= 0.301f; cmin += 0.301f; smax -= 0.301f; smin += 0.301f; }
          else	nZoom--;
          else if (mf.fmAnProg.anProg.apOrd[el] > 0)
            { cmax /= 1.6f; smax /= 1.6f; }
          else nZoom = 0;
        }
      }
      // A linear scale anchors both axes at zero, so the spans equal the maxima.
      if (fLog == 0)
      {
        smin = cmin = 0;dc = cmax;ds = smax;
      }
      else
      {
        dc = cmax - cmin;ds = smax - smin;
      }
      // For a straight-line fit the range is widened to hold the line's ends at cmin and cmax; sLinBeg
      // and sLinEnd are reused by Paint to draw the line.
      if (mf.fmAnProg.anProg.apOrd[el] == 0) // linear graph
      {
        // The fitted line y = tgA*x + shiftB is evaluated at both X ends so its whole length fits
        // the Y range.
        sLinEnd = mf.fmMeasAP.tgA[el] * cmax + mf.fmMeasAP.shiftB[el];
        sLinBeg = mf.fmMeasAP.tgA[el] * cmin + mf.fmMeasAP.shiftB[el];
        if (sLinEnd > smax) smax = sLinEnd;
        if (sLinBeg < smin) smin = sLinBeg;
        ds = smax - smin;
      }
      // A zero slope for a linear fit shows the message and clears the shift and control-standard
      // shift.
      if (mf.fmMeasAP.tgA[el] == 0 && mf.fmAnProg.anProg.apOrd[el] == 0)
      {
        try
        {
          System.Windows.Forms.MessageBox.Show("Can not plot a graph with the source data");
        }
        catch
        {}
        mf.fmMeasAP.shiftB[el] = 0; mf.fmMeasAP.shiftCntrlEt[el] = 0;
      }
      // Linear X labels are scaled so that small maxima read as whole numbers; cmax 0.05 gives
      // rateC 100, label "x100", and a tick at 0.03 reads 3.
      if (cmax >= 1 || fLog == 1)
      {
        rateC = 1; strRateC = " ";
      }
      else if (cmax < 1 && cmax >= 0.1)
      {
        rateC = 10; strRateC = "x10";
      }
      else if (cmax < 0.1 && cmax >= 0.01)
      {
        rateC = 100; strRateC = "x100";
      }
      else if (cmax < 0.01 && cmax >= 0.001)
      {
        rateC = 1000; strRateC = "x1000";
      }
      else if (cmax < 0.001 && cmax >= 0.0001)
      {
        rateC = 10000; strRateC = "x10000";
      }
      else { rateC = 100000; strRateC = "x100000";}
      // Y labels are divided by rateS: |smax| 25000 gives 100 and "/100". Below 1, rateS is a
      // fraction, so |smax| 0.05 gives 0.01 and labels are multiplied by 100.
      if (Math.Abs(smax) > 1)
        if (Math.Abs(smax) < 1000)
        {
          rateS = 1;strRateS = " ";
        }
        else if (Math.Abs(smax) < 10000 && Math.Abs(smax) >= 1000)
        {
          rateS = 10;strRateS =" /10";
        }
        else if (Math.Abs(smax) < 100000 && Math.Abs(smax) >= 10000)
        {
          rateS = 100;strRateS =" /100";
        }
        else if (Math.Abs(smax) < 1000000 && Math.Abs(smax) >= 100000)
        {
          rateS = 1000;strRateS =" /1000";
        }
        else if (Math.Abs(smax) < 10000000 && Math.Abs(smax) >= 1000000)
        {
          rateS = 10000;strRateS =" /10000";
        }
        else {	rateS = 100000;strRateS =" /100000";}
      else if (Math.Abs(smax) < 1 && Math.Abs(smax) >= 0.1)
      {
        rateS = (float).1;strRateS = "x10";
      }
      else if (Math.Abs(smax) < 0.1 && Math.Abs(smax) >= 0.01)
      {
        rateS = (float).01;strRateS = "x100";
      }
      else if (Math.Abs(smax) < 0.01 && Math.Abs(smax) >= 0.001)
      {
        rateS = (float).001;strRateS = "x1000";
      }
      else if (Math.Abs(smax) < 0.001 && Math.Abs(smax) >= 0.0001)
      {
        rateS = (float).0001;strRateS = "x10000";
      }
      else { rateS = (float)0.00001;strRateS = "x100000";}
    }
    #endregion

	// Painting graph
	void FmGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	  {
      // Nothing is painted below the minimum size; the same limits guard every DrawLines call
      // below.
      if (this.Width<120 || this.Height<80) return;
      MainFm mf=(MainFm)this.Owner;
		  Pen penB = new Pen(Color.Blue,1);
		  Pen penR = new Pen(Color.DeepSkyBlue,1);
		  Pen penC = new Pen(Color.Red,1);
		  Pen penLS = new Pen(Color.LightSkyBlue,1);
		  Font font =  new Font("Nina",8);
		  SolidBrush brushK = new SolidBrush(Color.Aqua);
		  SolidBrush brushR = new SolidBrush(Color.Red);
		  SolidBrush brushWh = new SolidBrush(Color.Bisque);
		  // Draws through a Graphics of its own, held in g and released at the end.
		  g = this.CreateGraphics();
	    // Dots per inch divided by 25.4 gives pixels per millimetre.
	    kX = g.DpiX / 25.4f;
      kY = g.DpiY / 25.4f;
      ch = this.ClientSize.Height;
      cw = this.ClientSize.Width;
      // Plot width in pixels divided by the X span; for a client width of 472, kX 3.78 and dc 10,
      // this is (472-75.6)/10, about 39.6.
      dpdc = (cw - 2 * XBORD * kX) / dc;
      areaY = (cw - 2 * XBORD * kX) * ds / dc;
      // Tick spacing in millimetres is the plot width in mm divided by NSTEPX, and Y uses the same
      // spacing.
      stepX = (cw / kX - 2 * XBORD) / NSTEPX;
      stepY = stepX;
		// A log scale uses the X pixels per unit on Y too; a linear scale fits smax into the plot
		// height.
		if (fLog == 1) dpds = dpdc;
		else           dpds = (ch - 2 * YBORD * kY) / smax;
      // Number of Y ticks that the Y span covers at this spacing.
      nStepY = Convert.ToInt32(ds * dpds / (stepY * kY));
      dcdp = 1 / dpdc;
	    dsdp = 1 / dpds;
      string s;
      // The control standard's pixel position ends the two halves of the shifted curve; otherwise,
      // or when its concentration of this line is empty, the fragment borders kA[4,..] are turned
      // into pixel X positions.
      if (fCtrlEt == 1 && !Single.IsNaN(cContrEt))
      {
        // With effect correction, the control standard is placed at its corrected X and its gsMAP
        // signal.
        if (efEnabl == 1)
        {
	        contrEtX = Convert.ToInt32(XBORD * kX + dpdc *
                      (cCor[indCtrlEt]  - cmin));
	        contrEtY = Convert.ToInt32(ch - YBORD * kY - dpds *
                      (mf.fmMeasAP.gsMAP[indCtrlEt, el] - smin));
        }
        else
        {
	        contrEtX = Convert.ToInt32(XBORD * kX + dpdc *
                      (mf.fmAnProg.anProg.cEt[indCtrlEt, el] - cmin));
	        contrEtY = Convert.ToInt32(ch - YBORD * kY - dpds *
                      (mf.fmMeasAP.bufMAP[indCtrlEt, el] - smin));
        }
      }
	    else
      {
        // Fragment borders kA[4,ifr,el] are placed at pixel X positions for the clipping done in
        // the curve loop.
        for (int ifr = 0 ; ifr < mf.fmAnProg.anProg.numFrag[el] ; ifr++)
          limFragX[ifr] = Convert.ToInt32(XBORD * kX + dpdc *
                      (mf.fmAnProg.anProg.kA[4, ifr, el] - cmin));
      }
      // The X label box is one tick interval wide, scaled by 0.7 on linear and 0.9 on log scales
      // and capped at 7 mm.
      if (fLog==0) wideRFX =(float)0.7 * (cw - 2 * XBORD * kX)/NSTEPX;
      else         wideRFX =(float)0.9 * (cw - 2 * XBORD * kX)/NSTEPX;
      if (wideRFX>7 * kX)	wideRFX=7 * kX;
    	wideRFY = 8 * kX;
      RectangleF RFX = new RectangleF((XBORD - 3) * kX,
          ch - (YBORD - (float)2.1) * kY,
          wideRFX,
          2 * kY * (float)1.9);
      RectangleF RFY = new RectangleF(1 * kX,
          ch - (YBORD + 2 * (float)0.7) * kY,
          wideRFY,
          2 * kY * (float)1.9);		
      StringFormat sfCenter = new StringFormat();
      StringFormat sfVert = new StringFormat();
      sfCenter.Alignment = StringAlignment.Center;
      sfVert.Alignment = StringAlignment.Center;
      // Draws the X axis along the bottom margin, then the Y axis up the left margin.
      g.DrawLine(penB, XBORD * kX - 2 * TOUCH, ch - YBORD * kY + 2 * TOUCH,
				  cw - XBORD * kX, ch - YBORD * kY);
      g.DrawLine(penB, XBORD * kX, ch - YBORD * kY, XBORD * kX, YBORD * kY);
      if (mf.fmAnProg.anProg.fURO[el] == 0 || mf.fmAnProg.anProg.fAbs[el] == 1)
		    g.DrawString(strRateC + " " + strArrowX, font, brushK,
          cw - (XBORD + 5) * kX, ch - (YBORD + 7 * (float)0.5) * kY);
      else
		    g.DrawString(strRateC + " " + strArrowX, font, brushK,
          cw - (XBORD + 9) * kX, ch - (YBORD + 7 * (float)0.5) * kY);
      g.DrawString(strArrowY + strRateS + "          " +
                   mf.fmAnProg.anProg.apOrd[el].ToString(), font, brushK,
                   3 * kX, YBORD * 3 * (float)0.1 * kY);
      string lbl;
      // The value at tick m is cmin plus its distance from the axis in pixels over dpdc, times
      // rateC.
      for (int m = 0 ; m < NSTEPX+1 ; m++)
      {
        lbl = ((cmin + stepX * kX * m / dpdc) * rateC).ToString();
        g.DrawLine(penB, (XBORD + m * stepX) * kX, ch - (YBORD - TOUCH) * kY,
                   (XBORD + m * stepX) * kX, ch - (YBORD + TOUCH) * kY);
        g.DrawString(lbl, font, brushK, RFX, sfCenter);
        RFX.Offset((cw - 2 * XBORD * kX) / NSTEPX,0);
      }
      // Y ticks are drawn only while they stay below the top margin; each label moves up one step.
      for (int m = 0 ; m < nStepY + 1 ; m++)
      {
        if ((ch - (YBORD + m * stepY) * kY) >= (YBORD * kY))
        {
          lbl = ((smin + stepY * kY * m/dpds)/rateS).ToString();
          g.DrawLine(penB,XBORD * kX - TOUCH * kX,
                     ch - (YBORD + m * stepY) * kY,
                     XBORD * kX + TOUCH * kX,
                     ch - (YBORD + m * stepY) * kY);
          g.DrawString(lbl, font, brushK, RFY, sfVert);
          RFY.Offset(0, -stepY * kY);
        }
      }
		  // A deleted point is drawn only when its grMAP value is a number, deleted points are
		  // shown and fMousDel is set.
		  for (int m = 0 ; m < net ; m++)
      {
        if (mf.fmMeasAP.etMAPDel[m, el] == 1 &&
          (!(!Single.IsNaN(mf.fmMeasAP.grMAP[m, el]) && mf.fmAnProg.anProg.fNoShDel != 1 && mf.fmMeasAP.fMousDel[m, el] != 0)))
          continue;
          s = mf.fmAnProg.anProg.dtAnProg.Rows[m + 1][el + 1].ToString();
          if (mf.fmAnProg.anProg.useNotDeclC == 0 && (s == " " || s == ""))
            continue;
          if (mf.fmAnProg.anProg.fNoShDel == 1 && (s == " " || s == ""))
            continue;
          diam = DIAM * kX;
          float cPnt;
          cPnt = mf.fmMeasAP.cEtCom[m, el];
          if (mf.fmAnProg.anProg.fURO[el] == 1 && mf.fmAnProg.anProg.fAbs[el] == 0)
            cPnt *= mf.fmMeasAP.kNorm[m];
          if (efEnabl == 1)
            circX = XBORD * kX + dpdc * (cCor[m] - cmin) - diam / 2;
          else
            circX = XBORD * kX + dpdc * (cPnt - cmin) - diam / 2;
          // The centre is stored for hit tests, while the ellipse is drawn from its top-left
          // corner.
          pntEt[m].X = Convert.ToInt32(circX + diam / 2);
          circY = ch - YBORD * kY - dpds *
                    (Convert.ToSingle(mf.fmMeasAP.gs[m + 1, el]) - smin)- diam / 2;
          // A deleted point is drawn on the X axis, not at its signal.
          if (mf.fmMeasAP.etMAPDel[m, el] != 0) circY = ch - YBORD * kY;
          pntEt[m].Y = Convert.ToInt32(circY + diam / 2);
          // The colour is chosen in this order: control standard orange, deleted gold, empty but
          // used violet, and green otherwise; the point highlighted by the owner turns red over
          // any of these.
          if (m == indCtrlEt && fCtrlEt == 1)
            penLS.Color = Color.Orange;
          else if (mf.fmMeasAP.etMAPDel[m, el] == 1)
            penLS.Color = Color.Gold;
          else if (mf.fmAnProg.anProg.useNotDeclC == 1
            && (s == " " || s == ""))
            penLS.Color = Color.FromArgb(175,138,253);
          else 
            penLS.Color = Color.FromArgb(89,250,3);
          if (mf.nLightPoint == m+1)
            penLS.Color = Color.Red;
          g.DrawEllipse(penLS, circX, circY, diam, diam);
          g.DrawString((m+1).ToString(), font, brushWh,
            circX - diam * 1 , circY - diam * 1);
      }
      // Dividing by dsdp equals multiplying by dpds, so the line runs from (cmin, sLinBeg) to
      // (cmax, sLinEnd) in pixels.
      if (mf.fmAnProg.anProg.apOrd[el] == 0) // linear graph
      {
          g.DrawLine(penR, XBORD * kX, ch - YBORD * kY - (sLinBeg - smin) / dsdp,
                     XBORD * kX + (cmax - cmin) / dcdp,
                     ch - YBORD * kY - (sLinEnd - smin) / dsdp);
        // On a log scale with a control standard, a red copy is drawn shifted in Y by
        // shiftCntrlEt.
        if (fCtrlEt == 1 && mf.fmAnProg.anProg.fScaleLog == 1)
        {
          penR.Color=Color.Red;
          g.DrawLine(penR, XBORD * kX, ch - YBORD * kY - (sLinBeg - smin + mf.fmMeasAP.shiftCntrlEt[el]) / dsdp,
                     XBORD * kX + (cmax - cmin) / dcdp,
                     ch - YBORD * kY - (sLinEnd - smin + mf.fmMeasAP.shiftCntrlEt[el]) / dsdp);
        }
      }
      else //second and more parts
      {
        // At least one fragment is drawn; with a control standard at most two, split at that
        // standard.
        int numShow = mf.fmAnProg.anProg.numFrag[el];
        if (numShow < 1) numShow = 1;
        if (fCtrlEt == 1 && numShow > 2) numShow = 2;
        fLimSet = 0;
        for (int ifr = 0; ifr < numShow; ifr++)
        {
            // Copies fragment ifr's coefficients into apc so that af evaluates that fragment.
            if (mf.fmAnProg.anProg.fFragTabl[el] == 1 && mf.fmAnProg.anProg.fCoefSeek[el] == 0)
            for (int i = 0 ; i < 4 ; i++)
              mf.fmMeasAP.apc[i + 1, el] = mf.fmAnProg.anProg.kA[i, ifr, el];
          // The curve is traced by Y: one point per pixel row from the bottom margin up, each row
          // turned into a signal tmpS and then through af into an X value.
          int n = Convert.ToInt32(ch - YBORD * kY - 1);
          PointF[] points = new PointF[n];
            for (int k = 0 ; k < n; k++)
            {
            points[k].Y = (float)(ch -
              Convert.ToInt32(YBORD * kY) - k);
            if (points[k].Y < 0)
              points[k].Y = 0;
            if (points[k].Y > ch )
              points[k].Y = ch;
            tmpS = (ch - YBORD * kY - points[k].Y)*dsdp  + smin;
            cCalc = mf.fmMeasAP.af(el, tmpS);
            points[k].X = XBORD * kX + dpdc * (cCalc - cmin);
            if (points[k].X < 0)
              points[k].X = 0;
            if (points[k].X > cw)
              points[k].X = cw;
            // While a point lies past this fragment's upper border, or below the previous
            // fragment's border, it collapses onto the border X at the first such row's Y; fLimSet
            // is cleared again once a row falls back inside.
            if (fCtrlEt == 0 && mf.fmAnProg.anProg.numFrag[el] > 1
              && mf.fmAnProg.anProg.fShFragFull[el] == 0)
            {
              if (cCalc > mf.fmAnProg.anProg.kA[4, ifr, el])
              {
                if (fLimSet == 0)
                {
                  limY = points[k].Y;
                fLimSet = 1;
                }
                points[k].X = limFragX[ifr];
                points[k].Y = limY;
              }
              else if (ifr>0 && cCalc < mf.fmAnProg.anProg.kA[4, ifr-1, el])
              {
                if (fLimSet == 0)
              {
                  limY = points[k].Y;
                  fLimSet = 1;
                }
                points[k].X = limFragX[ifr-1];
                  points[k].Y = limY;
                }
              else
              fLimSet = 0;
            }
          }
		if (fCtrlEt == 0 || mf.fmAnProg.anProg.fShFragFull[el] == 1
		    || mf.fmAnProg.anProg.numFrag[el] < 2)
            if (Width > 120 && Height > 80) g.DrawLines(penR, points);
          if (fCtrlEt == 1)
          {
              int n2 = Convert.ToInt32(ch - YBORD * kY - 1);
			  // dC is how far af at the control standard's signal lies from its known X;
			  // subtracting it shifts the curve through the standard, so af 5.2 against 5.0 moves
			  // every X 0.2 left.
			  dC = mf.fmMeasAP.af(el, mf.fmMeasAP.gs[indCtrlEt + 1,
				 el]) - cContrEt;
			  if (efEnabl == 1)
			    dC = mf.fmMeasAP.af(el, mf.fmMeasAP.gs[indCtrlEt + 1,
				  el]) - cCor[indCtrlEt];
              PointF[] points2 =	new PointF[n2];
              for (int k = 0; k < n2; k++)
              {
                points2[k].Y = (float)(ch -
                  Convert.ToInt32(YBORD * kY) - k);
                if (points2[k].Y < 0)
                  points2[k].Y = 0;
                if (points2[k].Y > ch )
                  points2[k].Y = ch;
                tmpS = (ch - YBORD * kY - points2[k].Y)*dsdp  + smin;
                cCalc = mf.fmMeasAP.af(el, tmpS) - dC;
                points2[k].X = XBORD * kX + dpdc * (cCalc - cmin);
                if (points2[k].X < 0)
                  points2[k].X = 0;
                if (points2[k].X > cw)
                  points2[k].X = cw;
                // With several fragments, fragment 0 keeps only the rows below the control point
                // and fragment 1 only those above it; the other rows collapse onto the control
                // point.
                if (mf.fmAnProg.anProg.numFrag[el]>1)
                if (ifr == 0 && points2[k].Y <= contrEtY
                || ifr == 1 && points2[k].Y >= contrEtY)
                {points2[k].X = contrEtX;// end of contr et
                 points2[k].Y = contrEtY;
                }
              }
                if (Width > 120 && Height > 80) g.DrawLines(penC, points2);
            }// fCtrlEt==1
          }
      }
      // A box with the point number and weight appears only for a picked point whose weight is
      // above 1.
      if (fEt >= 0 && mf.fmAnProg.anProg.kw[el,fEt]>1)
      {
        SolidBrush brushC= new SolidBrush(Color.FromArgb(67, 156, 142));
        RectangleF RFWt = new RectangleF(56, 8, 70, 15);//x,y,wide,hei
        g.FillRectangle(brushC, RFWt);
        g.DrawString((fEt+1).ToString()+strWt+
          mf.fmAnProg.anProg.kw[el,fEt].ToString(),
          font, brushK, RFWt, sfVert);
        brushC.Dispose();
      }
        // The crosshair is drawn only after a left click and only inside the plot area.
        if (fShowNet == 1)
      if (  mp.X > XBORD * kX && mp.X < cw - (XBORD - diam) * kX
	      && mp.Y < ch - YBORD * kY && mp.Y >(YBORD - diam) * kY)
      {
        Pen penNet = new Pen(Color.FromArgb(67, 156, 142), 1);
        SolidBrush brushC = new SolidBrush(Color.FromArgb(67, 156, 142));
        RectangleF RFx = new RectangleF(mp.X,
                   ch - (YBORD - (float)1.75) * kY, 7 * (float)1.4 * kY, 2 * (float)1.9 * kY);
        RectangleF RFy = new RectangleF(1 * kX, mp.Y, (7 * (float)1.1)*kY,
          2 * (float)1.9 * kY);
        RectangleF RFxy = new RectangleF(mp.X - XBORD * kX,
                   mp.Y - YBORD * kY, 2 * 7 * kY, 2 * (float)1.9 * kY);
        g.DrawLine(penNet, mp.X, mp.Y, XBORD * kX, mp.Y);
        g.DrawLine(penNet, mp.X, mp.Y, mp.X, ch  - YBORD * kY);
        g.FillRectangle(brushC, RFx);
        g.FillRectangle(brushC, RFy);
        // The mouse X turns back into a value as cmin + (mp.X - XBORD*kX)*dcdp; with fShConGr on a
        // log scale it is shown as 10 raised to that value.
        if (mf.fmAnProg.anProg.fShConGr == 1 && mf.fmAnProg.anProg.fScaleLog == 1) tempC = (float)Math.Pow(10,Convert.ToDouble(
          cmin + dcdp * mp.X - XBORD * kX * dcdp) * rateC);
        else tempC = (cmin + dcdp * mp.X - XBORD * kX * dcdp) * rateC;
        // cNet keeps the unscaled value under the crosshair.
        cNet = (cmin + dcdp * mp.X - XBORD * kX * dcdp);
        if (mf.fmAnProg.anProg.fURO[el] == 0 || mf.fmAnProg.anProg.fAbs[el] == 1)
          g.DrawString(tempC.ToString(), font, brushK, RFx, sfCenter);
        else g.DrawString("~ " + tempC.ToString(), font, brushK, RFx, sfCenter);
        g.DrawString((((ch - YBORD * kY - mp.Y) * dsdp  + smin)/rateS).ToString(),
          font, brushK, RFy, sfVert);
        // A picked point shows its row label and becomes the owner's active row.
        if (fEt >= 0)
        {
          g.FillRectangle(brushC, RFxy);
          g.DrawString(mf.fmAnProg.anProg.dtAnProg.Rows[fEt+1][0].ToString(), font,
            brushK, RFxy, sfVert);
          mf.fmAnProg.nActivRow=fEt+1;
        }
        // Only a click that picked a point (redrFms 1) touches the other forms here.
        if (mf.fmAnProg.Height>200 && redrFms==1)
        {
          mf.fmAnProg.Enabled=false;
          mf.fmAnProg.Enabled=true;
        }
        if (mf.fmMeasAP.Visible && fEt>=0 && redrFms==1)
        {
          try
          {
            mf.fmMeasAP.rowFocusInd=fEt;// we jump fm parameters to point's row
            mf.fmMeasAP.nOpenRow=fEt;
            mf.fmMeasAP.Form_dtTmpRows();
            }
          catch{}
        }
        mf.fNoApply = 1;
        if (fEt>=0 && redrFms==1)
        {
          try
          {
            mf.fmMet.nudPoint.Value = fEt+1;
            }
          catch{}
        }
        mf.fNoApply = 0;
        penNet.Dispose(); brushC.Dispose();
	    }
	    else
	    {
	      // With no crosshair, the active row is cleared unless a method form exists with np of at
	      // least 1.
	      if (mf.fmMetCreated == 0 || mf.fmMet.np < 1) mf.fmAnProg.nActivRow=0;
	    }
      // Redraws the rubber-band rectangle so the repaint does not erase it.
      if (blocking)
        using (Pen penRect = new Pen(Color.FromArgb(100, 189, 175), 1)) g.DrawRectangle(penRect, Rect(ptBeg, ptEnd));
      // The Graphics and the drawing tools made for this paint are released.
      g.Dispose(); penB.Dispose(); penR.Dispose(); penC.Dispose(); penLS.Dispose(); font.Dispose();
      brushK.Dispose(); brushR.Dispose(); brushWh.Dispose(); sfCenter.Dispose(); sfVert.Dispose();
	  }

    //End of OnPaint

    // SizeChanged
    void FmGraph_SizeChanged(object sender, System.EventArgs e)
	  {
      // A resize only hides the crosshair and repaints; ranges are kept in data units, so Paint
      // rescales them to the new size.
      MainFm mf=(MainFm)this.Owner;
      if (Width > 120 && Height > 80)
      {
        fShowNet=0;
        fWMod=0;
        Invalidate();
  		  Update();
      }
	  }

    private void FmGraph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	  {
      MainFm mf=(MainFm)this.Owner;
      int err=0;
      if (e.Button == MouseButtons.Left)
      {
        fShowNet = 1;
        mousPos = Control.MousePosition;
        mp = this.PointToClient(mousPos);
        fEt = -1;
        fWMod = 0;
        redrFms = 0;
        // Every point within NEAR millimetres is tested, and the last match wins; a match also
        // sets redrFms so that Paint syncs the other forms.
        for (int m = 0 ; m < net ; m++)
          if (Math.Abs(this.PointToClient(mousPos).X - pntEt[m].X) <= NEAR * kX
            && Math.Abs(this.PointToClient(mousPos).Y - pntEt[m].Y) <= NEAR * kY)
        {
          fEt = m; fWMod = 1;redrFms = 1;
          mf.nLightPoint = 0;
        }
        // Update paints at once, so pntEt and the crosshair are current before the drag begins.
        Invalidate();
        Update();
        fShowNet = 1;
        rectMade=false;
      }
      if(e.Button == MouseButtons.Left)
      {
        // Both corners start at the click; MouseMove drags ptEnd.
        ptBeg=new System.Drawing.Point(e.X,e.Y);
        ptEnd=new System.Drawing.Point(e.X,e.Y);
        g=this.CreateGraphics();
        g.DrawRectangle(Pens.LightSkyBlue, Rect(ptBeg,ptEnd));
        g.Dispose();
        blocking=true;
      }
      if (e.Button == MouseButtons.Right)
      {// rejection
        mousPos = Control.MousePosition;
        // Curves with fixed coefficients (no search, order above 0, no fragment table) cannot be
        // edited from here.
        if (mf.fmAnProg.anProg.fCoefSeek[mf.curElInd] == 0 
        && mf.fmAnProg.anProg.apOrd[mf.curElInd] > 0
        && mf.fmAnProg.anProg.fFragTabl[el] == 0) return;
        for (int m = 0 ; m < net ; m++)
        {
          string s=mf.fmAnProg.anProg.dtAnProg.Rows[m + 1][el + 1].ToString();
          if (s == " " || s == "") continue;
          // Without a rectangle only points within NEAR of the click are toggled; with one, each
          // point whose centre lies inside the rectangle widened by 2*NEAR is toggled.
          if (!rectMade && (Math.Abs(this.PointToClient(mousPos).X - pntEt[m].X) > NEAR * kX
            || Math.Abs(this.PointToClient(mousPos).Y - pntEt[m].Y) > NEAR * kY))
            continue;
          if(rectMade)
          {
            if(pntEt[m].X + 2 * NEAR * kX < Math.Min(ptBeg.X, ptEnd.X)
               || pntEt[m].X - 2 * NEAR * kX > Math.Max(ptBeg.X, ptEnd.X))
              continue;
            if(pntEt[m].Y + 2 * NEAR * kY < Math.Min(ptBeg.Y, ptEnd.Y)
               || pntEt[m].Y - 2 * NEAR * kY > Math.Max(ptBeg.Y, ptEnd.Y))
              continue;
          }
          // Restoring clears the value-2 bit in each measurement's flag; the point is undeleted
          // only when a flag becomes 0, so a flag of 3 becomes 1 and the point stays deleted.
          if (mf.fmMeasAP.etMAPDel[m, el] == 1)
          {// redo point
            byte b;
            for (int i = 0 ; i < mf.fmAnProg.anProg.nMeas[m] - 1 ; i++)
            {
              b = Convert.ToByte(mf.fmMeasAP.dtMAPDel[m].Rows[i][el].ToString());
              mf.fmMeasAP.dtMAPDel[m].Rows[i][el] = (Convert.ToString(b & 253));
              if ((b & 253) == 0) mf.fmMeasAP.etMAPDel[m, el] = 0;
            }
          }
          else if (mf.fmAnProg.anProg.fCtrlEt == 0 || mf.fmAnProg.anProg.indCtrlEt != m)
          {// del point
            mf.fmMeasAP.etMAPDel[m, el] = 1;
            for (int i = 0 ; i < mf.fmAnProg.anProg.nMeas[m] - 1 ; i++)
            {
              byte b = Convert.ToByte(mf.fmMeasAP.dtMAPDel[m].Rows[i][el].ToString());
              mf.fmMeasAP.dtMAPDel[m].Rows[i][el] = (Convert.ToString(b | 2));
            }
          }
        }
        // Tables are rebuilt with fNoDrawMAP set, then refitted (CalcAB for a line, approx for a
        // curve) and rebuilt again. After that the ranges are refilled and the other open forms
        // are refreshed.
        mf.fNoDrawMAP = 1;
        mf.fmMeasAP.Form_dtTmpRows();
        mf.fNoDrawMAP = 0;
        if (mf.fmAnProg.anProg.apOrd[el] == 0)
          err = mf.fmMeasAP.CalcAB(el);
        else
          err = mf.fmMeasAP.approx(el);
        mf.fmMeasAP.Form_dtTmpRows();
        fShowNet = 0;
        fWMod = 0;
		FmGraph_Fill();
  	    Invalidate();
        Update();
        if (mf.fMeasSamplCreated==1) mf.fmMeasSampl.Form_dtTmpRows();
        if (mf.fmMetCreated == 1) mf.fmMet.ShowApply();
        rectMade=false;
	    }
	}

    private void FmGraph_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
      // Clears the owner's flag so the owner knows this form no longer exists.
      MainFm mf=(MainFm)this.Owner;
      mf.fmGraphCreated=0;// flag <fmGraphCreated is closed
		}

	private void FmGraph_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
	  MainFm mf=(MainFm)this.Owner;// owner
	  // Numpad minus zooms out one step, plus zooms in, divide zooms out three steps and multiply
	  // resets; Fill applies the new zoom.
	  if (e.KeyCode == Keys.Subtract)	nZoom--;
	  if (e.KeyCode == Keys.Add)		nZoom++;
	  if (e.KeyCode == Keys.Divide)	nZoom -= 3;
	  if (e.KeyCode == Keys.Multiply)	nZoom = 0;
		fShowNet = 0;
		fWMod = 0;
		FmGraph_Fill();
		Invalidate();
		Update();
	}

	private Rectangle Rect(System.Drawing.Point ptBeg, System.Drawing.Point ptEnd)
	{
		// Puts the two corners in order so width and height are never negative; (50,40) and
		// (20,10) give x 20, y 10, size 30 by 30.
		return new Rectangle(Math.Min(ptBeg.X, ptEnd.X), Math.Min(ptBeg.Y, ptEnd.Y),
					Math.Abs(ptEnd.X - ptBeg.X), Math.Abs(ptEnd.Y - ptBeg.Y));
	}

	private void FmGraph_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	  MainFm mf=(MainFm)this.Owner;
	  int delta=e.Delta;
      redrFms=0;
	  // With no point picked, or with weight mode off, the wheel zooms, unless fShift is 1.
	  if (fEt<0 || fWMod==0)
	  {// Zoom point
        if (fShift==1) return;
        if(delta<0) nZoom--;
        if(delta>0) nZoom++;
        fShowNet=0;
	  }
	  else
	  {
 	      // Otherwise the wheel changes the picked point's weight: up whenever it is 0 or more,
 	      // down only from 2, so it never falls below 1.
 	      int wtEt=mf.fmAnProg.anProg.kw[mf.curElInd,fEt];
	      if (delta>0 && wtEt>=0 ) mf.fmAnProg.anProg.kw[mf.curElInd,fEt]++;
	      if (delta<0 && wtEt>=2 ) mf.fmAnProg.anProg.kw[mf.curElInd,fEt]--;
	  }
	  FmGraph_Fill();
	  Invalidate();
	  Update();
    }//FmGraph_MouseWheel

	private void FmGraph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	  if (blocking)
	  {
	    // The old rectangle is erased by redrawing it in black, the form's back colour, before the
	    // new one is drawn; Invalidate then repaints, and Paint redraws the rectangle.
	    g=this.CreateGraphics();
	    g.DrawRectangle(Pens.Black, Rect(ptBeg,ptEnd));
	    ptEnd=new System.Drawing.Point(e.X,e.Y);
	    using (Pen penRect = new Pen(Color.FromArgb(100, 189, 175), 1)) g.DrawRectangle(penRect, Rect(ptBeg,ptEnd));
	    rectMade=true;
	    g.Dispose();
	    Invalidate();
	  }
	}

	private void FmGraph_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
	  MainFm mf=(MainFm)this.Owner;// owner
	  // Ends the drag but leaves rectMade set, so the next right-click acts on the rectangle.
	  blocking=false;
	}

  }//end of FmGraph
}//end of namespace
