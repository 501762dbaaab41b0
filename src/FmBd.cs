/*
 * Provides a window for storing the analysis report kept by the owner form in a database table,
 * for reading that table back, and for creating, dropping and correcting tables and their records.
 * Almost all state lives on the owner MainFm: the settings object arl, the connection flags
 * fSQLConnected and fACCConnected, the report table fmAnProg.anProg.dtReport and the sample queue
 * in fmMeasSampl. Apply copies the typed settings into arl and runs before most actions. RdDbSQL
 * fills dtCopDb and cols, and AddRow and bUpdateDB_Click depend on both, so a table must be read
 * before rows are written or corrected. With specDb 0 the tables have string columns in ARL or COM
 * layout; with specDb 1 they have the fixed typed columns of FormPZCMCols.
 */
namespace MIROTRO
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class FmBd : Form
    {
        /// <summary>
        /// Set by bBrows_Click from owner.SplitNamAP for the chosen file, and written into the TASK
        /// and PRG values of ARL-layout rows.
        /// </summary>
        private string bdNam = "";
        /// <summary>
        /// Grid column of the last cell or row-header hit in dgDb_MouseDown; it is reset to 0 on
        /// every press.
        /// </summary>
        public int colNum = 0;
        private char[] trimDig = new char[] {
            '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
        };
        /// <summary>
        /// Detached copy of the table last read by RdDbSQL, bound to the grid. AddRow scans it for
        /// duplicates and bUpdateDB_Click takes the corrected values from it, so edits made in the
        /// grid end up here.
        /// </summary>
        public DataTable dtCopDb = new DataTable();
        /// <summary>
        /// Column template built by Creat_dtDb; bInsTabl_Click turns its column names into the
        /// CREATE TABLE statement for string layouts.
        /// </summary>
        public DataTable dtDb = new DataTable();
        /// <summary>
        /// While this is 0 the window is only hidden on close, not destroyed.
        /// </summary>
        public int fClosEnbl = 0;
        private string filNamDb;
        /// <summary>
        /// These message texts and captions are all assigned in adjustCulture. strSp, strDat,
        /// strTim and strSmpl also serve as real column names in COM tables.
        /// </summary>
        private string impOpCon;
        private string impShTab;
        private string erDistrEl;
        private string strSp;
        private string strDat;
        private string strTim;
        private string strSmp;
        private string delTab;
        private string impDelTab;
        private string impWrStr;
        private string impFunDem;
        private string impRecTab;
        private string sCop;
        private string sRep;
        private string sRep2;
        private string sCop2;
        private string impWrAcc;
        private string opWinSmpl;
        private string qWrEmpt;
        private string impOpTab;
        private string corWrSmpl;
        private string datWr;
        private string sTim;
        private string strSmpl;
        private string sTab;
        private string wDat;
        private string aTim;
        private string aSmpl;
        private string impWrCorStr;
        private string impDelWrSmpl;
        private string tabNoForm;
        private string delSmpl;
        private string chkDbPar;
        /// <summary>
        /// Column names of the table last read by RdDbSQL, in table order. AddRow matches element
        /// names against it, and its length sets how many values an insert supplies.
        /// </summary>
        private string[] cols;
        /// <summary>
        /// Number of element columns Creat_dtDb has appended after the leading columns.
        /// </summary>
        public int nElDb = 0;
        /// <summary>
        /// Number of leading non-element columns: 18 for ARL, nComCols + 4 for COM.
        /// </summary>
        public int nFstCols = 0;
        /// <summary>
        /// Grid row of the last hit; bUpdateDB_Click and DelRowDB use it to choose the record they
        /// act on.
        /// </summary>
        public int rowNum = 0;
        /// <summary>
        /// Table list filled by ShTabs for SQL Server; dgDb_MouseDown reads clicked names from its
        /// first table.
        /// </summary>
        private DataSet dsTabs = new DataSet("Tables list");
        private DataViewManager dSV;
        private DataGrid dgDb;
        /// <summary>
        /// One SQL value fragment per table column, each carrying its own separator. There are 80
        /// slots, so a string-layout table can have at most 80 columns.
        /// </summary>
        private string[] rowStr = new string[80];
        /// <summary>
        /// Access schema table shown by ShTabs; dgDb_MouseDown reads clicked names from it.
        /// </summary>
        private DataTable tbl;
        private TextBox tbAccess;
        private Button bBrows;
        private OpenFileDialog openFileDialogBd;
        /// <summary>
        /// Opened by ConDb. Whether it is open is tracked by the owner flags, not queried from the
        /// connection.
        /// </summary>
        public OleDbConnection accCon;
        public SqlConnection sqlCon;
        private Button bShCom;
        private Button bWrBd;
        private GroupBox gbFormTabl;
        private RadioButton rbARLForm;
        private RadioButton rbComForm;
        private GroupBox gbElStruct;
        private RadioButton rbModel;
        private RadioButton rbAllEl;
        private Button bCreatTabl;
        private TextBox tbCol1;
        private GroupBox gbComCols;
        private TextBox tbCol3;
        private TextBox tbCol2;
        private Label lCol3;
        private Label lCol2;
        private Label lCol1;
        private TextBox tbSQL;
        private GroupBox gbDb;
        private RadioButton rbAccess;
        private RadioButton rbSQL;
        private GroupBox gbNewTabl;
        private Button bRdDb;
        private Button bShTabs;
        private TextBox tbTablNam;
        private Button bClosCon;
        private Button bNewTable;
        private Label lTablNam;
        private TextBox tbAccPath;
        private Label lPlus;
        private TextBox tbSqlPath;
        private Label lPlus1;
        private Button bInsTabl;
        private Button bDelTabl;
        private Label lSpectrometr;
        private TextBox tbSpectrometr;
        private Button bUpdateDB;
        private Button bWrOneRow;
        private NumericUpDown nudWrNumRow;
        private IContainer components = null;

        /// <summary>
        /// adjustCulture must run after InitializeComponent, because it overwrites the captions the
        /// designer code has just set.
        /// </summary>
        public FmBd()
        {
            this.InitializeComponent();
            this.adjustCulture();
        }

        /// <summary>
        /// Writes every queued report row to the SQL table through AddRow, counts the rows actually
        /// inserted, and shows that count in the owner's status strip.
        /// </summary>
        public void AddRowsDb()
        {
            MainFm owner = (MainFm) base.Owner;
            // Builds the report table on first use and corrects it afterwards, so that dtReport is
            // current before rows are read from it.
            if (owner.fmReportCreated == 0)
            {
                owner.fmAnProg.Create_dtReport();
            }
            else
            {
                owner.fmAnProg.Correct_dtReport();
            }
            owner.nRowsWrDb = 0;
            // Writing to Access is refused outright; only SQL Server tables receive rows.
            if (owner.arl.dfltPrvdr == "ACC")
            {
                MessageBox.Show(this.impWrAcc);
            }
            else
            {
                // This read refreshes dtCopDb and cols, which AddRow needs for its duplicate check
                // and column matching. A result of 1 means there is no connection or the table
                // could not be read.
                if (this.RdDbSQL() == 1)
                {
                    return;
                }
                if (owner.dtMSampCreated == 1)
                {
                    if (!owner.fmMeasSampl.Visible)
                    {
                        MessageBox.Show(this.opWinSmpl);
                        return;
                    }
                    // nSampSendDb is the first report row not yet sent. When it has reached nSamp,
                    // nothing is left to write.
                    if (owner.fmMeasSampl.nSampSendDb >= owner.fmMeasSampl.nSamp)
                    {
                        MessageBox.Show(this.qWrEmpt);
                        return;
                    }
                    // AddRow returns 0 only for a real insert. Rows marked with '#', duplicates
                    // and failed inserts are passed over without being counted.
                    int index = owner.fmMeasSampl.nSampSendDb;
                    while (index < owner.fmAnProg.anProg.dtReport.Rows.Count)
                    {
                        if (this.AddRow(index) == 0)
                        {
                            owner.nRowsWrDb++;
                        }
                        index++;
                    }
                    // The index is stored after the loop whatever each row returned, so the next
                    // call starts after the last report row.
                    owner.fmMeasSampl.nSampSendDb = index;
                }
                owner.tsWrRowsNum.Visible = true;
                owner.tsWrRowsNum.Text = owner.wrStr + owner.nRowsWrDb.ToString();
                // Reads the table again so the grid shows the inserted rows.
                this.RdDbSQL();
            }
        }

        /// <summary>
        /// Inserts report row rr as one record. It returns 0 on success, 1 when the row is skipped
        /// (its name starts with '#' or the record already exists) and -1 for Access or a failed
        /// insert. The column layout is taken from cols, so RdDbSQL must have read the target table
        /// first.
        /// </summary>
        public int AddRow(int rr)
        {
            MainFm owner = (MainFm) base.Owner;
            int fInDb = 0;
            int iCol;
            string cmdText;
            if (owner.fmReportCreated == 0)
            {
                owner.fmAnProg.Create_dtReport();
            }
            else
            {
                owner.fmAnProg.Correct_dtReport();
            }
            // Clamps the index to the last measured sample; with nSamp 5 a request for row 7
            // becomes row 4.
            if (rr >= owner.fmMeasSampl.nSamp)
            {
                rr = owner.fmMeasSampl.nSamp - 1;
            }
            if (owner.arl.dfltPrvdr == "ACC")
            {
                return -1;
            }
            // Report rows whose first cell starts with '#' are never stored.
            char[] chSampl = owner.fmAnProg.anProg.dtReport.Rows[rr][0].ToString().ToCharArray();
            if (chSampl.Length > 0 && chSampl[0] == '#')
            {
                return 1;
            }
            if (owner.fSQLConnected == 0)
            {
                this.ConDb();
            }
            int iRow = 0;
            // Treats the row as already stored when some dtCopDb record has the same sample name
            // in column 1 and, in column 0 formatted with ru-RU culture, the same text as the
            // measurement date and time joined by a space.
            while (iRow < this.dtCopDb.Rows.Count)
            {
                this.sCop = this.dtCopDb.Rows[iRow][1].ToString().Trim();
                this.sRep = owner.fmAnProg.anProg.dtReport.Rows[rr][0].ToString().Trim();
                this.sRep2 = owner.fmMeasSampl.msDate[rr].ToString().Trim() + " " + owner.fmMeasSampl.msTim[rr].ToString().Trim();
                this.sCop2 = Convert.ToString(this.dtCopDb.Rows[iRow][0], new CultureInfo("ru-RU"));
                if ((this.sCop == this.sRep) && (this.sCop2 == this.sRep2))
                {
                    fInDb = 1;
                    break;
                }
                iRow++;
            }
            if (fInDb == 1)
            {
                return 1;
            }
            if (owner.specDb == 0)
            {
                // For COM tables the custom leading columns are counted from the table as read:
                // the columns before the one named strSp, at most 3. For columns Shop,
                // Spectrometer, Date, Time, Sample, Fe, nComCols is 1 and the elements start at
                // index 5.
                if (owner.arl.rowFormatDb == "COM")
                {
                    owner.arl.nComCols = 0;
                    iCol = 0;
                    while (iCol < 3)
                    {
                        if (this.cols[iCol] != this.strSp)
                        {
                            owner.arl.nComCols++;
                        }
                        else
                        {
                            break;
                        }
                        iCol++;
                    }
                    this.nFstCols = owner.arl.nComCols + 4;
                    for (iCol = 0; iCol < owner.arl.nComCols; iCol++)
                    {
                        // Custom leading columns always receive a blank value.
                        this.rowStr[iCol] = "' ', ";
                    }
                    this.rowStr[owner.arl.nComCols] = "'" + this.SqlQuote(owner.arl.spNam) + "', ";
                    this.rowStr[owner.arl.nComCols + 1] = "'" + DateTime.Now.ToShortDateString() + "', ";
                    // The time is stored without zero padding, with a trailing counter of 0 (for
                    // example 9:5:7:0). FormTimStr increases this counter when the record is
                    // corrected, so the corrected record can be told apart from earlier ones.
                    this.rowStr[owner.arl.nComCols + 2] = "'" + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ":0', ";
                    this.rowStr[owner.arl.nComCols + 3] = "'" + this.SqlQuote(owner.fmMeasSampl.samplNam[rr]) + "'";
                }
                else
                {
                    // Positions 0 to 17 follow the column order of FormARLCols: TASK, TASK_TYPE,
                    // PRG, TYPE_STD, QUALITY, DATE, TIME, SID1 to SID10 and TYPE. The sample name
                    // goes into SID1.
                    this.nFstCols = 18;
                    this.rowStr[0] = "'" + this.SqlQuote(this.bdNam) + "', ";
                    this.rowStr[1] = "'Conc', ";
                    this.rowStr[2] = "'" + this.SqlQuote(this.bdNam) + "', ";
                    this.rowStr[3] = "' ', ";
                    this.rowStr[4] = "' ', ";
                    this.rowStr[5] = "'" + DateTime.Now.ToShortDateString() + "', ";
                    this.rowStr[6] = "'" + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ":0', ";
                    this.rowStr[7] = "'" + this.SqlQuote(owner.fmMeasSampl.samplNam[rr]) + "', ";
                    for (iCol = 8; iCol < 17; iCol++)
                    {
                        this.rowStr[iCol] = "' ', ";
                    }
                    // The last leading value has no trailing comma, because every element fragment
                    // below begins with its own comma.
                    this.rowStr[17] = "' '";
                }
                // Each element column defaults to a blank value. It takes the report value from
                // the dtReport column of the same name; the table column As_ also matches report
                // column As.
                for (iCol = this.nFstCols; iCol < this.cols.Length; iCol++)
                {
                    this.rowStr[iCol] = ",' '";
                    for (int i = 0; i < owner.fmAnProg.anProg.dtReport.Columns.Count; i++)
                    {
                        string columnName = owner.fmAnProg.anProg.dtReport.Columns[i].ToString();
                        if ((this.cols[iCol] == columnName) || ((this.cols[iCol] == "As_") && (columnName == "As")))
                        {
                            // GetConcStr adds 1 to its column argument, so passing i - 1 reads
                            // report column i itself.
                            this.rowStr[iCol] = this.GetConcStr(rr, i - 1);
                        }
                    }
                }
                // The INSERT has no column list, so the values must match the table's column order
                // exactly, which is why rowStr follows cols.
                cmdText = "INSERT INTO " + owner.arl.dfltTablNam + " VALUES (";
                for (iCol = 0; iCol < this.cols.Length; iCol++)
                {
                    cmdText = cmdText + this.rowStr[iCol];
                }
                cmdText = cmdText + ")";
            }
            else
            {
                // Values for the fixed typed layout of FormPZCMCols. ConvDaTim turns the
                // measurement date and time into the year-first form stored in Run_date_time.
                this.rowStr[0] = "'" + this.ConvDaTim(owner.fmMeasSampl.msDate[rr] + " " + owner.fmMeasSampl.msTim[rr]) + "', ";
                this.rowStr[1] = "'" + this.SqlQuote(owner.fmAnProg.anProg.dtReport.Rows[rr][0]) + "',";
                // Device_number is always 2, and Chan_count is taken from nElReport.
                this.rowStr[2] = "2,";
                this.rowStr[3] = "'" + this.SqlQuote(owner.fmAnProg.progNam) + "',";
                this.rowStr[4] = "'CATO',";
                this.rowStr[5] = owner.fmAnProg.anProg.nElReport + ",";
                this.rowStr[6] = "'" + this.SqlQuote(owner.fmAnProg.matrix) + "',";
                this.rowStr[7] = "' '";
                // Positions 8 to 39 are the 32 float element columns. An element the report lacks
                // is written as 0, and numbers are left unquoted.
                for (iCol = 8; iCol < 40; iCol++)
                {
                    int fFound = 0;
                    for (int j = 1; j < owner.fmAnProg.anProg.dtReport.Columns.Count; j++)
                    {
                        string columnName = owner.fmAnProg.anProg.dtReport.Columns[j].ToString();
                        // The table column [As] is matched to report column As, because the name
                        // is bracketed in the table definition.
                        if ((this.cols[iCol] == columnName) || ((this.cols[iCol] == "[As]") && (columnName == "As")))
                        {
                            this.rowStr[iCol] = "," + this.GetConcStr(rr, j - 1);
                            fFound = 1;
                            break;
                        }
                    }
                    if (fFound == 0)
                    {
                        this.rowStr[iCol] = "," + 0;
                    }
                }
                cmdText = "INSERT INTO " + owner.arl.dfltTablNam + " VALUES (";
                for (iCol = 0; iCol < 41; iCol++)
                {
                    cmdText = cmdText + this.rowStr[iCol];
                }
                cmdText = cmdText + ")";
            }
            if (owner.fSQLConnected == 0)
            {
                this.ConDb();
            }
            SqlCommand command = this.sqlCon.CreateCommand();
            command.CommandText = cmdText;
            // Any failure to execute, including a duplicate or a type mismatch on the server,
            // comes back to the caller only as -1.
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Replaces the designer captions with English texts and sets every message string. strSp,
        /// strDat, strTim and strSmpl are also the names given to COM table columns and looked up
        /// when records are corrected or deleted, so changing them changes which columns are found.
        /// </summary>
        private void adjustCulture()
        {
            this.Text = "Data base";
            this.bBrows.Text = "Brows";
            this.openFileDialogBd.Filter = "SQL (*.mdf)|*.mdf|Access (*.mdb)|*.mdb|All files (*.*)|*.*";
            this.bShCom.Text = "Connections";
            this.bWrBd.Text = "Record strings";
            this.gbFormTabl.Text = "Format of the table";
            this.rbComForm.Text = "SESA";
            this.gbElStruct.Text = "Elements";
            this.rbModel.Text = "Pattern";
            this.rbAllEl.Text = "All elements";
            this.bCreatTabl.Text = "Create the table";
            this.gbComCols.Text = "First columns";
            this.lSpectrometr.Text = "Spectrometer";
            this.gbDb.Text = "Data base";
            this.rbAccess.Text = "Access        Connection string:";
            this.rbSQL.Text = "SQL             Connection string:";
            this.gbNewTabl.Text = "   New table";
            this.bInsTabl.Text = "Add the table";
            this.bClosCon.Text = "Close connection";
            this.bShTabs.Text = "Tables";
            this.bRdDb.Text = "Read records";
            this.bNewTable.Text = "New table";
            this.lTablNam.Text = "Table name:";
            this.bDelTabl.Text = "Delete the table";
            this.bUpdateDB.Text = "Correct the record";
            this.bWrOneRow.Text = "Record the string";
            this.impOpCon = "Can not open connection: ";
            this.impShTab = "Can not show tables";
            this.erDistrEl = "Lines distribution error";
            this.impRecTab = "Can not record the table: ";
            this.strSp = "Spectrometer";
            this.strDat = "Date";
            this.strTim = "Time";
            this.strSmpl = "Sample";
            this.delTab = "Delete the table ";
            this.impDelTab = "Can not delete the table ";
            this.impWrStr = "Can not record the string ";
            this.impFunDem = "It is impossible for the demo version";
            this.impWrAcc = "Record to Access impossible";
            this.opWinSmpl = "Open the window of samples";
            this.qWrEmpt = "Queue of records is empty. Use the cursor";
            this.impOpTab = "Can not open the table : ";
            this.corWrSmpl = "Modify the record of sample: ";
            this.datWr = " (date of record: ";
            this.sTim = ", time: ";
            this.sTab = "Table:";
            this.wDat = " WHERE Date = '";
            this.aTim = "' AND Time = '";
            this.aSmpl = "' AND Sample = '";
            this.impWrCorStr = "Can not record the modified string";
            this.impDelWrSmpl = "Can not delete the record of sample: ";
            this.tabNoForm = "Selected table does not agree with indicated format";
            this.delSmpl = "Delete the record of sample: ";
            this.chkDbPar = ". Check DB parameters by menu item: Settings/Data base";
        }

        /// <summary>
        /// Shows or hides the connection settings panel.
        /// </summary>
        private void bShCom_Click(object sender, EventArgs e)
        {
            if (this.gbDb.Visible)
            {
                this.gbDb.Visible = false;
            }
            else
            {
                this.gbDb.Visible = true;
            }
        }

        /// <summary>
        /// Runs Apply first so that the other typed settings are kept. The chosen file goes into
        /// the Access or SQL path box according to the current provider, and it takes effect only
        /// at the next Apply.
        /// </summary>
        private void bBrows_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            this.Apply();
            this.openFileDialogBd.ShowDialog();
            this.filNamDb = this.openFileDialogBd.FileName;
            if (this.openFileDialogBd.FileName != "")
            {
                this.bdNam = owner.SplitNamAP(this.filNamDb);
                if (owner.arl.dfltPrvdr == "ACC")
                {
                    this.tbAccPath.Text = this.filNamDb;
                }
                else
                {
                    this.tbSqlPath.Text = this.filNamDb;
                }
            }
        }

        /// <summary>
        /// Opens the connection for the current provider from the connection-string text followed
        /// by the path. When the matching owner flag is already 1 it does nothing. On failure it
        /// shows a message and leaves the flag at 0; RdDbSQL checks that flag to detect the
        /// failure.
        /// </summary>
        public void ConDb()
        {
            MainFm owner = (MainFm) base.Owner;
            string connectionString = "";
            if (owner.arl.dfltPrvdr == "ACC")
            {
                connectionString = owner.arl.conStrAcc + owner.arl.AccPath;
                if (owner.fACCConnected == 1)
                {
                    return;
                }
                this.accCon = new OleDbConnection(connectionString);
                try
                {
                    this.accCon.Open();
                }
                catch
                {
                    MessageBox.Show(this.impOpCon + owner.arl.conStrAcc + owner.arl.AccPath + this.chkDbPar);
                    return;
                }
                owner.fACCConnected = 1;
            }
            else
            {
                connectionString = owner.arl.conStrSql + owner.arl.SqlPath;
                if (owner.fSQLConnected == 1)
                {
                    return;
                }
                this.sqlCon = new SqlConnection(connectionString);
                try
                {
                    this.sqlCon.Open();
                }
                catch
                {
                    MessageBox.Show(this.impOpCon + owner.arl.conStrSql + owner.arl.SqlPath + this.chkDbPar);
                    return;
                }
                owner.fSQLConnected = 1;
            }
        }

        private void bClosCon_Click(object sender, EventArgs e)
        {
            this.Apply();
            this.CloseDB();
        }

        /// <summary>
        /// Builds the column template for a new table. While the template is built, the sample
        /// window is switched to show many rows with fShConProbStr set to 1; afterwards both saved
        /// values are restored and the temporary rows are rebuilt, returning that window to its
        /// previous state.
        /// </summary>
        private void bCreatTabl_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            this.Apply();
            int fShConProbStr = owner.fmAnProg.anProg.fShConProbStr;
            if (owner.dtMSampCreated == 1)
            {
                owner.msOpenedRow = owner.fmMeasSampl.nOpenRow;
                owner.fmMeasSampl.nOpenRow = FmMeasSampl.MANY;
                owner.fmAnProg.anProg.fShConProbStr = 1;
                owner.fmMeasSampl.Form_dtTmpRows();
            }
            this.nElDb = 0;
            this.Creat_dtDb();
            if (owner.dtMSampCreated == 1)
            {
                owner.fmMeasSampl.nOpenRow = owner.msOpenedRow;
                owner.fmAnProg.anProg.fShConProbStr = fShConProbStr;
                owner.fmMeasSampl.Form_dtTmpRows();
            }
        }

        /// <summary>
        /// Drops the table named in the table-name box after asking for confirmation. Apply has
        /// just copied that box into dfltTablNam, so the prompt names the same table. Afterwards
        /// the table list is shown again.
        /// </summary>
        private void bDelTabl_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.arl.dfltPrvdr != "ACC")
            {
                this.Apply();
                if (owner.fSQLConnected == 0)
                {
                    this.ConDb();
                }
                SqlCommand command = this.sqlCon.CreateCommand();
                command.CommandText = "DROP TABLE " + this.tbTablNam.Text;
                if (MessageBox.Show(this.delTab + owner.arl.dfltTablNam + " ?", " ", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch
                    {
                        MessageBox.Show(this.impDelTab + owner.arl.dfltTablNam);
                        return;
                    }
                    this.ShTabs();
                }
            }
        }

        /// <summary>
        /// Creates a table named from the table-name box. String layouts give every column of the
        /// dtDb template, built earlier by "Create the table", the type VarChar(15); specDb 1 uses
        /// the fixed typed definition.
        /// </summary>
        private void bInsTabl_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.arl.dfltPrvdr != "ACC")
            {
                this.Apply();
                owner.arl.SavARLSetUp();
                if (owner.fSQLConnected == 0)
                {
                    this.ConDb();
                }
                string cmdText = "CREATE TABLE " + this.tbTablNam.Text + "(";
                if (owner.specDb == 0)
                {
                    foreach (DataColumn column in this.dtDb.Columns)
                    {
                        cmdText = cmdText + column.ColumnName + " VarChar(15), ";
                    }
                }
                else
                {
                    cmdText = cmdText + this.FormPZCMCols();
                }
                cmdText = cmdText + ")";
                if (owner.fSQLConnected == 0)
                {
                    this.ConDb();
                }
                SqlCommand command = this.sqlCon.CreateCommand();
                command.CommandText = cmdText;
                try
                {
                    command.ExecuteNonQuery();
                    // A new table starts empty, so the send position is reset and the whole queue
                    // is written by AddRowsDb below.
                    owner.fmMeasSampl.nSampSendDb = 0;
                }
                catch
                {
                    MessageBox.Show(this.impRecTab + owner.arl.dfltTablNam);
                    return;
                }
                if (owner.dtMSampCreated == 1)
                {
                    this.AddRowsDb();
                }
                this.RdDbSQL();
            }
        }

        private void bNewTable_Click(object sender, EventArgs e)
        {
            if (this.gbNewTabl.Visible)
            {
                this.gbNewTabl.Visible = false;
            }
            else
            {
                this.gbNewTabl.Visible = true;
            }
        }

        /// <summary>
        /// Access tables are only displayed. Only the SQL read refreshes dtCopDb and cols for later
        /// writes.
        /// </summary>
        private void bRdDb_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            this.Apply();
            if (owner.arl.dfltPrvdr == "ACC")
            {
                this.RdDbACC();
            }
            else
            {
                this.RdDbSQL();
            }
        }

        private void bShTabs_Click(object sender, EventArgs e)
        {
            this.ShTabs();
        }

        /// <summary>
        /// Corrects the record at rowNum. The record is deleted by its key as read freshly from the
        /// server, and then re-inserted with the grid-edited values from dtCopDb, inside one
        /// transaction. Both reads use the same ordering so that rowNum points to the same record
        /// in each. Access is ignored.
        /// </summary>
        private void bUpdateDB_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.arl.dfltPrvdr == "ACC")
            {
                return;
            }
            if (owner.fSQLConnected == 0)
            {
                this.ConDb();
            }
            string dat = "";
            string tim = "";
            string sampl = "";
            string selCmdText = "SELECT * FROM " + owner.arl.dfltTablNam;
            if (owner.specDb == 1)
            {
                selCmdText = selCmdText + " ORDER BY Run_date_time";
            }
            DataSet dataSet = new DataSet();
            SqlDataAdapter adapter = new SqlDataAdapter(selCmdText, this.sqlCon);
            try
            {
                adapter.Fill(dataSet);
            }
            catch
            {
                MessageBox.Show(this.impOpTab + owner.arl.dfltTablNam);
                return;
            }
            string delCmdText = "";
            // In string layouts the key is date, time and sample name, found by column name; a
            // rowNum outside the table ends the method without a message.
            if (owner.specDb == 0)
            {
                if (owner.arl.rowFormatDb == "COM")
                {
                    try
                    {
                        for (int j = 0; j < dataSet.Tables[0].Columns.Count; j++)
                        {
                            string columnName = dataSet.Tables[0].Columns[j].ToString();
                            if (columnName == this.strDat)
                            {
                                dat = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                            }
                            if (columnName == this.strTim)
                            {
                                tim = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                            }
                            if (columnName == this.strSmpl)
                            {
                                sampl = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                            }
                        }
                    }
                    catch
                    {
                        return;
                    }
                    if (MessageBox.Show(this.corWrSmpl + sampl + this.datWr + dat + this.sTim + tim + ") ?", this.sTab + owner.arl.dfltTablNam, MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        delCmdText = "DELETE FROM " + owner.arl.dfltTablNam + this.wDat + this.SqlQuote(dat) + this.aTim + this.SqlQuote(tim) + this.aSmpl + this.SqlQuote(sampl) + "'";
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        for (int j = 0; j < dataSet.Tables[0].Columns.Count; j++)
                        {
                            string columnName = dataSet.Tables[0].Columns[j].ToString();
                            if (columnName == "DATE")
                            {
                                dat = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                            }
                            if (columnName == "TIME")
                            {
                                tim = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                            }
                            if (columnName == "SID1")
                            {
                                sampl = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                            }
                        }
                    }
                    catch
                    {
                        return;
                    }
                    if (MessageBox.Show(this.corWrSmpl + sampl + this.datWr + dat + this.sTim + tim + ") ?", this.sTab + owner.arl.dfltTablNam, MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        delCmdText = "DELETE FROM " + owner.arl.dfltTablNam + " WHERE DATE = '" + this.SqlQuote(dat) + "' AND TIME = '" + this.SqlQuote(tim) + "' AND SID1 = '" + this.SqlQuote(sampl) + "'";
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                // The specDb layout is keyed by column 0, Run_date_time, parsed with ru-RU
                // culture, and column 1, Sample_id.
                DateTime time;
                try
                {
                    time = Convert.ToDateTime(dataSet.Tables[0].Rows[this.rowNum][0], new CultureInfo("ru-RU"));
                    sampl = dataSet.Tables[0].Rows[this.rowNum][1].ToString();
                }
                catch
                {
                    return;
                }
                if (MessageBox.Show(this.corWrSmpl + sampl.Trim() + " - " + time.ToString() + " ?", this.sTab + owner.arl.dfltTablNam, MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    // The time is first formatted as dd.MM.yyyy H:mm:ss with the invariant culture
                    // and then reordered by ConvDaTim into yyyy/MM/dd H:mm:ss.
                    delCmdText = "DELETE FROM " + owner.arl.dfltTablNam + " WHERE Run_date_time = '" + this.ConvDaTim(time.ToString("dd.MM.yyyy H:mm:ss", CultureInfo.InvariantCulture)) + "' AND Sample_id = '" + this.SqlQuote(sampl.Trim()) + "'";
                }
                else
                {
                    return;
                }
            }
            // The delete and the insert of the corrected record stand or fall together.
            SqlTransaction tran = this.sqlCon.BeginTransaction();
            try
            {
                new SqlCommand(delCmdText, this.sqlCon, tran).ExecuteNonQuery();
            }
            catch
            {
                tran.Rollback();
                MessageBox.Show(this.impDelWrSmpl + sampl + ")");
                return;
            }
            string cmdText = "INSERT INTO " + owner.arl.dfltTablNam + " VALUES (";
            this.dgDb.DataSource = this.dtCopDb;
            for (int i = 0; i < this.cols.Length; i++)
            {
                this.rowStr[i] = this.dtCopDb.Rows[this.rowNum][i].ToString().Trim();
                // The time value goes through FormTimStr, so 10:5:7:0 is stored again as 10:5:7:1,
                // and a time without a counter gets :1 appended.
                if (((owner.arl.rowFormatDb == "COM") && (this.cols[i] == this.strTim)) || ((owner.arl.rowFormatDb == "ARL") && (this.cols[i] == "TIME")))
                {
                    this.rowStr[i] = this.FormTimStr(this.rowStr[i]);
                }
            }
            // All columns but the last are handled here so that the last can be added without a
            // trailing comma. In specDb layout indices 1, 3, 4, 6 and 7 are char columns quoted as
            // they are; 0 is reformatted as a datetime; the rest are numbers with decimal commas
            // turned into points, still quoted for the server to convert.
            for (int i = 0; i < (this.cols.Length - 1); i++)
            {
                if (((owner.specDb == 0) || (i == 1)) || (((i == 3) || (i == 4)) || ((i == 6) || (i == 7))))
                {
                    cmdText = cmdText + "'" + this.SqlQuote(this.rowStr[i]) + "',";
                }
                else if (i == 0)
                {
                    cmdText = cmdText + "'" + this.ConvDaTim(Convert.ToDateTime(this.dtCopDb.Rows[this.rowNum][i]).ToString("dd.MM.yyyy H:mm:ss", CultureInfo.InvariantCulture)) + "',";
                }
                else
                {
                    cmdText = cmdText + "'" + this.SqlQuote(this.rowStr[i].Replace(',', '.')) + "',";
                }
            }
            if (owner.specDb == 0)
            {
                cmdText = cmdText + "'" + this.SqlQuote(this.rowStr[this.cols.Length - 1]) + "'";
            }
            else
            {
                cmdText = cmdText + "'" + this.SqlQuote(this.rowStr[this.cols.Length - 1].Replace(',', '.')) + "'";
            }
            cmdText = cmdText + ")";
            if (owner.fSQLConnected == 0)
            {
                this.ConDb();
            }
            SqlCommand command = this.sqlCon.CreateCommand();
            command.CommandText = cmdText;
            // The insert joins the transaction of the delete, so on failure the rollback restores
            // the deleted record.
            command.Transaction = tran;
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                tran.Rollback();
                MessageBox.Show(this.impWrCorStr);
                return;
            }
            tran.Commit();
            this.RdDbSQL();
        }

        /// <summary>
        /// Apply makes the typed table name and provider take effect before the queue is written.
        /// </summary>
        private void bWrBd_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            this.Apply();
            this.AddRowsDb();
        }

        /// <summary>
        /// Writes the single report row chosen in the up-down box, refreshing the table before and
        /// after the write.
        /// </summary>
        private void bWrOneRow_Click(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.arl.dfltPrvdr != "ACC")
            {
                this.RdDbSQL();
                // The box counts from 1 (range 1 to 99) and rows from 0. A value of 3 gives index
                // 2; with only 2 samples it is clamped to index 1.
                decimal ind = decimal.Subtract(this.nudWrNumRow.Value, 1M);
                if (ind >= owner.fmMeasSampl.nSamp)
                {
                    ind = owner.fmMeasSampl.nSamp - 1;
                }
                if (owner.dtMSampCreated == 1)
                {
                    try
                    {
                        // Only a failure (-1) is reported; a skipped duplicate or '#' row gives no
                        // message.
                        if (this.AddRow(Convert.ToInt32(ind)) == -1)
                        {
                            MessageBox.Show(this.impWrStr + this.nudWrNumRow.Value);
                        }
                    }
                    catch
                    {
                        MessageBox.Show(this.impWrStr + this.nudWrNumRow.Value);
                    }
                }
                this.RdDbSQL();
            }
        }

        /// <summary>
        /// Closes only the connections marked open and clears their flags, so the next ConDb
        /// creates a fresh connection.
        /// </summary>
        public void CloseDB()
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.fACCConnected == 1)
            {
                this.accCon.Close();
                owner.fACCConnected = 0;
            }
            if (owner.fSQLConnected == 1)
            {
                this.sqlCon.Close();
                owner.fSQLConnected = 0;
            }
        }

        /// <summary>
        /// Reorders "dd.MM.yyyy time" into "yyyy/MM/dd time" by splitting on dots and spaces. The
        /// parts dd, MM, yyyy and H:mm:ss become yyyy/MM/dd H:mm:ss. Input with fewer than four
        /// parts throws IndexOutOfRangeException.
        /// </summary>
        private string ConvDaTim(string str)
        {
            string[] parts = str.Split(new char[] { '.', ' ' });
            return string.Concat(new string[] { parts[2], "/", parts[1], "/", parts[0], " ", parts[3] });
        }

        /// <summary>
        /// Builds a new dtDb template and shows it in the grid: the leading columns for ARL or COM,
        /// then one column per element. With "ALL" the elements come from the first row of
        /// arl.dtEl, columns 2 to elColMax; otherwise they come from the program's elements whose
        /// distrEl entry lies between 0 and 100.
        /// </summary>
        public void Creat_dtDb()
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.arl.dfltPrvdr != "ACC")
            {
                this.dtDb = new DataTable();
                this.dgDb.DataSource = this.dtDb;
                if (owner.arl.rowFormatDb == "ARL")
                {
                    this.FormARLCols();
                    this.nFstCols = 18;
                }
                else
                {
                    this.FormComCols();
                    this.nFstCols = owner.arl.nComCols + 4;
                }
                this.nElDb = 0;
                if (owner.arl.elStructDb == "ALL")
                {
                    for (int i = 2; i <= owner.arl.elColMax; i++)
                    {
                        int fExist = 0;
                        // Compares only against element columns already added, with brackets
                        // stripped so that As matches [As]; each name is added once.
                        for (int j = this.nFstCols; j < (this.nFstCols + this.nElDb); j++)
                        {
                            if (owner.arl.dtEl.Rows[0][i].ToString() == this.dtDb.Columns[j].ToString().Trim('[', ']'))
                            {
                                fExist = 1;
                                break;
                            }
                        }
                        if (fExist == 0)
                        {
                            string columnName = owner.arl.dtEl.Rows[0][i].ToString();
                            // AS is an SQL keyword, so the column name is bracketed in the
                            // generated CREATE TABLE.
                            if (columnName == "As")
                            {
                                columnName = "[As]";
                            }
                            this.dtDb.Columns.Add(new DataColumn(columnName, typeof(string)));
                            this.nElDb++;
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= owner.fmAnProg.anProg.nEl; i++)
                    {
                        if ((owner.fmAnProg.anProg.distrEl[0, i - 1] >= 0f) && (owner.fmAnProg.anProg.distrEl[0, i - 1] <= 100f))
                        {
                            try
                            {
                                // A name is added only when it differs from the last column added,
                                // so consecutive entries giving the same name collapse into one
                                // column. Any exception here skips that element without a message.
                                string lastCol = this.dtDb.Columns[(this.nElDb + this.nFstCols) - 1].ToString();
                                string columnName = owner.fmAnProg.SplitElNam(owner.fmAnProg.anProg.dtAnProg.Columns[i].ToString());
                                if (columnName == "As")
                                {
                                    columnName = "[As]";
                                }
                                if (lastCol != columnName)
                                {
                                    this.dtDb.Columns.Add(new DataColumn(columnName, typeof(string)));
                                    this.nElDb++;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the record at rowNum, after confirmation, using the same key columns as
        /// bUpdateDB_Click but without a transaction. The grid is bound to the freshly read table,
        /// and the table is read again after the delete.
        /// </summary>
        private void DelRowDB()
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.arl.dfltPrvdr != "ACC")
            {
                string dat = "";
                string tim = "";
                string sampl = "";
                string delCmdText = "";
                if (owner.fSQLConnected == 0)
                {
                    this.ConDb();
                }
                string selCmdText = "SELECT * FROM " + owner.arl.dfltTablNam;
                if (owner.specDb == 1)
                {
                    selCmdText = selCmdText + " ORDER BY Run_date_time";
                }
                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selCmdText, this.sqlCon);
                try
                {
                    adapter.Fill(dataSet);
                }
                catch
                {
                    MessageBox.Show(this.impOpTab + owner.arl.dfltTablNam);
                    return;
                }
                // The grid now shows this fresh table, so the row chosen by the next click refers
                // to it.
                this.dgDb.DataSource = dataSet.Tables[0];
                if (owner.specDb == 0)
                {
                    if (owner.arl.rowFormatDb == "COM")
                    {
                        try
                        {
                            for (int j = 0; j < dataSet.Tables[0].Columns.Count; j++)
                            {
                                string columnName = dataSet.Tables[0].Columns[j].ToString();
                                if (columnName == this.strDat)
                                {
                                    dat = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                                }
                                if (columnName == this.strTim)
                                {
                                    tim = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                                }
                                if (columnName == this.strSmpl)
                                {
                                    sampl = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                                }
                            }
                        }
                        catch
                        {
                            return;
                        }
                        if (MessageBox.Show(this.delSmpl + sampl + this.datWr + dat + this.sTim + tim + ") ?", this.sTab + owner.arl.dfltTablNam, MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            delCmdText = "DELETE FROM " + owner.arl.dfltTablNam + this.wDat + this.SqlQuote(dat) + this.aTim + this.SqlQuote(tim) + this.aSmpl + this.SqlQuote(sampl) + "'";
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        try
                        {
                            for (int j = 0; j < dataSet.Tables[0].Columns.Count; j++)
                            {
                                string columnName = dataSet.Tables[0].Columns[j].ToString();
                                if (columnName == "DATE")
                                {
                                    dat = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                                }
                                if (columnName == "TIME")
                                {
                                    tim = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                                }
                                if (columnName == "SID1")
                                {
                                    sampl = dataSet.Tables[0].Rows[this.rowNum][j].ToString();
                                }
                            }
                        }
                        catch
                        {
                            return;
                        }
                        if (MessageBox.Show(this.delSmpl + sampl + this.datWr + dat + this.sTim + tim + ") ?", this.sTab + owner.arl.dfltTablNam, MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            delCmdText = "DELETE FROM " + owner.arl.dfltTablNam + " WHERE DATE = '" + this.SqlQuote(dat) + "' AND TIME = '" + this.SqlQuote(tim) + "' AND SID1 = '" + this.SqlQuote(sampl) + "'";
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    DateTime time;
                    try
                    {
                        time = Convert.ToDateTime(dataSet.Tables[0].Rows[this.rowNum][0], new CultureInfo("ru-RU"));
                    }
                    catch
                    {
                        return;
                    }
                    sampl = dataSet.Tables[0].Rows[this.rowNum][1].ToString();
                    if (MessageBox.Show(this.delSmpl + sampl.Trim() + " - " + time.ToString() + " ?", this.sTab + owner.arl.dfltTablNam, MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        delCmdText = "DELETE FROM " + owner.arl.dfltTablNam + " WHERE Run_date_time = '" + this.ConvDaTim(time.ToString("dd.MM.yyyy H:mm:ss", CultureInfo.InvariantCulture)) + "' AND Sample_id = '" + this.SqlQuote(sampl.Trim()) + "'";
                    }
                    else
                    {
                        return;
                    }
                }
                try
                {
                    new SqlCommand(delCmdText, this.sqlCon).ExecuteNonQuery();
                }
                catch
                {
                    MessageBox.Show(this.impDelWrSmpl + sampl + this.datWr + dat + this.sTim + tim + ")");
                    return;
                }
                this.RdDbSQL();
            }
        }

        /// <summary>
        /// Records the hit row and column. When the grid shows the table list, clicking any column
        /// but the first copies that cell into the table-name box; in the SQL list column 1 is
        /// TABLE_NAME. A right press always leads to the delete prompt for rowNum, which keeps its
        /// old value when the press misses every cell.
        /// </summary>
        private void dgDb_MouseDown(object sender, MouseEventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            this.colNum = 0;
            DataGrid.HitTestInfo info = this.dgDb.HitTest(e.X, e.Y);
            if ((info.Type == DataGrid.HitTestType.Cell) || (info.Type == DataGrid.HitTestType.RowHeader))
            {
                this.rowNum = info.Row;
                this.colNum = info.Column;
            }
            if ((this.colNum != 0) && ((this.dgDb.DataSource == this.tbl) || (this.dgDb.DataSource == this.dSV)))
            {
                try
                {
                    string s;
                    if (owner.arl.dfltPrvdr == "SQL")
                    {
                        s = this.dsTabs.Tables[0].Rows[this.rowNum][this.colNum].ToString();
                    }
                    else
                    {
                        s = this.tbl.Rows[this.rowNum][this.colNum].ToString();
                    }
                    this.tbTablNam.Text = s;
                }
                catch
                {
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                this.DelRowDB();
            }
        }

        /// <summary>
        /// Cancels the close and hides the form unless fClosEnbl is set, so the instance and its
        /// connection state are kept for reuse.
        /// </summary>
        private void FmBd_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.fClosEnbl == 0)
            {
                e.Cancel = true;
                base.Visible = false;
            }
        }

        /// <summary>
        /// Loads the settings from owner.arl into the controls and shows the current table. The
        /// custom column boxes are cleared each time. For specDb 1 the layout controls are hidden
        /// because that table layout is fixed.
        /// </summary>
        private void FmBd_Load(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            this.tbTablNam.Text = owner.arl.dfltTablNam;
            if (owner.arl.elStructDb == "ALL")
            {
                this.rbAllEl.Checked = true;
                this.rbModel.Checked = false;
            }
            else
            {
                this.rbAllEl.Checked = false;
                this.rbModel.Checked = true;
            }
            if (owner.arl.rowFormatDb == "ARL")
            {
                this.rbARLForm.Checked = true;
                this.rbComForm.Checked = false;
            }
            else
            {
                this.rbARLForm.Checked = false;
                this.rbComForm.Checked = true;
            }
            // Setting Checked raises rbSQL_CheckedChanged, which writes the provider back to arl.
            this.rbSQL.Checked = owner.arl.dfltPrvdr == "SQL";
            this.tbAccess.Text = owner.arl.conStrAcc;
            this.tbAccPath.Text = owner.arl.AccPath;
            this.tbSQL.Text = owner.arl.conStrSql;
            this.tbSqlPath.Text = owner.arl.SqlPath;
            this.tbSpectrometr.Text = owner.arl.spNam;
            this.tbCol1.Text = "";
            this.tbCol2.Text = "";
            this.tbCol3.Text = "";
            if (owner.specDb == 1)
            {
                this.gbComCols.Visible = false;
                this.gbFormTabl.Visible = false;
                this.gbElStruct.Visible = false;
                this.bCreatTabl.Visible = false;
            }
            try
            {
                this.RdDbSQL();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the 18 leading ARL columns, whose order AddRow's ARL values follow exactly.
        /// </summary>
        private void FormARLCols()
        {
            MainFm owner = (MainFm) base.Owner;
            this.dtDb.Columns.Add(new DataColumn("TASK", typeof(string)));
            this.dtDb.Columns.Add(new DataColumn("TASK_TYPE", typeof(string)));
            this.dtDb.Columns.Add(new DataColumn("PRG", typeof(string)));
            this.dtDb.Columns.Add(new DataColumn("TYPE_STD", typeof(string)));
            this.dtDb.Columns.Add(new DataColumn("QUALITY", typeof(string)));
            this.dtDb.Columns.Add(new DataColumn("DATE", typeof(string)));
            this.dtDb.Columns.Add(new DataColumn("TIME", typeof(string)));
            for (int i = 1; i < 11; i++)
            {
                this.dtDb.Columns.Add(new DataColumn("SID" + i.ToString(), typeof(string)));
            }
            this.dtDb.Columns.Add(new DataColumn("TYPE", typeof(string)));
        }

        /// <summary>
        /// Each non-empty custom box becomes a leading column and is counted in nComCols, followed
        /// by the four fixed columns. Boxes Shop, empty and Line give Shop, Line, Spectrometer,
        /// Date, Time, Sample with nComCols 2.
        /// </summary>
        private void FormComCols()
        {
            MainFm owner = (MainFm) base.Owner;
            owner.arl.nComCols = 0;
            if (this.tbCol1.Text != "")
            {
                this.dtDb.Columns.Add(new DataColumn(this.tbCol1.Text, typeof(string)));
                owner.arl.nComCols++;
            }
            if (this.tbCol2.Text != "")
            {
                this.dtDb.Columns.Add(new DataColumn(this.tbCol2.Text, typeof(string)));
                owner.arl.nComCols++;
            }
            if (this.tbCol3.Text != "")
            {
                this.dtDb.Columns.Add(new DataColumn(this.tbCol3.Text, typeof(string)));
                owner.arl.nComCols++;
            }
            this.dtDb.Columns.Add(new DataColumn(this.strSp, typeof(string)));
            this.dtDb.Columns.Add(new DataColumn(this.strDat, typeof(string)));
            this.dtDb.Columns.Add(new DataColumn(this.strTim, typeof(string)));
            this.dtDb.Columns.Add(new DataColumn(this.strSmpl, typeof(string)));
        }

        /// <summary>
        /// Defines the fixed specDb table: eight descriptive columns, then 32 float element columns
        /// from Cu to S. AddRow fills positions 0 to 7 and then 8 to 39 in this order.
        /// </summary>
        private string FormPZCMCols()
        {
            return @"Run_date_time SmallDateTime,Sample_id char(13),Device_number smallint,Task char(9),Program char(9),Chan_count smallint,Matrix_id char(9),Matrix_sub_id char(9),Cu float,Fe float,Zn float,Si float,Mg float,Mn float,Ni float,Pb float,Sn float,Ti float,Cr float,Ca float,P float,Sb float,Be float,[As] float,Zr float,Na float,Li float,B float,Cd float,Sr float,Al float,Te float,Ag float,Matrix float,Bg float,Mo float,C float,V float,Plt float,S float";
        }

        /// <summary>
        /// Increases the counter in the fourth colon-separated part of a time: 10:5:7:2 becomes
        /// 10:5:7:3. A time with three or fewer parts gets :1 appended. A fourth part that is not
        /// an integer throws FormatException to the caller.
        /// </summary>
        private string FormTimStr(string fStr)
        {
            int nCor = 0;
            string[] parts = fStr.Split(new char[] { ':' });
            if (parts.Length > 3)
            {
                nCor = Convert.ToInt32(parts[3]);
                nCor++;
                parts[3] = nCor.ToString();
                return string.Join(":", parts);
            }
            return (fStr + ":1");
        }

        /// <summary>
        /// Reads report cell (rr, cc + 1) with decimal commas turned into points. String layouts
        /// get a quoted value with a leading comma; specDb gets the bare number, and the caller
        /// adds the comma. Any exception gives a blank value or 0 instead.
        /// </summary>
        private string GetConcStr(int rr, int cc)
        {
            MainFm owner = (MainFm) base.Owner;
            try
            {
                string s = Convert.ToString(owner.fmAnProg.anProg.dtReport.Rows[rr][cc + 1]);
                if (owner.specDb == 0)
                {
                    return (", '" + s.Replace(',', '.') + "'");
                }
                return s.Replace(',', '.');
            }
            catch
            {
                if (owner.specDb == 0)
                {
                    return ",' '";
                }
                return "0";
            }
        }

        /// <summary>
        /// Doubles every single quote so that the value fits inside one quoted SQL literal: a'b
        /// becomes a''b. A null string gives an empty one.
        /// </summary>
        private string SqlQuote(object value)
        {
            string s = Convert.ToString(value);
            if (s == null)
            {
                return "";
            }
            return s.Replace("'", "''");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The captions set here are replaced by adjustCulture.
        /// The connection and new-table panels start hidden, and the row box range of 1 to 99 is
        /// built from decimal bit arrays.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MIROTRO.FmBd));
            this.dgDb = new DataGrid();
            this.tbAccess = new TextBox();
            this.bBrows = new Button();
            this.openFileDialogBd = new OpenFileDialog();
            this.bShCom = new Button();
            this.bWrBd = new Button();
            this.gbFormTabl = new GroupBox();
            this.rbARLForm = new RadioButton();
            this.rbComForm = new RadioButton();
            this.gbElStruct = new GroupBox();
            this.rbModel = new RadioButton();
            this.rbAllEl = new RadioButton();
            this.bCreatTabl = new Button();
            this.tbCol1 = new TextBox();
            this.gbComCols = new GroupBox();
            this.lSpectrometr = new Label();
            this.tbSpectrometr = new TextBox();
            this.lCol3 = new Label();
            this.lCol2 = new Label();
            this.lCol1 = new Label();
            this.tbCol3 = new TextBox();
            this.tbCol2 = new TextBox();
            this.tbSQL = new TextBox();
            this.gbDb = new GroupBox();
            this.lPlus1 = new Label();
            this.tbSqlPath = new TextBox();
            this.lPlus = new Label();
            this.tbAccPath = new TextBox();
            this.rbAccess = new RadioButton();
            this.rbSQL = new RadioButton();
            this.gbNewTabl = new GroupBox();
            this.bInsTabl = new Button();
            this.bClosCon = new Button();
            this.tbTablNam = new TextBox();
            this.bShTabs = new Button();
            this.bRdDb = new Button();
            this.bNewTable = new Button();
            this.lTablNam = new Label();
            this.bDelTabl = new Button();
            this.bUpdateDB = new Button();
            this.bWrOneRow = new Button();
            this.nudWrNumRow = new System.Windows.Forms.NumericUpDown();
            ((ISupportInitialize) this.dgDb).BeginInit();
            this.gbFormTabl.SuspendLayout();
            this.gbElStruct.SuspendLayout();
            this.gbComCols.SuspendLayout();
            this.gbDb.SuspendLayout();
            this.gbNewTabl.SuspendLayout();
            ((ISupportInitialize) this.nudWrNumRow).BeginInit();
            base.SuspendLayout();
            this.dgDb.AlternatingBackColor = Color.FromArgb(200, 224, 216);
            this.dgDb.BackColor = Color.FromArgb(200, 224, 216);
            this.dgDb.BackgroundColor = Color.LightSeaGreen;
            this.dgDb.DataMember = "";
            this.dgDb.GridLineColor = Color.LightSeaGreen;
            this.dgDb.HeaderForeColor = SystemColors.ControlText;
            this.dgDb.Location = new Point(12, 168);
            this.dgDb.Name = "dgDb";
            this.dgDb.Size = new Size(986, 248);
            this.dgDb.TabIndex = 0;
            this.dgDb.MouseDown += new MouseEventHandler(this.dgDb_MouseDown);
            this.tbAccess.Location = new Point(200, 59);
            this.tbAccess.Name = "tbAccess";
            this.tbAccess.Size = new Size(375, 20);
            this.tbAccess.TabIndex = 3;
            this.bBrows.Location = new Point(905, 57);
            this.bBrows.Name = "bBrows";
            this.bBrows.Size = new Size(75, 23);
            this.bBrows.TabIndex = 4;
            this.bBrows.Text = "Обзор";
            this.bBrows.UseVisualStyleBackColor = true;
            this.bBrows.Click += new EventHandler(this.bBrows_Click);
            this.openFileDialogBd.Filter = "SQL (*.mdf)|*.mdf|Access (*.mdb)|*.mdb|Все файлы (*.*)|*.*";
            this.bShCom.BackColor = SystemColors.Control;
            this.bShCom.Location = new Point(908, 129);
            this.bShCom.Name = "bShCom";
            this.bShCom.Size = new Size(84, 23);
            this.bShCom.TabIndex = 5;
            this.bShCom.Text = "Соединения";
            this.bShCom.UseVisualStyleBackColor = false;
            this.bShCom.Click += new EventHandler(this.bShCom_Click);
            this.bWrBd.Location = new Point(660, 129);
            this.bWrBd.Name = "bWrBd";
            this.bWrBd.Size = new Size(103, 23);
            this.bWrBd.TabIndex = 6;
            this.bWrBd.Text = "Записать строки";
            this.bWrBd.UseVisualStyleBackColor = true;
            this.bWrBd.Click += new EventHandler(this.bWrBd_Click);
            this.gbFormTabl.Controls.Add(this.rbARLForm);
            this.gbFormTabl.Controls.Add(this.rbComForm);
            this.gbFormTabl.Location = new Point(349, 19);
            this.gbFormTabl.Name = "gbFormTabl";
            this.gbFormTabl.Size = new Size(135, 65);
            this.gbFormTabl.TabIndex = 7;
            this.gbFormTabl.TabStop = false;
            this.gbFormTabl.Text = "Формат таблицы";
            this.rbARLForm.AutoSize = true;
            this.rbARLForm.Location = new Point(6, 42);
            this.rbARLForm.Name = "rbARLForm";
            this.rbARLForm.Size = new Size(46, 17);
            this.rbARLForm.TabIndex = 1;
            this.rbARLForm.Text = "ARL";
            this.rbARLForm.UseVisualStyleBackColor = true;
            this.rbComForm.AutoSize = true;
            this.rbComForm.Checked = true;
            this.rbComForm.Location = new Point(6, 19);
            this.rbComForm.Name = "rbComForm";
            this.rbComForm.Size = new Size(60, 17);
            this.rbComForm.TabIndex = 0;
            this.rbComForm.TabStop = true;
            this.rbComForm.Text = "Общий";
            this.rbComForm.UseVisualStyleBackColor = true;
            this.gbElStruct.Controls.Add(this.rbModel);
            this.gbElStruct.Controls.Add(this.rbAllEl);
            this.gbElStruct.Location = new Point(490, 19);
            this.gbElStruct.Name = "gbElStruct";
            this.gbElStruct.Size = new Size(144, 65);
            this.gbElStruct.TabIndex = 8;
            this.gbElStruct.TabStop = false;
            this.gbElStruct.Text = "Элементная структура";
            this.rbModel.AutoSize = true;
            this.rbModel.Location = new Point(6, 42);
            this.rbModel.Name = "rbModel";
            this.rbModel.Size = new Size(123, 17);
            this.rbModel.TabIndex = 1;
            this.rbModel.Text = "Только по шаблону";
            this.rbModel.UseVisualStyleBackColor = true;
            this.rbAllEl.AutoSize = true;
            this.rbAllEl.Checked = true;
            this.rbAllEl.Location = new Point(6, 19);
            this.rbAllEl.Name = "rbAllEl";
            this.rbAllEl.Size = new Size(98, 17);
            this.rbAllEl.TabIndex = 0;
            this.rbAllEl.TabStop = true;
            this.rbAllEl.Text = "Все элементы";
            this.rbAllEl.UseVisualStyleBackColor = true;
            this.bCreatTabl.Location = new Point(641, 31);
            this.bCreatTabl.Name = "bCreatTabl";
            this.bCreatTabl.Size = new Size(127, 23);
            this.bCreatTabl.TabIndex = 9;
            this.bCreatTabl.Text = "Создать таблицу";
            this.bCreatTabl.UseVisualStyleBackColor = true;
            this.bCreatTabl.Click += new EventHandler(this.bCreatTabl_Click);
            this.tbCol1.Location = new Point(6, 33);
            this.tbCol1.Name = "tbCol1";
            this.tbCol1.Size = new Size(75, 20);
            this.tbCol1.TabIndex = 10;
            this.gbComCols.Controls.Add(this.lSpectrometr);
            this.gbComCols.Controls.Add(this.tbSpectrometr);
            this.gbComCols.Controls.Add(this.lCol3);
            this.gbComCols.Controls.Add(this.lCol2);
            this.gbComCols.Controls.Add(this.lCol1);
            this.gbComCols.Controls.Add(this.tbCol3);
            this.gbComCols.Controls.Add(this.tbCol2);
            this.gbComCols.Controls.Add(this.tbCol1);
            this.gbComCols.Location = new Point(6, 19);
            this.gbComCols.Name = "gbComCols";
            this.gbComCols.Size = new Size(337, 65);
            this.gbComCols.TabIndex = 11;
            this.gbComCols.TabStop = false;
            this.gbComCols.Text = "Первые колонки";
            this.lSpectrometr.AutoSize = true;
            this.lSpectrometr.Location = new Point(257, 17);
            this.lSpectrometr.Name = "lSpectrometr";
            this.lSpectrometr.Size = new Size(74, 13);
            this.lSpectrometr.TabIndex = 17;
            this.lSpectrometr.Text = "Спектрометр";
            this.tbSpectrometr.Location = new Point(256, 33);
            this.tbSpectrometr.Name = "tbSpectrometr";
            this.tbSpectrometr.Size = new Size(75, 20);
            this.tbSpectrometr.TabIndex = 16;
            this.lCol3.AutoSize = true;
            this.lCol3.Location = new Point(197, 17);
            this.lCol3.Name = "lCol3";
            this.lCol3.Size = new Size(13, 13);
            this.lCol3.TabIndex = 15;
            this.lCol3.Text = "3";
            this.lCol2.AutoSize = true;
            this.lCol2.Location = new Point(118, 17);
            this.lCol2.Name = "lCol2";
            this.lCol2.Size = new Size(13, 13);
            this.lCol2.TabIndex = 14;
            this.lCol2.Text = "2";
            this.lCol1.AutoSize = true;
            this.lCol1.Location = new Point(40, 17);
            this.lCol1.Name = "lCol1";
            this.lCol1.Size = new Size(13, 13);
            this.lCol1.TabIndex = 13;
            this.lCol1.Text = "1";
            this.tbCol3.Location = new Point(168, 33);
            this.tbCol3.Name = "tbCol3";
            this.tbCol3.Size = new Size(75, 20);
            this.tbCol3.TabIndex = 12;
            this.tbCol2.Location = new Point(87, 33);
            this.tbCol2.Name = "tbCol2";
            this.tbCol2.Size = new Size(75, 20);
            this.tbCol2.TabIndex = 11;
            this.tbSQL.Location = new Point(200, 25);
            this.tbSQL.Name = "tbSQL";
            this.tbSQL.Size = new Size(537, 20);
            this.tbSQL.TabIndex = 14;
            this.gbDb.Controls.Add(this.lPlus1);
            this.gbDb.Controls.Add(this.tbSqlPath);
            this.gbDb.Controls.Add(this.lPlus);
            this.gbDb.Controls.Add(this.tbAccPath);
            this.gbDb.Controls.Add(this.rbAccess);
            this.gbDb.Controls.Add(this.tbSQL);
            this.gbDb.Controls.Add(this.rbSQL);
            this.gbDb.Controls.Add(this.tbAccess);
            this.gbDb.Controls.Add(this.bBrows);
            this.gbDb.Location = new Point(12, 12);
            this.gbDb.Name = "gbDb";
            this.gbDb.Size = new Size(986, 100);
            this.gbDb.TabIndex = 15;
            this.gbDb.TabStop = false;
            this.gbDb.Text = "База данных";
            this.gbDb.Visible = false;
            this.lPlus1.AutoSize = true;
            this.lPlus1.Font = new Font("Microsoft Sans Serif", 11f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204);
            this.lPlus1.Location = new Point(581, 59);
            this.lPlus1.Name = "lPlus1";
            this.lPlus1.Size = new Size(18, 18);
            this.lPlus1.TabIndex = 21;
            this.lPlus1.Text = "+";
            this.tbSqlPath.Location = new Point(767, 25);
            this.tbSqlPath.Name = "tbSqlPath";
            this.tbSqlPath.Size = new Size(213, 20);
            this.tbSqlPath.TabIndex = 20;
            this.lPlus.AutoSize = true;
            this.lPlus.Font = new Font("Microsoft Sans Serif", 11f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204);
            this.lPlus.Location = new Point(743, 26);
            this.lPlus.Name = "lPlus";
            this.lPlus.Size = new Size(18, 18);
            this.lPlus.TabIndex = 19;
            this.lPlus.Text = "+";
            this.tbAccPath.Location = new Point(605, 59);
            this.tbAccPath.Name = "tbAccPath";
            this.tbAccPath.Size = new Size(294, 20);
            this.tbAccPath.TabIndex = 15;
            this.rbAccess.AutoSize = true;
            this.rbAccess.Location = new Point(12, 60);
            this.rbAccess.Name = "rbAccess";
            this.rbAccess.Size = new Size(186, 17);
            this.rbAccess.TabIndex = 1;
            this.rbAccess.Text = "Access        Строка соединения:";
            this.rbAccess.UseVisualStyleBackColor = true;
            this.rbSQL.AutoSize = true;
            this.rbSQL.Checked = true;
            this.rbSQL.Location = new Point(12, 26);
            this.rbSQL.Name = "rbSQL";
            this.rbSQL.Size = new Size(187, 17);
            this.rbSQL.TabIndex = 0;
            this.rbSQL.TabStop = true;
            this.rbSQL.Text = "SQL             Строка соединения:";
            this.rbSQL.UseVisualStyleBackColor = true;
            this.rbSQL.CheckedChanged += new EventHandler(this.rbSQL_CheckedChanged);
            this.gbNewTabl.Controls.Add(this.bInsTabl);
            this.gbNewTabl.Controls.Add(this.gbComCols);
            this.gbNewTabl.Controls.Add(this.gbFormTabl);
            this.gbNewTabl.Controls.Add(this.gbElStruct);
            this.gbNewTabl.Controls.Add(this.bCreatTabl);
            this.gbNewTabl.Location = new Point(12, 422);
            this.gbNewTabl.Name = "gbNewTabl";
            this.gbNewTabl.Size = new Size(779, 88);
            this.gbNewTabl.TabIndex = 16;
            this.gbNewTabl.TabStop = false;
            this.gbNewTabl.Text = "   Новая таблица";
            this.gbNewTabl.Visible = false;
            this.bInsTabl.Location = new Point(641, 58);
            this.bInsTabl.Name = "bInsTabl";
            this.bInsTabl.Size = new Size(127, 23);
            this.bInsTabl.TabIndex = 12;
            this.bInsTabl.Text = "Добавить таблицу";
            this.bInsTabl.UseVisualStyleBackColor = true;
            this.bInsTabl.Click += new EventHandler(this.bInsTabl_Click);
            this.bClosCon.Location = new Point(811, 480);
            this.bClosCon.Name = "bClosCon";
            this.bClosCon.Size = new Size(127, 23);
            this.bClosCon.TabIndex = 16;
            this.bClosCon.Text = "Закрыть соединения";
            this.bClosCon.UseVisualStyleBackColor = true;
            this.bClosCon.Click += new EventHandler(this.bClosCon_Click);
            this.tbTablNam.Location = new Point(212, 129);
            this.tbTablNam.Name = "tbTablNam";
            this.tbTablNam.Size = new Size(153, 20);
            this.tbTablNam.TabIndex = 15;
            this.bShTabs.Location = new Point(21, 129);
            this.bShTabs.Name = "bShTabs";
            this.bShTabs.Size = new Size(75, 23);
            this.bShTabs.TabIndex = 14;
            this.bShTabs.Text = "Таблицы";
            this.bShTabs.UseVisualStyleBackColor = true;
            this.bShTabs.Click += new EventHandler(this.bShTabs_Click);
            this.bRdDb.Location = new Point(380, 129);
            this.bRdDb.Name = "bRdDb";
            this.bRdDb.Size = new Size(93, 23);
            this.bRdDb.TabIndex = 12;
            this.bRdDb.Text = "Читать записи";
            this.bRdDb.UseVisualStyleBackColor = true;
            this.bRdDb.Click += new EventHandler(this.bRdDb_Click);
            this.bNewTable.Location = new Point(811, 423);
            this.bNewTable.Name = "bNewTable";
            this.bNewTable.Size = new Size(127, 26);
            this.bNewTable.TabIndex = 17;
            this.bNewTable.Text = "Новая таблица";
            this.bNewTable.UseVisualStyleBackColor = true;
            this.bNewTable.Click += new EventHandler(this.bNewTable_Click);
            this.lTablNam.AutoSize = true;
            this.lTablNam.Location = new Point(102, 134);
            this.lTablNam.Name = "lTablNam";
            this.lTablNam.Size = new Size(106, 13);
            this.lTablNam.TabIndex = 18;
            this.lTablNam.Text = "Название таблицы:";
            this.bDelTabl.Location = new Point(811, 453);
            this.bDelTabl.Name = "bDelTabl";
            this.bDelTabl.Size = new Size(127, 23);
            this.bDelTabl.TabIndex = 19;
            this.bDelTabl.Text = "Удалить таблицу";
            this.bDelTabl.UseVisualStyleBackColor = true;
            this.bDelTabl.Click += new EventHandler(this.bDelTabl_Click);
            this.bUpdateDB.Location = new Point(779, 129);
            this.bUpdateDB.Name = "bUpdateDB";
            this.bUpdateDB.Size = new Size(111, 23);
            this.bUpdateDB.TabIndex = 20;
            this.bUpdateDB.Text = "Исправить строку";
            this.bUpdateDB.UseVisualStyleBackColor = true;
            this.bUpdateDB.Click += new EventHandler(this.bUpdateDB_Click);
            this.bWrOneRow.Location = new Point(490, 129);
            this.bWrOneRow.Name = "bWrOneRow";
            this.bWrOneRow.Size = new Size(100, 23);
            this.bWrOneRow.TabIndex = 21;
            this.bWrOneRow.Text = "Записать строку";
            this.bWrOneRow.UseVisualStyleBackColor = true;
            this.bWrOneRow.Click += new EventHandler(this.bWrOneRow_Click);
            this.nudWrNumRow.Location = new Point(596, 130);
            int[] bits = new int[4];
            bits[0] = 99;
            this.nudWrNumRow.Maximum = new decimal(bits);
            bits = new int[4];
            bits[0] = 1;
            this.nudWrNumRow.Minimum = new decimal(bits);
            this.nudWrNumRow.Name = "nudWrNumRow";
            this.nudWrNumRow.Size = new Size(41, 20);
            this.nudWrNumRow.TabIndex = 22;
            bits = new int[4];
            bits[0] = 1;
            this.nudWrNumRow.Value = new decimal(bits);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(1008, 513);
            base.Controls.Add(this.nudWrNumRow);
            base.Controls.Add(this.bWrOneRow);
            base.Controls.Add(this.bUpdateDB);
            base.Controls.Add(this.bDelTabl);
            base.Controls.Add(this.lTablNam);
            base.Controls.Add(this.bNewTable);
            base.Controls.Add(this.tbTablNam);
            base.Controls.Add(this.bClosCon);
            base.Controls.Add(this.gbNewTabl);
            base.Controls.Add(this.gbDb);
            base.Controls.Add(this.bShTabs);
            base.Controls.Add(this.dgDb);
            base.Controls.Add(this.bRdDb);
            base.Controls.Add(this.bShCom);
            base.Controls.Add(this.bWrBd);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "FmBd";
            this.Text = "База данных";
            base.SizeChanged += new EventHandler(this.FmBd_SizeChanged);
            base.FormClosing += new FormClosingEventHandler(this.FmBd_FormClosing);
            base.Load += new EventHandler(this.FmBd_Load);
            ((ISupportInitialize) this.dgDb).EndInit();
            this.gbFormTabl.ResumeLayout(false);
            this.gbFormTabl.PerformLayout();
            this.gbElStruct.ResumeLayout(false);
            this.gbElStruct.PerformLayout();
            this.gbComCols.ResumeLayout(false);
            this.gbComCols.PerformLayout();
            this.gbDb.ResumeLayout(false);
            this.gbDb.PerformLayout();
            this.gbNewTabl.ResumeLayout(false);
            ((ISupportInitialize) this.nudWrNumRow).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Shows the Access table in the grid only; dtCopDb and cols are not touched.
        /// </summary>
        public void RdDbACC()
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.fACCConnected == 0)
            {
                this.ConDb();
            }
            DataSet dataSet = new DataSet();
            try
            {
                OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM " + owner.arl.dfltTablNam, this.accCon);
                adapter.Fill(dataSet);
            }
            catch
            {
                MessageBox.Show(this.impOpTab + owner.arl.dfltTablNam + this.chkDbPar);
                return;
            }
            this.dgDb.DataSource = dataSet.Tables[0];
        }

        /// <summary>
        /// Reads the current SQL table into dtCopDb, binds it to the grid, refreshes cols and moves
        /// to the last row (row 0 for an empty table). It returns 0 on success and 1 when there is
        /// no connection or the SELECT fails. specDb tables are ordered by Run_date_time.
        /// </summary>
        public int RdDbSQL()
        {
            MainFm owner = (MainFm) base.Owner;
            if (owner.fSQLConnected == 0)
            {
                this.ConDb();
            }
            DataSet dataSet = new DataSet();
            if ((owner.fACCConnected == 0) && (owner.fSQLConnected == 0))
            {
                return 1;
            }
            string selectCommandText = "SELECT * FROM " + owner.arl.dfltTablNam;
            if (owner.specDb == 1)
            {
                selectCommandText = selectCommandText + " ORDER BY Run_date_time";
            }
            SqlDataAdapter adapter = new SqlDataAdapter(selectCommandText, this.sqlCon);
            try
            {
                adapter.Fill(dataSet);
            }
            catch
            {
                MessageBox.Show(this.impOpTab + owner.arl.dfltTablNam + this.chkDbPar);
                return 1;
            }
            try
            {
                // A failed copy shows the format message, but cols is still rebuilt from the table
                // just read.
                this.dtCopDb = dataSet.Tables[0].Copy();
            }
            catch
            {
                MessageBox.Show(this.tabNoForm);
            }
            try
            {
                this.dgDb.DataSource = this.dtCopDb;
            }
            catch
            {
            }
            this.cols = new string[dataSet.Tables[0].Columns.Count];
            for (int i = 0; i < dataSet.Tables[0].Columns.Count; i++)
            {
                this.cols[i] = dataSet.Tables[0].Columns[i].ToString();
            }
            int lastRow = this.dtCopDb.Rows.Count - 1;
            if (lastRow < 0)
            {
                lastRow = 0;
            }
            this.dgDb.CurrentRowIndex = lastRow;
            return 0;
        }

        /// <summary>
        /// Writes the provider to arl immediately, without waiting for Apply.
        /// </summary>
        private void rbSQL_CheckedChanged(object sender, EventArgs e)
        {
            MainFm owner = (MainFm) base.Owner;
            owner.arl.dfltPrvdr = this.rbSQL.Checked ? "SQL" : "ACC";
        }

        /// <summary>
        /// Lists the tables of the current database: SQL Server through INFORMATION_SCHEMA.TABLES,
        /// Access through the OleDb schema table. With the list in the grid, clicking a name copies
        /// it into the table-name box. Any failure shows one message.
        /// </summary>
        private void ShTabs()
        {
            MainFm owner = (MainFm) base.Owner;
            this.Apply();
            try
            {
                if (owner.arl.dfltPrvdr == "SQL")
                {
                    if (owner.fSQLConnected == 0)
                    {
                        this.ConDb();
                    }
                    SqlDataAdapter adapter = new SqlDataAdapter("SELECT [TABLE_SCHEMA], [TABLE_NAME] FROM [INFORMATION_SCHEMA].[TABLES]", this.sqlCon);
                    this.dsTabs = new DataSet("Tables list");
                    adapter.Fill(this.dsTabs);
                    this.dSV = this.dsTabs.DefaultViewManager;
                    this.dgDb.DataSource = this.dSV;
                }
                else
                {
                    if (owner.fACCConnected == 0)
                    {
                        this.ConDb();
                    }
                    this.tbl = this.accCon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    this.dgDb.DataSource = this.tbl;
                }
            }
            catch
            {
                MessageBox.Show(this.impShTab);
            }
        }

        /// <summary>
        /// The grid follows the form width. Above 550 pixels of height the grid grows to Height -
        /// 200 and hides the bottom buttons it would cover; a height of 700 gives a grid of 500
        /// starting at y 168.
        /// </summary>
        private void FmBd_SizeChanged(object sender, EventArgs e)
        {
            checked
            {
                this.dgDb.Width = this.Width - 20;
                if (this.Height > 550)
                {
                    this.dgDb.Height = this.Height - 200;
                    this.bNewTable.Visible = false;
                    this.bDelTabl.Visible = false;
                    this.bClosCon.Visible = false;
                }
                else
                {
                    this.dgDb.Height = 248;
                    this.bNewTable.Visible = true;
                    this.bDelTabl.Visible = true;
                    this.bClosCon.Visible = true;
                }
            }
        }

        /// <summary>
        /// Copies every text box and radio choice into owner.arl as the codes ALL/MOD, ARL/COM and
        /// SQL/ACC that the other methods compare against. It must run before any action meant to
        /// use the typed settings.
        /// </summary>
        public void Apply()
        {
            MainFm owner = (MainFm) base.Owner;
            owner.arl.conStrAcc = this.tbAccess.Text;
            owner.arl.AccPath = this.tbAccPath.Text;
            owner.arl.conStrSql = this.tbSQL.Text;
            owner.arl.SqlPath = this.tbSqlPath.Text;
            owner.arl.dfltTablNam = this.tbTablNam.Text;
            owner.arl.spNam = this.tbSpectrometr.Text;
            if (this.rbAllEl.Checked)
            {
                owner.arl.elStructDb = "ALL";
            }
            else
            {
                owner.arl.elStructDb = "MOD";
            }
            if (this.rbARLForm.Checked)
            {
                owner.arl.rowFormatDb = "ARL";
            }
            else
            {
                owner.arl.rowFormatDb = "COM";
            }
            if (this.rbSQL.Checked)
            {
                owner.arl.dfltPrvdr = "SQL";
            }
            else
            {
                owner.arl.dfltPrvdr = "ACC";
            }
        }

        /// <summary>
        /// Returns 1 only when the first custom column box holds exactly the string compared below,
        /// and 0 otherwise.
        /// </summary>
        public int setElEnabl
        {
            get
            {
                if (this.tbCol1.Text == "1949")
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
