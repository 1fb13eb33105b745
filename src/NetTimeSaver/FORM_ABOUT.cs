/*
 * Shows an About dialog with two tabs: one holds the program's description, a read-only e-mail box
 * and a site link, the other holds credit text and four logo pictures. Clicking the link or a logo
 * passes a web address to Process.Start, which opens it with the system's default handler, and the
 * Close button closes the form. InitializeComponent takes layout and text from the form's resource
 * file, and the constructor must call it before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using NetTimeSaver.Properties;

namespace NetTimeSaver {
  public class FORM_ABOUT : Form {

    private IContainer components;
    private TabControl TAB_MAIN;
    private TabPage TAB_MAIN_NETTIMESAVR;
    private TabPage TAB_MAIN_COPYRIGHTS;
    private Button BUTT_CLOSE;
    private Label LABEL_NETTIMESAVER_ABOUT;
    private TextBox TBOX_NETTIMESAVER_EMAIL;
    private LinkLabel LLABLE_NETTIMESAVER_SITE;
    private Label LABEL_COPYRIGHTS_1;
    private PictureBox PBOX_COPYRIGHTS_1;
    private PictureBox PBOX_COPYRIGHTS_3;
    private PictureBox PBOX_COPYRIGHTS_4;
    private PictureBox PBOX_COPYRIGHTS_2;
    private Label LABEL_COPYRIGHTS_2;
    private Label LABEL_COPYRIGHTS_5;
    private Label LABEL_COPYRIGHTS_4;
    private Label LABEL_COPYRIGHTS_3;
    private ToolTip TTIP_LOGOS;

    public FORM_ABOUT() {
      InitializeComponent();
    }

    private void BUTT_CLOSE_Click(object sender, EventArgs e) {
      this.Close();
    }

    private void LLABLE_NETTIMESAVER_SITE_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      System.Diagnostics.Process.Start("http://nettimesaver.example");
    }

    private void PBOX_COPYRIGHTS_1_Click(object sender, EventArgs e) {
      Process.Start("http://www.innosetup.com");
    }

    private void PBOX_COPYRIGHTS_2_Click(object sender, EventArgs e) {
      Process.Start("http://www.freeiconsweb.com");
    }

    private void PBOX_COPYRIGHTS_3_Click(object sender, EventArgs e) {
      Process.Start("http://www.iconcool.com");
    }

    private void PBOX_COPYRIGHTS_4_Click(object sender, EventArgs e) {
      Process.Start("http://www.icongalore.com");
    }

    /// <summary>
    /// The tooltip is created with components as its container, so disposing components here also
    /// releases the tooltip.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && this.components != null) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FORM_ABOUT));
      this.TAB_MAIN = new TabControl();
      this.TAB_MAIN_NETTIMESAVR = new TabPage();
      this.LLABLE_NETTIMESAVER_SITE = new LinkLabel();
      this.TBOX_NETTIMESAVER_EMAIL = new TextBox();
      this.LABEL_NETTIMESAVER_ABOUT = new Label();
      this.TAB_MAIN_COPYRIGHTS = new TabPage();
      this.LABEL_COPYRIGHTS_5 = new Label();
      this.LABEL_COPYRIGHTS_4 = new Label();
      this.LABEL_COPYRIGHTS_3 = new Label();
      this.LABEL_COPYRIGHTS_2 = new Label();
      this.PBOX_COPYRIGHTS_2 = new PictureBox();
      this.PBOX_COPYRIGHTS_4 = new PictureBox();
      this.PBOX_COPYRIGHTS_3 = new PictureBox();
      this.PBOX_COPYRIGHTS_1 = new PictureBox();
      this.LABEL_COPYRIGHTS_1 = new Label();
      this.BUTT_CLOSE = new Button();
      this.TTIP_LOGOS = new ToolTip(this.components);
      this.TAB_MAIN.SuspendLayout();
      this.TAB_MAIN_NETTIMESAVR.SuspendLayout();
      this.TAB_MAIN_COPYRIGHTS.SuspendLayout();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_2)).BeginInit();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_4)).BeginInit();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_3)).BeginInit();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_1)).BeginInit();
      this.SuspendLayout();
      // 
      // TAB_MAIN
      // 
      resources.ApplyResources(this.TAB_MAIN, "TAB_MAIN");
      this.TAB_MAIN.Controls.Add(this.TAB_MAIN_NETTIMESAVR);
      this.TAB_MAIN.Controls.Add(this.TAB_MAIN_COPYRIGHTS);
      this.TAB_MAIN.Multiline = true;
      this.TAB_MAIN.Name = "TAB_MAIN";
      this.TAB_MAIN.SelectedIndex = 0;
      // 
      // TAB_MAIN_NETTIMESAVR
      // 
      resources.ApplyResources(this.TAB_MAIN_NETTIMESAVR, "TAB_MAIN_NETTIMESAVR");
      this.TAB_MAIN_NETTIMESAVR.BackgroundImage = global::NetTimeSaver.Properties.Resources.NetTimeSaver_Transparent;
      this.TAB_MAIN_NETTIMESAVR.BorderStyle = BorderStyle.Fixed3D;
      this.TAB_MAIN_NETTIMESAVR.Controls.Add(this.LLABLE_NETTIMESAVER_SITE);
      this.TAB_MAIN_NETTIMESAVR.Controls.Add(this.TBOX_NETTIMESAVER_EMAIL);
      this.TAB_MAIN_NETTIMESAVR.Controls.Add(this.LABEL_NETTIMESAVER_ABOUT);
      this.TAB_MAIN_NETTIMESAVR.Name = "TAB_MAIN_NETTIMESAVR";
      this.TAB_MAIN_NETTIMESAVR.UseVisualStyleBackColor = true;
      // 
      // LLABLE_NETTIMESAVER_SITE
      // 
      resources.ApplyResources(this.LLABLE_NETTIMESAVER_SITE, "LLABLE_NETTIMESAVER_SITE");
      this.LLABLE_NETTIMESAVER_SITE.BorderStyle = BorderStyle.Fixed3D;
      this.LLABLE_NETTIMESAVER_SITE.Cursor = Cursors.Hand;
      this.LLABLE_NETTIMESAVER_SITE.LinkBehavior = LinkBehavior.NeverUnderline;
      this.LLABLE_NETTIMESAVER_SITE.Name = "LLABLE_NETTIMESAVER_SITE";
      this.LLABLE_NETTIMESAVER_SITE.TabStop = true;
      this.LLABLE_NETTIMESAVER_SITE.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LLABLE_NETTIMESAVER_SITE_LinkClicked);
      // 
      // TBOX_NETTIMESAVER_EMAIL
      // 
      this.TBOX_NETTIMESAVER_EMAIL.BackColor = SystemColors.Window;
      resources.ApplyResources(this.TBOX_NETTIMESAVER_EMAIL, "TBOX_NETTIMESAVER_EMAIL");
      this.TBOX_NETTIMESAVER_EMAIL.Name = "TBOX_NETTIMESAVER_EMAIL";
      this.TBOX_NETTIMESAVER_EMAIL.ReadOnly = true;
      // 
      // LABEL_NETTIMESAVER_ABOUT
      // 
      resources.ApplyResources(this.LABEL_NETTIMESAVER_ABOUT, "LABEL_NETTIMESAVER_ABOUT");
      this.LABEL_NETTIMESAVER_ABOUT.Name = "LABEL_NETTIMESAVER_ABOUT";
      this.LABEL_NETTIMESAVER_ABOUT.UseMnemonic = false;
      // 
      // TAB_MAIN_COPYRIGHTS
      // 
      resources.ApplyResources(this.TAB_MAIN_COPYRIGHTS, "TAB_MAIN_COPYRIGHTS");
      this.TAB_MAIN_COPYRIGHTS.BackColor = Color.LemonChiffon;
      this.TAB_MAIN_COPYRIGHTS.BorderStyle = BorderStyle.Fixed3D;
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.LABEL_COPYRIGHTS_5);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.LABEL_COPYRIGHTS_4);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.LABEL_COPYRIGHTS_3);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.LABEL_COPYRIGHTS_2);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.PBOX_COPYRIGHTS_2);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.PBOX_COPYRIGHTS_4);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.PBOX_COPYRIGHTS_3);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.PBOX_COPYRIGHTS_1);
      this.TAB_MAIN_COPYRIGHTS.Controls.Add(this.LABEL_COPYRIGHTS_1);
      this.TAB_MAIN_COPYRIGHTS.Name = "TAB_MAIN_COPYRIGHTS";
      // 
      // LABEL_COPYRIGHTS_5
      // 
      resources.ApplyResources(this.LABEL_COPYRIGHTS_5, "LABEL_COPYRIGHTS_5");
      this.LABEL_COPYRIGHTS_5.Name = "LABEL_COPYRIGHTS_5";
      // 
      // LABEL_COPYRIGHTS_4
      // 
      resources.ApplyResources(this.LABEL_COPYRIGHTS_4, "LABEL_COPYRIGHTS_4");
      this.LABEL_COPYRIGHTS_4.Name = "LABEL_COPYRIGHTS_4";
      // 
      // LABEL_COPYRIGHTS_3
      // 
      resources.ApplyResources(this.LABEL_COPYRIGHTS_3, "LABEL_COPYRIGHTS_3");
      this.LABEL_COPYRIGHTS_3.Name = "LABEL_COPYRIGHTS_3";
      // 
      // LABEL_COPYRIGHTS_2
      // 
      resources.ApplyResources(this.LABEL_COPYRIGHTS_2, "LABEL_COPYRIGHTS_2");
      this.LABEL_COPYRIGHTS_2.Name = "LABEL_COPYRIGHTS_2";
      // 
      // PBOX_COPYRIGHTS_2
      // 
      this.PBOX_COPYRIGHTS_2.BorderStyle = BorderStyle.Fixed3D;
      this.PBOX_COPYRIGHTS_2.Cursor = Cursors.Hand;
      this.PBOX_COPYRIGHTS_2.Image = global::NetTimeSaver.Properties.Resources.FreeIconsWeb;
      resources.ApplyResources(this.PBOX_COPYRIGHTS_2, "PBOX_COPYRIGHTS_2");
      this.PBOX_COPYRIGHTS_2.Name = "PBOX_COPYRIGHTS_2";
      this.PBOX_COPYRIGHTS_2.TabStop = false;
      this.TTIP_LOGOS.SetToolTip(this.PBOX_COPYRIGHTS_2, resources.GetString("PBOX_COPYRIGHTS_2.ToolTip"));
      this.PBOX_COPYRIGHTS_2.Click += new EventHandler(this.PBOX_COPYRIGHTS_2_Click);
      // 
      // PBOX_COPYRIGHTS_4
      // 
      this.PBOX_COPYRIGHTS_4.BorderStyle = BorderStyle.Fixed3D;
      this.PBOX_COPYRIGHTS_4.Cursor = Cursors.Hand;
      this.PBOX_COPYRIGHTS_4.Image = global::NetTimeSaver.Properties.Resources.IconGalore;
      resources.ApplyResources(this.PBOX_COPYRIGHTS_4, "PBOX_COPYRIGHTS_4");
      this.PBOX_COPYRIGHTS_4.Name = "PBOX_COPYRIGHTS_4";
      this.PBOX_COPYRIGHTS_4.TabStop = false;
      this.TTIP_LOGOS.SetToolTip(this.PBOX_COPYRIGHTS_4, resources.GetString("PBOX_COPYRIGHTS_4.ToolTip"));
      this.PBOX_COPYRIGHTS_4.Click += new EventHandler(this.PBOX_COPYRIGHTS_4_Click);
      // 
      // PBOX_COPYRIGHTS_3
      // 
      this.PBOX_COPYRIGHTS_3.BorderStyle = BorderStyle.Fixed3D;
      this.PBOX_COPYRIGHTS_3.Cursor = Cursors.Hand;
      this.PBOX_COPYRIGHTS_3.Image = global::NetTimeSaver.Properties.Resources.IconCool_Studio;
      resources.ApplyResources(this.PBOX_COPYRIGHTS_3, "PBOX_COPYRIGHTS_3");
      this.PBOX_COPYRIGHTS_3.Name = "PBOX_COPYRIGHTS_3";
      this.PBOX_COPYRIGHTS_3.TabStop = false;
      this.TTIP_LOGOS.SetToolTip(this.PBOX_COPYRIGHTS_3, resources.GetString("PBOX_COPYRIGHTS_3.ToolTip"));
      this.PBOX_COPYRIGHTS_3.Click += new EventHandler(this.PBOX_COPYRIGHTS_3_Click);
      // 
      // PBOX_COPYRIGHTS_1
      // 
      this.PBOX_COPYRIGHTS_1.BorderStyle = BorderStyle.Fixed3D;
      this.PBOX_COPYRIGHTS_1.Cursor = Cursors.Hand;
      this.PBOX_COPYRIGHTS_1.Image = global::NetTimeSaver.Properties.Resources.Inno_Setup;
      resources.ApplyResources(this.PBOX_COPYRIGHTS_1, "PBOX_COPYRIGHTS_1");
      this.PBOX_COPYRIGHTS_1.Name = "PBOX_COPYRIGHTS_1";
      this.PBOX_COPYRIGHTS_1.TabStop = false;
      this.TTIP_LOGOS.SetToolTip(this.PBOX_COPYRIGHTS_1, resources.GetString("PBOX_COPYRIGHTS_1.ToolTip"));
      this.PBOX_COPYRIGHTS_1.Click += new EventHandler(this.PBOX_COPYRIGHTS_1_Click);
      // 
      // LABEL_COPYRIGHTS_1
      // 
      resources.ApplyResources(this.LABEL_COPYRIGHTS_1, "LABEL_COPYRIGHTS_1");
      this.LABEL_COPYRIGHTS_1.Name = "LABEL_COPYRIGHTS_1";
      // 
      // BUTT_CLOSE
      // 
      resources.ApplyResources(this.BUTT_CLOSE, "BUTT_CLOSE");
      this.BUTT_CLOSE.Name = "BUTT_CLOSE";
      this.BUTT_CLOSE.UseVisualStyleBackColor = true;
      this.BUTT_CLOSE.Click += new EventHandler(this.BUTT_CLOSE_Click);
      // 
      // TTIP_LOGOS
      // 
      this.TTIP_LOGOS.AutoPopDelay = 30000;
      this.TTIP_LOGOS.ForeColor = SystemColors.HotTrack;
      this.TTIP_LOGOS.InitialDelay = 1;
      this.TTIP_LOGOS.ReshowDelay = 1;
      this.TTIP_LOGOS.StripAmpersands = true;
      // 
      // FORM_ABOUT
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.Controls.Add(this.BUTT_CLOSE);
      this.Controls.Add(this.TAB_MAIN);
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FORM_ABOUT";
      this.ShowInTaskbar = false;
      this.TAB_MAIN.ResumeLayout(false);
      this.TAB_MAIN_NETTIMESAVR.ResumeLayout(false);
      this.TAB_MAIN_NETTIMESAVR.PerformLayout();
      this.TAB_MAIN_COPYRIGHTS.ResumeLayout(false);
      this.TAB_MAIN_COPYRIGHTS.PerformLayout();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_2)).EndInit();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_4)).EndInit();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_3)).EndInit();
      ((ISupportInitialize)(this.PBOX_COPYRIGHTS_1)).EndInit();
      this.ResumeLayout(false);

    }

  }

}
