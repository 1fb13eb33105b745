/*
 * Provides a sortable list view, registry-backed settings, embedded image resources and the
 * program entry point. The list view keeps one column sorter that compares rows as text, as
 * colon-separated times or as comma-grouped numbers, depending on the column index. Clicking a
 * header flips or moves the sort and re-sorts the rows, and native insert and delete messages are
 * turned into .NET events. Settings are read and written as string values under one per-user
 * registry key on every property access, and a message box is shown on any registry error. At
 * startup the working directory is set from those settings, an "uninstall" argument is handled,
 * and the main form opens only when this is the only running instance and RAS is installed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.Permissions;

using Microsoft.Win32;
using System.IO;

namespace ListViewEx_NSPACE
{
	/// <summary>
	/// All sort state lives in one column sorter installed as ListViewItemSorter, and it is exposed
	/// through SortColumn and SortOrder.
	/// </summary>
	class ListViewEx : ListView
	{
		/// <summary>
		/// The column index picks the comparison: columns 0 and 5 as case-insensitive text, column
		/// 1 as hour:minute:second, every other column as a decimal number. The result is then
		/// signed by the sort order.
		/// </summary>
		class ListViewColumnSorter : IComparer
		{
			private int ColumnToSort;
			private SortOrder OrderOfSort;
			private CaseInsensitiveComparer ObjectCompare;

			/// <summary>
			/// With Order set to None, Compare returns 0 for every pair, so rows keep their order
			/// until a direction is set.
			/// </summary>
			public ListViewColumnSorter()
			{
				ColumnToSort = 0;
				OrderOfSort = SortOrder.None;
				ObjectCompare = new CaseInsensitiveComparer();
			}

			public int Compare(object x, object y)
			{
				if ( OrderOfSort == SortOrder.None )
					return 0;

				int compareResult;
				// compareResult is a sign multiplier, +1 for ascending and -1 for descending,
				// applied to every comparison below.
				if ( OrderOfSort == SortOrder.Ascending )
					compareResult = 1;
				else if ( OrderOfSort == SortOrder.Descending )
					compareResult = -1;
				else
					compareResult = 0;

				int iResult = 0;

				ListViewItem listviewX = (ListViewItem)x; 
				ListViewItem listviewY = (ListViewItem)y;
				
				
				if ( ColumnToSort == 0 || ColumnToSort == 5)		// Date or Contry name to sort
					iResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
				
				else if ( ColumnToSort == 1 )		// Hours to sort
				{
					// Example: "01:05:30" against "01:12:00" has equal hours and minutes 5 < 12,
					// so it returns -1 * compareResult, which is -1 when ascending.
					string[] time_x = listviewX.SubItems[ColumnToSort].Text.Split(':');
					string[] time_y = listviewY.SubItems[ColumnToSort].Text.Split(':');

					// Hours, minutes and seconds are compared in turn, and the first part that
					// differs decides. Each cell needs at least three colon-separated integer
					// parts, or the indexing or int.Parse throws.
					for(int i=0;i<3;i++)
					{
						if(int.Parse(time_x[i]) > int.Parse(time_y[i]))
							return compareResult;
						if(int.Parse(time_x[i]) < int.Parse(time_y[i]))
							return -1 * compareResult;
					}
					return 0;
				}
												
				else	// Numbers to sort :	Cost-Bytes Received-Bytes Sent
				{
					// Commas are stripped as group separators before parsing, so "1,234" becomes
					// 1234. Text that is not a number makes decimal.Parse throw.
					string cost_x = listviewX.SubItems[ColumnToSort].Text.Replace(",","");
					string cost_y = listviewY.SubItems[ColumnToSort].Text.Replace(",","");
				
					// The arguments are not strings, so CaseInsensitiveComparer falls back to the
					// default comparer and compares the decimals numerically.
					iResult = ObjectCompare.Compare(decimal.Parse(cost_x) , decimal.Parse(cost_y));
				}

				return (iResult * compareResult);
			}

			public int SortColumn
			{
				set
				{
					ColumnToSort = value;
				}
				get
				{
					return ColumnToSort;
				}
			}

			public SortOrder Order
			{
				set
				{
					OrderOfSort = value;
				}
				get
				{
					return OrderOfSort;
				}
			}

		}

		
		/// <summary>
		/// This one instance is shared by ListViewItemSorter, the SortColumn and SortOrder
		/// properties, and OnColumnClick.
		/// </summary>
		private ListViewColumnSorter lvwColumnSorter;

		public ListViewEx()
		{
			lvwColumnSorter = new ListViewColumnSorter();

			this.ItemAdded = null;
			this.ItemRemoved = null;
			this.AllItemsRemoved = null;

			this.DoubleBuffered = true;	// Remove flicker effect.
			ListViewItemSorter = lvwColumnSorter;
		}


		public event EventHandler ItemAdded;
		public event EventHandler ItemRemoved;
		public event EventHandler AllItemsRemoved;
		/// <summary>
		/// These are Win32 list-view message ids. LVM_INSERTITEMW is the Unicode item-insert
		/// message.
		/// </summary>
		protected const int LVM_DELETEITEM = 0x1008;
		protected const int LVM_DELETEALLITEMS = 0x1009;
		protected const int LVM_INSERTITEMW = 0x104D;
	
		protected virtual void OnItemAdded(EventArgs e)
		{
			if (ItemAdded != null)
			{
				ItemAdded(this, e);
			}
		}

		protected virtual void OnItemRemoved(EventArgs e)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved(this, e);
			}
		}

		protected virtual void OnAllItemsRemoved(EventArgs e)
		{
			if (AllItemsRemoved != null)
			{
				AllItemsRemoved(this, e);
			}
		}

		/// <summary>
		/// The base handler runs first, so each event fires after the native control has acted on
		/// the message. An event is raised once for each matching message.
		/// </summary>
		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			switch (m.Msg)
			{
				case LVM_INSERTITEMW:
					OnItemAdded(EventArgs.Empty);
					break;
				case LVM_DELETEITEM:
					OnItemRemoved(EventArgs.Empty);
					break;
				case LVM_DELETEALLITEMS:
					OnAllItemsRemoved(EventArgs.Empty);
					break;
			}
		}


		/// <summary>
		/// This and SortOrder only change the sorter. Rows are not reordered until Sort() is
		/// called.
		/// </summary>
		public int SortColumn
		{
			set
			{
				lvwColumnSorter.SortColumn = value;
			}

			get
			{
				return lvwColumnSorter.SortColumn;
			}
		}

		public SortOrder SortOrder
		{
			set
			{
				lvwColumnSorter.Order = value;
			}

			get
			{
				return lvwColumnSorter.Order;
			}
		}

		/// <summary>
		/// Handles changing the sort order and refreshing the display
		/// when a column is clicked
		/// </summary>
		/// <param name="e">event arguments passed to us through the event system</param>
		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if ( e.Column == lvwColumnSorter.SortColumn )
			{
				// Toggle the sorting direction
				if ( lvwColumnSorter.Order == SortOrder.Ascending )
				{
					lvwColumnSorter.Order = SortOrder.Descending;
					Columns[e.Column].ImageIndex = 2;	// Asc
				}
				else
				{
					// This branch is also taken on the first click of column 0, because the sorter
					// starts on column 0 with Order None, so that click sorts ascending.
					lvwColumnSorter.Order = SortOrder.Ascending;
					Columns[e.Column].ImageIndex = 1;	// Desc
				}
			}
			else
			{
				// Before the sort moves to another column, the old column's header image is reset
				// to index 0. The new column always starts ascending.
				Columns[lvwColumnSorter.SortColumn].ImageIndex = 0;	// No sort
				lvwColumnSorter.SortColumn = e.Column;	// Store the selected column
				lvwColumnSorter.Order = SortOrder.Ascending;
				Columns[e.Column].ImageIndex = 1;	// Desc
			}
			// The rows are re-sorted with the updated sorter before ColumnClick subscribers are
			// notified through the base call.
			Sort();

			// Call the base OnColumnClick
			base.OnColumnClick(e);
		}
	}
}


/// <summary>
/// Each property reads or writes the registry on every access, with no caching. The exception is
/// selected_conn_types, which is read once.
/// </summary>
static class Global
{
	/// <summary>
	/// This is a full path that includes the hive, as Registry.GetValue and SetValue expect.
	/// </summary>
	public const string REG_PATH_APP = (@"HKEY_CURRENT_USER\Software\NetTimeSaver");
	/// <summary>
	/// Unlike REG_PATH_APP, this path has no hive prefix, so it must be opened relative to a root
	/// key.
	/// </summary>
	public const string REG_PATH_RUN = (@"Software\Microsoft\Windows\CurrentVersion\Run");

	public static string selected_conn_types;

	static Global()
	{
		// This runs the first time Global is touched. Later registry changes to this value are not
		// seen, and it is null if the value is missing.
		Global.selected_conn_types = getFromRegistry("SelectedConnTypes");
	}

	public static String appPath
	{
		get { return getFromRegistry("AppPath"); }
		set { setInRegistry("AppPath", value); }
	}

	public static String logPath
	{
		get { return getFromRegistry("LogPath"); }
		set { setInRegistry("LogPath", value); }
	}

	public static bool isUseGroups
	{
		// Only the exact string "1" reads as true. A missing value (null) or any other text reads
		// as false.
		get { if (getFromRegistry("UseGroups") == "1") return true; else return false; }
		set { if (value) setInRegistry("UseGroups", "1"); else setInRegistry("UseGroups", "0"); }
	}

	public static String costPerHour
	{
		get { return getFromRegistry("CostPerHour"); }
		set { setInRegistry("CostPerHour", value); }
	}

	public static String firstRun
	{
		get { return getFromRegistry("FirstRun"); }
		set { setInRegistry("FirstRun", value); }
	}

	
	/// <summary>
	/// Returns null when the key or value does not exist. A non-string value fails the cast, and
	/// that failure is reported in the message box, after which null is returned.
	/// </summary>
	private static String getFromRegistry(String key)
	{
		string regValue = null;
		try
		{
			regValue = (string)Registry.GetValue(REG_PATH_APP, key, null);
		}
		catch (Exception error)
		{
			MessageBox.Show("Error :" + "\n" + error.Message, "Error accessing Windows Registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		return regValue;
	}

	/// <summary>
	/// Registry.SetValue creates the key if it is absent. Failures are shown to the user and not
	/// rethrown, so callers cannot tell that a write failed.
	/// </summary>
	private static void setInRegistry(String key, String value)
	{
		try
		{
			Registry.SetValue(REG_PATH_APP, key, value, RegistryValueKind.String);
		}
		catch (Exception error)
		{
			MessageBox.Show("Error :" + "\n" + error.Message, "Error accessing Windows Registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}

namespace NetTimeSaver.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources {
    
		/// <summary>
		/// Created on the first ResourceManager access and reused after that.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
    
		/// <summary>
		/// While this is null, lookups use the current UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
    
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}
    
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NetTimeSaver.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
    
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
    
		/// <summary>
		/// Each resource property does a fresh lookup and casts the result, so a missing resource
		/// yields null.
		/// </summary>
		internal static System.Drawing.Bitmap About {
			get {
				object obj = ResourceManager.GetObject("About", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap Arrow_Down {
			get {
				object obj = ResourceManager.GetObject("Arrow_Down", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap Delete {
			get {
				object obj = ResourceManager.GetObject("Delete", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap Delete_All {
			get {
				object obj = ResourceManager.GetObject("Delete_All", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Icon Down_Arrow {
			get {
				object obj = ResourceManager.GetObject("Down_Arrow", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap Empty {
			get {
				object obj = ResourceManager.GetObject("Empty", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap FreeIconsWeb {
			get {
				object obj = ResourceManager.GetObject("FreeIconsWeb", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap Help {
			get {
				object obj = ResourceManager.GetObject("Help", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap IconCool_Studio {
			get {
				object obj = ResourceManager.GetObject("IconCool_Studio", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap IconGalore {
			get {
				object obj = ResourceManager.GetObject("IconGalore", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap Inno_Setup {
			get {
				object obj = ResourceManager.GetObject("Inno_Setup", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Bitmap NetTimeSaver_Transparent {
			get {
				object obj = ResourceManager.GetObject("NetTimeSaver_Transparent", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
    
		internal static System.Drawing.Icon Up_Arrow {
			get {
				object obj = ResourceManager.GetObject("Up_Arrow", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
	}
}



public struct Infos
{
	public int duration;
	public int bytes_received, bytes_sent;
}

namespace NetTimeSaver
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(String[] Args)
		{
			// Must be done at first
			if (!String.IsNullOrEmpty(Global.logPath))
				Directory.SetCurrentDirectory(Global.logPath);
			else
				Directory.SetCurrentDirectory(Global.appPath);

			// Any argument makes Main return without starting the UI. Only "uninstall" as the
			// first argument does log cleanup.
			if (Args.Length > 0)	// Launched by Uninstallation
			{
				if (Args[0] == "uninstall")
				{
					String current_path = Directory.GetCurrentDirectory();

					// The log is looked for in the current directory, which was just set to the
					// log path or the application path.
					if (File.Exists(current_path + "\\log.txt"))
					{
						DialogResult diaResult = MessageBox.Show("Do you want to delete logs of your connecting informations ?\n" + "(if no, you can find them after uninstallation, in file 'log.txt' in the folder that you've selected (" + current_path + "))", "Delete Logs", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

						if (diaResult == DialogResult.Yes)
							File.Delete(current_path + "\\log.txt");
					}
				}

				return;
			}

			// The count includes this process. Exactly one match means no other instance is
			// running, while zero or several matches take the exit path.
			Process[] instance = Process.GetProcessesByName("NetTimeSaver");

			if (instance.Length != 1)	// NetTimeSaver is already running
			{
				MessageBox.Show("NetTimeSaver is running.", "NetTimeSaver", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Close only releases the Process handles and does not stop those processes.
				foreach (Process p in instance)
					p.Close();
				return;
			}

			instance[0].Close();

			if (System.Environment.Version.Major < 2)
			{
				MessageBox.Show("You should first install .NET Framework 2 or later", ".NET Framework Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// RAS is checked before any UI is created, because the program exits without it.
			if (!RASWrapper_NSPACE.RASWrapper.isInstalled())
			{
				MessageBox.Show("RAS(Remote Access Service) is not installed in your windows.\n" + "NetTimeSaver can't work without that,\nthen install it first.\n\n\tNetTimeSaver terminates.", "RAS not installed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Both calls must come before the first form is created.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Application.Run(new FORM_NETTIMESAVER());
		}
	}
}
