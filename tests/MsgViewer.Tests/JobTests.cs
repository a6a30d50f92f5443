using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace MsgViewer.Tests
{
	public class JobTests : App
	{
		[Fact]
		public void Start_ShowsTheDesktopRowWithStopDisabledAndNoContactOrCalendarField ()
		{
			string output = Run ("wait");

			Assert.Contains ("== ViewController ==\n", output);
			Assert.Contains ("TreeOutlineView:\n0 [ ] Desktop\n[Add File(s)]\n[Add Folder]\n[Remove]", output);
			Assert.Contains ("StopButton: Stop (disabled)", output);
			Assert.DoesNotContain ("ConName1", output);
			Assert.DoesNotContain ("CalStartTime", output);
		}
	}
}
