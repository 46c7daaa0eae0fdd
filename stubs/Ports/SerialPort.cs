// Stand-in for System.IO.Ports.SerialPort (the serial barcode reader is a device not here, and Mono's
// SerialPort cannot open a pseudo-terminal). Port "COMn" is the file or FIFO named COMn in the working
// directory: Open fails when it is absent; bytes written into it raise DataReceived and are read with
// BytesToRead / Read. The file is read without blocking (a FIFO needs no writer), polled like tail -f.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports
{
	public class SerialDataReceivedEventArgs : EventArgs
	{
	}

	public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

	public class SerialPort : Component
	{
		[DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
		[DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
		[DllImport("libc")] static extern int close(int fd);
		const int O_NONBLOCK = 0x800;

		public string PortName = "COM1";
		public int BaudRate = 9600;
		public Parity Parity = Parity.None;
		public int DataBits = 8;
		public StopBits StopBits = StopBits.One;
		public Handshake Handshake = Handshake.None;
		public event SerialDataReceivedEventHandler DataReceived;

		int fd = -1;
		object session;
		readonly object gate = new object();
		readonly Queue<byte> received = new Queue<byte>();

		public SerialPort() { }
		public SerialPort(IContainer container) { container.Add(this); }

		public int BytesToRead { get { lock (received) return received.Count; } }

		public void Open()
		{
			if (!File.Exists(PortName))
				throw new IOException("The port '" + PortName + "' does not exist.");
			fd = open(Path.GetFullPath(PortName), O_NONBLOCK);
			if (fd < 0)
				throw new UnauthorizedAccessException("Access to the port '" + PortName + "' is denied.");
			session = new object();
			Thread t = new Thread(Poll);
			t.IsBackground = true;
			t.Start(session);
		}

		void Poll(object handle)
		{
			byte[] buf = new byte[256];
			while (true)
			{
				int n;
				lock (gate)
				{
					if (session != handle)
						return;
					n = (int)read(fd, buf, (IntPtr)buf.Length);
				}
				if (n <= 0)
				{
					Thread.Sleep(20);
					continue;
				}
				lock (received)
					for (int i = 0; i < n; i++)
						received.Enqueue(buf[i]);
				DataReceived?.Invoke(this, new SerialDataReceivedEventArgs());
			}
		}

		public int Read(byte[] buffer, int offset, int count)
		{
			int i = 0;
			lock (received)
				for (; i < count && received.Count > 0; i++)
					buffer[offset + i] = received.Dequeue();
			return i;
		}

		public void Close()
		{
			lock (gate)
			{
				if (session != null)
					close(fd);
				session = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			Close();
			base.Dispose(disposing);
		}
	}
}
