// Stand-in for the JH.CommBase serial-line library, which no registry serves: only the members
// that Freqdb.cs uses, written from its callers. The port is set to its speed and raw mode with
// stty and opened as a file, which works on a serial device and on a socat pseudo-terminal alike.
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace JH.CommBase
{
	public class CommBaseSettings
	{
		public string Port = "COM1:";
		public int BaudRate = 9600;
	}

	public class CommLineSettings : CommBaseSettings
	{
		/// <summary>
		/// The byte that ends each received line.
		/// </summary>
		public byte RxTerminator = 0x0D;

		public void SetStandard(string port, int baudRate, CommBase.Handshake handshake)
		{
			this.Port = port;
			this.BaudRate = baudRate;
		}
	}

	public abstract class CommBase
	{
		public enum Handshake { none }

		private FileStream output;
		private Thread reader;
		private volatile bool open;

		protected virtual CommBaseSettings CommSettings()
		{
			return new CommBaseSettings();
		}

		/// <summary>
		/// Opens the port named by CommSettings ("NAME:" in the Win32 form); throws when it cannot.
		/// </summary>
		public void Open()
		{
			CommBaseSettings settings = CommSettings();
			string port = settings.Port.TrimEnd(':');
			// "min 0 time 1": a read returns after 0.1 s without data, so Close can stop the reader.
			ProcessStartInfo psi = new ProcessStartInfo("stty", "-F " + port + " " + settings.BaudRate + " raw -echo min 0 time 1");
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			Process stty = Process.Start(psi);
			string error = stty.StandardError.ReadToEnd();
			stty.WaitForExit();
			if (stty.ExitCode != 0)
				throw new IOException(error);
			output = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
			FileStream input = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			open = true;
			reader = new Thread(delegate()
			{
				byte[] buffer = new byte[256];
				while (open)
				{
					int count = input.Read(buffer, 0, buffer.Length);
					if (count > 0)
						OnReceived(buffer, count);
				}
				input.Close();
			});
			reader.IsBackground = true;
			reader.Start();
		}

		protected void Send(byte[] data)
		{
			output.Write(data, 0, data.Length);
		}

		public void Flush()
		{
			output.Flush();
		}

		public void Close()
		{
			open = false;
			reader.Join();
			output.Close();
		}

		protected virtual void OnReceived(byte[] data, int count)
		{
		}
	}

	public abstract class CommLine : CommBase
	{
		private byte terminator = 0x0D;
		private StringBuilder line = new StringBuilder();

		protected void Setup(CommLineSettings settings)
		{
			terminator = settings.RxTerminator;
		}

		protected override void OnReceived(byte[] data, int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (data[i] == terminator)
				{
					OnRxLine(line.ToString());
					line.Length = 0;
				}
				else
					line.Append((char)data[i]);
			}
		}

		protected virtual void OnRxLine(string s)
		{
		}
	}
}
