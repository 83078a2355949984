/*
 * Loads a comma-separated frequency list into a read-only grid and tunes a radio over a serial
 * port to the frequency and mode of the row the user clicks. Settings are kept in FreqdbStartArgs,
 * read from Freqdb.xml at load and written back by Setup and File Open. Freqdb_Load reads the
 * header to find the frequency, mode and time columns, converts day-and-time entries to the next
 * matching local date, and sizes the columns to the longest text. A click or a scan step calls
 * RadioComms, which builds a frequency command and a mode command and sends both through a
 * LineTerm opened and closed each time. Scanning steps down the rows with a pause between them,
 * and a click in the grid ends it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using JH.CommBase;
using System.Xml.Serialization;
using System.IO;

namespace Freqdb
{
	/// <summary>
	/// Main window; sa holds the settings that every handler reads, and the grid holds the rows
	/// RadioComms tunes from.
	/// </summary>
	public class Freqdb : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Number of rows read by the last Freqdb_Load; btScan_Click steps this many times.
		/// </summary>
		public int count;
		/// <summary>
		/// Set by btScan_Click while it steps; dataGrid1_MouseDown sets stopscanning only while
		/// this is true, and the scan loop clears both flags when it sees the stop.
		/// </summary>
		public bool scanning;
		/// <summary>
		/// Holds defaults until Freqdb_Load replaces it with the contents of Freqdb.xml.
		/// </summary>
		public FreqdbStartArgs sa = new FreqdbStartArgs();
		public System.Data.DataSet ds = new System.Data.DataSet();
		/// <summary>
		/// Header positions of the FREQ and MODE columns, or -1 if absent; RadioComms reads the
		/// current row at these indexes.
		/// </summary>
		public int freqCol = -1, modeCol = -1;
		public bool stopscanning = false;
		ToolTip toolTip1;
        private System.Windows.Forms.Button btScan;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem muiSetup;
        private System.Windows.Forms.MenuItem muiAbout;
        private System.Windows.Forms.MenuItem muiHelp;
        private System.Windows.Forms.MenuItem mnuFile;
        private System.Windows.Forms.MenuItem mnuFileOpen;
        
		public Freqdb()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Freqdb));
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btScan = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuFileOpen = new System.Windows.Forms.MenuItem();
            this.muiSetup = new System.Windows.Forms.MenuItem();
            this.muiAbout = new System.Windows.Forms.MenuItem();
            this.muiHelp = new System.Windows.Forms.MenuItem();
            this.dataGrid1.BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.DataMember = "";
            this.dataGrid1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(8, 0);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsVisible = false;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.Size = new System.Drawing.Size(680, 208);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
            // 
            // btScan
            // 
            this.btScan.Location = new System.Drawing.Point(304, 216);
            this.btScan.Name = "btScan";
            this.btScan.Size = new System.Drawing.Size(80, 24);
            this.btScan.TabIndex = 5;
            this.btScan.Text = "Scan";
            this.btScan.Click += new System.EventHandler(this.btScan_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.muiSetup,
            this.muiAbout,
            this.muiHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFileOpen});
            this.mnuFile.Text = "File";
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Index = 0;
            this.mnuFileOpen.Text = "Open";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // muiSetup
            // 
            this.muiSetup.Index = 1;
            this.muiSetup.Text = "Setup";
            this.muiSetup.Click += new System.EventHandler(this.muiSetup_Click);
            // 
            // muiAbout
            // 
            this.muiAbout.Index = 2;
            this.muiAbout.Text = "About";
            this.muiAbout.Click += new System.EventHandler(this.muiAbout_Click);
            // 
            // muiHelp
            // 
            this.muiHelp.Index = 3;
            this.muiHelp.Text = "Help";
            this.muiHelp.Click += new System.EventHandler(this.muiHelp_Click);
            // 
            // Freqdb
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(696, 249);
            this.Controls.Add(this.btScan);
            this.Controls.Add(this.dataGrid1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Name = "Freqdb";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Freqdb for ICOM radios";
            this.Load += new System.EventHandler(this.Freqdb_Load);
            this.dataGrid1.EndInit();
            this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// One entry of Radios.xml; Address is two hex characters that HexToInt turns into one
        /// command byte.
        /// </summary>
        [Serializable]
        public class Radio
        {
            public string Name;
            public string Address;
            public Radio() { }
        }

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Freqdb());
		}

		/// <summary>
		/// Runs in two stages, settings first and then the frequency file named by them;
		/// mnuFileOpen_Click calls it again to reload.
		/// </summary>
		private void Freqdb_Load(object sender, System.EventArgs e)
		{
			FileStream fs =null;
			try
			{
				// A missing Freqdb.xml throws FileNotFoundException, which is swallowed so the
				// defaults in sa stay, while the finally block still places the window.
				fs = new FileStream("Freqdb.xml", FileMode.Open);
				XmlSerializer s = new XmlSerializer(typeof(FreqdbStartArgs));
				TextReader r = new StreamReader( fs );
				sa = (FreqdbStartArgs)s.Deserialize( r );
				r.Close();
			}
			catch (System.IO.FileNotFoundException)
			{
			}
			finally
			{
				this.Location = sa.ScreenLocation;
				// A PauseTime of exactly this text is replaced with 5 and the setup warning is
				// shown.
				if (sa.PauseTime == "13579")
				{
					sa.PauseTime = "5";
					MessageBox.Show("Please Setup Radio and Port Before clicking any frequency!","Freqdb", MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				}
				if ( fs != null )
					fs.Close();
			}
			FileInfo f = null;
			
				try
				{
					DataTable dataTable = new DataTable("Freqdb");
					f = new FileInfo( sa.FreqFile );
					StreamReader sr = f.OpenText();
					
					// Header names are matched after trimming and upper-casing, so " freq " finds
					// the frequency column; only TIME-DAY, FREQ and MODE are special, and TIME-DAY
					// is shown under a new heading.
					string s = sr.ReadLine();        // title line
					string[] t = s.Split(',');
					// Widths for at most 50 columns; each starts at its header length and grows to
					// the longest field read below.
					int[] lengths = new int[50];
					int i = 0;
					string val;
					int timeCol = -1;
					freqCol = -1;
					modeCol = -1;
					foreach (string k in t)
					{
						val = k.ToUpper();
						val = val.TrimEnd(null);
						val = val.TrimStart(null);
						switch(String.Intern(val))
						{
							case "TIME-DAY":
								timeCol = i;
								lengths[i] = "Date/On".Length;
								dataTable.Columns.Add("Date/Time On");
								break;
							case "FREQ":
								freqCol = i;
								lengths[i] = k.Length;
								dataTable.Columns.Add(k);
								break;
							case "MODE":
								modeCol = i;
								lengths[i] = k.Length;
								dataTable.Columns.Add(k);
								break;
							default:
								lengths[i] = k.Length;
								dataTable.Columns.Add(k);
								break;
						}
						i++;
					}

					// Both columns are needed because RadioComms reads the mode and frequency of
					// every row it tunes.
					if (freqCol == -1 || modeCol == -1)
					{
						MessageBox.Show("Must have a Freq and a Mode column!  Terminating...", "Freqdb", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						Application.Exit();
					}

					do
					{
						s = sr.ReadLine();
						if (s == null)
							break;
						i=0;

						DataRow dataRow = dataTable.NewRow();
						foreach (string str in s.Split(','))
						{
							// Only a non-empty field in the time column is converted; every other
							// field, and an empty time field, is stored as read.
							if (!((timeCol == i && str != "") && timeCol != -1))
							{
								if (lengths[i] < str.Length)
									lengths[i] = str.Length;
								dataRow[i] = str;
							}
							else
							{
								// The entry is read as "HHMM" then a three-letter day from offset
								// 5, e.g. "1830 SUN"; shorter text throws from Substring.
								// With ZuluTime set the entry is in UTC, so it is counted from the UTC clock.
								DateTime dt = sa.ZuluTime ? DateTime.UtcNow : DateTime.Now;
								string hh =  str.Substring(0,2);
								string mm =  str.Substring(2,2);
								string day =  str.Substring(5,3);

								// Each name's index equals its DayOfWeek value, Sunday 0 through
								// Saturday 6; DLY at 7 means every day.
								string[] week = {"SUN","MON","TUE","WED","THU","FRI","SAT","DLY"};
								int day_num = -1;
								for (int j = 0; j < week.Length; j++)
								{
									if (day.ToUpper() == week[j])
										day_num = j;
								}
								if (day_num == -1)
								{
									if (lengths[i] < str.Length)
										lengths[i] = str.Length;
									dataRow[i] = str;
									// An unknown day name keeps the raw text; the row's other
									// fields are read as usual.
									i++;
									continue;
								}

								// Example: on Wednesday (3) at 10:00, "0900 WED" has passed, so
								// days becomes 7 and the entry lands on next Wednesday; "0900 DLY"
								// becomes day 4, one day ahead.
								int d_now = (int) dt.DayOfWeek;
								int days = 0;
								// A daily entry, or one for today, counts as today unless its time
								// has already passed, in which case a daily entry moves to the next
								// day and one for today a week on.
								if (d_now == day_num || day_num == 7)
								{
									day_num = d_now;
									DateTime dExpect = new DateTime
										(dt.Year,dt.Month,dt.Day,Int32.Parse(hh),Int32.Parse(mm),0);
									if (dt > dExpect)
									{
										if (day.ToUpper() == "DLY")
											day_num = d_now + 1;
										else
											days = 7;
										// Day 8 can't be reached from Saturday (6) plus one, so
										// this wrap never fires; a late Saturday entry gets day 7,
										// which the count below still makes one day ahead.
										if (day_num == 8)
											day_num = 0;
									}
								}					

								// Example: on Wednesday (3), "1830 FRI" gives 5 - 3 = 2 days, and
								// "0900 MON" wraps round the week to 1 + (7 - 3) = 5 days.
								if (d_now > day_num) 
								{
									days = day_num + (7 - d_now);
								}
								if (d_now < day_num)
								{
									days = day_num - d_now;
								}
								int hours = Int32.Parse(hh);
								DateTime dtt = dt.Date + new TimeSpan(days,hours,Int32.Parse(mm),0);

								// The UTC time is turned into local time by adding the local
								// offset, so with an offset of minus five hours 18:30 is shown as
								// 13:30.
								if (sa.ZuluTime)
								{
									System.TimeZone localZone = System.TimeZone.CurrentTimeZone; 
									TimeSpan z = localZone.GetUtcOffset(DateTime.Now);
									dtt += z;
								}

								string dt1 = dtt.ToString("s");
								// strip out T and seconds
								dt1 = dt1.Substring(0,10) + " " + dt1.Substring(11,5);
								if (lengths[i] < dt1.Length)
									lengths[i] = dt1.Length;
								dataRow[i] = dt1;
							}
							i++;
						}
						dataTable.Rows.Add(dataRow);
					}
					while (s != null);
					sr.Close();

					count = dataTable.Rows.Count;
					dataGrid1.DataSource = dataTable;

					DataGridTableStyle ts = new DataGridTableStyle();
					ts.MappingName = dataTable.TableName;
					dataGrid1.TableStyles.Clear();
					dataGrid1.TableStyles.Add(ts);
					// The caption shows only the name after the last backslash of the path.
					int i2 = sa.FreqFile.LastIndexOf('\\');
					string file = sa.FreqFile;
					if (i2 != -1)
						file = sa.FreqFile.Substring(i2+1,sa.FreqFile.Length - i2 - 1);
					dataGrid1.CaptionText = "Frequency Database - " + file;

					i = 0;
					// Each column gets 7.9 pixels per character of its longest text, so 10
					// characters give 79 pixels; zero entries belong to no column and are skipped.
					foreach (int ii in lengths)
					{
						if (ii != 0)
						{
							ts.GridColumnStyles[i].Width = (int) (ii * 7.9);
						}
						i++;
					}
					dataGrid1.Show();
				}
				
				catch (System.Exception ex) when (ex is System.IO.FileNotFoundException
					|| ex is System.IO.DirectoryNotFoundException || ex is System.ArgumentNullException)
				{
					// A first start has no Freqdb.xml, so no FreqFile; a saved file or its folder may be gone.
					MessageBox.Show("Do Setup first, then click File, Open and choose a frequency file.", "Freqdb", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			
		}

		/// <summary>
		/// Any click stops a running scan, even one on a column header, but only clicks outside the
		/// header tune the radio.
		/// </summary>
		private void dataGrid1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (scanning)
				stopscanning = true;

			Point pnt = new Point(e.X,e.Y);
			DataGrid.HitTestInfo hti = dataGrid1.HitTest(pnt);
			if (hti.Type != DataGrid.HitTestType.ColumnHeader)
			{
				if (hti.Type == DataGrid.HitTestType.Cell)
				{
					dataGrid1.CurrentCell = new DataGridCell(hti.Row,hti.Column);
					dataGrid1.Select(hti.Row);
				}
				RadioComms();
			}
		}
		/// <summary>
		/// Builds both commands from the current row and settings, then sends the frequency command
		/// before the mode command.
		/// </summary>
		private void RadioComms()
		{
			// Byte 2 is replaced by the radio address and byte 5 by the mode code chosen below.
			byte[] md = {0xfe, 0xfe, 0x64, 0xe0, 0x06, 0x00, 0xfd};
			string mode = (string)(dataGrid1[dataGrid1.CurrentCell.RowNumber,modeCol]);
			HexToInt(sa.RadioAddress,ref md[2]);
			// Matching is exact and case-sensitive; SAM sends the same code as AM, and SSB or any
			// unknown text the same as USB.
			switch (mode)
			{
				case "LSB": md[5] = 0x00; break;
				case "USB": md[5] = 0x01; break;
				case "AM": md[5] = 0x02; break;
				case "CW": md[5] = 0x03; break;
				case "RTTY": md[5] = 0x04; break;
				case "FM": md[5] = 0x05; break;
				case "WFM": md[5] = 0x06; break;
				case "CW-R": md[5] = 0x07; break;
				case "RTTY-R": md[5] = 0x08; break;
				case "SAM": md[5] = 0x02; break;
				case "SSB": md[5] = 0x01; break;
				default: md[5] = 0x01; break;
			}
			object freq = dataGrid1[dataGrid1.CurrentCell.RowNumber,freqCol];
			// Byte 2 is set to the radio address and bytes 5 to 9 receive the frequency digits
			// from FreqtoBCD.
			byte[] fm = new byte[] {0xfe, 0xfe, 0x64, 0xe0, 0x05, 0x00, 0x00, 0x00, 0x00, 0x00, 0xfd};
			HexToInt(sa.RadioAddress,ref fm[2]);
            FreqtoBCD(freq, fm);

			// Only errors from opening the port or sending reach this handler; a frequency that
			// fails to parse throws from FreqtoBCD above it.
			try
			{
				// The port is opened for each tuning and closed in the finally block, so it is not
				// held between clicks or scan steps.
				LineTerm line = new LineTerm(sa.ComPort, Convert.ToInt32(sa.ComPortSpeed));
				line.Open();
				try
				{
					Application.DoEvents();
					line.SendCommand(fm);
					line.SendCommand(md);
					line.Flush();
					line.Flush();
				}
				finally
				{
					line.Close();
				}
			}
			catch (System.Exception)
			{
				MessageBox.Show(" Unable to open port " + sa.ComPort + ", please run setup.");
			}
		}
		/// <summary>
		/// Serial line from the CommBase library; sends raw command bytes on the port and speed
		/// given to the constructor.
		/// </summary>
		public class LineTerm : CommLine 
		{
			protected string port;
			protected int speed;

			public LineTerm (string port, int speed)
			{
				this.port = port;
				this.speed = speed;
			}
			public void SendCommand(byte[] cmd)
			{
				this.Send(cmd);
			}
			/// <summary>
			/// The base class asks for its settings here; the port name gets a colon appended, so
			/// "COM1" becomes "COM1:", and no handshaking is used.
			/// </summary>
			protected override CommBaseSettings CommSettings ()
			{
				CommLineSettings settings = new CommLineSettings();
				settings.SetStandard(this.port + ":",this.speed,CommBase.Handshake.none);		
				// Set up the Common stuff, MSG EOL incoming outgoing timeout
				this.Setup(settings);

				return settings;
			}

			/// <summary>
			/// Any line received from the radio is shown in a message box with its text.
			/// </summary>
			protected override void OnRxLine(string s) 
			{
				MessageBox.Show("If you get this popup, please let J. Doe know what it says!" + s);
			}
		}

		/// <summary>
		/// Steps through the rows one at a time, tuning each, and waits PauseTime seconds before
		/// the next; PauseTime must parse as a whole number.
		/// </summary>
		private void btScan_Click(object sender, System.EventArgs e)
		{
			scanning = true;
			for (int i = 0; i < count; i++)
			{
				DateTime time = DateTime.Now;
				time += new System.TimeSpan(0,0,Convert.ToInt32(sa.PauseTime));
				// Each pass moves one row below the current cell, so the scan starts from the row
				// after the one selected.
				dataGrid1.CurrentCell = new DataGridCell(dataGrid1.CurrentCell.RowNumber + 1, 1);
				dataGrid1.Select(dataGrid1.CurrentCell.RowNumber);
				RadioComms();
				// DoEvents lets grid clicks run during the pause, and one that sets stopscanning
				// ends the scan at once.
				while (System.DateTime.Now < time) 
				{
					System.Windows.Forms.Application.DoEvents();
					if (stopscanning)
					{
						stopscanning = false;
						scanning = false;
						return;
					}
				}
			}
			scanning = false;
		}
			
		/// <summary>
		/// Reads two hex characters, the first as the high digit: "5A" gives 5 * 16 + 10 = 90. Only
		/// 0-9 and upper-case A-F match, any other character counts as 0, and text shorter than two
		/// characters throws from Substring.
		/// </summary>
		private void HexToInt(string RadioAddress, ref byte ra)
		{
			string[] hexchars = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F"};
			int val1 = 0, val2 = 0;
			for (int i = 0; i < hexchars.Length; i++)
			{
				if (RadioAddress.Substring(0,1) == hexchars[i])
					val2 = i;
				if (RadioAddress.Substring(1,1) == hexchars[i])
					val1 = i;
			}
			ra = (byte)(val2 * 16 + val1);
		}

		/// <summary>
		/// Writes the frequency in hertz as five bytes of two decimal digits each, least
		/// significant pair first: 7.1 MHz gives 7100000, padded to "000000007100000", so bytes 5
		/// to 9 become 0x00, 0x00, 0x10, 0x07, 0x00.
		/// </summary>
		private void FreqtoBCD(object freq, byte[] bcd)
		{
			// The grid value is in MHz and is parsed with the invariant culture, so it must use a
			// dot as the decimal point.
			double f1 = Convert.ToDouble(freq, System.Globalization.CultureInfo.InvariantCulture) * 1000000;
			// The eight leading zeros leave enough digits for all five pairs when the frequency
			// has fewer than ten digits.
			string f = "00000000" + f1.ToString();
			int val, end = f.Length - 2;
			for (int i = 5; i < 10; i++)
			{
				val = Convert.ToInt32(f.Substring(end,1)) * 16 + Convert.ToInt32(f.Substring(end+1,1));
				bcd[i] = (byte)val;
				end -= 2;
			}
		}

		/// <summary>
		/// Shows the Setup dialog filled from sa and Radios.xml; OK saves the choices to Freqdb.xml
		/// and can append a new radio to Radios.xml.
		/// </summary>
		private void muiSetup_Click(object sender, System.EventArgs e)
		{
			Radio[] r;
			// Radios.xml must exist, since File.Open with FileMode.Open throws when it is missing.
			System.IO.Stream s = System.IO.File.Open("Radios.xml", System.IO.FileMode.Open);
			XmlSerializer xs = new XmlSerializer(typeof(Radio[]));
			r = (Radio[])xs.Deserialize(s);
			s.Close();

			Setup Setup1 = new Setup();
			for (int i = 0; i < r.Length; i++)
			{
				Setup1.cbRadioAddress.Items.Add(r[i].Name);
			}
			// the default
			Setup1.cbRadioAddress.SelectedIndex = 23;

			// The radio whose address matches the saved one replaces the preset selection, and the
			// last match wins.
			for (int i =0; i < r.Length; i++)
			{
				if (r[i].Address == sa.RadioAddress)
					Setup1.cbRadioAddress.SelectedIndex = i;
			}

			Setup1.tbPauseTime.Text = sa.PauseTime;

			if (sa.ZuluTime)
				Setup1.ckbZuluTime.Checked = true;
			else
				Setup1.ckbZuluTime.Checked = false;

			Setup1.cbComPort.Text = sa.ComPort;			
			Setup1.cbComPortSpeed.Text = sa.ComPortSpeed;

			if (Setup1.ShowDialog() == DialogResult.OK)
			{
				sa.PauseTime = Setup1.tbPauseTime.Text;				
				if (Setup1.ckbZuluTime.Checked)
					sa.ZuluTime = true;
				else
					sa.ZuluTime = false;
				sa.Radio = Setup1.cbRadioAddress.Text;
				// The address comes from the list as loaded, so a radio added in this same dialog
				// is not the one saved here.
				sa.RadioAddress = r[Setup1.cbRadioAddress.SelectedIndex].Address;
				sa.ComPort = Setup1.cbComPort.Text;
				sa.ComPortSpeed = Setup1.cbComPortSpeed.Text;
				// Saving the window position lets the next Freqdb_Load put the window back in the
				// same place.
				sa.ScreenLocation = this.Location;
				XmlSerializer xms = new XmlSerializer(typeof(FreqdbStartArgs));
				TextWriter w = new StreamWriter("Freqdb.xml");
				xms.Serialize( w, sa );
				w.Close();

				// Rewrites Radios.xml with a copy of every listed radio followed by the new name
				// and address.
				if (Setup1.ckbNewRadioAdded.Checked)
				{
					Radio[] t = new Radio[r.Length + 1];
					int i;
					for (i = 0; i < r.Length; i++)
					{
						t[i] = new Radio();
						t[i].Name = r[i].Name;
						t[i].Address = r[i].Address;
					}
					t[i] = new Radio();
					t[i].Name = Setup1.tbNewRadioName.Text;
					t[i].Address = Setup1.tbNewRadioAddress.Text;

					XmlSerializer xml = new XmlSerializer(typeof(Radio[]));
					TextWriter writer = new StreamWriter("Radios.xml");
					xml.Serialize( writer, t );
					writer.Close();
				}				
			}
		}

		private void muiHelp_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("Help/Freqdb.htm");
		}

		private void muiAbout_Click(object sender, System.EventArgs e)
		{
			About About1 = new About();
			About1.ShowDialog();
		}

		/// <summary>
		/// Opens the chosen file once to check that it can be read, stores its path, and reloads
		/// the grid.
		/// </summary>
		private void mnuFileOpen_Click(object sender, System.EventArgs e)
		{
			Stream myStream;
			OpenFileDialog fileDialog = new OpenFileDialog();

			fileDialog.Filter = "txt files (*.txt,*.csv)|*.txt;*.csv|All files (*.*)|*.*" ;
			fileDialog.FilterIndex = 0;
			fileDialog.RestoreDirectory = true;

			if(fileDialog.ShowDialog() == DialogResult.OK)
			{
				if ((myStream = fileDialog.OpenFile()) != null)
				{
					// The path must be written to Freqdb.xml before reloading, because Freqdb_Load
					// reads sa back from that file.
					sa.FreqFile = fileDialog.FileName;
					XmlSerializer xms = new XmlSerializer(typeof(FreqdbStartArgs));
					TextWriter w = new StreamWriter("Freqdb.xml");
					xms.Serialize( w, sa );
					w.Close();
					myStream.Close();
					// Reloads the grid from the newly saved file.
					Freqdb_Load(sender,e);
				}
			}
		}
        /// <summary>
        /// Settings written to and read from Freqdb.xml by XmlSerializer; every public field here
        /// is saved.
        /// </summary>
        public class FreqdbStartArgs
        {
            public string FreqFile;
            public bool ZuluTime;
            public string PauseTime;
            public string Radio;
            public string RadioAddress;
            public string ComPort;
            public string ComPortSpeed;
            public System.Drawing.Point ScreenLocation;
        }
	}
}
