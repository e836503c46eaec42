/*
 * A Windows Forms window keeps a list of search keywords and shows, for the current one, the links
 * stored for it, all held in one DataSet saved as XML next to the program. The constructor builds
 * the tables and loads the saved file. It restores the chosen answer count and current keyword,
 * then hands the "list" and "history" tables to the searcher object. GO and Refresh start the
 * searcher on the current keyword; each report it sends to ReadingURL stores the keyword's count,
 * rewrites the file and rebuilds the link grid and a per-keyword text file. Settings go through
 * the two dbValue overloads, which read and upsert rows of the "setting" table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using sTools;
using System.IO;
using System.Diagnostics.Contracts;

namespace googlescan {
    public class fGoogleScan : System.Windows.Forms.Form {
        private System.Windows.Forms.ToolStripButton bAbout;
        private System.Windows.Forms.ToolStripDropDownButton bCount;
        private System.Windows.Forms.ToolStripMenuItem bCount10;
        private System.Windows.Forms.ToolStripMenuItem bCount100;
        private System.Windows.Forms.ToolStripMenuItem bCount50;
        private System.Windows.Forms.ToolStripMenuItem bCountall;
        private System.Windows.Forms.ToolStripButton bMainGO;
        private System.Windows.Forms.ToolStripButton bRefresh;
        private System.Windows.Forms.ToolStripButton bStop;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Number of sites to read; 0 stands for "All", as set by checkMenu.
        /// </summary>
        private int CountAnswer = 0;
        /// <summary>
        /// Name of the keyword row shown on the right, or "" when there is none; it is kept in the
        /// "CurrentKeyword" setting.
        /// </summary>
        private string CurrentKeyword;
        private System.Windows.Forms.DataGridViewLinkColumn dgcLink;
        private System.Windows.Forms.DataGridView dgView;
        private cSearcherGoogle google;
        /// <summary>
        /// Holds the tables "setting", "history", "list" and "file", and is written whole to
        /// nameHistory with WriteXml.
        /// </summary>
        private System.Data.DataSet history;
        private System.Windows.Forms.Label lHistory;
        /// <summary>
        /// Same DataTable object as history.Tables["history"], kept so it can be passed to the
        /// searcher.
        /// </summary>
        private System.Data.DataTable listHistory;
        public System.Windows.Forms.ColumnHeader listQuestions;
        /// <summary>
        /// Same DataTable object as history.Tables["list"]; each row is one link tied to a keyword
        /// by IDkeyword.
        /// </summary>
        private System.Data.DataTable listSite;

        private System.Windows.Forms.ToolStripLabel lMainKeyword;
        private System.Windows.Forms.Label lSite;
        private System.Windows.Forms.ListView lvHistory;
        private System.Windows.Forms.ToolStripLabel MyLink;
        /// <summary>
        /// Full path of the XML file that holds the DataSet.
        /// </summary>
        private string nameHistory;
        private System.Windows.Forms.Panel pLeft;
        private System.Windows.Forms.Panel plHistory;
        private System.Windows.Forms.Panel pRight;
        private System.Windows.Forms.Panel pSite;
        private System.Windows.Forms.Splitter spl;
        private System.Windows.Forms.StatusStrip stStatus;
        private System.Windows.Forms.ToolStripTextBox tbMainQuery;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton tsAddHistory;
        private System.Windows.Forms.ToolStripButton tsAddHistoryTop;
        private System.Windows.Forms.ToolStripButton tsDelHistory;
        private System.Windows.Forms.ToolStrip tsHistory;
        private System.Windows.Forms.ToolStrip tsMain;

        public fGoogleScan()
        {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
            InitializeComponent();
            // The folder must exist before InitTable runs, because InitTable ends in fillLink,
            // which writes a text file into it.
            if (!System.IO.Directory.Exists(Application.StartupPath + "\\google")) {
                Directory.CreateDirectory(Application.StartupPath + "\\google");
            }
            // InitTable creates history, listSite and listHistory, so it must come before
            // fillHistory and before the searcher is built.
            InitTable();
            this.listQuestions = new System.Windows.Forms.ColumnHeader("Questions");
            // Integer arithmetic: a 200-pixel list gives (200 - 10) / 5 * 4 = 38 * 4 = 152.
            this.listQuestions.Width = (this.lvHistory.Width - 10) / 5 * 4;
            this.listQuestions.Text = "Questions";
            fillHistory();
            // The searcher gets the two tables by ref, so it works on the same rows this form
            // displays and saves.
            google = new cSearcherGoogle(ref listSite, ref listHistory);
            google.OnReadingURL += new ReadURL(ReadingURL);
        }

        private void bAbout_Click(object sender, System.EventArgs e)
        {
            new CalmeDex().ShowDialog();
        }

        private void bCount_DropDownItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // The clicked text is one of "10", "50", "100" or "All", and checkMenu turns it into
            // CountAnswer.
            checkMenu(0, e.ClickedItem.Text);
        }

        private void bMainGO_Click(object sender, System.EventArgs e)
        {
            int id = 0;
            // Doubling quotes keeps a keyword such as O'Neil a valid literal in the filter
            // expression. The Refresh button also runs this handler.
            DataRow[] drs = history.Tables["history"].Select("Name = '" + filterText(this.CurrentKeyword) + "'", "Name ASC");
            // When the current keyword has no row, nothing is started.
            if (drs.Length != 0) {
                id = Convert.ToInt32(drs[0]["ID"].ToString());
                // The searcher receives the row's ID so its results can be tied to this keyword.
                this.google.Load(this.CurrentKeyword, id, this.CountAnswer);
                history.WriteXml(this.nameHistory);
            }
        }

        private void bStop_Click(object sender, System.EventArgs e)
        {
            google.Stop();
        }

        /// <summary>
        /// With what == 0, the button text, check marks and CountAnswer follow the given name; any
        /// other value only syncs the stored setting.
        /// </summary>
        private void checkMenu(int what, string name)
        {
            if (what==0) {
                this.bCount.Text = name;
                this.bCount.ToolTipText = "Read first " + name + " sites";
                foreach (ToolStripMenuItem menu in this.bCount.DropDownItems) {
                    if (name == menu.Text) {
                        menu.CheckState = CheckState.Checked;
                    }
                    else {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                // "All" maps to 0; any other text must be a whole number or Convert.ToInt32
                // throws.
                if (this.bCount.Text == "All") {
                    this.CountAnswer = 0;
                }
                else {
                    this.CountAnswer = Convert.ToInt32(this.bCount.Text);
                }
            }
            // The setting is rewritten only when it differs, which avoids a file write. When no
            // setting row exists yet, one is created holding "0".
            if (this.dbValue("CountAnswer") != "") {
                if (this.CountAnswer != Convert.ToInt32(this.dbValue("CountAnswer"))) {
                    this.dbValue("CountAnswer", this.CountAnswer.ToString());
                }
            }
            else {
                this.dbValue("CountAnswer", "0");
            }
        }

        /// <summary>
        /// Returns "" when the setting has no row, so callers treat "" as unset.
        /// </summary>
        private string dbValue(string name)
        {
            DataRow[] drs = history.Tables["setting"].Select("Name = '" + name + "'");
            string str = "";
            if (drs.Length > 0) {
                str = drs[0]["Value"].ToString();
            }
            return str;
        }

        /// <summary>
        /// Updates the row if the name exists and adds it otherwise, saves the file, then reads the
        /// value back. Callers can therefore store and assign in one statement, as with
        /// CurrentKeyword = dbValue("CurrentKeyword", text).
        /// </summary>
        private string dbValue(string name, string val)
        {
            DataRow[] drs = history.Tables["setting"].Select("Name = '" + name + "'");
            DataRow dr;
            if (drs.Length == 0) {
                dr = history.Tables["setting"].NewRow();
                dr["Name"] = name;
                dr["Value"] = val;
                history.Tables["setting"].Rows.Add(dr);
            }
            else {
                drs[0]["Value"] = val;
            }
            history.WriteXml(nameHistory);
            return dbValue(name);
        }

        /// <summary>
        /// Prepares a value for a quoted DataTable.Select literal by doubling single quotes, e.g.
        /// it's becomes it''s; null gives "".
        /// </summary>
        private static string filterText(string value)
        {
            if (value == null) {
                return "";
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Walks the text one character at a time. It drops everything from &lt; to &gt;, drops
        /// entities from &amp; to ;, and drops newlines and tabs. Double quotes become single
        /// quotes. Example: a&lt;b&gt;c&amp;amp;d"e gives acd'e. An unclosed &lt; or &amp; drops
        /// the rest of the text; carriage returns are kept.
        /// </summary>
        public string deletecontrol(string text)
        {
            string str = "";
            bool inTag = false;
            bool inEntity = false;
            int i = 0;
            while (i < text.Length) {
                if (inTag) {
                    if (text.Substring(i, 1) == ">") {
                        inTag = false;
                    }
                }
                else {
                    if (text.Substring(i, 1) == "<") {
                        inTag = true;
                    }
                    else {
                        if (inEntity) {
                            if (text.Substring(i, 1) == ";") {
                                inEntity = false;
                            }
                        }
                        else {
                            if (text.Substring(i, 1) == "&") {
                                inEntity = true;
                            }
                            else {
                                if (text.Substring(i, 1) != "\n" && text.Substring(i, 1) != "\t") {
                                    if (text.Substring(i, 1) == "\"") {
                                        str = str + "'";
                                    }
                                    else {
                                        str = str + text.Substring(i, 1);
                                    }
                                }
                            }
                        }
                    }
                }
                i++;
            }
            return str;
        }

        protected override void Dispose(bool disposing)
        {
		//
		// Clean up any resources being used.
		//
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the keyword list sorted by name, with the answer count as a subitem, then syncs
        /// the labels and link grid to CurrentKeyword.
        /// </summary>
        private void fillHistory()
        {
            DataRow[] drs = history.Tables["history"].Select("", "Name ASC");
            this.lvHistory.Items.Clear();
            ListViewItem item;
            foreach (DataRow dr in drs) {
                item = new ListViewItem();
                item.Text = dr["Name"].ToString();
                item.SubItems.Add(dr["CountAnswer"].ToString());
                this.lvHistory.Items.Add(item);
            }
            this.lSite.Text = this.CurrentKeyword;
            this.tbMainQuery.Text = this.CurrentKeyword;
            fillLink();
        }

        /// <summary>
        /// A keyword with no row is passed on as 0; IDs start at 1, so 0 never matches a real
        /// keyword.
        /// </summary>
        private void fillLink()
        {
            DataRow[] drs = history.Tables["history"].Select("Name = '" + filterText(this.CurrentKeyword) + "'");
            if (drs.Length == 0) {
                fillLink(0);
            }
            else {
                fillLink(Convert.ToInt32(drs[0]["ID"].ToString()));
            }
        }

        /// <summary>
        /// Fills the grid and a text file named after the keyword with the same links in the same
        /// order.
        /// </summary>
        private void fillLink(int idQuestion)
        {
            DataRow[] drs;
            // Tags and entities are stripped and ":" becomes "_p_", so a keyword a:b?c gives the
            // file name a_p_b_c.
            string fileName = deletecontrol(this.CurrentKeyword).Replace(":", "_p_");
            // Any other character that a file name cannot hold, and the backslash, becomes "_".
            foreach (char c in new string(Path.GetInvalidFileNameChars()) + "\\") {
                fileName = fileName.Replace(c, '_');
            }
            // The StreamWriter overwrites any earlier file for this keyword on each call.
            StreamWriter sw = new StreamWriter(Application.StartupPath + "\\google\\" + fileName + ".txt");
            dgView.Rows.Clear();
            // ID 0 selects every row in "list", across all keywords.
            if (idQuestion == 0) {
                drs = history.Tables["list"].Select("");
            }
            else {
                drs = history.Tables["list"].Select("IDkeyword = " + idQuestion.ToString());
            }
            int iRow;
            foreach (DataRow dr in drs) {
                iRow = dgView.Rows.Add();
                dgView.Rows[iRow].Cells["dgcLink"].Value = dr["Name"].ToString();
                sw.WriteLine(dr["Name"].ToString());
            }
            sw.Close();
        }

        /// <summary>
        /// Designer layout. Refresh shares the GO handler, both add buttons share
        /// tsAddHistoryTop_Click, and a click on the form itself runs MyLink_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fGoogleScan));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.bAbout = new System.Windows.Forms.ToolStripButton();
            this.MyLink = new System.Windows.Forms.ToolStripLabel();
            this.lMainKeyword = new System.Windows.Forms.ToolStripLabel();
            this.tbMainQuery = new System.Windows.Forms.ToolStripTextBox();
            this.tsAddHistoryTop = new System.Windows.Forms.ToolStripButton();
            this.stStatus = new System.Windows.Forms.StatusStrip();
            this.pLeft = new System.Windows.Forms.Panel();
            this.lvHistory = new System.Windows.Forms.ListView();
            this.tsHistory = new System.Windows.Forms.ToolStrip();
            this.bMainGO = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.bStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.bRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.bCount = new System.Windows.Forms.ToolStripDropDownButton();
            this.bCount10 = new System.Windows.Forms.ToolStripMenuItem();
            this.bCount50 = new System.Windows.Forms.ToolStripMenuItem();
            this.bCount100 = new System.Windows.Forms.ToolStripMenuItem();
            this.bCountall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddHistory = new System.Windows.Forms.ToolStripButton();
            this.tsDelHistory = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.plHistory = new System.Windows.Forms.Panel();
            this.lHistory = new System.Windows.Forms.Label();
            this.spl = new System.Windows.Forms.Splitter();
            this.pRight = new System.Windows.Forms.Panel();
            this.dgView = new System.Windows.Forms.DataGridView();
            this.dgcLink = new System.Windows.Forms.DataGridViewLinkColumn();
            this.pSite = new System.Windows.Forms.Panel();
            this.lSite = new System.Windows.Forms.Label();
            this.tsMain.SuspendLayout();
            this.pLeft.SuspendLayout();
            this.tsHistory.SuspendLayout();
            this.plHistory.SuspendLayout();
            this.pRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgView)).BeginInit();
            this.pSite.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bAbout,
            this.MyLink,
            this.lMainKeyword,
            this.tbMainQuery,
            this.tsAddHistoryTop});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(722, 25);
            this.tsMain.TabIndex = 4;
            // 
            // bAbout
            // 
            this.bAbout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.bAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bAbout.Image = ((System.Drawing.Image)(resources.GetObject("bAbout.Image")));
            this.bAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bAbout.Name = "bAbout";
            this.bAbout.Size = new System.Drawing.Size(23, 22);
            this.bAbout.Text = "About";
            this.bAbout.Click += new System.EventHandler(this.bAbout_Click);
            // 
            // MyLink
            // 
            this.MyLink.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.MyLink.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.MyLink.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.MyLink.IsLink = true;
            this.MyLink.Name = "MyLink";
            this.MyLink.Size = new System.Drawing.Size(120, 22);
            this.MyLink.Text = "CalmeDex.com";
            this.MyLink.ToolTipText = "CalmeDex.com";
            this.MyLink.Click += new System.EventHandler(this.MyLink_Click);
            // 
            // lMainKeyword
            // 
            this.lMainKeyword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lMainKeyword.Name = "lMainKeyword";
            this.lMainKeyword.Size = new System.Drawing.Size(59, 22);
            this.lMainKeyword.Text = "Keyword:";
            // 
            // tbMainQuery
            // 
            this.tbMainQuery.Name = "tbMainQuery";
            this.tbMainQuery.Size = new System.Drawing.Size(150, 25);
            this.tbMainQuery.TextBox.MinimumSize = new System.Drawing.Size(150, 0);
            this.tbMainQuery.Text = "calmedex.com";
            this.tbMainQuery.ToolTipText = "Keyword";
            // 
            // tsAddHistoryTop
            // 
            this.tsAddHistoryTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAddHistoryTop.Image = ((System.Drawing.Image)(resources.GetObject("tsAddHistoryTop.Image")));
            this.tsAddHistoryTop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAddHistoryTop.Name = "tsAddHistoryTop";
            this.tsAddHistoryTop.Size = new System.Drawing.Size(23, 22);
            this.tsAddHistoryTop.Text = "Stop";
            this.tsAddHistoryTop.ToolTipText = "Add";
            this.tsAddHistoryTop.Click += new System.EventHandler(this.tsAddHistoryTop_Click);
            // 
            // stStatus
            // 
            this.stStatus.Location = new System.Drawing.Point(0, 434);
            this.stStatus.Name = "stStatus";
            this.stStatus.Size = new System.Drawing.Size(722, 22);
            this.stStatus.TabIndex = 5;
            // 
            // pLeft
            // 
            this.pLeft.Controls.Add(this.lvHistory);
            this.pLeft.Controls.Add(this.tsHistory);
            this.pLeft.Controls.Add(this.plHistory);
            this.pLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pLeft.Location = new System.Drawing.Point(0, 25);
            this.pLeft.Name = "pLeft";
            this.pLeft.Size = new System.Drawing.Size(236, 409);
            this.pLeft.TabIndex = 6;
            // 
            // lvHistory
            // 
            this.lvHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvHistory.Location = new System.Drawing.Point(0, 19);
            this.lvHistory.Name = "lvHistory";
            this.lvHistory.Size = new System.Drawing.Size(200, 390);
            this.lvHistory.TabIndex = 2;
            this.lvHistory.UseCompatibleStateImageBehavior = false;
            this.lvHistory.View = System.Windows.Forms.View.List;
            this.lvHistory.SelectedIndexChanged += new System.EventHandler(this.lvHistory_SelectedIndexChanged);
            // 
            // tsHistory
            // 
            this.tsHistory.Dock = System.Windows.Forms.DockStyle.Right;
            this.tsHistory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bMainGO,
            this.toolStripSeparator5,
            this.bStop,
            this.toolStripSeparator8,
            this.bRefresh,
            this.toolStripSeparator6,
            this.bCount,
            this.toolStripSeparator4,
            this.toolStripSeparator7,
            this.tsAddHistory,
            this.tsDelHistory,
            this.toolStripSeparator1});
            this.tsHistory.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.tsHistory.Location = new System.Drawing.Point(200, 19);
            this.tsHistory.Name = "tsHistory";
            this.tsHistory.Size = new System.Drawing.Size(36, 390);
            this.tsHistory.TabIndex = 1;
            this.tsHistory.Text = "toolStrip1";
            // 
            // bMainGO
            // 
            this.bMainGO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bMainGO.Image = ((System.Drawing.Image)(resources.GetObject("bMainGO.Image")));
            this.bMainGO.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bMainGO.Name = "bMainGO";
            this.bMainGO.Size = new System.Drawing.Size(33, 20);
            this.bMainGO.Text = "GO";
            this.bMainGO.Click += new System.EventHandler(this.bMainGO_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(33, 6);
            // 
            // bStop
            // 
            this.bStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bStop.Image = ((System.Drawing.Image)(resources.GetObject("bStop.Image")));
            this.bStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bStop.Name = "bStop";
            this.bStop.Size = new System.Drawing.Size(33, 20);
            this.bStop.Text = "Stop";
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(33, 6);
            // 
            // bRefresh
            // 
            this.bRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bRefresh.Image = ((System.Drawing.Image)(resources.GetObject("bRefresh.Image")));
            this.bRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(33, 20);
            this.bRefresh.Text = "Refresh";
            this.bRefresh.Click += new System.EventHandler(this.bMainGO_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(33, 6);
            // 
            // bCount
            // 
            this.bCount.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.bCount.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bCount10,
            this.bCount50,
            this.bCount100,
            this.bCountall});
            this.bCount.Image = ((System.Drawing.Image)(resources.GetObject("bCount.Image")));
            this.bCount.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bCount.Name = "bCount";
            this.bCount.Size = new System.Drawing.Size(33, 22);
            this.bCount.Text = "10";
            this.bCount.ToolTipText = "Read first 10 sites";
            this.bCount.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.bCount_DropDownItemClicked);
            // 
            // bCount10
            // 
            this.bCount10.Name = "bCount10";
            this.bCount10.Size = new System.Drawing.Size(97, 22);
            this.bCount10.Text = "10";
            this.bCount10.ToolTipText = "Download 10 sites";
            // 
            // bCount50
            // 
            this.bCount50.Name = "bCount50";
            this.bCount50.Size = new System.Drawing.Size(97, 22);
            this.bCount50.Text = "50";
            this.bCount50.ToolTipText = "Download 50 sites";
            // 
            // bCount100
            // 
            this.bCount100.Name = "bCount100";
            this.bCount100.Size = new System.Drawing.Size(97, 22);
            this.bCount100.Text = "100";
            this.bCount100.ToolTipText = "Download 100 sites";
            // 
            // bCountall
            // 
            this.bCountall.Name = "bCountall";
            this.bCountall.Size = new System.Drawing.Size(97, 22);
            this.bCountall.Text = "All";
            this.bCountall.ToolTipText = "Download all sites";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(33, 6);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(33, 6);
            // 
            // tsAddHistory
            // 
            this.tsAddHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAddHistory.Image = ((System.Drawing.Image)(resources.GetObject("tsAddHistory.Image")));
            this.tsAddHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAddHistory.Name = "tsAddHistory";
            this.tsAddHistory.Size = new System.Drawing.Size(33, 20);
            this.tsAddHistory.Text = "Stop";
            this.tsAddHistory.ToolTipText = "Add";
            this.tsAddHistory.Click += new System.EventHandler(this.tsAddHistoryTop_Click);
            // 
            // tsDelHistory
            // 
            this.tsDelHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDelHistory.Image = ((System.Drawing.Image)(resources.GetObject("tsDelHistory.Image")));
            this.tsDelHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDelHistory.Name = "tsDelHistory";
            this.tsDelHistory.Size = new System.Drawing.Size(33, 20);
            this.tsDelHistory.Text = "Stop";
            this.tsDelHistory.ToolTipText = "Remove";
            this.tsDelHistory.Click += new System.EventHandler(this.tsDelHistory_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(33, 6);
            // 
            // plHistory
            // 
            this.plHistory.Controls.Add(this.lHistory);
            this.plHistory.Dock = System.Windows.Forms.DockStyle.Top;
            this.plHistory.Location = new System.Drawing.Point(0, 0);
            this.plHistory.Name = "plHistory";
            this.plHistory.Size = new System.Drawing.Size(236, 19);
            this.plHistory.TabIndex = 0;
            // 
            // lHistory
            // 
            this.lHistory.AutoSize = true;
            this.lHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lHistory.Location = new System.Drawing.Point(0, 0);
            this.lHistory.Name = "lHistory";
            this.lHistory.Size = new System.Drawing.Size(97, 13);
            this.lHistory.TabIndex = 0;
            this.lHistory.Text = "History keyword";
            // 
            // spl
            // 
            this.spl.Location = new System.Drawing.Point(236, 25);
            this.spl.Name = "spl";
            this.spl.Size = new System.Drawing.Size(3, 409);
            this.spl.TabIndex = 7;
            this.spl.TabStop = false;
            // 
            // pRight
            // 
            this.pRight.Controls.Add(this.dgView);
            this.pRight.Controls.Add(this.pSite);
            this.pRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pRight.Location = new System.Drawing.Point(239, 25);
            this.pRight.Name = "pRight";
            this.pRight.Size = new System.Drawing.Size(483, 409);
            this.pRight.TabIndex = 8;
            // 
            // dgView
            // 
            this.dgView.AllowUserToAddRows = false;
            this.dgView.AllowUserToDeleteRows = false;
            this.dgView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgcLink});
            this.dgView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgView.Location = new System.Drawing.Point(0, 19);
            this.dgView.Name = "dgView";
            this.dgView.ReadOnly = true;
            this.dgView.Size = new System.Drawing.Size(483, 390);
            this.dgView.TabIndex = 1;
            // 
            // dgcLink
            // 
            this.dgcLink.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgcLink.HeaderText = "Link";
            this.dgcLink.Name = "dgcLink";
            this.dgcLink.ReadOnly = true;
            this.dgcLink.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgcLink.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // pSite
            // 
            this.pSite.Controls.Add(this.lSite);
            this.pSite.Dock = System.Windows.Forms.DockStyle.Top;
            this.pSite.Location = new System.Drawing.Point(0, 0);
            this.pSite.Name = "pSite";
            this.pSite.Size = new System.Drawing.Size(483, 19);
            this.pSite.TabIndex = 0;
            // 
            // lSite
            // 
            this.lSite.AutoSize = true;
            this.lSite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lSite.Location = new System.Drawing.Point(0, 0);
            this.lSite.Name = "lSite";
            this.lSite.Size = new System.Drawing.Size(97, 13);
            this.lSite.TabIndex = 0;
            this.lSite.Text = "CalmeDex.com";
            // 
            // fGoogleScan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(722, 456);
            this.Controls.Add(this.pRight);
            this.Controls.Add(this.spl);
            this.Controls.Add(this.pLeft);
            this.Controls.Add(this.stStatus);
            this.Controls.Add(this.tsMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fGoogleScan";
            this.Text = "GOOGLE scaner v 1.0";
            this.Click += new System.EventHandler(this.MyLink_Click);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pLeft.ResumeLayout(false);
            this.pLeft.PerformLayout();
            this.tsHistory.ResumeLayout(false);
            this.tsHistory.PerformLayout();
            this.plHistory.ResumeLayout(false);
            this.plHistory.PerformLayout();
            this.pRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgView)).EndInit();
            this.pSite.ResumeLayout(false);
            this.pSite.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitTable()
        {
            this.nameHistory = Application.StartupPath + "\\history.exec";
            this.history = new DataSet("History");
            this.history.Clear();
            DataTable dt = new DataTable("setting");
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            this.history.Tables.Add(dt);
            listHistory = new DataTable("history");
            // IDs count up from 1, which leaves 0 free to mean "no keyword" in fillLink.
            listHistory.Columns.Add("ID", Type.GetType("System.Int64"));
            listHistory.Columns["ID"].AutoIncrement = true;
            listHistory.Columns["ID"].AutoIncrementSeed = 1;
            listHistory.Columns["ID"].AutoIncrementStep = 1;
            listHistory.Columns.Add("Name");
            listHistory.Columns.Add("CountAnswer");
            this.history.Tables.Add(listHistory);
            listSite = new DataTable("list");
            listSite.Columns.Add("ID", Type.GetType("System.Int64"));
            listSite.Columns["ID"].AutoIncrement = true;
            listSite.Columns["ID"].AutoIncrementSeed = 1;
            listSite.Columns["ID"].AutoIncrementStep = 1;
            // Holds the "history" ID of the keyword the link belongs to.
            listSite.Columns.Add("IDkeyword", Type.GetType("System.Int64"));
            listSite.Columns.Add("Name");
            this.history.Tables.Add(listSite);
            dt = new DataTable("file");
            dt.Columns.Add("ID", Type.GetType("System.Int64"));
            dt.Columns["ID"].AutoIncrement = true;
            dt.Columns["ID"].AutoIncrementSeed = 1;
            dt.Columns["ID"].AutoIncrementStep = 1;
            dt.Columns.Add("IDsite", Type.GetType("System.Int64"));
            dt.Columns.Add("Name");
            this.history.Tables.Add(dt);
            // A file that cannot be read is deleted, and the program starts with empty tables.
            if (System.IO.File.Exists(this.nameHistory)) {
                try {
                    this.history.ReadXml(this.nameHistory);
                }
                catch (System.Exception) {
                    System.IO.File.Delete(this.nameHistory);
                }
            }
            // Writing at once makes sure the file exists and matches the schema set up above.
            this.history.WriteXml(this.nameHistory);
            if (this.dbValue("CountAnswer") == "") {
                this.CountAnswer = 0;
            }
            else {
                this.CountAnswer = Convert.ToInt32(this.dbValue("CountAnswer"));
            }
            if (this.dbValue("CurrentKeyword") == "") {
                this.CurrentKeyword = "";
            }
            else {
                this.CurrentKeyword = this.dbValue("CurrentKeyword");
            }
            // Passing the loaded count back through checkMenu makes the menu check mark match it.
            // A stored 0 is handed on as "All".
            checkMenu(0, CountAnswer == 0 ? "All" : CountAnswer.ToString());
            fillLink();
        }

        private void lvHistory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The event also fires when a selection is cleared, and re-picking the current keyword
            // needs no redraw; both cases are skipped.
            if (this.lvHistory.SelectedItems.Count != 0 && this.lvHistory.SelectedItems[0].Text != this.CurrentKeyword) {
                // The new keyword is saved as a setting before it is displayed.
                this.CurrentKeyword = this.dbValue("CurrentKeyword", this.lvHistory.SelectedItems[0].Text);
                this.lSite.Text = this.CurrentKeyword;
                this.tbMainQuery.Text = this.CurrentKeyword;
                fillLink();
            }
        }

        private void MyLink_Click(object sender, System.EventArgs e)
        {
            // Starting a Process with a web address as its file name opens that address outside
            // the program; the form's own Click event runs this too.
            Process pname = new Process();
            pname.StartInfo.FileName = "http://www.calmedex.com/utilityadvance";
            pname.Start();
        }

        /// <summary>
        /// Handler for the searcher's OnReadingURL. It stores the new answer count, saves, and
        /// redraws the links of the current keyword, which the user may have changed during the
        /// scan. The url argument is not used here.
        /// </summary>
        public void ReadingURL(int idQuestion, string url, int countAnswer)
        {
            // ID is an Int64 column, so the filter takes the number unquoted.
            DataRow[] dr = history.Tables["history"].Select("ID = " + idQuestion);
            if (dr.Length != 0) {
                dr[0]["CountAnswer"] = countAnswer.ToString();
            }
            // The file is written even when no row matched the ID.
            history.WriteXml(this.nameHistory);
            fillLink();
        }

        private void tsAddHistoryTop_Click(object sender, System.EventArgs e)
        {
            // An existing name resets its count to 0 rather than adding a second row. Names
            // therefore stay unique, which the drs[0] lookups elsewhere depend on.
            DataRow[] drs = history.Tables["history"].Select("Name = '" + filterText(this.tbMainQuery.Text) + "'");
            DataRow dr;
            if (drs.Length == 0) {
                dr = history.Tables["history"].NewRow();
                dr["Name"] = this.tbMainQuery.Text;
                dr["CountAnswer"] = 0;
                history.Tables["history"].Rows.Add(dr);
            }
            else {
                drs[0]["CountAnswer"] = 0;
            }
            history.WriteXml(nameHistory);
            // Only the first keyword added becomes current on its own, and is saved as a setting;
            // later additions leave the selection as it is.
            if (this.CurrentKeyword == "") {
                this.CurrentKeyword = this.dbValue("CurrentKeyword", this.tbMainQuery.Text);
            }
            fillHistory();
        }

        private void tsDelHistory_Click(object sender, System.EventArgs e)
        {
            // Removes the row of the current keyword, not of whatever the list has selected.
            DataRow[] drs = history.Tables["history"].Select("Name = '" + filterText(this.CurrentKeyword) + "'", "Name ASC");
            if (drs.Length != 0) {
                history.Tables["history"].Rows.Remove(drs[0]);
                // The alphabetically first remaining keyword becomes current, or "" when none
                // remain.
                drs = history.Tables["history"].Select("", "Name ASC");
                if (drs.Length == 0) {
                    this.CurrentKeyword = "";
                }
                else {
                    this.CurrentKeyword = drs[0]["Name"].ToString();
                }
                // The new current keyword is saved before the labels and lists are refreshed.
                this.dbValue("CurrentKeyword", this.CurrentKeyword);
                this.lSite.Text = this.CurrentKeyword;
                this.tbMainQuery.Text = this.CurrentKeyword;
                fillHistory();
            }
        }
    }
}
