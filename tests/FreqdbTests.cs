/*
 * xUnit tests that drive the Freqdb form end to end. Each test gets a fresh temporary folder as
 * its working directory, writes Freqdb.xml and a frequency file there, shows the form and reads
 * its private controls by reflection. Modal dialogs are answered by a timer set up before the call
 * that opens them, because that call blocks the test until the dialog closes. Radio tests start a
 * bash script on a port in the folder and read the CI-V frames it prints, one per line. Dispose
 * stops the script first, then the forms and timers, and finally restores and deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

// The working folder is process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Freqdb.Tests
{
	public class FreqdbTests : IDisposable
	{
		/// <summary>
		/// Reaches the private instance fields and methods of the form, the message box and
		/// Control.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		const string Header = "FREQ,MODE,STATION\n";
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder and sees no
		/// other test's files.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "freqdb-" + Guid.NewGuid().ToString("N"));
		readonly string oldFolder = Environment.CurrentDirectory;
		/// <summary>
		/// Disposed in list order when the test ends; Radio puts its Kill at the front.
		/// </summary>
		readonly List<IDisposable> owned = new List<IDisposable>();

		public FreqdbTests()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
		}

		public void Dispose()
		{
			owned.ForEach(o => o.Dispose());
			Environment.CurrentDirectory = oldFolder;
			Directory.Delete(folder, true);
		}

		// Writes Freqdb.xml (none for a null freqFile) and the frequency file (none for null), then
		// shows the form as Main does.
		Freqdb Start(string csv, string port = "none", string freqFile = "freq.csv")
		{
			if (csv != null)
				File.WriteAllText("freq.csv", csv);
			// These are the settings Main would load; RadioAddress 5A is the third byte of every
			// frame AssertTuned expects.
			Freqdb.FreqdbStartArgs sa = new Freqdb.FreqdbStartArgs { FreqFile = freqFile, PauseTime = "0", Radio = "IC-R75", RadioAddress = "5A", ComPort = port, ComPortSpeed = "9600", ScreenLocation = new Point(40, 30) };
			// A null freqFile stands for a first start, so any Freqdb.xml left by an earlier Start
			// in the same test is removed.
			if (freqFile == null)
				File.Delete("Freqdb.xml");
			else
				using (StreamWriter w = new StreamWriter("Freqdb.xml"))
					new XmlSerializer(typeof(Freqdb.FreqdbStartArgs)).Serialize(w, sa);
			Freqdb form = new Freqdb();
			owned.Add(form);
			form.Show();
			// Lets the form finish loading before the test reads its controls.
			Application.DoEvents();
			return form;
		}

		static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Private).GetValue(o);
		}

		// A mouse press on the row, as the grid gets it from a user.
		static void ClickRow(Freqdb form, int row)
		{
			DataGrid grid = Get<DataGrid>(form, "dataGrid1");
			Rectangle cell = grid.GetCellBounds(row, 0);
			// With no real mouse, OnMouseDown is invoked directly, 2 pixels inside the row's first
			// cell.
			typeof(Control).GetMethod("OnMouseDown", Private).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
		}

		// Answers the modal dialogs that open next, one action each, from a timer as a user would.
		void Answer(params Action<Form>[] actions)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(actions);
			HashSet<Form> seen = new HashSet<Form>();
			// Ticks come from the UI message loop, which keeps running inside ShowDialog, so a
			// blocked test still gets its dialog answered.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				// seen.Add returns true only for a modal form not met before, so each dialog takes
				// exactly one action even if it lingers while closing.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && seen.Add(f));
				if (dialog != null)
					queue.Dequeue()(dialog);
				// The timer keeps polling until every queued action has run.
				if (queue.Count == 0)
					timer.Stop();
			};
			timer.Start();
			owned.Add(timer);
		}

		static Action<Form> Message(List<string> texts)
		{
			return box =>
			{
				// Keeps the message box's exact text so the test can compare its wording.
				texts.Add((string)box.GetType().GetField("msgbox_text", Private).GetValue(box));
				box.Close();
			};
		}

		// stubs/radio on a port in the test folder; each line it prints is one CI-V frame.
		BlockingCollection<string> Radio(out string port)
		{
			port = Path.Combine(folder, "ttyRadio");
			// Climbs four folders from the test output folder to reach stubs/radio.
			string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/radio");
			Process radio = Process.Start(new ProcessStartInfo("bash", script + " " + port) { UseShellExecute = false, RedirectStandardOutput = true });
			// At the front of owned, so the script is killed before the forms holding its port are
			// disposed.
			owned.Insert(0, new Kill(radio));
			BlockingCollection<string> frames = new BlockingCollection<string>();
			// A background thread copies each printed line into frames, so tests can wait for them
			// with a timeout.
			new Thread(() => { for (string line; (line = radio.StandardOutput.ReadLine()) != null; ) frames.Add(line); }) { IsBackground = true }.Start();
			// Waits for the script's first line before the form is started.
			Assert.StartsWith("radio listening", frames.Take());
			return frames;
		}

		class Kill : IDisposable
		{
			readonly Process process;
			public Kill(Process process) { this.process = process; }
			/// <summary>
			/// kill with no option sends SIGTERM; the second wait lets the process handle be
			/// reaped.
			/// </summary>
			public void Dispose() { Process.Start("kill", process.Id.ToString()).WaitForExit(); process.WaitForExit(); }
		}

		static void AssertTuned(BlockingCollection<string> frames, string freq, string mode)
		{
			string frame;
			Assert.True(frames.TryTake(out frame, 5000), "no frequency frame");
			// CI-V frame: preamble FE FE, radio 5A, controller E0, command 05 with five BCD bytes
			// least significant first, then FD. 14.230 MHz is 14 230 000 Hz, which gives 00 00 23
			// 14 00.
			Assert.Equal("FE FE 5A E0 05 " + freq + " FD", frame);
			Assert.True(frames.TryTake(out frame, 5000), "no mode frame");
			// Command 06 sets the mode; these tests expect 00 for LSB, 01 for USB and 02 for AM.
			Assert.Equal("FE FE 5A E0 06 " + mode + " FD", frame);
		}

		[Fact]
		public void StartShowsTheFileWithTheNextTimeOn()
		{
			DateTime today = DateTime.Today;
			string[] week = { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" };
			// Wraps through the week: on a Friday (5), (5 + 3) % 7 = 1 gives MON.
			string inThreeDays = week[((int)today.DayOfWeek + 3) % 7];
			Freqdb form = Start("FREQ,MODE,TIME-DAY,STATION\n9.580,AM,0000 DLY,Radio Australia\n6.000,AM,2359 " + inThreeDays + ",Havana\n5.000,AM,1200 XYZ,WWV\n7.100,AM,0000 " + week[(int)today.DayOfWeek] + ",Weekly\n");

			DataGrid grid = Get<DataGrid>(form, "dataGrid1");
			DataTable table = (DataTable)grid.DataSource;
			Assert.Equal(new Point(40, 30), form.Location);
			Assert.Equal("Frequency Database - freq.csv", grid.CaptionText);
			Assert.Equal(today.AddDays(1).ToString("yyyy-MM-dd") + " 00:00", table.Rows[0][2]);
			Assert.Equal(today.AddDays(3).ToString("yyyy-MM-dd") + " 23:59", table.Rows[1][2]);
			// An unknown day code leaves the cell as the file wrote it.
			Assert.Equal("1200 XYZ", table.Rows[2][2]);
			Assert.Equal("WWV", table.Rows[2][3]);
			// Today's entry whose time has passed is on again a week later.
			Assert.Equal(today.AddDays(7).ToString("yyyy-MM-dd") + " 00:00", table.Rows[3][2]);
			// Radio Australia has 15 characters: 15 × 7.9 = 118.5, cut to 118.
			Assert.Equal((int)("Radio Australia".Length * 7.9), grid.TableStyles["Freqdb"].GridColumnStyles[3].Width);
		}

		[Fact]
		public void ClickOnARowTunesTheRadio()
		{
			string port;
			BlockingCollection<string> frames = Radio(out port);
			Freqdb form = Start(Header + "9.580,AM,RA\n14.230,USB,SSTV\n", port);

			// The file's frequencies read the same under a comma-decimal locale.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// In de-DE, "14.230" would parse as 14230, so the frame below shows the form parses
			// the frequency independently of the thread culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try { ClickRow(form, 1); }
			finally { Thread.CurrentThread.CurrentCulture = culture; }

			AssertTuned(frames, "00 00 23 14 00", "01");
		}

		[Fact]
		public void ScanTunesTheRowsInTurnUntilAClick()
		{
			string port;
			BlockingCollection<string> frames = Radio(out port);
			Freqdb form = Start(Header + "9.580,AM,RA\n14.230,USB,SSTV\n7.100,LSB,net\n", port);
			Button scan = Get<Button>(form, "btScan");

			scan.PerformClick();
			AssertTuned(frames, "00 00 23 14 00", "01");
			AssertTuned(frames, "00 00 10 07 00", "00");
			// Drains any frames left from the first scan so they are not taken for the next.
			while (frames.TryTake(out _, 500)) { }

			// With a pause, a click stops the scan; one more click tunes, and the next scan runs on.
			form.sa.PauseTime = "1";
			ClickRow(form, 0);
			AssertTuned(frames, "00 00 58 09 00", "02");
			System.Windows.Forms.Timer click = new System.Windows.Forms.Timer { Interval = 300 };
			click.Tick += delegate { click.Stop(); ClickRow(form, 0); };
			click.Start();
			scan.PerformClick();
			AssertTuned(frames, "00 00 23 14 00", "01");
			AssertTuned(frames, "00 00 58 09 00", "02");
			// Nothing arrives within half a second, so the click ended the scan before 7.100 was
			// tuned.
			Assert.False(frames.TryTake(out _, 500), "the scan went on after the click");
			ClickRow(form, 0);
			AssertTuned(frames, "00 00 58 09 00", "02");
			scan.PerformClick();
			AssertTuned(frames, "00 00 23 14 00", "01");
			AssertTuned(frames, "00 00 10 07 00", "00");
		}

		[Fact]
		public void MissingFileAndPortAreReported()
		{
			List<string> texts = new List<string>();
			// Each Answer is queued before the call that raises its message box, since that call
			// returns only once the box is closed.
			Answer(Message(texts));
			Start(null);
			// A first start, with no Freqdb.xml, and a saved file whose folder is gone.
			Answer(Message(texts));
			Start(null, freqFile: null);
			Answer(Message(texts));
			Start(null, freqFile: "gone/freq.csv");

			Answer(Message(texts));
			// The port names a missing device, so opening it fails when the row is clicked.
			ClickRow(Start(Header + "9.580,AM,RA\n", "/nonexistent/tty"), 0);

			string setup = "Do Setup first, then click File, Open and choose a frequency file.";
			// The port message keeps its leading space.
			Assert.Equal(new[] { setup, setup, setup, " Unable to open port /nonexistent/tty, please run setup." }, texts);
		}

		[Fact]
		public void FileOpenLoadsTheChosenFile()
		{
			Freqdb form = Start(Header + "9.580,AM,RA\n");
			File.WriteAllText("other.csv", Header + "6.000,AM,Havana\n15.000,AM,WWV\n");
			File.WriteAllText("bad.csv", "FREQ,STATION\n6.000,Havana\n");
			MenuItem open = Get<MenuItem>(form, "mnuFileOpen");
			// Mono's file dialog starts on the Desktop, and stops with a notice where there is none.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));

			Answer(Choose(Path.Combine(folder, "other.csv")));
			open.PerformClick();

			DataGrid grid = Get<DataGrid>(form, "dataGrid1");
			Assert.Equal("WWV", ((DataTable)grid.DataSource).Rows[1][2]);
			// The chosen file is written to Freqdb.xml at once.
			Assert.Contains("other.csv</FreqFile>", File.ReadAllText("Freqdb.xml"));

			List<string> texts = new List<string>();
			// Two actions: first the file dialog, then the message box the bad file raises.
			Answer(Choose(Path.Combine(folder, "bad.csv")), Message(texts));
			open.PerformClick();
			Assert.Equal(new[] { "Must have a Freq and a Mode column!  Terminating..." }, texts);
		}

		static Action<Form> Choose(string file)
		{
			return dialog =>
			{
				// Finds the editable file-name box and the Open button by type and text, then
				// types the full path and presses Open.
				dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
				dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
			};
		}

		[Fact]
		public void SetupSavesTheSettingsAndTheNewRadio()
		{
			// The radio list is copied from the test output folder, because Setup appends to it.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Radios.xml"), "Radios.xml");
			Freqdb form = Start(Header + "9.580,AM,RA\n", "/dev/ttyUSB0");
			string shownRadio = null, shownPort = null;
			Answer(dialog =>
			{
				Setup setup = (Setup)dialog;
				shownRadio = setup.cbRadioAddress.Text;
				shownPort = setup.cbComPort.Text;
				setup.tbPauseTime.Text = "7";
				setup.ckbNewRadioAdded.Checked = true;
				setup.tbNewRadioName.Text = "IC-NEW";
				setup.tbNewRadioAddress.Text = "7E";
				((Button)setup.AcceptButton).PerformClick();
			});

			Get<MenuItem>(form, "muiSetup").PerformClick();

			Assert.Equal("IC-R75", shownRadio);
			Assert.Equal("/dev/ttyUSB0", shownPort);
			Freqdb.FreqdbStartArgs saved;
			using (StreamReader r = new StreamReader("Freqdb.xml"))
				saved = (Freqdb.FreqdbStartArgs)new XmlSerializer(typeof(Freqdb.FreqdbStartArgs)).Deserialize(r);
			Assert.Equal("7", saved.PauseTime);
			// The selected radio keeps its address; adding a radio does not replace it.
			Assert.Equal("5A", saved.RadioAddress);
			Freqdb.Radio[] radios;
			using (StreamReader r = new StreamReader("Radios.xml"))
				radios = (Freqdb.Radio[])new XmlSerializer(typeof(Freqdb.Radio[])).Deserialize(r);
			// The copied list holds 26 radios, so the added one lands at index 26.
			Assert.Equal(27, radios.Length);
			Assert.Equal("IC-NEW", radios[26].Name);
			Assert.Equal("7E", radios[26].Address);
		}

		[Fact]
		public void AboutOpens()
		{
			Freqdb form = Start(Header + "9.580,AM,RA\n");
			Form shown = null;
			Answer(dialog => { shown = dialog; ((Button)dialog.AcceptButton).PerformClick(); });

			Get<MenuItem>(form, "muiAbout").PerformClick();

			// The OK button closes About with DialogResult OK, which ends the modal call.
			Assert.IsType<About>(shown);
		}
	}
}
