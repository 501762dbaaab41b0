/*
 * Keeps a channel table, a list of named parameters and the database connection settings, and
 * stores them in ARL.spi under curDir as plain text, one value per line. SavARLSetUp writes and
 * ReadARLSetUp reads one fixed order: a header line, elColMax, three lines per channel, the
 * parameter count with name/value pairs, autoSav, then the ten database settings. The file has no
 * keys, so a change to the order in one method must be made in the other. curDir must be set
 * before either method is called.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace MIROTRO
{
     public class ARLSetUp
    {

public string     curDir;
public int        elColMax = 1, autoSav = 0;
/// <summary>
/// Nothing sets elsgd and it is not kept in the file; FmARL.GetData tests it.
/// </summary>
public int        elsgd = 0;

// Настройки базы данных
public string     dfltPrvdr = "SQL";
public string     dfltTablNam = "Results";
public string     conStrSql = "Data Source=127.0.0.1,1433;Initial Catalog=mirotro;User ID=sa;Password=sa;";
public string     SqlPath = "";
public string     conStrAcc = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
public string     AccPath = "";
public string     rowFormatDb = "COM";
public string     elStructDb = "MOD";
public int        nComCols = 0;
public string     spNam = "ARL";

public DataTable   dtEl = new DataTable();
public DataTable   dtParam = new DataTable();
/// <summary>
/// Refers to dtEl's own column collection, so it also shows the columns that ReadARLSetUp adds
/// later.
/// </summary>
public DataColumnCollection  ElCols;

public ARLSetUp()
{
    ElCols = dtEl.Columns;

    // Создание таблицы dtEl каналов: столбец 0 - названия строк, столбцы 1..elColMax - каналы
    dtEl.Columns.Add(new DataColumn("Channel", typeof(string)));
    dtEl.Columns.Add(new DataColumn("0", typeof(string)));
    // The rows are built while elColMax is still 1, so each two-cell array fits the two columns.
    // Columns added later give these rows empty cells.
    dtEl.Rows.Add(new string[elColMax + 1]);
    dtEl.Rows.Add(new string[elColMax + 1]);
    dtEl.Rows.Add(new string[elColMax + 1]);

     dtEl.Rows[0][0] = "Element";
     dtEl.Rows[1][0] = "Index";
     dtEl.Rows[2][0] = "Wav.len.";

    // Таблица параметров: имя и значение
    dtParam.Columns.Add(new DataColumn("Parameter", typeof(string)));
    dtParam.Columns.Add(new DataColumn("Value", typeof(string)));
}

//--------------- процедура сохранения настроек SavARLSetUp() ------------------#
//------------------------------------------------------------------------------#

  public void SavARLSetUp()
  {
    dtEl.AcceptChanges();
    dtParam.AcceptChanges();

      FileStream fSav = File.Open( curDir + "\\ARL.spi", FileMode.Create, FileAccess.Write );
      StreamWriter wrSav = new StreamWriter( fSav );
      wrSav.WriteLine("ARL. Spectrometer properties initialise.");

  // 1. Запись каналов
      wrSav.WriteLine(elColMax.ToString());
        // The loop starts at 2, so column 1 is never written, and with the default elColMax of 1
        // no channel lines follow the count. elColMax must not exceed dtEl's last column index, or
        // Rows[i][j] throws. Empty cells hold DBNull, which Convert.ToString writes as an empty
        // line, so they read back as empty strings.
        for (int j = 2; j <= elColMax; j++)
           {
            for(int i = 0; i < 3; i++)
             wrSav.WriteLine(Convert.ToString(dtEl.Rows[i][j]));
           }

  // 2. Запись параметров
      wrSav.WriteLine(dtParam.Rows.Count.ToString());
      for (int i = 0; i < dtParam.Rows.Count; i++)
        {
         wrSav.WriteLine(Convert.ToString(dtParam.Rows[i][0]));
         wrSav.WriteLine(Convert.ToString(dtParam.Rows[i][1]));
        }
      wrSav.WriteLine(autoSav.ToString());

  // 3. Запись настроек базы данных
      wrSav.WriteLine(dfltPrvdr);
      wrSav.WriteLine(dfltTablNam);
      wrSav.WriteLine(conStrSql);
      wrSav.WriteLine(SqlPath);
      wrSav.WriteLine(conStrAcc);
      wrSav.WriteLine(AccPath);
      wrSav.WriteLine(rowFormatDb);
      wrSav.WriteLine(elStructDb);
      wrSav.WriteLine(nComCols.ToString());
      wrSav.WriteLine(spNam);
        wrSav.Close();
        fSav.Close();
  }// public void SavARLSetUp()

//--------------- процедура чтения настроек ReadARLSetUp() ---------------------#
//------------------------------------------------------------------------------#

  public void ReadARLSetUp()
  {
    // Without a file (first start) the defaults stay.
    if (!File.Exists(curDir + "\\ARL.spi")) return;
    try
        {
        FileStream fRd = File.Open( curDir + "\\ARL.spi", FileMode.Open, FileAccess.Read );
        StreamReader rdRd = new StreamReader( fRd );

// 0. Чтение заголовка - пропуск
        rdRd.ReadLine();

// 1. Чтение каналов
        elColMax = Convert.ToInt32(rdRd.ReadLine());
        // Each added column is named j-1 and is placed after the constructor's two columns. After
        // a file with elColMax 3 the columns are Channel, 0, 1 and 2, so index j matches the index
        // that SavARLSetUp wrote.
        for (int j = 2; j <= elColMax; j++)
           {
           dtEl.Columns.Add(new DataColumn(Convert.ToString(j - 1), typeof(string)));
            for(int i = 0; i < 3; i++)
                   dtEl.Rows[i][j] =  rdRd.ReadLine();
           }

// 2. Чтение параметров
        int n = Convert.ToInt32(rdRd.ReadLine());
        for (int i = 0; i < n; i++)
           {
           // Rows[i] addresses the row just added only while dtParam starts empty, as it does
           // after the constructor.
           dtParam.Rows.Add(new string[2]);
           dtParam.Rows[i][0] = rdRd.ReadLine();
           dtParam.Rows[i][1] = rdRd.ReadLine();
           }
        autoSav = Convert.ToInt32(rdRd.ReadLine());

// 3. Чтение настроек базы данных
        dfltPrvdr   = rdRd.ReadLine();
        dfltTablNam = rdRd.ReadLine();
        conStrSql   = rdRd.ReadLine();
        SqlPath     = rdRd.ReadLine();
        conStrAcc   = rdRd.ReadLine();
        AccPath     = rdRd.ReadLine();
        rowFormatDb = rdRd.ReadLine();
        elStructDb  = rdRd.ReadLine();
        nComCols    = Convert.ToInt32(rdRd.ReadLine());
        spNam       = rdRd.ReadLine();
        rdRd.Close(); fRd.Close();
        dtEl.AcceptChanges();
        dtParam.AcceptChanges();
    }// try

    catch { MessageBox.Show("Unable to read the file: ARL.spi"); }

 }// public void ReadARLSetUp()

}// public class ARLSetUp
}
