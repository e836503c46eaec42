/*
 * Entry point: runs the main scan window on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace googlescan
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new fGoogleScan());
		}
	}
}
