/*
 * Keeps a spectrometer's settings in two forms, packed byte registers and DataTable grids, and
 * moves them between those forms and a text settings file. TranSetReg packs grid cells into the
 * registers, and TranGetReg unpacks the registers back into cells. SavSpSetUp runs TranSetReg and
 * then writes one value per line. ReadSpSetUp reads the same lines in the same order, rebuilds the
 * mode pages with CreatModePags and ends with TranGetReg. The file path is curDir followed by
 * nam_spi, and nRowMode, nPagSM and placeBitMode set how many rows and pages every method touches.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace MIROTRO
{
     public class SpSetUp
    {

/// <summary>
/// maxPagSetMode sizes every per-page array, so nPagSM must not exceed 50.
/// </summary>
public const int     maxPagSetMode = 50, NCHAN = 48;
public string     curDir;
public decimal    pausTim, TESTDATA;
public int        nRowMode, autoSav;

public decimal    baudrate = 9600, numPort = 1;
public int        modeBitCnt=0, indBdRat=0, invCodReg=0;
public int        pausGen = 0, nPagSM = 0, elColMax = 1;
public int        fNulChControl = 1;
/// <summary>
/// The leading backslash is needed because nam_spi is appended to curDir with no separator added.
/// </summary>
public string     ru_spi = "\\CATO.spi", en_spi = "\\SESA.spi";
public string     nam_spi;

public byte       regFlash;
public byte       regPreHard;
public byte       regIntHard;
/// <summary>
/// Holds one byte per mode page, where index n matches dtSetMode[n] and Text_tabPagSetMode[n].
/// </summary>
public byte[]     regPreSoft = new byte[maxPagSetMode];
public byte[]     regIntSoft = new byte[maxPagSetMode];

/// <summary>
/// placeBitMode[j] is the bit position, counted from the high bit, that mode row j controls: 0
/// means mask 0x80 and 7 means 0x01. Only the first nRowMode entries are used, so nRowMode must be
/// at most 8.
/// </summary>
public int[]      placeBitMode = new int[8];
public string[]   Text_tabPagSetMode = new string[maxPagSetMode];

public DataTable[] dtSetMode = new DataTable[maxPagSetMode];
public DataTable   dtSetElem = new DataTable();
public DataTable   dtSetReg = new DataTable();
public DataColumnCollection  RegCols;
public DataRowCollection     RegRows;
public DataColumnCollection  ElCols ;
public DataRowCollection     ElRows;

/// <summary>
/// These are scratch arrays whose index order differs: TranSetReg fills index 0 from the high bit,
/// and TranGetReg fills it from the low bit.
/// </summary>
private byte[]    bitFlash = new byte[8];
private byte[]    bitPreHard = new byte[8];
private byte[]    bitPreSoft = new byte[8];
private byte[]    bitIntHard = new byte[8];
private byte[]    bitIntSoft = new byte[8];

public SpSetUp()
{

    RegCols = dtSetReg.Columns;
    RegRows = dtSetReg.Rows;
    int i, n;

    // Создание таблицы dtSetReg регистров с 8-ю столбцами и 5-ю строками
    dtSetReg.Columns.Add(new DataColumn("Bits"));
    // Columns are named "7" down to "0", so column index 1 shows bit 7 and column 8 shows bit 0.
    for (i = 0; i < 8; i++)
    dtSetReg.Columns.Add(new DataColumn(Convert.ToString(7 - i), typeof(string)));
    for (n = 0; n < 5; n++) dtSetReg.Rows.Add(new string[9]);
    // Every cell starts as a single space. Only the exact string "1" counts as a set bit anywhere
    // in this class.
    for (i = 0; i < 9; i++) for (n = 0; n < 5; n++) dtSetReg.Rows[n][i] = " ";

    dtSetReg.Rows[0][0] = "Function";
    dtSetReg.Rows[1][0] = "Flash";
    dtSetReg.Rows[2][0] = "Prespark";
    dtSetReg.Rows[3][0] = "Integration";
    dtSetReg.Rows[4][0] = "Modes";
    nam_spi = en_spi;

    ElCols = dtSetElem.Columns;
    ElRows = dtSetElem.Rows;

    // Создание таблицы dtSetElem настройки элементов  строками
    dtSetElem.Columns.Add(new DataColumn("Channel", typeof(string)));
    dtSetElem.Columns.Add(new DataColumn("0", typeof(string)));
    // Each row array has elColMax + 1 = 2 entries, one per column present now. ReadSpSetUp adds
    // further channel columns later.
    dtSetElem.Rows.Add(new string[elColMax + 1]);
    dtSetElem.Rows.Add(new string[elColMax + 1]);
    dtSetElem.Rows.Add(new string[elColMax + 1]);

     dtSetElem.Rows[0][0] = "Element";
     dtSetElem.Rows[1][0] = "Index";
     dtSetElem.Rows[2][0] = "Wav.len.";
     dtSetElem.Rows[0][1] = "CC";

}

// Запись настроек из таблиц в регистры
  public void   TranSetReg()
  {
    // AcceptChanges ends any row still in edit, so values typed into a bound grid reach the table
    // before the cells are read.
    dtSetReg.AcceptChanges();
    dtSetElem.AcceptChanges();

    regFlash = 0;
    regPreHard = 0;
    regIntHard = 0;

      // Columns 1..8 map to array slots 0..7, so slot 0 is the cell under "7".
      for (int i = 1; i <= 8; i++)
        {
        if (Convert.ToString(dtSetReg.Rows[1][i]) == "1") bitFlash[i - 1] = 1; else bitFlash[i - 1] = 0;
        if (Convert.ToString(dtSetReg.Rows[2][i]) == "1") bitPreHard[i - 1] = 1; else bitPreHard[i - 1] = 0;
        if (Convert.ToString(dtSetReg.Rows[3][i]) == "1") bitIntHard[i - 1] = 1; else bitIntHard[i - 1] = 0;
        }

    // Shifting left before each OR packs slot 0 into the high bit. For example, "1" under only "7"
    // and "0" sets slots 0 and 7 and gives 0x81.
    for(int i = 0; i < 8; i++)
        {
           regFlash <<= 1;
           regFlash |= bitFlash[i];

           regPreHard <<= 1;
           regPreHard |= bitPreHard[i];

           regIntHard <<= 1;
           regIntHard |= bitIntHard[i];
        }

// Последовательная запись битов в регистры
  // В  dtSetMode[n] для n-й строки записаны элементы управления в столбцах:
  // [n][0] - имя;  [n][1] - prespark;    [n][2] - integration

      for (int n = 0; n < nPagSM; n++)
      {
          dtSetMode[n].AcceptChanges();
          regPreSoft[n] = 0;
          regIntSoft[n] = 0;

            for (int j = 0; j < nRowMode; j++)
            {    
                // A "1" sets the mask 0x80 >> placeBitMode[j], so position 2 gives 0x20. Registers
                // are cleared just above, so cleared cells drop their bits. Two rows with the same
                // position share one bit.
                regPreSoft[n] |= (byte)(Convert.ToString(dtSetMode[n].Rows[j][1]) == "1" ? (byte)0x80 >> placeBitMode[j] : 0);
                regIntSoft[n] |= (byte)(Convert.ToString(dtSetMode[n].Rows[j][2]) == "1" ? (byte)0x80 >> placeBitMode[j] : 0);
            }
      }

  }// public void TranSetReg()


// Процедура перевода битов РЕГИСТРОВ в ТАБЛИЦЫ
  void TranGetReg()
  {
      // Takes the low bit first into slot 0, shifting the register fields themselves right as it
      // goes.
      for (int i = 0; i < 8; i++)
      {
         bitFlash[i] = 0;
         bitPreHard[i] = 0;
         bitIntHard[i] = 0;

         bitFlash[i] = (byte)(0x01 & regFlash);
         if (i < 7) regFlash >>= 1;

         bitPreHard[i] = (byte)(0x01 & regPreHard);
         if (i < 7) regPreHard >>= 1;

         bitIntHard[i] = (byte)(0x01 & regIntHard);
         if (i < 7) regIntHard >>= 1;
      }

      for (int i = 1; i <= 8; i++)
      {
        // Column 9 - i puts bit 0 under column 8 ("0") and bit 7 under column 1 ("7"), which is
        // the mapping TranSetReg reads back.
        if (bitFlash[i - 1] == 1)  dtSetReg.Rows[1][9 - i] = "1"; else dtSetReg.Rows[1][9 - i] = " ";
        if (bitPreHard[i - 1] == 1)  dtSetReg.Rows[2][9 - i] = "1"; else dtSetReg.Rows[2][9 - i] = " ";
        if (bitIntHard[i - 1] == 1)  dtSetReg.Rows[3][9 - i] = "1"; else dtSetReg.Rows[3][9 - i] = " ";
      }

      for (int n = 0; n < nPagSM; n++)
      {
        for (int j = 0; j < nRowMode; j++)
          {
           // For example, regPreSoft[n] = 0x20 with placeBitMode[j] = 2 gives "1". The pages must
           // already hold nRowMode rows, as built by CreatModePags.
           dtSetMode[n].Rows[j][1] = (regPreSoft[n] & (0x80 >> placeBitMode[j])) > 0 ? "1" : " ";
           dtSetMode[n].Rows[j][2] = (regIntSoft[n] & (0x80 >> placeBitMode[j])) > 0 ? "1" : " ";
          }
      }

  }// void TranGetReg()

//--------------- процедура сохранения настроек SavSpSetUp() -------------------#
//------------------------------------------------------------------------------#

  public void SavSpSetUp()
  {
    // Packs the current grids first, so the register lines written below match the tables.
    TranSetReg();

// Запись настроек в файл
      FileStream fSav = File.Open( curDir + nam_spi, FileMode.Create, FileAccess.Write );
      StreamWriter wrSav = new StreamWriter( fSav );
      wrSav.WriteLine("CATO 525. Spectrometer properties initialise.");

  // 1. Запись параметров
      wrSav.WriteLine(baudrate.ToString());
      wrSav.WriteLine(indBdRat.ToString());
      wrSav.WriteLine(numPort.ToString());
      wrSav.WriteLine(invCodReg.ToString());
      wrSav.WriteLine(pausGen.ToString());
      // The pausTim line exists only when pausGen > 0. ReadSpSetUp makes the same test, so later
      // lines stay aligned.
      if(pausGen > 0) wrSav.WriteLine(pausTim.ToString());
      wrSav.WriteLine(nRowMode.ToString());
      wrSav.WriteLine(nPagSM.ToString());

   // 3. Запись текущих имен полей режимов
      for (int j = 1; j <9; j++)  wrSav.WriteLine(Convert.ToString(dtSetReg.Rows[0][j]));

  // 4. Запись битов режимов
      for(int i = 0; i < nRowMode; i++) wrSav.WriteLine(placeBitMode[i].ToString());
      wrSav.WriteLine(regFlash.ToString());
      wrSav.WriteLine(regPreHard.ToString());
      wrSav.WriteLine(regIntHard.ToString());
      for(int i = 0; i < nPagSM; i++) wrSav.WriteLine(regPreSoft[i].ToString());
      for(int i = 0; i < nPagSM; i++) wrSav.WriteLine(((int)(regIntSoft[i])).ToString());
      for (int j = 0; j < nPagSM; j++) wrSav.WriteLine(Text_tabPagSetMode[j]);

  // 7. Запись числа элементов
      wrSav.WriteLine(elColMax.ToString());

// Запись параметров каналов
        for (int j = 2; j <= elColMax; j++)
           {
            for(int i = 0; i < 3; i++)
             wrSav.WriteLine(Convert.ToString(dtSetElem.Rows[i][j]));
           }
        wrSav.WriteLine(TESTDATA.ToString());
        wrSav.WriteLine(autoSav.ToString());
        wrSav.Close();
        fSav.Close();
  }// public void SavSpSetUp()

//--------------- процедура чтения настроек ReadSpSetUp() ----------------------#
//------------------------------------------------------------------------------#

  public void ReadSpSetUp()
  {
    Boolean stRSpSetUp = true;
    FileStream fRd = null;
    try
        {
        // Any failure from here on, such as a missing file or a line that does not convert, jumps
        // to the catch. Fields already assigned keep their new values.
        fRd = File.Open( curDir + nam_spi, FileMode.Open, FileAccess.Read );
        StreamReader rdRd = new StreamReader( fRd );

// 0. Чтение заголовка - пропуск
        rdRd.ReadLine();

// 1. Чтение параметров
        baudrate    = Convert.ToDecimal(rdRd.ReadLine().ToString());
        indBdRat    = Convert.ToInt32(rdRd.ReadLine().ToString());
        numPort     = Convert.ToDecimal(rdRd.ReadLine().ToString());
        invCodReg   = Convert.ToInt32(rdRd.ReadLine().ToString());
        pausGen     = Convert.ToInt32(rdRd.ReadLine().ToString());
        if (pausGen > 0) pausTim = Convert.ToDecimal(rdRd.ReadLine().ToString());
        nRowMode    = Convert.ToInt32(rdRd.ReadLine().ToString());
        nPagSM      = Convert.ToInt32(rdRd.ReadLine().ToString());

        // Runs as soon as nRowMode and nPagSM are read, so the pages exist even if a later line
        // fails; they are made again below once the function names and bit positions are read.
        CreatModePags();

        // 3. Чтение текущих имен полей режимов
        for (int i = 1; i <9; i++)  dtSetReg.Rows[0][i] = rdRd.ReadLine();

  // 4. Чтение битов режимов
        for(int i = 0; i < nRowMode; i++)
        {
          placeBitMode[i] = Convert.ToInt32(rdRd.ReadLine());
          // Marks the Modes row at column placeBitMode + 1; for example, position 0 lands under
          // "7". Other cells of that row are not cleared here.
          dtSetReg.Rows[4][placeBitMode[i] + 1] = "1";
        }
        // Each mode row now takes the name of its own bit.
        CreatModePags();
        // Convert.ToByte throws for values outside 0..255.
        regFlash = Convert.ToByte(rdRd.ReadLine().ToString());
        regPreHard = Convert.ToByte(rdRd.ReadLine().ToString());
        regIntHard = Convert.ToByte(rdRd.ReadLine().ToString());
        for(int i = 0; i < nPagSM; i++) regPreSoft[i] = Convert.ToByte(rdRd.ReadLine().ToString());
        for(int i = 0; i < nPagSM; i++) regIntSoft[i] = Convert.ToByte(rdRd.ReadLine().ToString());
        for (int j = 0; j < nPagSM; j++) Text_tabPagSetMode[j] = rdRd.ReadLine().ToString();

  // 7. Чтение числа элементов
        elColMax = Convert.ToInt32(rdRd.ReadLine().ToString());

       // Чтение  параметров каналов
        for (int j = 2; j <= elColMax; j++)
           {
           // Adds one column, named j - 1, per channel, and the next three lines fill its element,
           // index and wavelength cells.
           dtSetElem.Columns.Add(new DataColumn(Convert.ToString(j - 1), typeof(string)));
            for(int i = 0; i < 3; i++)
                   dtSetElem.Rows[i][j] =  rdRd.ReadLine();
           }
        TESTDATA = Convert.ToDecimal(rdRd.ReadLine().ToString());

          // A missing or invalid final line is ignored and autoSav keeps its value, so files
          // without this line still load.
          try { autoSav = Convert.ToInt32(rdRd.ReadLine().ToString()); }
                catch {; }
        rdRd.Close(); fRd.Close();
        // Runs only after every line has been read, filling the grid cells from the registers just
        // loaded.
        TranGetReg();
    }// try

    catch { if (stRSpSetUp) MessageBox.Show("Unable to open the file: SESA.spi"); }
    // A line that fails to convert leaves the file open unless it is closed here.
    finally { stRSpSetUp = false; if (fRd != null) fRd.Close(); }

 }// public void ReadSpSetUp()

//----------------------- процедура создания страниц режимов ---------------------------
    public void CreatModePags()
    {
       for(int i = 0; i < nPagSM; i++)
       {
       // Each call replaces every page table with a new one, so cell values entered earlier are
       // lost until TranGetReg refills them.
       dtSetMode[i] = new DataTable();
       dtSetMode[i].Columns.Add(new DataColumn("Function", typeof(string)));
       dtSetMode[i].Columns.Add(new DataColumn("Prespark", typeof(string)));
       dtSetMode[i].Columns.Add(new DataColumn("Integration", typeof(string)));
        if(nRowMode > 0)
         for (int k = 0; k < nRowMode; k++)
          {
           dtSetMode[i].Rows.Add(new string[3]);
           // The row's name comes from dtSetReg row 0 at its bit's column, so it is only
           // meaningful once placeBitMode and the names are read.
           dtSetMode[i].Rows[k][0] = dtSetReg.Rows[0][1 + placeBitMode[k]];
          }
       }

    }// public void CreatModePags()

}// public class SpSetUp
}
