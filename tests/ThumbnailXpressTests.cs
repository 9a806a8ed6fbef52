using System;
using System.IO;
using System.Windows.Forms;
using Drarivan.ThumbnailXpressSdk;
using Xunit;

public class ThumbnailXpressTests
{
	[Fact]
	public void ControlStartsOnTheEngineAndIsDisposed()
	{
		string extracted = Path.Combine(Path.GetTempPath(), "{362145B0-A004-4818-AA71-CD13E9D56060}", "Drarivan.ThumbnailXpress3.Common.3.0.20.0.ssm");
		using (Form form = new Form())
		{
			ThumbnailXpress tx = new ThumbnailXpress();
			form.Controls.Add(tx);
			form.Show();
			Application.DoEvents();
			Assert.True(File.Exists(extracted));
			Assert.Equal(0, tx.Items.Count);
			tx.Dispose();
		}
		Assert.False(File.Exists(extracted));
	}
}
