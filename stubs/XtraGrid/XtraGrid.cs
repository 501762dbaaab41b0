// A small stand-in for the old DevExpress XtraGrid grid control (the generation with
// Styles.AddReplace(name, ViewStyleEx)) used by the program's forms FmMeasAP, FmMeasSampl,
// FmRecal, FmFragTabl and FmExtraMet. It is written from those callers only and has only the
// members they use. The grid is a Windows Forms DataGridView bound to the DataTable given as
// DataSource, inside the GridControl, with a caption band above it for the view's GroupPanelText.
// Row handles and column indexes are the DataTable's row and column indexes (sorting is off).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Utils
{
	[Flags]
	public enum StyleOptions
	{
		StyleEnabled = 1,
		UseBackColor = 2,
		UseDrawFocusRect = 4,
		UseFont = 8,
		UseForeColor = 16,
		UseImage = 32
	}

	public enum HorzAlignment { Default, Near, Far }

	public enum VertAlignment { Top, Center }

	/// <summary>
	/// A named cell style. Only its back colour, fore colour and font are used when a cell is
	/// painted; an empty colour or a null font leaves the grid's own value.
	/// </summary>
	public class ViewStyleEx
	{
		public Font Font;
		public Color BackColor;
		public Color ForeColor;

		public ViewStyleEx(string name, string parent, Font font, string text, bool opt1, bool opt2, bool opt3,
			HorzAlignment hAlign, VertAlignment vAlign, Image image, Color backColor, Color foreColor, Color backColor2, LinearGradientMode mode)
			: this(name, parent, font, backColor, foreColor, backColor2, mode) { }

		public ViewStyleEx(string name, string parent, Font font, StyleOptions options, Color backColor, Color foreColor, Color backColor2, LinearGradientMode mode)
			: this(name, parent, font, backColor, foreColor, backColor2, mode) { }

		public ViewStyleEx(string name, string parent, Color backColor, Color foreColor, Color backColor2, LinearGradientMode mode)
			: this(name, parent, null, backColor, foreColor, backColor2, mode) { }

		public ViewStyleEx(string name, string parent, Font font, Color backColor, Color foreColor, Color backColor2, LinearGradientMode mode)
		{
			Font = font;
			BackColor = backColor;
			ForeColor = foreColor;
		}
	}
}

namespace DevExpress.XtraEditors
{
	/// <summary>The grid's navigator: the forms only set its designer properties; it is never shown.</summary>
	public class GridNavigator : Control
	{
	}
}

namespace DevExpress.XtraGrid
{
	public class GridLookAndFeel
	{
		public bool UseDefaultLookAndFeel = true;
		public bool UseWindowsXPTheme;
	}

	public class GridStyles
	{
		Dictionary<string, ViewStyleEx> styles = new Dictionary<string, ViewStyleEx>();

		public void AddReplace(string name, ViewStyleEx style)
		{
			styles[name] = style;
		}

		public ViewStyleEx this[string name]
		{
			get
			{
				ViewStyleEx s;
				return styles.TryGetValue(name, out s) ? s : null;
			}
		}
	}

	/// <summary>
	/// The grid control: shows the DataTable set as DataSource and passes the grid's mouse, key,
	/// paint and edit events on to its MainView. Click and DoubleClick are raised for mouse
	/// clicks anywhere in the grid.
	/// </summary>
	public class GridControl : Control, ISupportInitialize
	{
		internal DataGridView grid = new DataGridView();
		internal Label caption = new Label();
		object dataSource;
		ColumnView mainView;
		bool editing;

		public GridNavigator EmbeddedNavigator = new GridNavigator();
		public GridLookAndFeel LookAndFeel = new GridLookAndFeel();
		public GridStyles Styles = new GridStyles();

		public GridControl()
		{
			SetStyle(ControlStyles.Selectable, false);
			grid.Dock = DockStyle.Fill;
			grid.RightToLeft = RightToLeft.No;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AllowUserToResizeRows = false;
			grid.RowHeadersVisible = false;
			grid.MultiSelect = false;
			caption.Dock = DockStyle.Top;
			caption.RightToLeft = RightToLeft.No;
			caption.TextAlign = ContentAlignment.MiddleLeft;
			caption.Visible = false;
			// The fill control must be first so that the caption is docked before it.
			Controls.Add(grid);
			Controls.Add(caption);

			grid.ColumnAdded += grid_ColumnAdded;
			grid.ColumnWidthChanged += grid_ColumnWidthChanged;
			grid.CellFormatting += grid_CellFormatting;
			grid.CellBeginEdit += grid_CellBeginEdit;
			grid.CellEndEdit += delegate { editing = false; };
			grid.CellValidating += grid_CellValidating;
			grid.CellValueChanged += grid_CellValueChanged;
			grid.KeyDown += delegate(object s, KeyEventArgs e) { if (mainView != null) mainView.RaiseKeyDown(e); };
			grid.MouseDown += grid_MouseDown;
			grid.MouseClick += delegate { OnClick(EventArgs.Empty); };
			grid.MouseDoubleClick += delegate { OnDoubleClick(EventArgs.Empty); };
		}

		/// <summary>A DataTable, or null to clear the grid.</summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				DataTable t = dataSource as DataTable;
				if (t != null) t.Columns.CollectionChanged -= table_ColumnsChanged;
				dataSource = value;
				t = value as DataTable;
				if (t != null) t.Columns.CollectionChanged += table_ColumnsChanged;
				if (mainView != null) mainView.SyncColumns();
				grid.DataSource = null;
				grid.DataSource = value;
			}
		}

		public string DataMember
		{
			get { return grid.DataMember; }
			set { grid.DataMember = value; }
		}

		public ColumnView MainView
		{
			get { return mainView; }
			set
			{
				mainView = value;
				if (value != null && value.GridControl != this) value.GridControl = this;
			}
		}

		public void BeginInit() { }

		public void EndInit() { }

		// Columns added to the bound table are shown by binding it again.
		void table_ColumnsChanged(object sender, CollectionChangeEventArgs e)
		{
			DataSource = dataSource;
		}

		void grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
			GridColumn c = mainView == null ? null : mainView.ColumnAt(e.Column.Index);
			if (c != null) e.Column.Width = c.width;
		}

		void grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			GridColumn c = mainView == null ? null : mainView.ColumnAt(e.Column.Index);
			if (c != null) c.width = e.Column.Width;
		}

		void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			GridView v = mainView as GridView;
			if (v == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
			ViewStyleEx st = v.RaiseRowCellStyle(e.RowIndex, e.ColumnIndex);
			if (st == null) return;
			if (!st.BackColor.IsEmpty) e.CellStyle.BackColor = st.BackColor;
			if (!st.ForeColor.IsEmpty) e.CellStyle.ForeColor = st.ForeColor;
			if (st.Font != null) e.CellStyle.Font = st.Font;
		}

		void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			e.Cancel = mainView == null || !mainView.RaiseShowingEditor();
			editing = !e.Cancel;
		}

		void grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Raised before the edited value is written to the table, if it differs.
			if (editing && Convert.ToString(e.FormattedValue) != Convert.ToString(grid[e.ColumnIndex, e.RowIndex].FormattedValue))
				mainView.RaiseCellValueChanged(true, e.RowIndex);
		}

		void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Only edits made in the grid count, not values the program writes into the table.
			if (editing && e.RowIndex >= 0)
				mainView.RaiseCellValueChanged(false, e.RowIndex);
		}

		// Focus given to the control goes on to its grid, which takes the keys.
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			grid.Focus();
		}

		void grid_MouseDown(object sender, MouseEventArgs e)
		{
			if (mainView != null)
				mainView.RaiseMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + grid.Left, e.Y + grid.Top, e.Delta));
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	/// <summary>A column of the view; all its indexes are the DataTable column index.</summary>
	public class GridColumn
	{
		internal ColumnView view;
		internal string fieldName;
		internal int index;
		internal int width = 75;

		internal GridColumn(ColumnView view, int index, string fieldName)
		{
			this.view = view;
			this.index = index;
			this.fieldName = fieldName;
		}

		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				DataGridView g = view.Grid;
				if (g != null && index < g.Columns.Count) g.Columns[index].Width = value;
			}
		}

		public int AbsoluteIndex { get { return index; } }

		public int VisibleIndex { get { return index; } }

		public int ColumnHandle { get { return index; } }
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public class CellValueChangedEventArgs : EventArgs
	{
		public int RowHandle;

		public CellValueChangedEventArgs(int rowHandle)
		{
			RowHandle = rowHandle;
		}
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class ViewBehaviorOptions
	{
		/// <summary>When false no cell can be edited.</summary>
		public bool Editable = true;
		public bool KeepGroupExpandedOnSorting = true;
	}

	/// <summary>
	/// The view's columns, focus, editing and input events. The columns follow the DataTable
	/// bound to the GridControl and keep their widths while it is unbound and bound again.
	/// </summary>
	public class ColumnView : ISupportInitialize
	{
		GridControl gridControl;
		List<GridColumn> columns = new List<GridColumn>();
		int focusedRow;

		public string Name;
		public string ViewCaption;
		public ViewBehaviorOptions OptionsBehavior = new ViewBehaviorOptions();

		public event CancelEventHandler ShowingEditor;
		public event CellValueChangedEventHandler CellValueChanging;
		public event CellValueChangedEventHandler CellValueChanged;
		public event KeyEventHandler KeyDown;
		public event MouseEventHandler MouseDown;

		public GridControl GridControl
		{
			get { return gridControl; }
			set
			{
				gridControl = value;
				if (value != null && value.MainView != this) value.MainView = this;
				OnGridControlChanged();
			}
		}

		internal DataGridView Grid { get { return gridControl == null ? null : gridControl.grid; } }

		public List<GridColumn> Columns
		{
			get
			{
				SyncColumns();
				return columns;
			}
		}

		/// <summary>The current row; setting it moves the grid's current cell to that row.</summary>
		public int FocusedRowHandle
		{
			get
			{
				DataGridView g = Grid;
				return g != null && g.CurrentCell != null ? g.CurrentCell.RowIndex : focusedRow;
			}
			set
			{
				focusedRow = value;
				DataGridView g = Grid;
				if (g == null || value < 0 || value >= g.Rows.Count || g.Columns.Count == 0) return;
				g.CurrentCell = g[g.CurrentCell != null ? g.CurrentCell.ColumnIndex : 0, value];
			}
		}

		public GridColumn FocusedColumn
		{
			get
			{
				DataGridView g = Grid;
				return g != null && g.CurrentCell != null ? ColumnAt(g.CurrentCell.ColumnIndex) : null;
			}
		}

		public void BeginInit() { }

		public virtual void EndInit()
		{
			OnGridControlChanged();
		}

		internal virtual void OnGridControlChanged() { }

		/// <summary>Brings the column list in line with the bound DataTable's columns.</summary>
		internal void SyncColumns()
		{
			DataTable t = gridControl == null ? null : gridControl.DataSource as DataTable;
			if (t == null) return;
			int n = 0;
			while (n < columns.Count && n < t.Columns.Count && columns[n].fieldName == t.Columns[n].ColumnName) n++;
			columns.RemoveRange(n, columns.Count - n);
			for (int i = n; i < t.Columns.Count; i++)
				columns.Add(new GridColumn(this, i, t.Columns[i].ColumnName));
		}

		internal GridColumn ColumnAt(int index)
		{
			SyncColumns();
			return index >= 0 && index < columns.Count ? columns[index] : null;
		}

		internal bool RaiseShowingEditor()
		{
			if (!OptionsBehavior.Editable) return false;
			CancelEventArgs e = new CancelEventArgs();
			if (ShowingEditor != null) ShowingEditor(this, e);
			return !e.Cancel;
		}

		internal void RaiseCellValueChanged(bool changing, int row)
		{
			CellValueChangedEventHandler h = changing ? CellValueChanging : CellValueChanged;
			if (h != null) h(this, new CellValueChangedEventArgs(row));
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			if (KeyDown != null) KeyDown(this, e);
		}

		internal void RaiseMouseDown(MouseEventArgs e)
		{
			if (MouseDown != null) MouseDown(this, e);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public class GridHitInfo
	{
		public bool InRow;
		public bool InRowCell;
		public bool InColumnPanel;
		/// <summary>The DataTable row index; int.MinValue outside the rows.</summary>
		public int RowHandle = int.MinValue;
		/// <summary>The column under the point, or null.</summary>
		public GridColumn Column;
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum GroupFooterShowMode { Hidden }

	public class RowCellStyleEventArgs : EventArgs
	{
		public int RowHandle;
		public GridColumn Column;
		/// <summary>Set by the handler to the style the cell is painted with.</summary>
		public ViewStyleEx CellStyle;

		public RowCellStyleEventArgs(int rowHandle, GridColumn column)
		{
			RowHandle = rowHandle;
			Column = column;
		}
	}

	public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

	public class ViewCustomizationOptions
	{
		public bool AllowFilter = true;
		/// <summary>Kept for the designers only: the grid never sorts, so rows stay in table order.</summary>
		public bool AllowSort = true;
	}

	public class ViewDetailOptions
	{
		public bool AllowZoomDetail = true;
		public bool EnableMasterViewMode = true;
		public bool SmartDetailExpand = true;
	}

	public class ViewNavigationOptions
	{
		public bool AutoFocusNewRow;
	}

	public class GridViewLayoutOptions
	{
		public bool ColumnAutoWidth = true;
		public bool ShowFilterPanel = true;
		/// <summary>Whether the caption band with GroupPanelText is shown (read at EndInit).</summary>
		public bool ShowGroupPanel = true;
	}

	/// <summary>The grid view: per-cell styles, hit tests and the caption band.</summary>
	public class GridView : ColumnView
	{
		string groupPanelText = "";

		public GroupFooterShowMode GroupFooterShowMode;
		public string GroupFormat;
		public string ChildGridLevelName;
		public string PreviewFieldName;
		public string VertScrollTipFieldName;
		public ViewCustomizationOptions OptionsCustomization = new ViewCustomizationOptions();
		public ViewDetailOptions OptionsDetail = new ViewDetailOptions();
		public ViewNavigationOptions OptionsNavigation = new ViewNavigationOptions();
		public GridViewLayoutOptions OptionsView = new GridViewLayoutOptions();

		/// <summary>Raised for each cell painted; the CellStyle set by the handler paints the cell.</summary>
		public event RowCellStyleEventHandler RowCellStyle;

		/// <summary>The caption shown above the rows.</summary>
		public string GroupPanelText
		{
			get { return groupPanelText; }
			set
			{
				groupPanelText = value;
				OnGridControlChanged();
			}
		}

		internal override void OnGridControlChanged()
		{
			if (GridControl == null) return;
			Label c = GridControl.caption;
			c.Text = groupPanelText;
			c.Visible = OptionsView.ShowGroupPanel;
			ViewStyleEx s = GridControl.Styles["GroupPanel"];
			if (s != null)
			{
				c.BackColor = s.BackColor;
				c.ForeColor = s.ForeColor;
				if (s.Font != null) c.Font = s.Font;
			}
			c.Height = c.Font.Height + 8;
		}

		/// <summary>What lies under a point given in the GridControl's client coordinates.</summary>
		public GridHitInfo CalcHitInfo(Point pt)
		{
			GridHitInfo hi = new GridHitInfo();
			DataGridView g = Grid;
			if (g == null) return hi;
			DataGridView.HitTestInfo t = g.HitTest(pt.X - g.Left, pt.Y - g.Top);
			if (t.RowIndex >= 0 && t.Type == DataGridViewHitTestType.Cell)
			{
				hi.InRow = true;
				hi.InRowCell = true;
				hi.RowHandle = t.RowIndex;
			}
			hi.InColumnPanel = t.Type == DataGridViewHitTestType.ColumnHeader;
			if (hi.InRowCell || hi.InColumnPanel) hi.Column = ColumnAt(t.ColumnIndex);
			return hi;
		}

		public void InvalidateRow(int rowHandle)
		{
			DataGridView g = Grid;
			if (g != null && rowHandle >= 0 && rowHandle < g.Rows.Count) g.InvalidateRow(rowHandle);
		}

		internal ViewStyleEx RaiseRowCellStyle(int row, int col)
		{
			if (RowCellStyle == null) return null;
			RowCellStyleEventArgs e = new RowCellStyleEventArgs(row, ColumnAt(col));
			RowCellStyle(this, e);
			return e.CellStyle;
		}
	}
}
