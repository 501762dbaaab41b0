/*
 * A Windows Forms dialog for viewing and editing one element's polynomial fragment table, with one
 * row per fragment holding coefficients A0..A3 and a limit. The rows mirror the owner's kA[column,
 * fragment, curElInd] array. FmFragTabl_Fill builds the DataTable from kA on load. Apply, Insert
 * and clicks on the Limit header write grid values back into kA, and most of these paths then call
 * fmMet.Apply on the owner. Every handler casts Owner to MainFm, so the form must be shown with a
 * MainFm owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace MIROTRO
{
	public class FmFragTabl : System.Windows.Forms.Form
	{

		/// <summary>
		/// Set only by clicks inside a row and read by bInsert_Click and the Limit header click, so
		/// those act on the last clicked row, or on row 0 if no row has been clicked yet.
		/// </summary>
		int markRow;    //  Указатель текущей строки.
    public string strK;
    /// <summary>
    /// Used both as the caption and as the name of the sixth grid column, which the code addresses
    /// by index 5.
    /// </summary>
    public string strLim;
    public string badDat;

		public System.Data.DataTable dtFragTabl;
    private DevExpress.XtraGrid.GridControl gcFragTabl;
    private DevExpress.XtraGrid.Views.Grid.GridView gvFragTabl;
    private System.Windows.Forms.Button bApply;
    private System.Windows.Forms.Button bInsert;
    private System.Windows.Forms.CheckBox chbShFragFull;
    private System.Windows.Forms.CheckBox chbHandWrTabl;

    private System.ComponentModel.Container components = null;

		public FmFragTabl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

    // Clean up any resources being used.
    protected override void Dispose( bool disposing )
    {
      // Only managed components are released here, and only when disposing is true.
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FmFragTabl));
      this.gcFragTabl = new DevExpress.XtraGrid.GridControl();
      this.gvFragTabl = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.bApply = new System.Windows.Forms.Button();
      this.bInsert = new System.Windows.Forms.Button();
      this.chbShFragFull = new System.Windows.Forms.CheckBox();
      this.chbHandWrTabl = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.gcFragTabl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvFragTabl)).BeginInit();
      this.SuspendLayout();
      // 
      // gcFragTabl
      // 
      this.gcFragTabl.AccessibleDescription = resources.GetString("gcFragTabl.AccessibleDescription");
      this.gcFragTabl.AccessibleName = resources.GetString("gcFragTabl.AccessibleName");
      this.gcFragTabl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gcFragTabl.Anchor")));
      this.gcFragTabl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gcFragTabl.BackgroundImage")));
      this.gcFragTabl.DataMember = resources.GetString("gcFragTabl.DataMember");
      this.gcFragTabl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gcFragTabl.Dock")));
      // 
      // gcFragTabl.EmbeddedNavigator
      // 
      this.gcFragTabl.EmbeddedNavigator.AccessibleDescription = resources.GetString("gcFragTabl.EmbeddedNavigator.AccessibleDescription");
      this.gcFragTabl.EmbeddedNavigator.AccessibleName = resources.GetString("gcFragTabl.EmbeddedNavigator.AccessibleName");
      this.gcFragTabl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gcFragTabl.EmbeddedNavigator.Anchor")));
      this.gcFragTabl.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gcFragTabl.EmbeddedNavigator.BackgroundImage")));
      this.gcFragTabl.EmbeddedNavigator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gcFragTabl.EmbeddedNavigator.Dock")));
      this.gcFragTabl.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("gcFragTabl.EmbeddedNavigator.Enabled")));
      this.gcFragTabl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gcFragTabl.EmbeddedNavigator.ImeMode")));
      this.gcFragTabl.EmbeddedNavigator.Name = "";
      this.gcFragTabl.EmbeddedNavigator.Text = resources.GetString("gcFragTabl.EmbeddedNavigator.Text");
      this.gcFragTabl.Enabled = ((bool)(resources.GetObject("gcFragTabl.Enabled")));
      this.gcFragTabl.Font = ((System.Drawing.Font)(resources.GetObject("gcFragTabl.Font")));
      this.gcFragTabl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gcFragTabl.ImeMode")));
      this.gcFragTabl.Location = ((System.Drawing.Point)(resources.GetObject("gcFragTabl.Location")));
      this.gcFragTabl.LookAndFeel.UseDefaultLookAndFeel = false;
      this.gcFragTabl.LookAndFeel.UseWindowsXPTheme = false;
      this.gcFragTabl.MainView = this.gvFragTabl;
      this.gcFragTabl.Name = "gcFragTabl";
      this.gcFragTabl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gcFragTabl.RightToLeft")));
      this.gcFragTabl.Size = ((System.Drawing.Size)(resources.GetObject("gcFragTabl.Size")));
      this.gcFragTabl.Styles.AddReplace("Preview", new DevExpress.Utils.ViewStyleEx("Preview", "Grid", new System.Drawing.Font("Arial", 8F), "", true, true, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.FromArgb(((System.Byte)(196)), ((System.Byte)(252)), ((System.Byte)(244))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("FooterPanel", new DevExpress.Utils.ViewStyleEx("FooterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("GroupButton", new DevExpress.Utils.ViewStyleEx("GroupButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("FilterCloseButton", new DevExpress.Utils.ViewStyleEx("FilterCloseButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Black, System.Drawing.Color.FromArgb(((System.Byte)(104)), ((System.Byte)(138)), ((System.Byte)(131))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
      this.gcFragTabl.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
      this.gcFragTabl.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) | DevExpress.Utils.StyleOptions.UseDrawFocusRect) | DevExpress.Utils.StyleOptions.UseFont) | DevExpress.Utils.StyleOptions.UseForeColor) | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("Style3", new DevExpress.Utils.ViewStyleEx("Style3", "", System.Drawing.Color.Moccasin, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("Style2", new DevExpress.Utils.ViewStyleEx("Style2", "", System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(214)), ((System.Byte)(205))), System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(142)), ((System.Byte)(198)), ((System.Byte)(187))), System.Drawing.Drawing2D.LinearGradientMode.Vertical));
      this.gcFragTabl.Styles.AddReplace("FixedLine", new DevExpress.Utils.ViewStyleEx("FixedLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(2)), ((System.Byte)(74)), ((System.Byte)(66))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("GroupPanel", new DevExpress.Utils.ViewStyleEx("GroupPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(44)), ((System.Byte)(78)), ((System.Byte)(71))), System.Drawing.Color.White, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("Empty", new DevExpress.Utils.ViewStyleEx("Empty", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("GroupFooter", new DevExpress.Utils.ViewStyleEx("GroupFooter", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Far, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(146)), ((System.Byte)(202)), ((System.Byte)(194))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("GroupRow", new DevExpress.Utils.ViewStyleEx("GroupRow", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Silver, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("ColumnFilterButton", new DevExpress.Utils.ViewStyleEx("ColumnFilterButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) | DevExpress.Utils.StyleOptions.UseDrawFocusRect) | DevExpress.Utils.StyleOptions.UseFont) | DevExpress.Utils.StyleOptions.UseForeColor) | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(178))), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(136)), ((System.Byte)(192)), ((System.Byte)(184))), System.Drawing.Color.FromArgb(((System.Byte)(72)), ((System.Byte)(144)), ((System.Byte)(136))), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("FocusedCell", new DevExpress.Utils.ViewStyleEx("FocusedCell", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) | DevExpress.Utils.StyleOptions.UseDrawFocusRect) | DevExpress.Utils.StyleOptions.UseFont) | DevExpress.Utils.StyleOptions.UseForeColor) | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("OddRow", new DevExpress.Utils.ViewStyleEx("OddRow", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal));
      this.gcFragTabl.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((((DevExpress.Utils.StyleOptions.StyleEnabled | DevExpress.Utils.StyleOptions.UseBackColor) | DevExpress.Utils.StyleOptions.UseDrawFocusRect) | DevExpress.Utils.StyleOptions.UseFont) | DevExpress.Utils.StyleOptions.UseForeColor) | DevExpress.Utils.StyleOptions.UseImage))), System.Drawing.Color.FromArgb(((System.Byte)(10)), ((System.Byte)(10)), ((System.Byte)(138))), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("Style1", new DevExpress.Utils.ViewStyleEx("Style1", "", System.Drawing.Color.LemonChiffon, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Moccasin, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("Row", new DevExpress.Utils.ViewStyleEx("Row", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled, System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(224)), ((System.Byte)(216))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("FilterPanel", new DevExpress.Utils.ViewStyleEx("FilterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(((System.Byte)(14)), ((System.Byte)(48)), ((System.Byte)(41))), System.Drawing.Color.White, System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200))), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
      this.gcFragTabl.Styles.AddReplace("RowSeparator", new DevExpress.Utils.ViewStyleEx("RowSeparator", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.StyleEnabled, System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.LightSeaGreen, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.Styles.AddReplace("DetailTip", new DevExpress.Utils.ViewStyleEx("DetailTip", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(225))), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
      this.gcFragTabl.TabIndex = ((int)(resources.GetObject("gcFragTabl.TabIndex")));
      this.gcFragTabl.Text = resources.GetString("gcFragTabl.Text");
      this.gcFragTabl.Visible = ((bool)(resources.GetObject("gcFragTabl.Visible")));
      this.gcFragTabl.Click += new System.EventHandler(this.gcFragTabl_Click);
      // 
      // gvFragTabl
      // 
      this.gvFragTabl.ChildGridLevelName = resources.GetString("gvFragTabl.ChildGridLevelName");
      this.gvFragTabl.GridControl = this.gcFragTabl;
      this.gvFragTabl.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
      this.gvFragTabl.GroupFormat = resources.GetString("gvFragTabl.GroupFormat");
      this.gvFragTabl.GroupPanelText = resources.GetString("gvFragTabl.GroupPanelText");
      this.gvFragTabl.Name = "gvFragTabl";
      this.gvFragTabl.OptionsBehavior.KeepGroupExpandedOnSorting = false;
      this.gvFragTabl.OptionsCustomization.AllowFilter = false;
      this.gvFragTabl.OptionsCustomization.AllowSort = false;
      this.gvFragTabl.OptionsDetail.AllowZoomDetail = false;
      this.gvFragTabl.OptionsDetail.EnableMasterViewMode = false;
      this.gvFragTabl.OptionsDetail.SmartDetailExpand = false;
      this.gvFragTabl.OptionsNavigation.AutoFocusNewRow = true;
      this.gvFragTabl.OptionsView.ColumnAutoWidth = false;
      this.gvFragTabl.OptionsView.ShowFilterPanel = false;
      this.gvFragTabl.OptionsView.ShowGroupPanel = false;
      this.gvFragTabl.PreviewFieldName = resources.GetString("gvFragTabl.PreviewFieldName");
      this.gvFragTabl.VertScrollTipFieldName = resources.GetString("gvFragTabl.VertScrollTipFieldName");
      this.gvFragTabl.ViewCaption = resources.GetString("gvFragTabl.ViewCaption");
      this.gvFragTabl.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvFragTabl_ShowingEditor);
      // 
      // bApply
      // 
      this.bApply.AccessibleDescription = resources.GetString("bApply.AccessibleDescription");
      this.bApply.AccessibleName = resources.GetString("bApply.AccessibleName");
      this.bApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bApply.Anchor")));
      this.bApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bApply.BackgroundImage")));
      this.bApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bApply.Dock")));
      this.bApply.Enabled = ((bool)(resources.GetObject("bApply.Enabled")));
      this.bApply.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bApply.FlatStyle")));
      this.bApply.Font = ((System.Drawing.Font)(resources.GetObject("bApply.Font")));
      this.bApply.Image = ((System.Drawing.Image)(resources.GetObject("bApply.Image")));
      this.bApply.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bApply.ImageAlign")));
      this.bApply.ImageIndex = ((int)(resources.GetObject("bApply.ImageIndex")));
      this.bApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bApply.ImeMode")));
      this.bApply.Location = ((System.Drawing.Point)(resources.GetObject("bApply.Location")));
      this.bApply.Name = "bApply";
      this.bApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bApply.RightToLeft")));
      this.bApply.Size = ((System.Drawing.Size)(resources.GetObject("bApply.Size")));
      this.bApply.TabIndex = ((int)(resources.GetObject("bApply.TabIndex")));
      this.bApply.Text = resources.GetString("bApply.Text");
      this.bApply.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bApply.TextAlign")));
      this.bApply.Visible = ((bool)(resources.GetObject("bApply.Visible")));
      this.bApply.Click += new System.EventHandler(this.bApply_Click);
      // 
      // bInsert
      // 
      this.bInsert.AccessibleDescription = resources.GetString("bInsert.AccessibleDescription");
      this.bInsert.AccessibleName = resources.GetString("bInsert.AccessibleName");
      this.bInsert.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bInsert.Anchor")));
      this.bInsert.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bInsert.BackgroundImage")));
      this.bInsert.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bInsert.Dock")));
      this.bInsert.Enabled = ((bool)(resources.GetObject("bInsert.Enabled")));
      this.bInsert.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bInsert.FlatStyle")));
      this.bInsert.Font = ((System.Drawing.Font)(resources.GetObject("bInsert.Font")));
      this.bInsert.Image = ((System.Drawing.Image)(resources.GetObject("bInsert.Image")));
      this.bInsert.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bInsert.ImageAlign")));
      this.bInsert.ImageIndex = ((int)(resources.GetObject("bInsert.ImageIndex")));
      this.bInsert.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bInsert.ImeMode")));
      this.bInsert.Location = ((System.Drawing.Point)(resources.GetObject("bInsert.Location")));
      this.bInsert.Name = "bInsert";
      this.bInsert.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bInsert.RightToLeft")));
      this.bInsert.Size = ((System.Drawing.Size)(resources.GetObject("bInsert.Size")));
      this.bInsert.TabIndex = ((int)(resources.GetObject("bInsert.TabIndex")));
      this.bInsert.Text = resources.GetString("bInsert.Text");
      this.bInsert.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bInsert.TextAlign")));
      this.bInsert.Visible = ((bool)(resources.GetObject("bInsert.Visible")));
      this.bInsert.Click += new System.EventHandler(this.bInsert_Click);
      // 
      // chbShFragFull
      // 
      this.chbShFragFull.AccessibleDescription = resources.GetString("chbShFragFull.AccessibleDescription");
      this.chbShFragFull.AccessibleName = resources.GetString("chbShFragFull.AccessibleName");
      this.chbShFragFull.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chbShFragFull.Anchor")));
      this.chbShFragFull.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chbShFragFull.Appearance")));
      this.chbShFragFull.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbShFragFull.BackgroundImage")));
      this.chbShFragFull.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbShFragFull.CheckAlign")));
      this.chbShFragFull.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chbShFragFull.Dock")));
      this.chbShFragFull.Enabled = ((bool)(resources.GetObject("chbShFragFull.Enabled")));
      this.chbShFragFull.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chbShFragFull.FlatStyle")));
      this.chbShFragFull.Font = ((System.Drawing.Font)(resources.GetObject("chbShFragFull.Font")));
      this.chbShFragFull.Image = ((System.Drawing.Image)(resources.GetObject("chbShFragFull.Image")));
      this.chbShFragFull.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbShFragFull.ImageAlign")));
      this.chbShFragFull.ImageIndex = ((int)(resources.GetObject("chbShFragFull.ImageIndex")));
      this.chbShFragFull.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chbShFragFull.ImeMode")));
      this.chbShFragFull.Location = ((System.Drawing.Point)(resources.GetObject("chbShFragFull.Location")));
      this.chbShFragFull.Name = "chbShFragFull";
      this.chbShFragFull.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chbShFragFull.RightToLeft")));
      this.chbShFragFull.Size = ((System.Drawing.Size)(resources.GetObject("chbShFragFull.Size")));
      this.chbShFragFull.TabIndex = ((int)(resources.GetObject("chbShFragFull.TabIndex")));
      this.chbShFragFull.Text = resources.GetString("chbShFragFull.Text");
      this.chbShFragFull.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbShFragFull.TextAlign")));
      this.chbShFragFull.Visible = ((bool)(resources.GetObject("chbShFragFull.Visible")));
      this.chbShFragFull.CheckedChanged += new System.EventHandler(this.chbShFragFull_CheckedChanged);
      // 
      // chbHandWrTabl
      // 
      this.chbHandWrTabl.AccessibleDescription = resources.GetString("chbHandWrTabl.AccessibleDescription");
      this.chbHandWrTabl.AccessibleName = resources.GetString("chbHandWrTabl.AccessibleName");
      this.chbHandWrTabl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chbHandWrTabl.Anchor")));
      this.chbHandWrTabl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chbHandWrTabl.Appearance")));
      this.chbHandWrTabl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbHandWrTabl.BackgroundImage")));
      this.chbHandWrTabl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbHandWrTabl.CheckAlign")));
      this.chbHandWrTabl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chbHandWrTabl.Dock")));
      this.chbHandWrTabl.Enabled = ((bool)(resources.GetObject("chbHandWrTabl.Enabled")));
      this.chbHandWrTabl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chbHandWrTabl.FlatStyle")));
      this.chbHandWrTabl.Font = ((System.Drawing.Font)(resources.GetObject("chbHandWrTabl.Font")));
      this.chbHandWrTabl.Image = ((System.Drawing.Image)(resources.GetObject("chbHandWrTabl.Image")));
      this.chbHandWrTabl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbHandWrTabl.ImageAlign")));
      this.chbHandWrTabl.ImageIndex = ((int)(resources.GetObject("chbHandWrTabl.ImageIndex")));
      this.chbHandWrTabl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chbHandWrTabl.ImeMode")));
      this.chbHandWrTabl.Location = ((System.Drawing.Point)(resources.GetObject("chbHandWrTabl.Location")));
      this.chbHandWrTabl.Name = "chbHandWrTabl";
      this.chbHandWrTabl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chbHandWrTabl.RightToLeft")));
      this.chbHandWrTabl.Size = ((System.Drawing.Size)(resources.GetObject("chbHandWrTabl.Size")));
      this.chbHandWrTabl.TabIndex = ((int)(resources.GetObject("chbHandWrTabl.TabIndex")));
      this.chbHandWrTabl.Text = resources.GetString("chbHandWrTabl.Text");
      this.chbHandWrTabl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbHandWrTabl.TextAlign")));
      this.chbHandWrTabl.Visible = ((bool)(resources.GetObject("chbHandWrTabl.Visible")));
      this.chbHandWrTabl.CheckedChanged += new System.EventHandler(this.chbHandWrTabl_CheckedChanged);
      // 
      // FmFragTabl
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(156)), ((System.Byte)(212)), ((System.Byte)(204)));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.chbHandWrTabl);
      this.Controls.Add(this.chbShFragFull);
      this.Controls.Add(this.bInsert);
      this.Controls.Add(this.bApply);
      this.Controls.Add(this.gcFragTabl);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "FmFragTabl";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FmFragTabl_Closing);
      this.Load += new System.EventHandler(this.FmFragTabl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.gcFragTabl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvFragTabl)).EndInit();
      this.ResumeLayout(false);

    }
		#endregion

		private void FmFragTabl_Load(object sender, System.EventArgs e)
		{
		FmFragTabl_Fill();
		}

		/// <summary>
		/// Public because FmFragTabl_Closing calls it again to rebuild the table after kA has been
		/// cleared; each call replaces dtFragTabl with a new table.
		/// </summary>
		public void FmFragTabl_Fill()   // Introduction of the Form
		{
		MainFm fmOwner = (MainFm)Owner;
		int i, k;
    string colNam;

    bApply.Text       = "Apply";
    bInsert.Text      = "Insert А";
    chbHandWrTabl.Text= "Hand write";
    chbShFragFull.Text= "All fragments";
    gcFragTabl.Text   = "Coefficient of  polynomials";
    strK              = ". Coefficients. Program: ";
    strLim            = "Limit";
    badDat            = "Data was entered incorrectly";

		// The caption takes the element's name from column curElInd + 1 of dtAnProg, so column 0
		// of that table is not an element.
		this.Text = fmOwner.fmAnProg.anProg.dtAnProg.Columns[fmOwner.curElInd+ 1].ToString() + strK +
      fmOwner.SplitNamAP(fmOwner.fmAnProg.anProg.filNamAP);

    // Создание и заполнение таблицы параметров фрагментов.
    dtFragTabl = new DataTable();
    dtFragTabl.Columns.Add(new DataColumn("№", typeof(string)));
    for(i=0; i<4; i++)
     {
      colNam = "A" + i.ToString();
      dtFragTabl.Columns.Add(new DataColumn(colNam, typeof(string)));
     }
    // The limit column ends up at index 5: "№" is 0 and A0..A3 are 1..4.
    dtFragTabl.Columns.Add(new DataColumn(strLim, typeof(string)));
    for(i=0; i<AnProg.MAXFRAG; i++)
     {
      dtFragTabl.Rows.Add(new string[5]);
      dtFragTabl.Rows[i][0] = (i+1).ToString();
     }
    gcFragTabl.DataSource  = dtFragTabl;
    Size = new System.Drawing.Size(420,170);
    gcFragTabl.Size = new System.Drawing.Size(420, 110);
    gvFragTabl.Columns[0].Width = 25;
    for (i = 0; i < AnProg.MAXFRAG; i++)   // Цикл по строкам
     {for (k = 0; k < 5; k++)   // Цикл по столбцам
       {
        // Table column k + 1 takes kA[k, i], so A0..A3 come from kA[0..3] and the limit comes from
        // kA[4].
        dtFragTabl.Rows[i][k+1] = fmOwner.fmAnProg.anProg.kA[k,i,fmOwner.curElInd].ToString();
       }
     }
    // Setting Checked raises CheckedChanged if the value changes, which writes the same flag back
    // and calls fmMet.Apply during load.
    chbShFragFull.Checked = (fmOwner.fmAnProg.anProg.fShFragFull[fmOwner.curElInd] == 1);
    // The grid starts read-only; only the Hand write checkbox makes it editable.
    gvFragTabl.OptionsBehavior.Editable = false; 
    }

		private void gvFragTabl_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		    {
		      MainFm fmOwner = (MainFm)Owner;
          DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
          // Column 0 holds the fragment number, so editing it is always cancelled.
          if (view.FocusedColumn.ColumnHandle == 0)
            e.Cancel = true;
        }

    /// <summary>
    /// A row counts as filled unless its A1 cell (column 2) reads exactly "0". With kA rows 0–1
    /// non-zero and the rest 0, the result is 2.
    /// </summary>
    private int getNumRowFrag()  //  Число заполненных строк в таблице коэффициентов.
        {
          int n = 0;
          string a1Txt;
          for (int i = 0; i < dtFragTabl.Rows.Count; i++)
          {
            a1Txt = dtFragTabl.Rows[i][2].ToString();
            if (a1Txt != "0")
              n++;
          }
          return n;
        }

    private void gcFragTabl_Click(object sender, System.EventArgs e)
					{
            MainFm fmOwner = (MainFm)Owner;
            int numRowFrag = getNumRowFrag();
            // The mouse position is converted to grid coordinates so that CalcHitInfo can tell a
            // row click from a header click.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gvFragTabl.CalcHitInfo(((System.Windows.Forms.Control)sender).PointToClient(Control.MousePosition));
            if (hitInfo.InRow)
              markRow = hitInfo.RowHandle;

            // AbsoluteIndex 5 is the Limit column, so this branch runs only when its header is
            // clicked. The row it acts on is the one marked by an earlier row click.
            if (hitInfo.InColumnPanel && hitInfo.Column.AbsoluteIndex == 5)  // Отображать только в режиме ЗРК.
            {
              if (fmOwner.fmAnProg.anProg.fShConGr == 1)
              {
              // Example: with three filled rows, the marked row 1 gets cNet, and row 2, the last
              // filled one, is then overwritten with 100 on a linear scale.
              if (fmOwner.fmGraphCreated == 1 && fmOwner.fmGraph.fShowNet == 1)
                if (markRow != numRowFrag - 1)
                  dtFragTabl.Rows[markRow][5] = fmOwner.fmGraph.cNet;
              // The last filled fragment's limit is 100 on a linear scale and 2 on a log scale.
              // With no filled row there is no last fragment, so only the marked row is set.
              if (numRowFrag > 0)
              if (fmOwner.fmAnProg.anProg.fScaleLog == 0)
                  dtFragTabl.Rows[numRowFrag - 1][5] = 100.0f;
                else
                  dtFragTabl.Rows[numRowFrag - 1][5] = 2f;
              // The grid values are copied back into kA[4,...] so that the program data matches
              // what the table shows; a limit typed in that is no number is reported.
              try
              {
              fmOwner.fmAnProg.anProg.kA[4, markRow, fmOwner.curElInd] = Convert.ToSingle(dtFragTabl.Rows[markRow][5]);
              if (numRowFrag > 0)
              fmOwner.fmAnProg.anProg.kA[4, numRowFrag - 1, fmOwner.curElInd] = Convert.ToSingle(dtFragTabl.Rows[numRowFrag - 1][5]);
              }
              catch
              {
               System.Windows.Forms.MessageBox.Show(badDat);
              }
            }
            }
					}

		private void chbHandWrTabl_CheckedChanged(object sender, System.EventArgs e)
		{
		gvFragTabl.OptionsBehavior.Editable = chbHandWrTabl.Checked;
		}

		private void chbShFragFull_CheckedChanged(object sender, System.EventArgs e)
		{
    MainFm fmOwner = (MainFm)Owner;
    fmOwner.fmAnProg.anProg.fShFragFull[fmOwner.curElInd] = (chbShFragFull.Checked) ? 1 : 0;
    fmOwner.fmMet.Apply();
		}

		private void bApply_Click(object sender, System.EventArgs e)
		{
          MainFm fmOwner = (MainFm)Owner;
          int fFound = 0;
          int curElInd = fmOwner.curElInd;

          // Applying typed coefficients turns off the coefficient search for this element, both in
          // the data and on the owner's checkbox.
          fmOwner.fmAnProg.anProg.fCoefSeek[fmOwner.curElInd] = 0;
          fmOwner.fmMet.chbASeek.Checked = false;

		try
      {
       // Each row k goes into kA[j,k]; after every row, apc[1..4] are refreshed from row 0's
       // A0..A3. A bad cell stops the copy at that point, leaves earlier rows written, shows
       // badDat and applies nothing.
       for (int k=0; k<AnProg.MAXFRAG; k++)  // Переходят из матрицы коэффициентов в массив tAC.
		   {
		   for (int j=0; j<5; j++)
        fmOwner.fmAnProg.anProg.kA[j,k,curElInd] = Convert.ToSingle(dtFragTabl.Rows[k][j+1]);
			   for(int i=1; i<5; i++)
				     fmOwner.fmMeasAP.apc[i,curElInd] = fmOwner.fmAnProg.anProg.kA[i-1,0,curElInd];

		   }
      }
		catch
      {
       System.Windows.Forms.MessageBox.Show(badDat);
       return;
      }
       // Определение номера последнего фрагмента по первому столбцу.
       fmOwner.fmAnProg.anProg.numFrag[curElInd] = 0;
       // Rows are scanned from index 4 down, and only A0..A3 are tested, not the limit. The
       // highest row with any non-zero coefficient sets numFrag to its index + 1. Example: if row
       // 1 is the last non-zero row, numFrag = 2. If all rows are zero, numFrag stays 0.
       for (int k = 4; k >= 0; k--)  // По строкам.
       {
         if (fFound == 1)
         {
           break;
         }
         for (int j = 0; j < 4; j++)  // По столбцам.
         {
           if (fmOwner.fmAnProg.anProg.kA[j, k, curElInd] != 0)
           {
             fmOwner.fmAnProg.anProg.numFrag[curElInd] = k+1;
             fFound = 1;
             break;
           }
         }
       }
       // In this mode on a log scale, fragment 0's limit is taken from cEt, fragment 1's limit is
       // set to 2, and at most two fragments are kept.
       if ((fmOwner.fmAnProg.anProg.fCtrlEt == 1) & (fmOwner.fmAnProg.anProg.fScaleLog == 1))
       {
         fmOwner.fmAnProg.anProg.kA[4, 0, curElInd] = fmOwner.fmAnProg.anProg.cEt[fmOwner.fmAnProg.anProg.indCtrlEt,curElInd];
         fmOwner.fmAnProg.anProg.kA[4, 1, curElInd] = 2f;
         if (fmOwner.fmAnProg.anProg.numFrag[curElInd] > 2)
           fmOwner.fmAnProg.anProg.numFrag[curElInd] = 2;
       }
       // On a linear scale the last fragment's limit is forced to 100; with no fragment there is
       // none to close.
       if (fmOwner.fmAnProg.anProg.fScaleLog == 0 && fmOwner.fmAnProg.anProg.numFrag[curElInd] > 0)
         fmOwner.fmAnProg.anProg.kA[4, fmOwner.fmAnProg.anProg.numFrag[curElInd]-1, curElInd] = 100f;
       fmOwner.fmMet.Apply();
     }

		private void bInsert_Click(object sender, System.EventArgs e)     // Insert button
		{ int i;
      MainFm fmOwner = (MainFm)Owner;

			// On a linear scale, Insert also ticks the owner's chbShConGr checkbox.
			if (fmOwner.fmAnProg.anProg.fScaleLog == 0)
			  fmOwner.fmMet.chbShConGr.Checked = true;
		  // The marked row is filled from the owner's A0..A3 text boxes only when apOrd for this
		  // element is above zero. Otherwise the row's existing cells are converted as they are.
		  if (fmOwner.fmAnProg.anProg.apOrd[fmOwner.curElInd] > 0)
        {
          dtFragTabl.Rows[markRow][1] = fmOwner.fmMet.tbA0.Text; // Константа.
          dtFragTabl.Rows[markRow][2] = fmOwner.fmMet.tbA1.Text; // Коэфф при разности аргументов.
          dtFragTabl.Rows[markRow][3] = fmOwner.fmMet.tbA2.Text; // Коэфф при квадрате разности аргументов.
          dtFragTabl.Rows[markRow][4] = fmOwner.fmMet.tbA3.Text; // Коэфф при кубе разности аргументов.
         }
      try
      {
      // All five cells, limit included, go to kA for the marked row. A failed conversion leaves
      // the cells before it already written.
      for (i=0; i<5; i++)
				fmOwner.fmAnProg.anProg.kA[i,markRow,fmOwner.curElInd] = Convert.ToSingle(dtFragTabl.Rows[markRow][i+1]);
      }
      catch
      {
       System.Windows.Forms.MessageBox.Show(badDat);
      }
			}

		private void FmFragTabl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
      MainFm fmOwner = (MainFm)Owner;

            // Closing always asks first. Yes clears and closes, No hides the form and keeps it,
            // and Cancel keeps it open.
            switch (MessageBox.Show("Clear the coefficient table?", "", MessageBoxButtons.YesNoCancel))
					   {
						  case DialogResult.Cancel:
              {
                e.Cancel = true;
                break;
              }
						  case DialogResult.Yes:
              {
                // The owner's created flag is reset before Create_FmFragTabl is called.
                fmOwner.fmFragTablCreated = 0;
                fmOwner.Create_FmFragTabl();
                // Every fragment of the current element, limits included, is set to zero before
                // the table is refilled, so the rebuilt grid shows zeros.
                for (int i=0; i<AnProg.MAXFRAG; i++)
                  for (int j=0; j<5; j++)
                    fmOwner.fmAnProg.anProg.kA[j, i, fmOwner.curElInd] = 0f;
                FmFragTabl_Fill();
                fmOwner.fmMet.chbTabl.Checked = false;
                break;
              }
						  case DialogResult.No:
              {
                e.Cancel = true;
                // Cancelling the close and hiding the form keeps this instance and its table
                // alive.
                this.Visible = false;
                break;
              }
					   }
		}

	}
}
