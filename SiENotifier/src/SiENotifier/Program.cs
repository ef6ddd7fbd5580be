/*
 * Starts the tray notifier as a single instance per session using a named mutex. The first
 * instance moves the working directory to the executable's folder and runs Form1, passing it the
 * mutex. A later instance only shows a message box, and a failure to create the mutex exits with
 * code 0.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
namespace SiENotifier
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			bool createdNew = false;
			string name = "Local\\SiENotifier.EE50E11E-A9C6-4039-AE26-1E9B24A372C9";
			Mutex mutex = null;
			try
			{
				mutex = new Mutex(false, name, out createdNew);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				Environment.Exit(0);
			}
			if (createdNew)
			{
				FileInfo fileInfo = new FileInfo(Application.ExecutablePath);
				Directory.SetCurrentDirectory(fileInfo.DirectoryName);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new Form1(mutex));
			}
			else
			{
				Icon mainIcon = SiENotifier.Properties.Resources.sie_main;
				PRIDEVIO.SiEMessageBox.Show("Another instance of " + Application.ExecutablePath + " is already started.", mainIcon);
			}
		}
	}
}
