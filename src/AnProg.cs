using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Collections.Generic;

namespace MIROTRO
{
     public class AnProg
    {

/// <summary>
/// Limits: element lines, standards, recalibration standards, readings per recalibration
/// standard, influence slots per line and curve fragments per line.
/// </summary>
public const int     MAXEL = 80, MAXET = 200, MAXRECAL = 50, MAXMEAS = 100, MAXEF = 80, MAXFRAG = 5;

public string     filNamAP = "", condGen = "", recFilNam = "";
public decimal    tFl = 5, tPre = 5, tInt = 10;
public float      grOpas = 1;
public int        nEl, nEt, nElReport, nEtRecal = 1, indAPMode, indCtrlEt, errRow, errCol, lightSrc = 1;
public int        fScaleLog, fCtrlEt, fCtrlEt2, useNotDeclC, fDistrEl, fixPar, fAlAbsRecal, fHandWrite;
public int        fAddOther, fBeginMeasEt, fShOldRecal, fShConProbStr, fShConMeaStr, fShConcEt, fShErrEt;
public int        fShEtSigma, fShConGr, fShWt, fShDeviation, fNoShDel, fTranspar, fAlbumPrint;

// Per element line
public int[]      elCompare = new int[MAXEL], indEl = new int[MAXEL], fAbs = new int[MAXEL], fURO = new int[MAXEL];
public int[]      fWeight = new int[MAXEL], fCoefSeek = new int[MAXEL], apOrd = new int[MAXEL], numEfEl = new int[MAXEL];
public int[]      numActivEfEl = new int[MAXEL], numFrag = new int[MAXEL], fFragTabl = new int[MAXEL];
public int[]      fShFragFull = new int[MAXEL], noSchKPol = new int[MAXEL], fActivEl = new int[MAXEL];
public float[]    cEtMax = new float[MAXEL], OldMeasContrEt = new float[MAXEL];
public float[]    mulShRec = new float[MAXEL], addShRec = new float[MAXEL];
public float[]    mulShRecAbs = new float[MAXEL], addShRecAbs = new float[MAXEL];
public float[]    mulShRecRel = new float[MAXEL], addShRecRel = new float[MAXEL];
// One slot more than the lines: FmMet compares letElNam[i] with letElNam[i + 1].
public string[]   letElNam = new string[MAXEL + 1];

// [0 = max / 1 = min, el]; [coef 0..3 or 4 = upper bound, fragment, el]; [slot, el]
public float[,]   distrEl = new float[2, MAXEL];
public float[,,]  kA = new float[5, MAXFRAG, MAXEL];
public int[,]     indEfEl = new int[MAXEF, MAXEL], fConcEq = new int[MAXEF, MAXEL];
public int[,]     fAddSeek = new int[MAXEF, MAXEL], fMulSeek = new int[MAXEF, MAXEL];
public float[,]   addEf = new float[MAXEF, MAXEL], mulEf = new float[MAXEF, MAXEL];

// Standards: cEt[et, el] (NaN = not declared), kw[el, et], nMeas[et] = readings + 1
public float[,]   cEt = new float[MAXET, MAXEL];
public int[,]     kw = new int[MAXEL, MAXET];
public int[]      nMeas = new int[MAXET];

// Recalibration: [0 = Low / 1 = High, el]; lowHiNET holds the tagged standard, -1 = none
public int[,]     lowHiNET = new int[2, MAXEL];
public float[,]   lowHiNewMeasRecal = new float[2, MAXEL], lowHiRefNewMeasRecal = new float[2, MAXEL];
public float[,]   lowHiOldMeasRecal = new float[2, MAXEL], lowHiRefOldMeasRecal = new float[2, MAXEL];
public float[,]   lowHiPreMeasRecal = new float[2, MAXEL], lowHiRefPreMeasRecal = new float[2, MAXEL];
public string[]   EtNamRecal = new string[MAXRECAL];
public int[]      nMeasRecal = new int[MAXRECAL], nMeasOldRecal = new int[MAXRECAL];
public float[,,]  OldRecalArr = new float[MAXRECAL, MAXMEAS, MAXEL], OldRecalDel = new float[MAXRECAL, MAXMEAS, MAXEL];

public DataTable  dtAnProg = new DataTable();
public DataTable  dtPointWt = new DataTable();
public DataTable  dtReport = new DataTable();
public DataTable  dtDistrElConc = new DataTable();
public DataColumnCollection  APCols;
public DataRowCollection     APRows;
public DataColumnCollection  ReportCols;

// A new program: one element line and one standard.
public AnProg()
{
    for (int i = 0; i < MAXEL; i++)
    {
        fActivEl[i] = 1;
        fCoefSeek[i] = 1;
        mulShRec[i] = mulShRecAbs[i] = mulShRecRel[i] = 1;
        lowHiNET[0, i] = lowHiNET[1, i] = -1;
        for (int j = 0; j < MAXET; j++) kw[i, j] = 1;
    }
    for (int j = 0; j < MAXET; j++) nMeas[j] = 1;
    for (int j = 0; j < MAXRECAL; j++) nMeasRecal[j] = nMeasOldRecal[j] = 1;

    // As Methods' check box "two standards" is designed: recalibration by two standards.
    fCtrlEt2 = 1;
    // Row 0 holds the comparison line of each column, rows 1..nEt the standards.
    nEl = 1;
    nEt = 1;
    dtAnProg.Columns.Add(new DataColumn("Stand.", typeof(string)));
    dtAnProg.Columns.Add(new DataColumn("El1", typeof(string)));
    dtAnProg.Rows.Add(new string[] { "Compare", "El1" });
    dtAnProg.Rows.Add(new string[] { "Stand. 1", " " });
    APCols = dtAnProg.Columns;
    APRows = dtAnProg.Rows;
    ReportCols = dtReport.Columns;
}

// Concentrations of the table into cEt (blank = NaN) and cEtMax; a bad cell returns 1 and
// leaves its 0-based standard and element in errRow and errCol.
  public int CreatArrC()
  {
    for (int el = 0; el < nEl; el++)
    {
      cEtMax[el] = 0;
      for (int et = 0; et < nEt; et++)
      {
        string s = dtAnProg.Rows[et + 1][el + 1].ToString().Trim();
        cEt[et, el] = float.NaN;
        if (s == "") continue;
        try { cEt[et, el] = Convert.ToSingle(s); }
        catch { errRow = et; errCol = el; return 1; }
        if (cEt[et, el] > cEtMax[el]) cEtMax[el] = cEt[et, el];
      }
    }
    return 0;
  }

// 1 when line el is the comparison line of some line (itself included).
  public int IsElCompare(int el)
  {
    for (int i = 0; i < nEl; i++) if (elCompare[i] == el) return 1;
    return 0;
  }

// 1 when line el is a comparison line and is not measured itself: it is its own comparison
// line and not absolute.
  public int IsElCompOnly(int el)
  {
    return (IsElCompare(el) == 1 && elCompare[el] == el && fAbs[el] == 0) ? 1 : 0;
  }

// Weights edited in dtPointWt back into kw (the reverse of FmAnProg.SetPntWtTbl).
  public void SetKW()
  {
    for (int i = 1; i <= nEl; i++)
      for (int j = 0; j < nEt; j++)
      {
        try { kw[i - 1, j] = Convert.ToInt32(dtPointWt.Rows[j][i]); }
        catch {}
      }
  }

//--------------- two-standard recalibration -----------------------------------#

// Factor and shift with nL*mul + add = oL and nH*mul + add = oH; 1 and 0 when they do not exist.
  static void ShRec(float nL, float nH, float oL, float oH, out float mul, out float add)
  {
    mul = 1;
    add = 0;
    if (nH == nL) return;
    float m = (oH - oL) / (nH - nL), a = oL - m * nL;
    if (float.IsNaN(a) || float.IsInfinity(a)) return;
    mul = m;
    add = a;
  }

// The pair for raw intensities; every tagged line, comparison lines too (FmARL corrects all raw values).
  public void GetShRecAbs(int el)
  {
    mulShRecAbs[el] = 1;
    addShRecAbs[el] = 0;
    if (lowHiNET[0, el] < 0 || lowHiNET[1, el] < 0) return;
    ShRec(lowHiNewMeasRecal[0, el], lowHiNewMeasRecal[1, el], lowHiOldMeasRecal[0, el], lowHiOldMeasRecal[1, el],
          out mulShRecAbs[el], out addShRecAbs[el]);
  }

// The Abs pair, the Rel pair on ratios to the comparison line, and mulShRec/addShRec for the
// line's own mode. The ratios use the comparison-line means stored with the line's own means.
  public void GetShRec(int el, int elComp)
  {
    if (elComp == el || IsElCompare(el) == 1) return;
    GetShRecAbs(el);
    mulShRecRel[el] = 1;
    addShRecRel[el] = 0;
    if (lowHiNET[0, el] >= 0 && lowHiNET[1, el] >= 0)
      ShRec(lowHiNewMeasRecal[0, el] / lowHiRefNewMeasRecal[0, el], lowHiNewMeasRecal[1, el] / lowHiRefNewMeasRecal[1, el],
            lowHiOldMeasRecal[0, el] / lowHiRefOldMeasRecal[0, el], lowHiOldMeasRecal[1, el] / lowHiRefOldMeasRecal[1, el],
            out mulShRecRel[el], out addShRecRel[el]);
    bool abs = fAbs[el] == 1 || fAlAbsRecal == 1;
    mulShRec[el] = abs ? mulShRecAbs[el] : mulShRecRel[el];
    addShRec[el] = abs ? addShRecAbs[el] : addShRecRel[el];
  }

//--------------- saving and reading the program (file filNamAP) --------------#

// Per-line arrays written to the file; the line index is the last dimension of each.
  Array[] ElArrs()
  {
    return new Array[] { elCompare, fAbs, fURO, fWeight, fCoefSeek, apOrd, numEfEl, numFrag, fFragTabl,
        fShFragFull, noSchKPol, fActivEl, distrEl, kA, indEfEl, fConcEq, fAddSeek, fMulSeek, addEf, mulEf,
        lowHiNET, lowHiOldMeasRecal, lowHiRefOldMeasRecal, mulShRec, addShRec, mulShRecAbs, addShRecAbs,
        mulShRecRel, addShRecRel, OldMeasContrEt, lowHiNewMeasRecal, lowHiRefNewMeasRecal };
  }

// Indexes of the values of line el in a.
  static List<int[]> Ind(Array a, int el)
  {
    List<int[]> l = new List<int[]>();
    int r = a.Rank;
    for (int k = 0; k < a.Length / a.GetLength(r - 1); k++)
    {
      int[] ix = new int[r];
      ix[r - 1] = el;
      for (int d = r - 2, q = k; d >= 0; d--) { ix[d] = q % a.GetLength(d); q /= a.GetLength(d); }
      l.Add(ix);
    }
    return l;
  }

  static string Str(object o)
  {
    return o is float ? ((float)o).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(o, CultureInfo.InvariantCulture);
  }

// One value a line for the settings and the table cells, one line per line and array.
  public void SavAnProg()
  {
    dtAnProg.AcceptChanges();
    using (StreamWriter wr = new StreamWriter(filNamAP))
    {
      wr.WriteLine("MIROTRO. Analytical program.");
      foreach (object o in new object[] { tFl, tPre, tInt, indAPMode, condGen, recFilNam, fScaleLog, fCtrlEt,
          fCtrlEt2, indCtrlEt, useNotDeclC, fDistrEl, fAlAbsRecal, fixPar, nEl, nEt, nEtRecal })
        wr.WriteLine(Str(o));
      for (int j = 0; j <= nEl; j++) wr.WriteLine(dtAnProg.Columns[j].ColumnName);
      for (int i = 0; i <= nEt; i++)
        for (int j = 0; j <= nEl; j++) wr.WriteLine(dtAnProg.Rows[i][j].ToString());
      for (int ns = 0; ns < nEtRecal; ns++) wr.WriteLine(EtNamRecal[ns]);
      foreach (Array a in ElArrs())
        for (int el = 0; el < nEl; el++)
          wr.WriteLine(string.Join(" ", Ind(a, el).ConvertAll(ix => Str(a.GetValue(ix))).ToArray()));
      for (int el = 0; el < nEl; el++)
      {
        string[] s = new string[nEt];
        for (int et = 0; et < nEt; et++) s[et] = Str(kw[el, et]);
        wr.WriteLine(string.Join(" ", s));
      }
    }
  }

// Reads filNamAP into this object (meant for a new AnProg); 1 when the file cannot be read.
  public int ReadAnProg()
  {
    CultureInfo inv = CultureInfo.InvariantCulture;
    try
    {
      using (StreamReader rd = new StreamReader(filNamAP))
      {
        rd.ReadLine();
        tFl         = Convert.ToDecimal(rd.ReadLine(), inv);
        tPre        = Convert.ToDecimal(rd.ReadLine(), inv);
        tInt        = Convert.ToDecimal(rd.ReadLine(), inv);
        indAPMode   = Convert.ToInt32(rd.ReadLine());
        condGen     = rd.ReadLine();
        recFilNam   = rd.ReadLine();
        fScaleLog   = Convert.ToInt32(rd.ReadLine());
        fCtrlEt     = Convert.ToInt32(rd.ReadLine());
        fCtrlEt2    = Convert.ToInt32(rd.ReadLine());
        indCtrlEt   = Convert.ToInt32(rd.ReadLine());
        useNotDeclC = Convert.ToInt32(rd.ReadLine());
        fDistrEl    = Convert.ToInt32(rd.ReadLine());
        fAlAbsRecal = Convert.ToInt32(rd.ReadLine());
        fixPar      = Convert.ToInt32(rd.ReadLine());
        nEl         = Convert.ToInt32(rd.ReadLine());
        nEt         = Convert.ToInt32(rd.ReadLine());
        nEtRecal    = Convert.ToInt32(rd.ReadLine());

        // A new table: forms re-point their references to APCols/APRows and the grid source.
        dtAnProg = new DataTable();
        for (int j = 0; j <= nEl; j++) dtAnProg.Columns.Add(new DataColumn(rd.ReadLine(), typeof(string)));
        for (int i = 0; i <= nEt; i++)
        {
          string[] row = new string[nEl + 1];
          for (int j = 0; j <= nEl; j++) row[j] = rd.ReadLine();
          dtAnProg.Rows.Add(row);
        }
        dtAnProg.AcceptChanges();
        APCols = dtAnProg.Columns;
        APRows = dtAnProg.Rows;

        for (int ns = 0; ns < nEtRecal; ns++) EtNamRecal[ns] = rd.ReadLine();
        foreach (Array a in ElArrs())
          for (int el = 0; el < nEl; el++)
          {
            string[] s = rd.ReadLine().Split(' ');
            List<int[]> ix = Ind(a, el);
            for (int k = 0; k < ix.Count; k++) a.SetValue(Convert.ChangeType(s[k], a.GetType().GetElementType(), inv), ix[k]);
          }
        for (int el = 0; el < nEl; el++)
        {
          string[] s = rd.ReadLine().Split(' ');
          for (int et = 0; et < nEt; et++) kw[el, et] = Convert.ToInt32(s[et]);
        }
      }
    }
    catch { return 1; }

    // The references as read are the previous ones shown by the recalibration window.
    Array.Copy(lowHiOldMeasRecal, lowHiPreMeasRecal, lowHiOldMeasRecal.Length);
    Array.Copy(lowHiRefOldMeasRecal, lowHiRefPreMeasRecal, lowHiRefOldMeasRecal.Length);
    CreatArrC();
    return 0;
  }

//--------------- the recalibration file (recFilNam beside filNamAP) ---------------#

  string RecFil()
  {
    return filNamAP.Substring(0, filNamAP.Replace('\\', '/').LastIndexOf('/') + 1) + recFilNam;
  }

// The reference readings of the recalibration standards: per standard nMeasOldRecal (readings + 1),
// then per reading a text line of OldRecalArr and one of OldRecalDel, a value per element line.
// Nothing is written while the program has no recalibration file name.
  public void SavRec()
  {
    if (recFilNam == "") return;
    using (StreamWriter wr = new StreamWriter(RecFil()))
    {
      wr.WriteLine("MIROTRO. Recalibration.");
      for (int ns = 0; ns < nEtRecal; ns++)
      {
        wr.WriteLine(Str(nMeasOldRecal[ns]));
        for (int r = 0; r < nMeasOldRecal[ns] - 1; r++)
          foreach (float[,,] a in new float[][,,] { OldRecalArr, OldRecalDel })
          {
            string[] s = new string[nEl];
            for (int el = 0; el < nEl; el++) s[el] = Str(a[ns, r, el]);
            wr.WriteLine(string.Join(" ", s));
          }
      }
    }
  }

// Reads the file SavRec writes, when it exists.
  public void ReadRec()
  {
    if (!File.Exists(RecFil())) return;
    using (StreamReader rd = new StreamReader(RecFil()))
    {
      rd.ReadLine();
      for (int ns = 0; ns < nEtRecal; ns++)
      {
        nMeasOldRecal[ns] = Convert.ToInt32(rd.ReadLine());
        for (int r = 0; r < nMeasOldRecal[ns] - 1; r++)
          foreach (float[,,] a in new float[][,,] { OldRecalArr, OldRecalDel })
          {
            string[] s = rd.ReadLine().Split(' ');
            for (int el = 0; el < nEl; el++) a[ns, r, el] = Convert.ToSingle(s[el], CultureInfo.InvariantCulture);
          }
      }
    }
  }

}// public class AnProg
}
