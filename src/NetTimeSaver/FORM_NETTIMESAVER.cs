/*
 * Polls RAS once a second through a Windows Forms timer and, when a tracked connection ends, turns
 * the last statistics read into one row of the list and one tab-separated line of log.txt in the
 * current directory. The tick handler carries is_tracking, start_date and last_infos between
 * ticks: tracking starts on the first tick that finds a connection, last_infos is refreshed on
 * each connected tick, and addConnection reads both once the line is down. On load the log file is
 * read back into rows, and both delete buttons rewrite the whole file from the list, so list and
 * file stay in step. The cost, grouping and run-at-startup controls are mirrored to Global or to
 * the registry Run key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using ListViewEx_NSPACE;
using RASWrapper_NSPACE;

namespace NetTimeSaver {
  /// <summary>
  /// Main window: watches RAS every second and keeps the log of each connection, in the list and
  /// in log.txt (current folder).
  /// </summary>
  public class FORM_NETTIMESAVER : Form {

    private const string LOG_FILE = "log.txt";

    private IContainer components;
    private ListViewEx LVIEW_LOGS;
    private ColumnHeader COLH_DATE;
    private ColumnHeader COLH_DURATION;
    private ColumnHeader COLH_COST;
    private ColumnHeader COLH_RECEIVED;
    private ColumnHeader COLH_SENT;
    private ColumnHeader COLH_CONNECTION;
    private ImageList IMGL_SORT;
    private Label LABEL_STATUS;
    private Label LABEL_COST;
    private TextBox TBOX_COST;
    private CheckBox CBOX_USE_GROUPS;
    private CheckBox CBOX_RUN_AT_STARTUP;
    private Button BUTT_DELETE;
    private Button BUTT_DELETE_ALL;
    private Button BUTT_ABOUT;
    private Timer TIMER_RAS;

    private RASWrapper ras;
    /// <summary>
    /// True from the tick that first sees a connection until the tick that sees it down, so each
    /// connection is added once.
    /// </summary>
    private bool is_tracking;
    /// <summary>
    /// Set at the first connected tick, so it can trail the real start by up to one timer interval
    /// of 1000 ms.
    /// </summary>
    private DateTime start_date;
    private Infos last_infos;

    public FORM_NETTIMESAVER() {
      InitializeComponent();
      this.ras = new RASWrapper();
    }

    private void FORM_NETTIMESAVER_Load(object sender, EventArgs e) {
      // Each line must hold at least six tab-separated fields, since addRow reads cells[5] for the
      // group.
      if (File.Exists(LOG_FILE))
        foreach (string line in File.ReadAllLines(LOG_FILE))
          addRow(line.Split('\t'));

      this.TBOX_COST.Text = Global.costPerHour;
      // Setting Checked to true raises CheckedChanged, which also turns ShowGroups on; if it stays
      // false no event fires and ShowGroups keeps its designer value of false.
      this.CBOX_USE_GROUPS.Checked = Global.isUseGroups;
      // Only the existence of the value is tested, not its path; when it exists, setting Checked
      // raises CheckedChanged, which writes the current appPath-based exe path back into it.
      this.CBOX_RUN_AT_STARTUP.Checked = Registry.GetValue(@"HKEY_CURRENT_USER\" + Global.REG_PATH_RUN, "NetTimeSaver", null) != null;
    }

    private void TIMER_RAS_Tick(object sender, EventArgs e) {
      if (!this.is_tracking && this.ras.isConnected()) {
        this.is_tracking = true;
        this.start_date = DateTime.Now;
      }
      if (!this.is_tracking)
        return;

      // The statistics are gone once the line is down, so the row is made from the last ones read.
      if (this.ras.isDisconnected()) {
        this.is_tracking = false;
        this.LABEL_STATUS.Text = "Not connected";
        addConnection();
      }
      else {
        this.last_infos = this.ras.connectionInfos;
        this.LABEL_STATUS.Text = this.ras.connectionName + " (" + this.ras.connectionType + ") connected for " + formatDuration(this.last_infos.duration);
      }
    }

    // Adds the connection that has just ended to the list and to the log file.
    private void addConnection() {
      decimal cost_per_hour;
      // The result is ignored: text that does not parse leaves cost_per_hour at 0, so the cost
      // cell shows 0.00.
      decimal.TryParse(this.TBOX_COST.Text, out cost_per_hour);

      // Cell order matches the columns and the log format: date, duration, cost, received, sent,
      // name. Cost example: 5,400,000 ms / 3,600,000 = 1.5 h, times 2 per hour gives "3.00".
      string[] cells = {
        this.start_date.ToString("yyyy-MM-dd HH:mm:ss"),
        formatDuration(this.last_infos.duration),
        (this.last_infos.duration / 3600000m * cost_per_hour).ToString("N2"),
        this.last_infos.bytes_received.ToString("N0"),
        this.last_infos.bytes_sent.ToString("N0"),
        this.ras.connectionName
      };
      addRow(cells);
      File.AppendAllText(LOG_FILE, String.Join("\t", cells) + Environment.NewLine);
    }

    // Hours are not padded, so that the sorter reads "h:mm:ss".
    private static string formatDuration(int milliseconds) {
      TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
      // TotalHours is used, so hours do not wrap at a day: 5,400,000 ms gives "1:30:00" and
      // 90,000,000 ms gives "25:00:00".
      return String.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    // Each row joins the group of its connection name, shown when "Use groups" is checked.
    private void addRow(string[] cells) {
      ListViewItem item = new ListViewItem(cells);
      // The Groups indexer returns null for a missing key, so the first row with a given name
      // creates a group whose key and header are both that name.
      item.Group = this.LVIEW_LOGS.Groups[cells[5]] ?? this.LVIEW_LOGS.Groups.Add(cells[5], cells[5]);
      this.LVIEW_LOGS.Items.Add(item);
    }

    private void saveLog() {
      StringBuilder log = new StringBuilder();
      // Rows are written in the list's current order, so after a header sort the file follows the
      // sorted order.
      foreach (ListViewItem item in this.LVIEW_LOGS.Items) {
        string[] cells = new string[item.SubItems.Count];
        for (int i = 0; i < cells.Length; i++)
          cells[i] = item.SubItems[i].Text;
        log.AppendLine(String.Join("\t", cells));
      }
      // Replaces the whole file; an empty list leaves an empty file.
      File.WriteAllText(LOG_FILE, log.ToString());
    }

    private void BUTT_DELETE_Click(object sender, EventArgs e) {
      // Selected items are copied first, because removing them while iterating SelectedItems would
      // change that collection under the loop.
      ListViewItem[] selected = new ListViewItem[this.LVIEW_LOGS.SelectedItems.Count];
      this.LVIEW_LOGS.SelectedItems.CopyTo(selected, 0);
      foreach (ListViewItem item in selected)
        item.Remove();
      saveLog();
    }

    private void BUTT_DELETE_ALL_Click(object sender, EventArgs e) {
      this.LVIEW_LOGS.Items.Clear();
      saveLog();
    }

    private void BUTT_ABOUT_Click(object sender, EventArgs e) {
      using (FORM_ABOUT about = new FORM_ABOUT())
        about.ShowDialog(this);
    }

    private void TBOX_COST_TextChanged(object sender, EventArgs e) {
      Global.costPerHour = this.TBOX_COST.Text;
    }

    private void CBOX_USE_GROUPS_CheckedChanged(object sender, EventArgs e) {
      Global.isUseGroups = this.CBOX_USE_GROUPS.Checked;
      this.LVIEW_LOGS.ShowGroups = this.CBOX_USE_GROUPS.Checked;
    }

    private void CBOX_RUN_AT_STARTUP_CheckedChanged(object sender, EventArgs e) {
      // Opens the key for writing, creating it if it is absent.
      RegistryKey run = Registry.CurrentUser.CreateSubKey(Global.REG_PATH_RUN);
      if (this.CBOX_RUN_AT_STARTUP.Checked)
        run.SetValue("NetTimeSaver", Path.Combine(Global.appPath, "NetTimeSaver.exe"));
      else
        run.DeleteValue("NetTimeSaver", false);
      run.Close();
    }

    protected override void Dispose(bool disposing) {
      // components owns the timer and the image list, so disposing it releases them as well.
      if (disposing && this.components != null) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new Container();
      this.LVIEW_LOGS = new ListViewEx();
      this.COLH_DATE = new ColumnHeader();
      this.COLH_DURATION = new ColumnHeader();
      this.COLH_COST = new ColumnHeader();
      this.COLH_RECEIVED = new ColumnHeader();
      this.COLH_SENT = new ColumnHeader();
      this.COLH_CONNECTION = new ColumnHeader();
      this.IMGL_SORT = new ImageList(this.components);
      this.LABEL_STATUS = new Label();
      this.LABEL_COST = new Label();
      this.TBOX_COST = new TextBox();
      this.CBOX_USE_GROUPS = new CheckBox();
      this.CBOX_RUN_AT_STARTUP = new CheckBox();
      this.BUTT_DELETE = new Button();
      this.BUTT_DELETE_ALL = new Button();
      this.BUTT_ABOUT = new Button();
      this.TIMER_RAS = new Timer(this.components);
      this.SuspendLayout();
      // 
      // LVIEW_LOGS
      // 
      this.LVIEW_LOGS.Columns.AddRange(new ColumnHeader[] {
        this.COLH_DATE,
        this.COLH_DURATION,
        this.COLH_COST,
        this.COLH_RECEIVED,
        this.COLH_SENT,
        this.COLH_CONNECTION});
      this.LVIEW_LOGS.FullRowSelect = true;
      this.LVIEW_LOGS.Location = new Point(12, 12);
      this.LVIEW_LOGS.Name = "LVIEW_LOGS";
      this.LVIEW_LOGS.ShowGroups = false;
      this.LVIEW_LOGS.Size = new Size(616, 300);
      this.LVIEW_LOGS.SmallImageList = this.IMGL_SORT;
      this.LVIEW_LOGS.View = View.Details;
      // 
      // COLH_DATE
      // 
      this.COLH_DATE.Text = "Date";
      this.COLH_DATE.Width = 140;
      // 
      // COLH_DURATION
      // 
      this.COLH_DURATION.Text = "Duration";
      this.COLH_DURATION.Width = 80;
      // 
      // COLH_COST
      // 
      this.COLH_COST.Text = "Cost";
      this.COLH_COST.Width = 80;
      // 
      // COLH_RECEIVED
      // 
      this.COLH_RECEIVED.Text = "Received";
      this.COLH_RECEIVED.Width = 100;
      // 
      // COLH_SENT
      // 
      this.COLH_SENT.Text = "Sent";
      this.COLH_SENT.Width = 100;
      // 
      // COLH_CONNECTION
      // 
      this.COLH_CONNECTION.Text = "Connection";
      this.COLH_CONNECTION.Width = 110;
      // 
      // IMGL_SORT
      // 
      // Images 0, 1 and 2 are the ones that ListViewEx puts on the sorted column's header.
      this.IMGL_SORT.ColorDepth = ColorDepth.Depth32Bit;
      this.IMGL_SORT.Images.Add(global::NetTimeSaver.Properties.Resources.Empty);
      this.IMGL_SORT.Images.Add(global::NetTimeSaver.Properties.Resources.Up_Arrow);
      this.IMGL_SORT.Images.Add(global::NetTimeSaver.Properties.Resources.Down_Arrow);
      // 
      // LABEL_STATUS
      // 
      this.LABEL_STATUS.Location = new Point(12, 320);
      this.LABEL_STATUS.Name = "LABEL_STATUS";
      this.LABEL_STATUS.Size = new Size(616, 20);
      this.LABEL_STATUS.Text = "Not connected";
      // 
      // LABEL_COST
      // 
      this.LABEL_COST.Location = new Point(12, 351);
      this.LABEL_COST.Name = "LABEL_COST";
      this.LABEL_COST.Size = new Size(100, 20);
      this.LABEL_COST.Text = "Cost per hour:";
      // 
      // TBOX_COST
      // 
      this.TBOX_COST.Location = new Point(112, 348);
      this.TBOX_COST.Name = "TBOX_COST";
      this.TBOX_COST.Size = new Size(80, 20);
      this.TBOX_COST.TextChanged += new EventHandler(this.TBOX_COST_TextChanged);
      // 
      // CBOX_USE_GROUPS
      // 
      this.CBOX_USE_GROUPS.Location = new Point(212, 346);
      this.CBOX_USE_GROUPS.Name = "CBOX_USE_GROUPS";
      this.CBOX_USE_GROUPS.Size = new Size(120, 24);
      this.CBOX_USE_GROUPS.Text = "Use groups";
      this.CBOX_USE_GROUPS.CheckedChanged += new EventHandler(this.CBOX_USE_GROUPS_CheckedChanged);
      // 
      // CBOX_RUN_AT_STARTUP
      // 
      this.CBOX_RUN_AT_STARTUP.Location = new Point(340, 346);
      this.CBOX_RUN_AT_STARTUP.Name = "CBOX_RUN_AT_STARTUP";
      this.CBOX_RUN_AT_STARTUP.Size = new Size(140, 24);
      this.CBOX_RUN_AT_STARTUP.Text = "Run at startup";
      this.CBOX_RUN_AT_STARTUP.CheckedChanged += new EventHandler(this.CBOX_RUN_AT_STARTUP_CheckedChanged);
      // 
      // BUTT_DELETE
      // 
      this.BUTT_DELETE.Image = global::NetTimeSaver.Properties.Resources.Delete;
      this.BUTT_DELETE.Location = new Point(12, 378);
      this.BUTT_DELETE.Name = "BUTT_DELETE";
      this.BUTT_DELETE.Size = new Size(100, 28);
      this.BUTT_DELETE.Text = "Delete";
      this.BUTT_DELETE.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.BUTT_DELETE.Click += new EventHandler(this.BUTT_DELETE_Click);
      // 
      // BUTT_DELETE_ALL
      // 
      this.BUTT_DELETE_ALL.Image = global::NetTimeSaver.Properties.Resources.Delete_All;
      this.BUTT_DELETE_ALL.Location = new Point(118, 378);
      this.BUTT_DELETE_ALL.Name = "BUTT_DELETE_ALL";
      this.BUTT_DELETE_ALL.Size = new Size(100, 28);
      this.BUTT_DELETE_ALL.Text = "Delete all";
      this.BUTT_DELETE_ALL.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.BUTT_DELETE_ALL.Click += new EventHandler(this.BUTT_DELETE_ALL_Click);
      // 
      // BUTT_ABOUT
      // 
      this.BUTT_ABOUT.Image = global::NetTimeSaver.Properties.Resources.About;
      this.BUTT_ABOUT.Location = new Point(528, 378);
      this.BUTT_ABOUT.Name = "BUTT_ABOUT";
      this.BUTT_ABOUT.Size = new Size(100, 28);
      this.BUTT_ABOUT.Text = "About";
      this.BUTT_ABOUT.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.BUTT_ABOUT.Click += new EventHandler(this.BUTT_ABOUT_Click);
      // 
      // TIMER_RAS
      // 
      this.TIMER_RAS.Enabled = true;
      this.TIMER_RAS.Interval = 1000;
      this.TIMER_RAS.Tick += new EventHandler(this.TIMER_RAS_Tick);
      // 
      // FORM_NETTIMESAVER
      // 
      this.ClientSize = new Size(640, 418);
      this.Controls.Add(this.LVIEW_LOGS);
      this.Controls.Add(this.LABEL_STATUS);
      this.Controls.Add(this.LABEL_COST);
      this.Controls.Add(this.TBOX_COST);
      this.Controls.Add(this.CBOX_USE_GROUPS);
      this.Controls.Add(this.CBOX_RUN_AT_STARTUP);
      this.Controls.Add(this.BUTT_DELETE);
      this.Controls.Add(this.BUTT_DELETE_ALL);
      this.Controls.Add(this.BUTT_ABOUT);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "FORM_NETTIMESAVER";
      this.Text = "NetTimeSaver";
      this.Load += new EventHandler(this.FORM_NETTIMESAVER_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

  }

}
