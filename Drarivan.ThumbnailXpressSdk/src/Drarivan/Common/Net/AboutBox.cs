using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Drarivan.Common.Net
{
	/// <summary>
	/// The About dialog of a part: names the assembly it is compiled into and its version.
	/// </summary>
	internal class AboutBox : Form
	{
		public AboutBox()
		{
			AssemblyName name = typeof(AboutBox).Assembly.GetName();
			Text = "About " + name.Name;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 110);
			Label label = new Label();
			label.Text = name.Name + "\nVersion " + name.Version;
			label.SetBounds(12, 12, 296, 50);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(233, 72, 75, 25);
			Controls.Add(label);
			Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
