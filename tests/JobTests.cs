/*
 * NUnit tests that run the scan window in this process and check both its controls and the files
 * it writes: history.exec, read back as an XML DataSet, and the per-keyword text files under
 * google. Each test starts with no history file and no google folder, opens a fresh window, and
 * works it by typing into the query box, clicking toolstrip items and selecting list rows. Clicks
 * run synchronously, so assertions follow straight after. Where something must happen while a
 * click is still running, it is queued first with BeginInvoke so it runs once that click pumps
 * messages.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using googlescan;

namespace googlescan.tests
{
	/// <summary>
	/// Drives the main window through its controls, against the stand-in engine (stubs/engine.py)
	/// reached through http_proxy. The program keeps its files beside this test program.
	/// </summary>
	[TestFixture]
	public class JobTests
	{
		/// <summary>
		/// -domain:None and -nothread keep the tests in this process on its main thread, so the
		/// forms share it and Application.StartupPath is this program's folder; -noresult writes no
		/// result file. The runner's exit code is returned.
		/// </summary>
		public static int Main()
		{
			return NUnit.ConsoleRunner.Runner.Main(new string[] {
				Assembly.GetExecutingAssembly().Location, "-domain:None", "-nothread", "-noresult" });
		}

		static string Dir=Application.StartupPath;
		static string HistoryFile=Path.Combine(Dir, "history.exec");
		fGoogleScan form;

		[SetUp]
		public void Clean()
		{
			// File.Delete does not throw for a missing file, so no existence check is needed; the
			// google folder is removed recursively with its link files.
			File.Delete(HistoryFile);
			if (Directory.Exists(Path.Combine(Dir, "google")))
				Directory.Delete(Path.Combine(Dir, "google"), true);
		}

		[TearDown]
		public void Close()
		{
			if (form!=null)
				form.Dispose();
			form=null;
		}

		void Open()
		{
			// Disposing the previous window first lets a second Open stand for a restart that must
			// rebuild everything from the files. DoEvents handles messages queued by Show before
			// the test goes on.
			Close();
			form=new fGoogleScan();
			form.Show();
			Application.DoEvents();
		}

		T Find<T>(string name) where T : Control
		{
			// Searches nested controls too; if no control has the name, [0] throws and the test
			// fails.
			return (T)form.Controls.Find(name, true)[0];
		}

		ToolStripItem Item(string strip, string name)
		{
			// Toolstrip items are not controls, so they are looked up by name in the strip's
			// Items.
			return Find<ToolStrip>(strip).Items[name];
		}

		ToolStripDropDownButton Count
		{
			get { return (ToolStripDropDownButton)Item("tsHistory", "bCount"); }
		}

		void Add(string keyword, string button)
		{
			Item("tsMain", "tbMainQuery").Text=keyword;
			// The top-add button sits on tsMain and the other add buttons on tsHistory; the
			// keyword always goes through the main query box.
			Item(button=="tsAddHistoryTop" ? "tsMain" : "tsHistory", button).PerformClick();
		}

		void Pick(string keyword)
		{
			// Selects the matching row and clears every other, so at most one keyword ends up
			// selected.
			foreach (ListViewItem item in Find<ListView>("lvHistory").Items)
				item.Selected=item.Text==keyword;
		}

		void Click(string name)
		{
			Item("tsHistory", name).PerformClick();
		}

		int GridRows
		{
			get { return Find<DataGridView>("dgView").Rows.Count; }
		}

		static DataSet Saved()
		{
			DataSet ds=new DataSet();
			ds.ReadXml(HistoryFile);
			return ds;
		}

		static string Setting(string name)
		{
			// Reads history.exec afresh each call, so it checks what was saved rather than the
			// form's memory; returns null when no setting has that Name.
			DataRow[] drs=Saved().Tables["setting"].Select("Name = '"+name+"'");
			return drs.Length==0 ? null : drs[0]["Value"].ToString();
		}

		static int SavedLinks()
		{
			DataTable list=Saved().Tables["list"];
			// No list table means no links were saved, counted as 0.
			return list==null ? 0 : list.Rows.Count;
		}

		[Test]
		public void OpenCreatesFilesAndRestoresCurrentKeyword()
		{
			Open();
			Assert.IsTrue(File.Exists(HistoryFile));
			Assert.IsTrue(Directory.Exists(Path.Combine(Dir, "google")));
			Add("garden", "tsAddHistoryTop");
			Add("fishing", "tsAddHistoryTop");
			Pick("fishing");
			Open();
			Assert.AreEqual("fishing", Find<Label>("lSite").Text);
			Assert.AreEqual("fishing", Item("tsMain", "tbMainQuery").Text);
			Assert.AreEqual(2, Find<ListView>("lvHistory").Items.Count);
		}

		[Test]
		public void AddKeywordTwiceKeepsOneRowAndResetsCount()
		{
			Open();
			Add("garden", "tsAddHistoryTop");
			// The engine answers garden with 12 links, stored as the row's CountAnswer.
			Click("bMainGO");
			Assert.AreEqual("12", Saved().Tables["history"].Rows[0]["CountAnswer"].ToString());
			Add("garden", "tsAddHistory");
			Assert.AreEqual(1, Find<ListView>("lvHistory").Items.Count);
			DataTable history=Saved().Tables["history"];
			Assert.AreEqual(1, history.Rows.Count);
			Assert.AreEqual("garden", history.Rows[0]["Name"]);
			Assert.AreEqual("0", history.Rows[0]["CountAnswer"].ToString());
		}

		[Test]
		public void PickKeywordShowsItsLinksAndSavesIt()
		{
			Open();
			Add("garden", "tsAddHistoryTop");
			Click("bMainGO");
			Add("fishing", "tsAddHistoryTop");
			Pick("fishing");
			Assert.AreEqual("fishing", Find<Label>("lSite").Text);
			Assert.AreEqual("fishing", Setting("CurrentKeyword"));
			// fishing was never scanned, so the grid is empty; garden then shows its 12 links.
			Assert.AreEqual(0, GridRows);
			Pick("garden");
			Assert.AreEqual(12, GridRows);
			StringAssert.Contains("garden.example.org", Find<DataGridView>("dgView").Rows[0].Cells["dgcLink"].Value.ToString());
			Pick("fishing");
			// The queued Pick can run while GO is scanning fishing; the label and grid must then
			// follow garden, the keyword picked.
			form.BeginInvoke((MethodInvoker)delegate { Pick("garden"); });
			Click("bMainGO");
			Assert.AreEqual("garden", Find<Label>("lSite").Text, "picked during the scan of fishing");
			StringAssert.Contains("garden.example.org", Find<DataGridView>("dgView").Rows[0].Cells["dgcLink"].Value.ToString());
			StringAssert.Contains("garden.example.org", File.ReadAllText(Path.Combine(Dir, "google/garden.txt")));
		}

		[Test]
		public void RemoveKeywordMakesFirstByNameCurrent()
		{
			Open();
			Add("garden", "tsAddHistoryTop");
			Add("cycling", "tsAddHistory");
			Add("astronomy", "tsAddHistory");
			// garden, added first, is the one removed; of the two left, astronomy sorts before
			// cycling, so it becomes current.
			Click("tsDelHistory");
			Assert.AreEqual(2, Find<ListView>("lvHistory").Items.Count);
			Assert.AreEqual(0, Saved().Tables["history"].Select("Name = 'garden'").Length);
			Assert.AreEqual("astronomy", Find<Label>("lSite").Text);
			Assert.AreEqual("astronomy", Setting("CurrentKeyword"));
		}

		[Test]
		public void CountChoiceIsCheckedSavedAndRestored()
		{
			Open();
			// The choice is saved as the CountAnswer setting and restored on reopen, with only the
			// matching menu item checked.
			Count.DropDownItems["bCount50"].PerformClick();
			Assert.AreEqual("50", Count.Text);
			Assert.AreEqual("50", Setting("CountAnswer"));
			Open();
			Assert.AreEqual("50", Count.Text);
			Assert.IsTrue(((ToolStripMenuItem)Count.DropDownItems["bCount50"]).Checked);
			Assert.IsFalse(((ToolStripMenuItem)Count.DropDownItems["bCount10"]).Checked);
		}

		[Test]
		public void AllIsCheckedAfterRestart()
		{
			Open();
			// Picking 10 and then All checks that the last choice is the one saved.
			Count.DropDownItems["bCount10"].PerformClick();
			Count.DropDownItems["bCountall"].PerformClick();
			Open();
			Assert.AreEqual("All", Count.Text);
			Assert.IsTrue(((ToolStripMenuItem)Count.DropDownItems["bCountall"]).Checked);
		}

		[Test]
		public void ScanReadsExactlyTheChosenNumberOfSites()
		{
			Open();
			// guide yields 56 links with the default count (see the Stop test), so exactly 50
			// saved shows the limit holds.
			Count.DropDownItems["bCount50"].PerformClick();
			Add("guide", "tsAddHistoryTop");
			Click("bMainGO");
			Assert.AreEqual(50, SavedLinks());
		}

		[Test]
		public void StopEndsTheScanAndGoScansAgain()
		{
			Open();
			Add("guide", "tsAddHistoryTop");
			// Stop is queued so it can run during the scan; fewer than 56 saved links shows the
			// scan ended early, and a second GO must then bring all 56.
			form.BeginInvoke((MethodInvoker)delegate { Click("bStop"); });
			Click("bMainGO");
			Application.DoEvents();
			Assert.Less(SavedLinks(), 56);
			Click("bMainGO");
			Assert.AreEqual(56, GridRows);
		}

		[Test]
		public void ScanStoresShowsAndWritesLinksOnce()
		{
			Open();
			Count.DropDownItems["bCountall"].PerformClick();
			string before=File.ReadAllText(HistoryFile);
			// With no keyword in the history, GO must leave history.exec unchanged.
			Click("bMainGO");
			Assert.AreEqual(before, File.ReadAllText(HistoryFile), "GO with no keyword in the history");
			Add("garden", "tsAddHistoryTop");
			Click("bMainGO");
			Assert.AreEqual(12, GridRows);
			Assert.AreEqual(12, SavedLinks());
			// One line per link in the keyword's file; Refresh must not add the 12 links a second
			// time.
			Assert.AreEqual(12, File.ReadAllLines(Path.Combine(Dir, "google/garden.txt")).Length);
			Assert.AreEqual("12", Saved().Tables["history"].Rows[0]["CountAnswer"].ToString());
			Click("bRefresh");
			Assert.AreEqual(12, SavedLinks());
		}

		[Test]
		public void QuotedKeywordIsAskedAsAPhrase()
		{
			Open();
			// In the file name, double quotes become single quotes and a slash becomes an
			// underscore; the reversed phrase finds nothing, so the phrase is asked as a whole.
			Add("\"night sky\"", "tsAddHistoryTop");
			Click("bMainGO");
			Assert.AreEqual(1, GridRows);
			Assert.AreEqual("http://astronomy.example.org/photographing-the-night-sky",
				File.ReadAllText(Path.Combine(Dir, "google/'night sky'.txt")).Trim());
			Add("\"sky night\"", "tsAddHistoryTop");
			Pick("\"sky night\"");
			Click("bMainGO");
			Assert.AreEqual(0, GridRows);
			Add("sky/night", "tsAddHistory");
			Pick("sky/night");
			Assert.IsTrue(File.Exists(Path.Combine(Dir, "google/sky_night.txt")));
		}

		[Test]
		public void AboutOpensAndCloses()
		{
			Open();
			Form about=null;
			// Queued before the click, so once the dialog's message loop runs it takes the newest
			// open form and presses its OK.
			form.BeginInvoke((MethodInvoker)delegate {
				about=Application.OpenForms[Application.OpenForms.Count-1];
				((Button)about.Controls.Find("bOK", true)[0]).PerformClick();
			});
			Item("tsMain", "bAbout").PerformClick();
			Assert.AreEqual("sTools.CalmeDex", about.GetType().FullName);
			Assert.IsFalse(about.Visible);
		}
	}
}
