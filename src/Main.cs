/*
 * Entry point: initialises AppKit, then runs its main loop.
 */
using AppKit;

namespace MsgViewer
{
	static class MainClass
	{
		static void Main (string[] args)
		{
			NSApplication.Init ();
			NSApplication.Main (args);
		}
	}
}
