/*
 * Builds a small About dialog showing the application's product name above an OK button that
 * closes it with DialogResult.OK.
 */
using System.Windows.Forms;

namespace sTools
{
	/// <summary>
	/// About dialog: names the program and closes on OK.
	/// </summary>
	public class CalmeDex : Form
	{
		public CalmeDex()
		{
			Label lName=new Label();
			lName.Text=Application.ProductName;
			lName.Dock=DockStyle.Fill;
			lName.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
			Button bOK=new Button();
			bOK.Name="bOK";
			bOK.Text="OK";
			bOK.DialogResult=DialogResult.OK;
			bOK.Dock=DockStyle.Bottom;
			Controls.Add(lName);
			Controls.Add(bOK);
			// AcceptButton makes Enter press OK as well.
			AcceptButton=bOK;
			Text="About";
			ClientSize=new System.Drawing.Size(200, 80);
			StartPosition=FormStartPosition.CenterParent;
		}
	}
}
