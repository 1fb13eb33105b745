using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NetTimeSaver;
using RASWrapper_NSPACE;
using Xunit;

// One class, so that the tests, which share the RAS stand-in's state and the registry, run one at a time.
public class NetTimeSaverTests : IDisposable {

  // The file that stubs/ras/dial writes and the RAS stand-in reads.
  const string RAS_STATE = "/tmp/ras-standin.state";
  /// <summary>
  /// Matches non-public instance members, used for the form's fields and handlers and for
  /// ListView.OnColumnClick.
  /// </summary>
  const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

  readonly string log_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

  public NetTimeSaverTests() {
    Directory.CreateDirectory(this.log_folder);
    // The form reads and writes "log.txt" relative to the current directory, so this points it at
    // the test's folder.
    Directory.SetCurrentDirectory(this.log_folder);
    Global.selected_conn_types = "Modem, ISDN, PPPoE, VPN";
    Global.isUseGroups = false;
    Dial();
  }

  public void Dispose() {
    Dial();
    Directory.SetCurrentDirectory(Path.GetTempPath());
    Directory.Delete(this.log_folder, true);
  }

  // Sets the connections that are up, as stubs/ras/dial does.
  static void Dial(params string[] connections) {
    File.WriteAllLines(RAS_STATE, connections);
  }

  static string Up(string name, string type, int received, int sent, int minutes_ago) {
    long start_ns = (DateTime.UtcNow.AddMinutes(-minutes_ago) - new DateTime(1970, 1, 1)).Ticks * 100;
    // Fields are tab-separated in the order start, type, received, sent, name.
    return start_ns + "\t" + type + "\t" + received + "\t" + sent + "\t" + name;
  }

  static FORM_NETTIMESAVER OpenWindow(params string[] log_lines) {
    if (log_lines.Length > 0)
      File.WriteAllLines("log.txt", log_lines);
    FORM_NETTIMESAVER form = new FORM_NETTIMESAVER();
    form.Show();
    return form;
  }

  static T Get<T>(Form form, string field) {
    return (T)form.GetType().GetField(field, PRIVATE).GetValue(form);
  }

  static string[][] Rows(Form form) {
    return Get<ListView>(form, "LVIEW_LOGS").Items.Cast<ListViewItem>()
      .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray()).ToArray();
  }

  [Fact]
  public void RasWrapperKeepsTheFirstConnectionOfASelectedTypeUntilItIsDown() {
    // The LAN line comes first but is passed over because LAN is not among the selected types, so
    // the ISDN one is chosen; the duration range leaves a few seconds of slack.
    string lan = Up("Office", "LAN", 1, 1, 0);
    Dial(lan, Up("My ISP", "ISDN", 1000, 200, 2));
    RASWrapper ras = new RASWrapper();

    Assert.True(RASWrapper.isInstalled());
    Assert.True(ras.isConnected());
    Assert.Equal("My ISP", ras.connectionName);
    Assert.Equal("ISDN", ras.connectionType);
    Infos infos = ras.connectionInfos;
    Assert.Equal(1000, infos.bytes_received);
    Assert.Equal(200, infos.bytes_sent);
    Assert.InRange(infos.duration, 120000, 125000);
    Assert.False(ras.isDisconnected());

    // Dropping only the ISDN line is enough for isDisconnected, even with LAN still up.
    Dial(lan);
    Assert.True(ras.isDisconnected());
    Assert.False(ras.isConnected());

    Environment.SetEnvironmentVariable("RAS_NOT_INSTALLED", "1");
    try {
      Assert.False(RASWrapper.isInstalled());
    }
    finally {
      Environment.SetEnvironmentVariable("RAS_NOT_INSTALLED", null);
    }
  }

  [Fact]
  public void WithoutALogPathTheStartGoesToTheAppPath() {
    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\NetTimeSaver", true);
    object app_path = key.GetValue("AppPath"), log_path = key.GetValue("LogPath");
    key.DeleteValue("LogPath", false);
    // With LogPath removed and AppPath aimed at the test folder, the entry point is expected to
    // make that folder current; the finally block puts the original values back.
    key.SetValue("AppPath", this.log_folder);
    try {
      typeof(FORM_NETTIMESAVER).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "uninstall" } });
      Assert.Equal(this.log_folder, Directory.GetCurrentDirectory());
    }
    finally {
      key.DeleteValue("AppPath", false);
      if (app_path != null) key.SetValue("AppPath", app_path);
      if (log_path != null) key.SetValue("LogPath", log_path);
    }
  }

  [Fact]
  public void AConnectionThatEndsBecomesOneRowAndOneLogLine() {
    Global.costPerHour = "2";
    FORM_NETTIMESAVER form = OpenWindow();
    MethodInfo tick = form.GetType().GetMethod("TIMER_RAS_Tick", PRIVATE);
    string lan = Up("Office", "LAN", 5, 5, 0);

    // The Modem connection began 90 minutes ago, giving "1:30:00" and a cost of 1.5 h × 2 =
    // "3.00". The first tick starts tracking and reads the statistics, the second sees the line
    // down and adds the row, and the third must add nothing since tracking is off.
    Dial(lan, Up("My ISP", "Modem", 123456, 7890, 90));
    tick.Invoke(form, new object[] { null, EventArgs.Empty });
    Dial(lan);
    tick.Invoke(form, new object[] { null, EventArgs.Empty });
    tick.Invoke(form, new object[] { null, EventArgs.Empty });

    string[] row = Assert.Single(Rows(form));
    Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", row[0]);
    // The expected thousands separator is a comma, so these strings depend on the current culture.
    Assert.Equal(new[] { "1:30:00", "3.00", "123,456", "7,890", "My ISP" }, row.Skip(1));
    Assert.Equal(new[] { string.Join("\t", row) }, File.ReadAllLines("log.txt"));
    form.Close();
  }

  [Fact]
  public void TheLogIsReadBackAndDeleteRewritesIt() {
    string[] log = {
      "2026-01-02 10:00:00\t0:10:00\t0.50\t1,000\t100\tMy ISP",
      "2026-01-03 11:00:00\t1:00:00\t3.00\t2,000\t200\tMy ISP",
      "2026-01-04 12:00:00\t0:05:00\t0.25\t3,000\t300\tOther ISP"
    };
    FORM_NETTIMESAVER form = OpenWindow(log);
    Assert.Equal(log, Rows(form).Select(row => string.Join("\t", row)));

    // Selecting the middle row and deleting it must rewrite the file with the other two lines in
    // order.
    Get<ListView>(form, "LVIEW_LOGS").Items[1].Selected = true;
    Get<Button>(form, "BUTT_DELETE").PerformClick();
    Assert.Equal(new[] { log[0], log[2] }, File.ReadAllLines("log.txt"));

    Get<Button>(form, "BUTT_DELETE_ALL").PerformClick();
    Assert.Empty(Rows(form));
    Assert.Empty(File.ReadAllLines("log.txt"));
    form.Close();
  }

  [Fact]
  public void HeaderClicksSortDurationsAndNumbersByValueAndReverse() {
    // As text, "10:00:00" would sort before "2:05:30" and "1,234" before "999"; by value B's
    // duration is smaller and A's received count is smaller, so the first click on each column
    // gives "BA" and then "AB", and the second click reverses it.
    FORM_NETTIMESAVER form = OpenWindow(
      "2026-01-02 10:00:00\t10:00:00\t1.00\t999\t1\tA",
      "2026-01-03 10:00:00\t2:05:30\t1.00\t1,234\t1\tB");
    // Called by reflection to raise ColumnClick the way a header click does.
    MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", PRIVATE);
    ListView list = Get<ListView>(form, "LVIEW_LOGS");
    Func<string> order = () => string.Concat(Rows(form).Select(row => row[5]));

    click.Invoke(list, new object[] { new ColumnClickEventArgs(1) });
    Assert.Equal("BA", order());
    click.Invoke(list, new object[] { new ColumnClickEventArgs(1) });
    Assert.Equal("AB", order());
    click.Invoke(list, new object[] { new ColumnClickEventArgs(3) });
    Assert.Equal("AB", order());
    click.Invoke(list, new object[] { new ColumnClickEventArgs(3) });
    Assert.Equal("BA", order());
    form.Close();
  }

  [Fact]
  public void TheAboutDialogShowsBothTabsFilled() {
    using (FORM_ABOUT about = new FORM_ABOUT()) {
      Assert.Equal("About NetTimeSaver", about.Text);
      // Each name must match exactly one control anywhere in the dialog, found recursively, and
      // its text must not be empty.
      foreach (string name in new[] { "TAB_MAIN_NETTIMESAVR", "LABEL_NETTIMESAVER_ABOUT", "LLABLE_NETTIMESAVER_SITE", "TAB_MAIN_COPYRIGHTS", "LABEL_COPYRIGHTS_2", "LABEL_COPYRIGHTS_5" })
        Assert.NotEmpty(about.Controls.Find(name, true).Single().Text);
    }
  }
}
