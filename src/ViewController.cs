/*
 * Lets the user add .olm archives, either picked one by one or found recursively under chosen
 * folders. Each archive is unpacked with SharpZipLib into its own folder under the temp path, and
 * the unpacked directories are mirrored as Node objects under the root nodeTree shown in
 * TreeOutlineView. Clicking an unpacked folder node starts DisplayMsgInTable on a
 * BackgroundWorker. That worker sorts the folder's XML files into messages, contacts and
 * appointments, turns them into Aspose.Email objects and appends rows to tableDataSourceObj;
 * clicking a row fills the detail fields. Workers and UI share plain int flags, chiefly stopFlag,
 * and post UI changes through BeginInvokeOnMainThread.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using Foundation;
using AppKit;
using Aspose.Email.Calendar;

namespace MsgViewer
{
	public partial class ViewController : NSViewController {
		
		public ViewController (IntPtr handle) : base (handle)
		{			
		}
		
		#region Wizard Class Objects
		/// <summary>
		/// Root of the tree model. Children are appended through NodeList and walked through leaf.
		/// The root is created with "DesktopRoot" as its second argument, and DeleteNodes skips a
		/// node whose FullName is that string.
		/// </summary>
		protected Node nodeTree;
		/// <summary>
		/// Full paths of .olm files added through AddFiles. FindFileInInputList checks it with an
		/// exact, case-sensitive match to refuse a file that is already loaded, and DeleteNodes
		/// takes a path out when its node is removed. FillDataForTree does not add to it.
		/// </summary>
		public List<string> inputList = new List<string>();
		public List<int> removeList = new List<int>();
		public List<string> filterList = new List<string>();
		/// <summary>
		/// Tree data source wrapping nodeTree. It is built once in AwakeFromNib, so nodes added
		/// later appear through RefreshTree's ReloadData without a new source.
		/// </summary>
		private TreeDataSource treeDataSourceObj;
		/// <summary>
		/// Holds the rows of the right-hand table. Its TableList is cleared by the tree click and
		/// filled from worker threads by ReadXMLFile, ReadContact and ReadCalendar; RefreshTable
		/// reattaches it on the main thread.
		/// </summary>
		private TableDataSource tableDataSourceObj;
		/// <summary>
		/// 1 while a folder import runs. AddFolder sets it before opening the panel and returns at
		/// once while it is set. FillDataForTree clears it when it finishes or bails out, and so do
		/// AddFolder's error paths.
		/// </summary>
		private int AddFolderFlag = 0;
		/// <summary>
		/// Set when the view is about to disappear and cleared the next time it appears.
		/// </summary>
		private bool downFlag = false;
		#endregion
		
		#region Dialog Object
		/// <summary>
		/// Storyboard, controller and window of the exit dialog. As fields they stay referenced
		/// after ViewWillDisappear or ShowExitDlg returns.
		/// </summary>
		NSStoryboard storyboard;
		NSViewController controller;
		NSWindow window;
		#endregion
		
		#region Add Folder variables
		/// <summary>
		/// Folders picked in AddFolder. The FillDataForTree worker gets no argument and reads this
		/// field directly, so it must be assigned before RunWorkerAsync and not replaced while that
		/// worker runs; AddFolderFlag blocks a second pick meanwhile.
		/// </summary>
		NSUrl[] nSArrays;
		#endregion
		
        #region Remove Item variables
		/// <summary>
		/// Counts marked nodes met by DeleteNodes during RemoveItem. It is only compared with zero,
		/// to tell the user that nothing was selected.
		/// </summary>
		private int removeFlag=0;
		#endregion
		
		#region ASYNCHRONOUS THREAD FLAGS
        /// <summary>
        /// Number of items loaded for the folder being shown. DisplayMsgInTable resets it and
        /// counts messages, ReadContact and ReadCalendar add one per contact or appointment, and
        /// the footer label methods read it when their posted block runs.
        /// </summary>
        private int curMsgCount = 0;
		/// <summary>
		/// 1 while a DisplayMsgInTable worker runs. TreeOutlineViewClick sets it before starting
		/// the worker and spins on it after asking for a stop; the worker clears it on each way
		/// out, directly on its own thread.
		/// </summary>
		private int iTableTreadFlag=0;  
		/// <summary>
		/// Cooperative cancel request. StopButtonClick and TreeOutlineViewClick set it to 1, and
		/// the extraction, tree-building and table-loading loops check it between items and break.
		/// The workers that run these loops set it back to 0 when they finish.
		/// </summary>
		private int stopFlag=0;
		/// <summary>
		/// Set by DeleteNodes after it removes a node, so RemoveItem runs another full pass over
		/// the tree. A pass that removes nothing leaves it 0 and ends the loop.
		/// </summary>
		private int deleteFlag=0;	
		/// <summary>
		/// Name of the last clicked tree node. DeleteNodes compares it with a removed node's Name
		/// and empties the table and detail panes when they match, so rows of a removed folder are
		/// not left showing.
		/// </summary>
		private string curSelectedRowName="";	
		/// <summary>
		/// Desktop path, set in ViewDidLoad. The extraction methods declare a local of the same
		/// name, so they neither read nor change this field.
		/// </summary>
		private string strTempFolder;
		private int strTempFolderLen;
        /// <summary>
        /// 0 while AddFiles is still launching workers and 1 after its launch loop ends. A worker
        /// only resets stopFlag, footer, spinner and Stop button when this is 1, so an
        /// early-finishing worker does not clear the UI while more files of the batch are still
        /// being queued.
        /// </summary>
        private int AddFileThreadFlag=0;
        /// <summary>
        /// Number of AddFilesThread workers still running. It is changed with Interlocked because
        /// BackgroundWorker bodies run on pool threads. AddFiles increments it before starting each
        /// worker and refuses a new batch while it is nonzero. Example: three files raise it to 1,
        /// 2, 3; each worker decrements it, and the one that reaches 0 does the final UI reset.
        /// </summary>
        private int AddFileThreadCount=0;
		#endregion
					
		#region self functions
        private string AddFileFinalStr = "";
	
        /// <summary>
        /// Builds the model before the view loads: a root node labelled Desktop, plus the outline
        /// view's data source and delegate around it. tableDataSourceObj is created here too, but
        /// it is attached to the table only in RefreshTable.
        /// </summary>
        public override void AwakeFromNib ()
		{
			base.AwakeFromNib();
			downFlag = false; 
			// The fourth constructor argument differs by node kind in this class: 0 for the root,
			// 2 for .olm file nodes, 1 for folders found on disk and 3 for folders taken from an
			// unpacked archive. TreeOutlineViewClick only loads a table for a node whose itemFlag
			// is 3.
			nodeTree = new Node("Desktop", "DesktopRoot","",0,1);
			// State 2 marks a node for removal, which RemoveItem and DeleteNodes look for; 1 is
			// the value ResetNodes restores on every node.
			nodeTree.Parent = null;
			nodeTree.State = 1;
			
            try {
                treeDataSourceObj = new TreeDataSource(nodeTree);
                TreeOutlineView.DataSource = treeDataSourceObj;
                TreeOutlineView.Delegate = new TreeDelegate(treeDataSourceObj);
                tableDataSourceObj = new TableDataSource();
				AddFolderFlag = 0;
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.AFN01");
            }
        }       
		#endregion
		#region self functions override -
		 /// <summary>
		 /// Puts the controller in its idle state before the view is shown. No table load is
		 /// running, no stop is requested, Stop is disabled, and the contact and calendar detail
		 /// blocks stay hidden until a row of that kind is clicked.
		 /// </summary>
		 public override void ViewDidLoad ()
        {
            iTableTreadFlag = 0;
			stopFlag=0;
			deleteFlag=0;
			curSelectedRowName="";
			StopButton.Enabled = false;
			DisableConUI();
			DisableCalUI();
            try {
                strTempFolder = Environment.GetFolderPath( Environment.SpecialFolder.Desktop);

                strTempFolderLen = strTempFolder.Length;
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.VDL01");
            }

			base.ViewDidLoad ();
		    }    

        /// <summary>
        /// When the close button's state reads On, opens the ExitSBI dialog from the main
        /// storyboard, the same way ShowExitDlg does. Either way the view is marked as going down.
        /// </summary>
        public override void ViewWillDisappear ()
        {
            if (View.Window.StandardWindowButton (NSWindowButton.CloseButton).State == NSCellStateValue.On) {
                storyboard = NSStoryboard.MainStoryboard;
                controller = storyboard.InstantiateControllerWithIdentifier ("ExitSBI") as ExitDlg;
                window = NSWindow.GetWindowWithContentViewController (controller);                             
                window.MakeKeyAndOrderFront (this);               
                NSWindowController windowController = new NSWindowController (window);
                windowController.ShowWindow (this);
            }
            downFlag = true;
        }

		/// <summary>
		/// Gives Aspose.Email its license from the Base64 string embedded below. The string is
		/// decoded to bytes, read as UTF-8 text, encoded back to bytes and wrapped in a
		/// MemoryStream for License.SetLicense. The empty catch drops any failure without a log
		/// entry, and the view carries on.
		/// </summary>
		public void ReadEncodedLic()
		{
			try{
				string lol=@"<ASPOSE_LICENSE_BASE64>";
				byte[] asciiBytes =Convert.FromBase64String(lol);
				string mystr =System.Text.Encoding.UTF8.GetString(asciiBytes);				
				MemoryStream myStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(mystr));
				Aspose.Email.License license = new Aspose.Email.License();
				license.SetLicense(myStream);
			}catch{}
		}
					
		/// <summary>
		/// Applies the license each time the view appears, before the user can start any import
		/// that creates Aspose.Email objects.
		/// </summary>
		public override void ViewWillAppear()
		{
			base.ViewWillAppear();

            try {
				ReadEncodedLic();
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.VWA01");
            }
			try{
				if(downFlag == true){
					downFlag = false;
				}
			}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.VWA02");
			}

		}
		
		public override NSObject RepresentedObject {
			get {
				return base.RepresentedObject;
			}
			set {
				base.RepresentedObject = value;
				
			}
		}
		#endregion 
		
		#region self defined functions
		/// <summary>
		/// Reloads the outline and expands the root and its direct children; the false argument
		/// keeps each one from expanding its descendants. This touches AppKit, so worker threads
		/// reach it through BeginInvokeOnMainThread.
		/// </summary>
		public void RefreshTree() {
			try{
				TreeOutlineView.ReloadData();
				TreeOutlineView.ExpandItem(nodeTree,false);
				if(nodeTree.HasChildren){
					foreach(Node nNode in nodeTree.leaf){
						TreeOutlineView.ExpandItem(nNode,false);
					}
				}
			}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RT01");
			}
		}
		/// <summary>
		/// Worker body that AddFiles starts once per file, with the file's Node as argument. It
		/// unpacks the archive to a temp folder, builds the folder subtree under the node and posts
		/// a tree refresh. Both steps log and swallow their own errors, so a broken archive still
		/// ends with the counter decremented. If stopFlag was raised during unpacking, the subtree
		/// is skipped and the same counter and cleanup logic runs early.
		/// </summary>
		public void AddFilesThread(object sender,DoWorkEventArgs arg){
            Node obj = (Node)arg.Argument;
            string str="";
			try {
				// obj.root holds the .olm path set in AddFiles. The result is the folder the
				// archive was unpacked into, or an empty string if unpacking failed before that
				// folder was made.
				str = OlmFolderExtractionWithContents (obj.root);
			} catch(Exception e) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.AFT01");
			}
            // Stop path: the file node stays in the tree without subfolders.
            if (stopFlag == 1) {
                BeginInvokeOnMainThread (delegate {
                    RefreshTree();
                });
				// Decrementing before the check means the last worker to finish is the one that
				// sees zero.
				Interlocked.Decrement(ref AddFileThreadCount);
				if(AddFileThreadFlag == 1){
					// Resetting stopFlag lets the next operation start with no pending stop.
					stopFlag = 0;
					if(AddFileThreadCount == 0 ){
						BeginInvokeOnMainThread (delegate {
		                    HideProgressBar ();
		                });
						BeginInvokeOnMainThread (delegate {
		                    ResetFooterStatus ();
		                });
		                BeginInvokeOnMainThread (delegate {
		                    DisableStopButton ();
						});
					}
				}
                return;
            }
			try {
				// Adds a node for each unpacked subfolder under the file node. The node tree is
				// changed here on the worker thread; only the refresh below goes to the main
				// thread.
				FillTreeFromOLMFile (str, obj);
			} catch(Exception e) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.AFT01");
			}
			BeginInvokeOnMainThread (delegate {
                RefreshTree();
            });
			Interlocked.Decrement(ref AddFileThreadCount);
			// Same completion logic as the stop path above. Only when the launch loop in AddFiles
			// is done and this was the last running worker are the spinner, footer and Stop button
			// reset.
			if(AddFileThreadFlag == 1 ){
			stopFlag = 0;
			if(AddFileThreadCount == 0 ){
			BeginInvokeOnMainThread (delegate {
                    HideProgressBar ();
                });
			BeginInvokeOnMainThread (delegate {
                    ResetFooterStatus ();
                });
                BeginInvokeOnMainThread (delegate {
                    DisableStopButton ();
					});
			}
			}
        }
		/// <summary>
		/// Action for adding single .olm files; runs on the main thread. It shows an open panel,
		/// adds one file node per chosen file directly under the root and starts one AddFilesThread
		/// worker per file, all running at once.
		/// </summary>
		[Export ("AddFiles:")]
		public void AddFiles(NSObject sender)
		{
            try {
                // Refuses a new batch while any worker from the previous batch is still counted.
                if (AddFileThreadCount != 0) {
					NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Previous Add File operation is still in progress. Please try after some time.", MessageText = "In Progress" };
					alert.RunModal();
                    return;
                }
                AddFileThreadCount = 0;
                var dlg = NSOpenPanel.OpenPanel;
                nint result = 0;
                try {
                    dlg.CanChooseFiles = true;
                    dlg.AllowsMultipleSelection = true;
                    dlg.CanChooseDirectories = false;
                    dlg.AllowedFileTypes = new string[] { "olm" };                
					result = dlg.RunModal ();					
                } catch ( Exception e ) {
                    String M = String.Format( "{0} exception caught", e);
                    Log.WriteErrorLog( " " + M + " in VC.AF01");
					NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Error in adding file(s). Please try again.", MessageText = "Error" };
					alert.RunModal();
                    return;
                }
                // NSOpenPanel.RunModal returns 1 for OK and 0 for Cancel. Any other value is
                // logged as an error below, while Cancel does nothing.
                if (result == 1) {
                    NSUrl[] source = dlg.Urls;
                    if (source.Length == 0) {
                        Log.WriteErrorLog ("dlg.Urls size is 0 in VC.AF02");
						NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Error in adding file(s). Please try again.", MessageText = "Error" };
						alert.RunModal();
                        return;
                    }
					FooterLabelText.StringValue = "Loading...";		          
                    ShowProgressBar ();
					EnableStopButton();
                    AddFileThreadFlag = 0;
                    // A Stop press between iterations ends the launch loop; files already launched
                    // keep running.
                    foreach (NSUrl nss in source) {
						if(stopFlag == 1){
							break;
						}
                        string str = nss.Path;
                        // A file already in inputList ends the whole batch here. Later files are
                        // not added, files launched earlier keep running, and the alert appears
                        // only when a single file was chosen.
                        if (FindFileInInputList (str)) {
							if(source.Length == 1){
							NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Selected file(s) already exists. Please select some other file(s).", MessageText = "Already Exists" };
							alert.RunModal();
							}
                            FooterLabelText.StringValue = " ";
                            HideProgressBar ();
							DisableStopButton();
                            return;
                        }
                        // Counted before the worker starts, so the worker's decrement cannot run
                        // ahead of this increment.
                        Interlocked.Increment(ref AddFileThreadCount);
                        // Node for the .olm file, labelled and keyed by its full path, with 2 as
                        // its kind argument. root gets the same path because AddFilesThread reads
                        // the file to unpack from it.
                        Node obj = new Node(str, str, "",2,1);
                        if (obj == null) {
                            Log.WriteErrorLog ("obj is Null in VC.AFT02");
                            Interlocked.Decrement(ref AddFileThreadCount);
                            return;
                        }
                        obj.State = 1;
                        obj.Parent = nodeTree;
                        obj.root = str;
                        nodeTree.NodeList.Add(obj);
                        // Recorded before the worker starts, so a second pick of the same path in
                        // this batch or a later one is refused.
                        inputList.Add(str);
                        RefreshTree ();
                        // The Node is passed as the worker argument and read back from
                        // arg.Argument in AddFilesThread.
                        var backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(AddFilesThread);
                        backgroundWorker.RunWorkerAsync(obj);                        
                    }
                    // Set once every file in the batch has been launched. From here on, the worker
                    // that brings the count to zero resets the UI.
                    AddFileThreadFlag = 1;
                } else if (result != 0) {
                    Log.WriteErrorLog ("result = 0 in VC.AF04");
                    NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Error in adding file(s). Please try again.", MessageText = "Error" };
					alert.RunModal();
                    FooterLabelText.StringValue = " ";
                }
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.AF05");
                FooterLabelText.StringValue = " ";
            }
		}
        /// <summary>
        /// Unpacks an .olm (zip) archive into a folder named after the archive under a fixed
        /// subfolder of the temp path. Entries are walked in stream order with a ZipInputStream,
        /// while each file's data is read from the ZipFile by entry. Directory entries whose name
        /// contains the attachments folder name are not created. Loose files already at the top of
        /// the target are deleted first; subfolders are kept. Returns the target folder, also after
        /// an error.
        /// </summary>
        public string OlmFolderExtraction(string strFilePath)
		{
			string strTempFolder="";
			try{
				// Only the archive's file name goes into the target path, so /a/Backup.olm and
				// /b/Backup.olm map to one folder.
				string fl = Path.GetFileName(strFilePath);
				
				using ICSharpCode.SharpZipLib.Zip.ZipFile oZipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(strFilePath);
				using ICSharpCode.SharpZipLib.Zip.ZipInputStream oFilestream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(strFilePath));
				ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = oFilestream.GetNextEntry();
				
				string strTemp = Path.GetTempPath();
				// Path.GetTempPath may or may not end in a slash. Adding one here keeps the
				// concatenation below from running two names together.
				if(strTemp.Substring(strTemp.Length-1,1) != "/"){strTemp += "/";}
				strTemp = strTemp +"TalsaTix/";
				strTemp = strTemp + fl;
				try{
					if (!Directory.Exists(strTemp)){
						Directory.CreateDirectory(strTemp);
					}
					// Only top-level files are removed; subfolders from an earlier extraction
					// under the same name remain.
					foreach(var file in Directory.EnumerateFiles(strTemp, "*.*")){
						File.Delete(file);
					}
				}catch(Exception e){
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.OFE01");
				}
				strTempFolder = strTemp;
			
				// GetNextEntry returns null after the last entry, which ends the loop. Every
				// branch has to advance the entry before continue, or the loop would repeat the
				// same entry.
				while (theEntry != null) {
					strTemp = strTempFolder;
					string s = strTempFolder;
					string tempStr =theEntry.Name;
					// The attachments-name test ignores case under the current culture, and a
					// directory is created only when it stays inside the target folder.
					if(theEntry.IsDirectory && tempStr.IndexOf("com.microsoft.__Attachments",0,StringComparison.CurrentCultureIgnoreCase) == -1){
						s = s + "/" + theEntry.Name;
						try{
							if(IsInsideFolder(strTempFolder, s)){
								Directory.CreateDirectory(s);
							}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.OlmFolderExtraction1");
						}
						theEntry = oFilestream.GetNextEntry();
						continue;
					}
					
					strTemp = strTemp + "/" + theEntry.Name;
					// Entries whose resolved path leaves the target folder, for example names
					// containing ../, are skipped without being written.
					if(!IsInsideFolder(strTempFolder, strTemp)){
						theEntry = oFilestream.GetNextEntry();
						continue;
					}
					
					// File.Create overwrites an existing file of the same name.
					using (Stream reader = oZipFile.GetInputStream(theEntry)) {
						using (FileStream writer = File.Create(strTemp)) {
							reader.CopyTo(writer);
						}
					}
				theEntry = oFilestream.GetNextEntry();
				}
				return strTempFolder;
			}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.OlmFolderExtraction2");
				return (strTempFolder);
			}
		}

        /// <summary>
        /// Unpacks an .olm archive for browsing into a folder named after the archive under
        /// OLMViewer in the fixed temp subfolder; AddFilesThread and FillDataForTree build the tree
        /// from this path. Any earlier folder of that name is first deleted with its contents. One
        /// pass over a ZipInputStream copies each file entry's data from the stream itself,
        /// checking stopFlag before each entry and logging and skipping entries that fail. Returns
        /// the folder path, or an empty string if setup failed before it was made.
        /// </summary>
        public string OlmFolderExtractionWithContents(string strFilePath)
		{
			string strTempFolder="";
			try{
			string fl = Path.GetFileName(strFilePath);
			using ICSharpCode.SharpZipLib.Zip.ZipInputStream oFilestream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(strFilePath));
			// The first entry is fetched before any folder work, so an archive whose first entry
			// cannot be read fails before the old folder is deleted.
			ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = oFilestream.GetNextEntry();
			string strTemp = Path.GetTempPath();
			if(strTemp.Substring(strTemp.Length-1,1) != "/"){strTemp += "/";}
			strTemp = strTemp + "TalsaTix/OLMViewer/";
			strTemp = strTemp + fl;
            if ( Directory.Exists(strTemp)){
				Directory.Delete(strTemp, true);       	        					
 	        }	
			Directory.CreateDirectory(strTemp);
			strTempFolder = strTemp;
            while (theEntry != null) {
					// A stop leaves a partly unpacked folder, whose path is still returned.
					if(stopFlag == 1){
						break;
					}
					strTemp = strTempFolder;
					string s = strTempFolder;
					string tempStr =theEntry.Name;
					
					// Directory entries only create folders. Unlike OlmFolderExtraction, the
					// attachments folder is created here too.
					if(theEntry.IsDirectory){
						s = s + "/" + tempStr;
						if(IsInsideFolder(strTempFolder, s)){
							Directory.CreateDirectory(s);
						}
					}else
					{
						try{
						strTemp = strTemp + "/" + theEntry.Name;
						// Entries resolving outside the target folder are skipped. A file entry
						// whose parent folder does not exist yet makes File.Create throw, which is
						// logged, and that entry is skipped.
						if(!IsInsideFolder(strTempFolder, strTemp)){
							theEntry = oFilestream.GetNextEntry();
							continue;
						}
						using (FileStream writer = File.Create(strTemp)) {
							// After GetNextEntry, the ZipInputStream itself reads the current
							// entry's data, so CopyTo writes exactly this entry.
							oFilestream.CopyTo(writer);
						}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.OlmFolderExtraction3");
						}
					}
					
					theEntry = oFilestream.GetNextEntry();
            }
			return (strTempFolder);
			}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.OlmFolderExtraction2");
				return (strTempFolder);
			}
		}
		/// <summary>
		/// Tells whether target resolves to a path under baseFolder. GetFullPath collapses . and ..
		/// first, and a trailing slash is added to the base so a sibling such as /t/ab does not
		/// pass for /t/a. Example: base /t/a with target /t/a/../../x resolves to /x and returns
		/// false, while /t/a/sub/f returns true. The comparison is ordinal, so it is
		/// case-sensitive.
		/// </summary>
		private static bool IsInsideFolder(string baseFolder, string target) {
			string fullBase = Path.GetFullPath(baseFolder);
			if(!fullBase.EndsWith("/", StringComparison.Ordinal)){fullBase += "/";}
			return Path.GetFullPath(target).StartsWith(fullBase, StringComparison.Ordinal);
		}
		/// <summary>
		/// Recursively adds a Node under nn for each subfolder of dir, depth first, in the order
		/// Directory.GetDirectories returns them; files are not added. Folders whose full path
		/// contains the attachments folder name are skipped together with everything below them.
		/// Each child is filled before it is added to nn.leaf, so nn only receives complete
		/// subtrees. Runs on worker threads, and the caller posts the refresh.
		/// </summary>
		public void FillTreeFromOLMFile(string dir, Node nn) {
            try {
                string[] subdirs = Directory.GetDirectories(dir);
                if (subdirs.Length == 0) {
                    return;
                }
                foreach (string sdir in subdirs) {
						if(stopFlag == 1){
							break;
						}
						if(sdir.LastIndexOf("com.microsoft.__Attachments") == -1)
						{
						// The label is the folder's last segment and the second argument its full
						// path. The kind argument 3 is what lets TreeOutlineViewClick load this
						// folder's XML files into the table.
						Node obj = new Node (new DirectoryInfo (sdir).Name, sdir, "", 3,0);
						if (obj == null) {
							NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Memory allocation error during Tree creation." };
							alert.RunModal();
							Log.WriteErrorLog ( " Memory allocation error in VC.getDir1 func");
							return;
						}
						obj.State = 1;
						obj.Parent = nn;
						FillTreeFromOLMFile (sdir, obj);
						nn.leaf.Add (obj);  						
						}
                }
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.getDir1 func");
            }
        }	
        /// <summary>
        /// Linear scan with ordinal string equality. Returns false for an empty list or on error.
        /// </summary>
        public bool FindFileInInputList(string fileName) {
            try {
                bool FileFlag = false;
                if (inputList.Count == 0) {
                    FileFlag = false;
                }
                inputList.ForEach(item => {
                    if(fileName==item){  
                        FileFlag = true;
                    }
                });
                return FileFlag;
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.FFIIL01");
                return false;
            }
        }
        /// <summary>
        /// Removes the first entry equal to fileName and reports whether one was present.
        /// </summary>
        public bool RemoveItemFromInputList(string fileName) {
            try {
                bool find_flag=false;
                bool ret_flag = false;
                if (inputList.Count == 0) {
                    ret_flag = false;
                }
                inputList.ForEach(item => {
                    if(fileName==item){  
                        find_flag=true;
                    }
                });
                if (find_flag) {
					inputList.Remove(fileName);
                    ret_flag = true;					
                } else {
                    ret_flag = false;
                }
                return ret_flag;
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.FFIIL01");
                return false;
            }
        }
		/// <summary>
		/// Action for adding folders that are searched for .olm files. It sets AddFolderFlag before
		/// showing the panel and hands the chosen URLs to a FillDataForTree worker through
		/// nSArrays; the worker clears the flag when it ends.
		/// </summary>
		[Export ("AddFolder:")]
		public void AddFolder(NSObject sender)
		{
            try {
				// A second click while a folder import runs is ignored without a message.
				if(AddFolderFlag == 1){
					return;
				}else{
					AddFolderFlag = 1;
				}
                var dlg = NSOpenPanel.OpenPanel;
                nint result = 0;
                try {
                    dlg.CanChooseFiles = false;
                    dlg.AllowsMultipleSelection = true;
                    dlg.CanChooseDirectories = true;
                    dlg.AllowedFileTypes = new string[] { "olm" };                  
					result = dlg.RunModal ();					
                } catch ( Exception e ) {
                    String M = String.Format( "{0} exception caught", e);
                    Log.WriteErrorLog( " " + M + " in VC.AFOL01");
					NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Error in adding folder(s). Please try again.", MessageText = "Error" };
					alert.RunModal();
					AddFolderFlag = 0;
                    return;
                }
                if (result == 1) {
					ShowProgressBar ();
					EnableStopButton();
					FooterLabelText.StringValue = "Loading...";							
                    // Stored in the field before the worker starts, because FillDataForTree gets
                    // no argument and reads nSArrays directly.
                    nSArrays = dlg.Urls;
                    if (nSArrays.Length == 0) {
                        Log.WriteErrorLog ("dlg.Urls size is 0 in VC.AFOL02");
						NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Error in adding folder(s). Please try again.", MessageText = "Error" };
						alert.RunModal();
						AddFolderFlag = 0;
						HideProgressBar ();
						DisableStopButton();
						FooterLabelText.StringValue = " ";
                        return;
                    }
                    // A single worker processes all chosen folders one after another.
                    var backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += new DoWorkEventHandler(FillDataForTree);
                    backgroundWorker.RunWorkerAsync();
                } else if (result != 0) {
                    Log.WriteErrorLog ("result = 0 in VC.AFOL04");
                    NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Error in adding file(s). Please try again.", MessageText = "Error" };
					alert.RunModal();
                    AddFolderFlag = 0;
				}
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.AFOL05");
				AddFolderFlag = 0;
            }
		}
		public void AddFolderAlert(){
            try {
					NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Selected folder(s) already exists. Please select some other folder(s).", MessageText = "Already Exists" };
					alert.RunModal();
			} catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.AFOLA01");
            }
		}	
        /// <summary>
        /// Depth-first, pre-order search by Name from node downward, node itself included. found is
        /// shared by reference across the recursion, so the first hit stops the walk at every
        /// level; the result is null when nothing matches. Example: searching Jan from a node whose
        /// children are 2020 &gt; Jan and 2021 &gt; Jan returns the Jan under 2020.
        /// </summary>
        public Node searchFolder(Node node, string folder, ref int found) {
            try {
                if (node == null){ 
                    return null;
                }
                if (node.Name == folder) {
                    found = 1;
                    return node;
                }
                if (node.HasChildren) {
                    foreach(var obj in node.leaf){
                        Node obj1 = searchFolder(obj, folder, ref found);
                        if (found == 1){ 
                            return obj1;
                        }  
                    }	
                }

                return null;
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.searchFolder func");
                return null;
            }
		}
		/// <summary>
		/// Finds how far the directory part of a file path already exists in the tree below node.
		/// The path is made relative by removing root and one separator, then split on '/', and
		/// each directory component is searched for below the node found for the previous one.
		/// Returns 1 with node set to the deepest match and foundLevel to the number of matched
		/// components, or 0 if even the first is missing. Matching is by Name anywhere below the
		/// current node, not only among its direct children.
		/// </summary>
		public int FindNode(ref Node node, string root, string folder, ref int foundLevel) {
		    try {
                // Requires folder to start with root followed by one separator. Example: root /F
                // and /F/2020/Jan/a.olm give [2020, Jan, a.olm]; the last item is the file and is
                // not searched.
                string[] temp = folder.Remove(0,root.Length+1).Split('/');
                int len = temp.Length;
                int found = 0;
                int count = 0;
                foundLevel = 0;
                Node presentNode=null;
                // len-1 stops before the file name.
                while (count < (len-1)){
                    found = 0;
                    node = searchFolder(node, temp[count], ref found);
                    if (node == null) {
                        found = 0;
                        break;
                    }
                    // A miss sets node to null, so the last hit is kept here and put back below.
                    presentNode = node;
                    foundLevel = foundLevel + 1;
                    count = count + 1;
                }
                // Example: if 2020 exists but Jan does not, the loop ends with foundLevel 1 and
                // node set back to the 2020 node.
                if (foundLevel > 0) {
                    node = presentNode;
                    return 1;
                }
                return 0;
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.FindNode func");
                return 0;
            }
		}
		/// <summary>
		/// Same relative split as FindNode. Returns null if the removal fails, for example when
		/// file is shorter than root.
		/// </summary>
		public string[] getSubDirInfo(string root, string file) {
		    try {
                return file.Remove(0,root.Length+1).Split('/');
            } catch ( Exception e ) {
                String M = String.Format( "{0} exception caught", e);
                Log.WriteErrorLog( " " + M + " in VC.getSubDirInfo func");
                return null;
            }
        }
        /// <summary>
        /// Worker started by AddFolder. For each chosen folder it adds a folder node under the
        /// root. For every non-empty .olm file found below that folder, it rebuilds the path of
        /// folder nodes down to the file, adds a file node there, unpacks the archive and fills its
        /// subtree. Each file posts a tree refresh, so the tree grows while the import runs. At the
        /// end, or after a stop, it clears AddFolderFlag and stopFlag and resets spinner, footer
        /// and Stop button on the main thread.
        /// </summary>
        public void FillDataForTree(object sender, DoWorkEventArgs e) {
            try {			
               for(int count = 0;count < nSArrays.Length;count++){
					if(stopFlag == 1){
						break;
					}
                    	string folder = nSArrays[count].Path;
                        // EnumerateFiles is lazy, so files are found while the loop below runs. A
                        // folder that cannot be read throws into the outer catch, which ends the
                        // whole import.
                        IEnumerable<string> Files = Directory.EnumerateFiles(folder, "*.olm", SearchOption.AllDirectories);
                        // The folder node uses the full chosen path as its label, with 1 as the
                        // kind argument.
                        Node obj1 = new Node(folder, folder, "",1,1);
                        if (obj1 == null) {
                            NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Memory allocation error during dir1 Tree creation." };
							alert.RunModal();
                            Log.WriteErrorLog ("FileInfo: " + folder + " Memory allocation error in VC.FDFT01");
							AddFolderFlag = 0;
							BeginInvokeOnMainThread (delegate {
								HideProgressBar ();
							});
							BeginInvokeOnMainThread (delegate {
								ClearFooterStatusText ();
							});
							BeginInvokeOnMainThread (delegate {
								DisableStopButton ();
							});
							stopFlag=0;
                            return;
                        }
                        obj1.Parent = nodeTree;
                        obj1.State = 1;
                        nodeTree.NodeList.Add(obj1);
                        // pNode stays the folder node for the whole inner loop; obj1 is reused as
                        // the cursor while the path for each file is built.
                        Node pNode = obj1;
                        foreach(var file in Files) {
							try{
							if(stopFlag == 1){
								break;
							}
                            string rootFolder = folder;
                            FileInfo info = new FileInfo(file);
                            // Empty .olm files are left out of the tree.
                            if (info.Length > 0) {
                                Node mobj = pNode;
                                int foundLevel = 0;
                                // FindNode moves mobj to the deepest existing folder node on the
                                // file's path and returns whether any level matched. obj starts at
                                // that node, or at the folder node when nothing matched.
                                int found = FindNode(ref mobj, rootFolder, file, ref foundLevel);
                                Node obj = found == 1 ? mobj : pNode;
                                // The same relative split, used below to create the missing folder
                                // levels.
                                string[] subdirInfo = getSubDirInfo(rootFolder, file);
                                if (subdirInfo == null) {
                                    continue;
                                }
                                // Creates the missing folder levels after the matched ones.
                                // Example: with 2020 already present, /F/2020/Feb/b.olm gives
                                // foundLevel 1 and subdirInfo [2020, Feb, b.olm], so only Feb is
                                // created, under 2020, and obj ends on it.
                                if (found == 1) { //directory found
                                    obj1 = mobj;
                                    for (int i = foundLevel; i < subdirInfo.Length - 1; i++) {
										obj = new Node(subdirInfo[i], subdirInfo[i], "",1,1);
										if (obj == null) {                                    
										NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Memory allocation error during dir2 Tree creation." };
										alert.RunModal();
										Log.WriteErrorLog ("FileInfo1: " + folder + "FileInfo2: " + file + " Memory allocation error in VC.FDFT02");
										AddFolderFlag = 0;
										BeginInvokeOnMainThread (delegate {
										HideProgressBar ();
										});
										BeginInvokeOnMainThread (delegate {
										ClearFooterStatusText ();
										});
										BeginInvokeOnMainThread (delegate {
										DisableStopButton ();
										});
										stopFlag=0;
										return;
										}
										obj.State = 1;
										obj.Parent = obj1;
										obj1.NodeList.Add (obj);
                                        obj1 = obj;
                                    }
                                }else { //directory not found
                                    // No level matched, so every folder level is built from the
                                    // folder node down. Example: a first file /F/2020/Jan/a.olm
                                    // creates 2020 and then Jan and stops at a.olm; a file
                                    // directly in /F creates nothing and attaches to the folder
                                    // node.
                                    obj1 = pNode;
                                    foreach(string subdir in subdirInfo) {
                                        // The loop stops at the component equal to the file name,
                                        // so the file's own component does not become a folder
                                        // node.
                                        if(subdir == info.Name){
                                            break;
                                        }
										obj = new Node(subdir, subdir, " ",1,1);
										if (obj == null) {                                    
										NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Memory allocation error during dir3 Tree creation." };
										alert.RunModal();
										Log.WriteErrorLog ("FileInfo1: " + folder + "FileInfo2: " + file + " Memory allocation error in VC.FDFT03");
										AddFolderFlag = 0;
										BeginInvokeOnMainThread (delegate {
										HideProgressBar ();
										});
										BeginInvokeOnMainThread (delegate {
										ClearFooterStatusText ();
										});
										BeginInvokeOnMainThread (delegate {
										DisableStopButton ();
										});
										stopFlag=0;
										return;
										}
										obj.State = 1;
										obj.Parent = obj1;
										obj1.NodeList.Add (obj);
                                        obj1 = obj;
                                    }
                                }
                                // File node labelled with the file name and keyed by its full
                                // path, with 2 as the kind argument.
                                Node obj2 = new Node(new FileInfo(file).Name,file,"",2,1);
                                if (obj2 == null) {
                                    NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Memory allocation error during dir4 Tree creation." };
									alert.RunModal();
                                    Log.WriteErrorLog (" Memory allocation error in VC.FDFT04");
									AddFolderFlag = 0;
									BeginInvokeOnMainThread (delegate {
										HideProgressBar ();
									});
									BeginInvokeOnMainThread (delegate {
										ClearFooterStatusText ();
									});
									BeginInvokeOnMainThread (delegate {
										DisableStopButton ();
									});
									stopFlag=0;
                                    return;
                                }
                                obj2.State = 1;
                                obj2.Parent = obj;

								String tempFilePath = "";
								try{
									// Unpacking and tree filling each log and swallow their
									// errors, so the file node is still added when its archive
									// could not be read.
									tempFilePath = OlmFolderExtractionWithContents(file);
								} catch(Exception ex) {
									String M = String.Format( "{0} exception caught", ex);
									Log.WriteErrorLog( " " + M + " in VC.AFT01");
								}
								try{
									FillTreeFromOLMFile (tempFilePath, obj2);
								} catch(Exception ex) {
									String M = String.Format( "{0} exception caught", ex);
									Log.WriteErrorLog( " " + M + " in VC.AFT01");
								}
                                // The file node is attached only after its subtree is complete,
                                // and then a refresh is posted for the main thread.
                                obj.NodeList.Add(obj2);						
                                BeginInvokeOnMainThread (delegate {
                                    RefreshTree();
                                });
                            }
							}catch(Exception fb){
									String M = String.Format( "{0} exception caught", fb);
									Log.WriteErrorLog( " " + M + " in VC.FDFT08");
							}					
                        }
					}
					// Reached after all folders or after a stop. The flags are cleared before the
					// UI calls are posted, so AddFolder accepts a new import as soon as this
					// worker returns.
					AddFolderFlag = 0;
					stopFlag = 0;
					BeginInvokeOnMainThread (delegate {
						HideProgressBar ();
					});
					BeginInvokeOnMainThread (delegate {
						ClearFooterStatusText ();
					});
					BeginInvokeOnMainThread (delegate {
						DisableStopButton ();
					});
            } catch ( Exception fc ) {
                String M = String.Format( "{0} exception caught", fc);
                Log.WriteErrorLog( " " + M + " in VC.FDFT09");
				AddFolderFlag = 0;
				BeginInvokeOnMainThread (delegate {
                    HideProgressBar ();
                });
				BeginInvokeOnMainThread (delegate {
                    ClearFooterStatusText ();
                });
                BeginInvokeOnMainThread (delegate {
                    DisableStopButton ();
                });
            }
        }
		 /// <summary>
		 /// Uses a single space, as the other footer resets do, rather than an empty string.
		 /// </summary>
		 public void ClearFooterStatusText(){
            FooterLabelText.StringValue = " ";
        }
		/// <summary>
		/// Recursively mirrors the subfolders of dir under nn, with kind argument 1. For each
		/// subfolder it also walks the .pst files of dir itself and opens each with Aspose.Email
		/// PersonalStorage. A node named after the store's root folder and item count goes under
		/// the subfolder node, and the file's own node goes to the root's NodeList. A store that
		/// cannot be opened is logged and skipped. Each subfolder is filled recursively before it
		/// is added to nn.leaf.
		/// </summary>
		public void AddSubDir(string dir, Node nn){
			try{
				string[] SubDirs = Directory.GetDirectories(dir, "*.*", SearchOption.TopDirectoryOnly);
				if(SubDirs.Length == 0){
					return;
				}
				foreach (string sdir in SubDirs){												
				Node ob = new Node (new DirectoryInfo (sdir).Name, sdir,"",1,1);
				if (ob == null) {
					Log.WriteErrorLog (" Memory allocation error in VC.ASD01 for "+sdir);
					return;
				}
                    ob.State = 1;			
					ob.Parent = nn;
						foreach(var file in Directory.EnumerateFiles(dir, "*.pst")){						
						Node obj = new Node(file,file, "",2,1);
						if (obj == null) {
							Log.WriteErrorLog ("obj is Null in VC.AF03");
						} else {
							obj.State = 1;
							obj.Parent = ob;
							string mailBoxName="";
							Node tempNode_=null;
					try {
						Aspose.Email.Storage.Pst.PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(file, false); 
						Aspose.Email.Storage.Pst.FolderInfo pstRootFolder = pst.RootFolder;
						mailBoxName = pstRootFolder.DisplayName;
						// An empty display name gives the key Root, while the label below keeps
						// the empty name. Example: display name Inbox with 12 items gives the
						// label Inbox (12).
						if(mailBoxName.Length <= 0){mailBoxName="Root";}
						int contentCount = pstRootFolder.ContentCount;
						tempNode_ = new Node (pstRootFolder.DisplayName+" ("+contentCount+")", mailBoxName, "",2,1);
						if (tempNode_ == null) {
							NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Memory allocation error during files Tree creation." };
							alert.RunModal();
							Log.WriteErrorLog (" Memory allocation error in VC.FillDataForTab2-51 func");
							continue;
						}
						tempNode_.State = 1;
						tempNode_.Parent = ob;
						ob.leaf.Add (tempNode_);
					} catch ( Exception e ) {
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.FillDataforTab2-9 func");
						continue;
					}
					nodeTree.NodeList.Add(obj);
					// RefreshTree touches AppKit directly here, so this method has to run on the
					// main thread.
					RefreshTree();
						}					
					}					
					AddSubDir(sdir, ob);
					nn.leaf.Add (ob);					
				}
			}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.ASD02");
			}
         }
		/// <summary>
		/// Blanks the message detail fields and the body with single spaces and hides the contact
		/// and calendar blocks, returning the detail pane to its empty state. Runs on the main
		/// thread.
		/// </summary>
		public void ResetMailDetails()
		{
			try{
				Tab1From.StringValue = " ";
				Tab1From.ToolTip = " ";
				
				Tab1To.StringValue = " ";
				Tab1To.ToolTip = " ";
				
				Tab1Sub.StringValue = " ";
				Tab1Sub.ToolTip = " ";
				
				Tab1Date.StringValue = " ";
				Tab1Date.ToolTip = " ";
				
				Tab1Cc.StringValue = " ";
				Tab1Bcc.StringValue = " ";
				Tab1Att.StringValue = " ";
				
				CalStartTime2.StringValue = " ";
				CalEndTime2.StringValue = " ";
				CalLoc2.StringValue = " ";
				
				DisableCalUI();
				DisableConUI();				
				MailBodyTextView.TextStorage.MutableString.SetString ( (NSString)" ");
				}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RMD01");
			}
		}
		
		/// <summary>
		/// Shows the calendar field pairs; TableViewClick writes the values into the ...2 fields.
		/// </summary>
		public void EnableCalUI(){
		try{
		CalStartTime.Hidden = false;
		CalStartTime2.Hidden = false;
		CalEndTime1.Hidden = false;
		CalEndTime2.Hidden = false;
		CalLoc1.Hidden = false;
		CalLoc2.Hidden = false;
		}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.ECalUI01");
			}
		}
		public void DisableCalUI(){
		try{
		CalStartTime.Hidden = true;
		CalStartTime2.Hidden = true;
		CalEndTime1.Hidden = true;
		CalEndTime2.Hidden = true;
		CalLoc1.Hidden = true;
		CalLoc2.Hidden = true;
		}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.DCalUI01");
			}
		}

		/// <summary>
		/// Shows the contact field pairs; TableViewClick writes values only into the ...2 fields.
		/// </summary>
		public void EnableConUI(){
		try{
		ConName1.Hidden = false;
		ConName2.Hidden = false;
		
		ConEmail1.Hidden = false;
		ConEmail2.Hidden = false;
		ConWAdd1.Hidden = false;
		ConWAdd2.Hidden = false;
		ConHAdd1.Hidden = false;
		ConHAdd2.Hidden = false;
		ConBAdd1.Hidden = false;
		ConBAdd2.Hidden = false;
		ConBFax1.Hidden = false;
		ConBFax2.Hidden = false;
		ConJobT1.Hidden = false;
		ConJobT2.Hidden = false;
		ConCom1.Hidden = false;
		ConCom2.Hidden = false;
		ConBPh1.Hidden = false;
		ConBPh2.Hidden = false;
		ConHPh1.Hidden = false;
		ConHPh2.Hidden = false;
		ConMPh1.Hidden = false;
		ConMPh2.Hidden = false;
				
		}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.ECUI01");
			}
		}
		public void DisableConUI(){
		try{
		ConName1.Hidden = true;
		ConName2.Hidden = true;
		
		ConEmail1.Hidden = true;
		ConEmail2.Hidden = true;
		ConWAdd1.Hidden = true;
		ConWAdd2.Hidden = true;
		ConHAdd1.Hidden = true;
		ConHAdd2.Hidden = true;
		ConBAdd1.Hidden = true;
		ConBAdd2.Hidden = true;
		ConBFax1.Hidden = true;
		ConBFax2.Hidden = true;
		ConJobT1.Hidden = true;
		ConJobT2.Hidden = true;
		ConCom1.Hidden = true;
		ConCom2.Hidden = true;
		ConBPh1.Hidden = true;
		ConBPh2.Hidden = true;
		ConHPh1.Hidden = true;
		ConHPh2.Hidden = true;
		ConMPh1.Hidden = true;
		ConMPh2.Hidden = true;
				
		}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.ECUI01");
			}
		}
		/// <summary>
		/// Example: with curMsgCount 7 the footer reads Loading ( 7 ). Workers post this method, so
		/// it shows the count when the block runs, not when it was posted.
		/// </summary>
		public void UpdateLodingCountFooterLabel() {
            FooterLabelText.StringValue = "Loading ( "+curMsgCount+" )";
        }
		/// <summary>
		/// Final count text, for example Items: 7.
		/// </summary>
		public void UpdateTotCountFooterLabel() {
		try{
			FooterLabelText.StringValue = "Items: "+(curMsgCount);
		}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.SFS01");
			}
		}
		public void UpdateZeroCountFooterLabel() {
		try{
			FooterLabelText.StringValue = "Items: 0";
		}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.SFS01");
			}
		}
		public void EnableStopButton(){
			StopButton.Enabled = true;
		}
		public void DisableStopButton(){
			StopButton.Enabled = false;
		}
        /// <summary>
        /// Worker started by TreeOutlineViewClick, with the clicked node's FullName as a directory
        /// path. For each XML file directly in that directory, ReadXMLFile either loads a message
        /// and returns 0, or returns 1 or 2 without loading for a contacts or appointments file.
        /// ReadContact or ReadCalendar then load those one row per entry. Messages are counted
        /// here, contacts and appointments by their readers. Clears iTableTreadFlag on every exit,
        /// and stopFlag on the normal ones.
        /// </summary>
        public void DisplayMsgInTable(object sender, DoWorkEventArgs arg)
        {
		   try{	 
                string fullNode = (string)arg.Argument;                
				try{
					BeginInvokeOnMainThread (delegate {
						EnableStopButton();
					});
					BeginInvokeOnMainThread (delegate {
						ShowProgressBar ();
					});
					} catch ( Exception e ){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.DMIT01");
					}
				// Reset on the worker thread; the click handler has already emptied the table.
				curMsgCount = 0;
				// TopDirectoryOnly, because XML files in subfolders belong to those subfolders'
				// own tree nodes.
				foreach(var file in Directory.EnumerateFiles(fullNode, "*.xml", SearchOption.TopDirectoryOnly))
					{	
						try{
							// Checked before each file, so a stop lets the current file finish
							// first.
							if(stopFlag == 1){
								break;
							}
							int ret_XmlFileType = 0;
							try{
								// If ReadXMLFile throws, the type stays 0 and the file is neither
								// counted nor passed on.
								ret_XmlFileType = ReadXMLFile(file);
								try{
									if(ret_XmlFileType == 0){
										curMsgCount ++;
									BeginInvokeOnMainThread (delegate {
										UpdateLodingCountFooterLabel ();
									});}
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.DMIT02");
								}
							}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.DMIT03");
							}
							// The stop check after ReadContact or ReadCalendar ends the file loop
							// when they returned early because of a stop.
							if(ret_XmlFileType == 1){
								try {
									ReadContact(file);
									if(stopFlag==1){
										break;
									}
								} catch(Exception e) {
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.DMIT05");
								}
							}
							if(ret_XmlFileType == 2){
								try {
									ReadCalendar(file);
									if(stopFlag==1){
										break;
									}
								} catch(Exception e) {
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.DMIT07");
								}
							}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.DMIT08");
						}
					}
					// No item was counted, so the table stays as cleared and the footer shows
					// Items: 0.
					if(curMsgCount <= 0){
						BeginInvokeOnMainThread (delegate {
							UpdateZeroCountFooterLabel ();
                        });
						stopFlag = 0;
						iTableTreadFlag = 0; 
						BeginInvokeOnMainThread (delegate {
							HideProgressBar ();
                        });
						BeginInvokeOnMainThread (delegate {
							DisableStopButton ();
						});
						return;
					}
                    // Rows were already refreshed as each item arrived; this last refresh draws
                    // the final state before the total is shown.
                    BeginInvokeOnMainThread (delegate {
                        RefreshTable();
                    });
					iTableTreadFlag = 0;
					stopFlag = 0;
					BeginInvokeOnMainThread (delegate {
						UpdateTotCountFooterLabel ();
                    });
					BeginInvokeOnMainThread (delegate {
						HideProgressBar ();
                    });
					BeginInvokeOnMainThread (delegate {
						DisableStopButton();
					});
			}catch(Exception e){
				iTableTreadFlag = 0;
				BeginInvokeOnMainThread (delegate {
                        HideProgressBar ();
                });
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.DMIT09");
				BeginInvokeOnMainThread (delegate {
                        DisableStopButton ();
                });
				BeginInvokeOnMainThread (delegate {
                        ResetFooterStatus ();
                });
			}
        }	  
	   /// <summary>
	   /// Loads a contacts XML file into table rows. An XmlTextReader walks the file, and lastTag
	   /// remembers the last start tag so each text node is stored in the field of the element it
	   /// sits in. A contact's fields are reset at its start tag and turned into vCard 3.0 text at
	   /// its end tag; that text is written to a file, parsed back with MapiContact.FromVCard and
	   /// added as a row of kind 2. Group entries are instead appended as vCards to a file named
	   /// after the group and get no row. Returns early on a stop.
	   /// </summary>
	   public void ReadContact(string strPath)
		{
		// Posted to the main thread because column titles are AppKit state; the titles then fit
		// contacts.
		BeginInvokeOnMainThread (delegate {
				ChangeColumnName ("Contact Name", "Email");
			});

		string tempPath = Path.GetTempPath();
		if(tempPath.Substring(tempPath.Length-1,1) != "/"){tempPath += "/";}
		tempPath = tempPath + "TalsaTix/OLMViewer/";
		string pathTemp = tempPath;
		// tempVcf.vcf is rewritten for each contact, and a leftover from an earlier run is removed
		// first.
		tempPath = tempPath + "tempVcf" + ".vcf";
		if(File.Exists(tempPath))
		{
			File.Delete(tempPath);
		}

 		if(File.Exists(strPath))
		{	
			try{
			try{	
			List<string> EmailNames = new List<string>();
			List<string> EmailAddresses = new List<string>();
			string strGroupName = string.Empty;			
			string strBirthDay = string.Empty;
			string strBusinessPhone =string.Empty;
			string strBusinessFax =string.Empty;
			string strHomePhone =string.Empty;
			string strOtherPhone =string.Empty;
			string strOtherFax =string.Empty;
			string strEmailAddress =string.Empty;
			string strFirstName =string.Empty;
			string strMiddleName =string.Empty;	
			string strLastName =string.Empty;
			string strSuffix = string.Empty;
			string strTitle = string.Empty;
			string strDepartment = string.Empty;
			string strHomeCountry =string.Empty;
			string strHomeCity =string.Empty;
			string strHomePostalCode =string.Empty;
			string strHomeState =string.Empty;
			string strHomeAddress =string.Empty;
			string strCountry = string.Empty;
			string strCity = string.Empty;
			string strPostalCode = string.Empty;
			string strState =string.Empty;
			string strAddress = string.Empty;
			string strBusinessHomePage = string.Empty;
			string strCompanyName = string.Empty;
			string strHomePage = string.Empty;
			string strJobTitle = string.Empty;
			string strMobilePhone =string.Empty;
			string strNotesPlain = string.Empty;
			string strAnniversary = string.Empty;
			string strNickName =string.Empty;
            XmlTextReader reader = new XmlTextReader(strPath);
			// Setting XmlResolver to null keeps the reader from fetching external DTDs or entities
			// referenced by the file.
			reader.XmlResolver = null;
	    	string tagStr = string.Empty;
			string lastTag = string.Empty;
            bool end = false;
		    while(reader.Read()){
                if((reader.Name == "contacts") && (reader.NodeType == XmlNodeType.Element)){
                    string Attrb = reader.GetAttribute ("elementCount");
                }
				try{
				try{
					// XmlTextReader reports an element's position at its name, one past the '<',
					// so LinePosition 2 means the tag starts a line. Reading stops at the first
					// node starting there whose name is neither contacts nor groups.
					if(reader.Name != "contacts" && reader.Name != "groups" && reader.LinePosition == 2){
						break;
					}
				}catch(Exception e){
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RFS022");
				}
                if(end){break;}
				switch (reader.NodeType){
					case XmlNodeType.Element:
						// A new group or contact start tag clears the values gathered for the
						// previous one, so fields missing from this entry stay empty instead of
						// inheriting old values.
						if( reader.Name == "group" ){
							EmailNames.Clear();
							EmailAddresses.Clear();
							strGroupName = string.Empty;
						}else if( reader.Name == "contact" ){
							strBirthDay = string.Empty;
							strBusinessPhone = string.Empty;
							strBusinessFax = string.Empty;
							strHomePhone = string.Empty;
							strEmailAddress = string.Empty;
							strFirstName = string.Empty;
							strMiddleName = string.Empty;
							strLastName = string.Empty;
							strSuffix = string.Empty;
							strTitle = string.Empty;
							strDepartment = string.Empty;
							strHomeCountry = string.Empty;
							strHomeCity = string.Empty;
							strHomePostalCode = string.Empty;
							strHomeState = string.Empty;
							strHomeAddress = string.Empty;
							strCountry = string.Empty;
							strCity = string.Empty;
							strPostalCode = string.Empty;
							strState = string.Empty;
							strAddress = string.Empty;
							strBusinessHomePage = string.Empty;
							strCompanyName = string.Empty;
							strOtherPhone = string.Empty;
							strOtherFax = string.Empty;
							strHomePage = string.Empty;
							strJobTitle = string.Empty;
							strMobilePhone = string.Empty;
							strNotesPlain = string.Empty;
							strAnniversary = string.Empty;
							strNickName = string.Empty;
						}  
						// The element just opened is the first child of a group's member list.
						// ReadOuterXml returns each child's markup and moves past it, until it
						// returns an empty string at the list's end tag.
						if(lastTag == "<OPFGroupCopyMemberList>"){
							lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}
									// Each member is an emailAddress element whose text is
									// searched for the address, optional name and type markers.
									// The slice from the address marker up to the type marker
									// holds both the address and the name.
									if(tempStr2.IndexOf("<emailAddress", 0, StringComparison.CurrentCulture) == 0){
										try{
											string tempAddress = string.Empty;	
											string tempStr2_ = tempStr2;
											
											while(true){										
												int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCulture);
												int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddressType",emaddindex+1,StringComparison.CurrentCulture);
												if(emaddindex == -1 || emtypeindex == -1){
													break;
												}
												string tempName="";										
												tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
												// Example: for the slice
												// OPFContactEmailAddressAddress="v1"
												// OPFContactEmailAddressName="N1" , the name part
												// loses its prefix, opening quote, trailing space
												// and closing quote, giving N1. Cutting the slice at
												// the name marker leaves the address part, which is
												// trimmed the same way to v1.
												int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCulture);
												
												if(tempIndex1 != -1){
													tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFContactEmailAddressName=","");
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}													
													tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );
													EmailNames.Add(tempName);
												}
												tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}
												EmailAddresses.Add(tempAddress);
												// Drops the text up to just past the start of the
												// type marker, so the next iteration finds the
												// following member's address marker.
												tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
											}										
										}catch(Exception e){
											String M = String.Format( "{0} exception caught", e);
											Log.WriteErrorLog( " " + M + " in VC.RFS023");
										}
									}
									
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RFS024");
								}
							}
						}
						// The default address element is parsed like a group member. Here the
						// slice ends at the next marker of the OPFContactEmailAddress family after
						// the address, so it normally holds only the address; when several are
						// listed, the last one is kept.
						if(lastTag == "<OPFContactCopyDefaultEmailAddress>"){
							lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}
									if(tempStr2.IndexOf("<contactEmailAddress", 0, StringComparison.CurrentCulture) == 0){
										try{
											string tempAddress = string.Empty;	
											string tempStr2_ = tempStr2;
											while(true){										
												int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCulture);
												int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddress",emaddindex+1,StringComparison.CurrentCulture);
												if(emaddindex == -1 || emtypeindex == -1){
													break;
												}
												string tempName="";										
												tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
												int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCulture);												
												if(tempIndex1 != -1){
													tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFContactEmailAddressName=","");													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}													
													tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );													
												}
												tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}
												// Formats the value as Name <address> when a name
												// was found, otherwise as the bare address.
												string tempStr55 = string.Empty;
												if(tempName.Length > 0){
												tempStr55 = tempStr55 + tempName + " "+"<"+ tempAddress+">";	
												}else{ tempStr55 = tempStr55 + tempAddress;}
												strEmailAddress = tempStr55;
												tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
											}										
										}catch(Exception e){
											String M = String.Format( "{0} exception caught", e);
											Log.WriteErrorLog( " " + M + " in VC.RFS025");
										}
									}
									
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RFS026");
									break;
								}
							}							
						}

						// Recorded after the special lists above, so the next text node is matched
						// against this element's tag.
						lastTag = "<" + reader.Name + ">";
						tagStr = tagStr + "<" +reader.Name + ">";
						break;
				// Text follows its element's start tag, so lastTag names the element the value
				// belongs to. Text in any element not listed below is ignored.
				case XmlNodeType.Text:
					tagStr = tagStr +reader.Value;
					if(lastTag == "<OPFGroupCopyDisplayName>"){
						strGroupName = reader.Value;
					}else if(lastTag == "<OPFContactCopyFirstName>"){
						strFirstName =reader.Value;
					}else if(lastTag == "<OPFContactCopyMiddleName>"){
						strMiddleName =reader.Value;
					}else if(lastTag == "<OPFContactCopyLastName>"){
						strLastName =reader.Value;
					}else if(lastTag == "<OPFContactCopyNotesPlain>"){
						strNotesPlain = reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessCity>"){
						strCity =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessCountry>"){
						strCountry =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessState>"){
						strState =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessStreetAddress>"){
						strAddress =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessZip>"){
						strPostalCode =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessDepartment>"){
						strDepartment =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessHomePage>"){
						strBusinessHomePage =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessFax>"){
						strBusinessFax =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessPhone>"){
						strBusinessPhone =reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessCompany>"){
						strCompanyName =reader.Value;
					}else if(lastTag == "<OPFContactCopyHomeCity>"){
						strHomeCity =reader.Value;
					}else if(lastTag == "<OPFContactCopyHomeCountry>"){
						strHomeCountry =reader.Value;
					}else if(lastTag == "<OPFContactCopyHomeState>"){
						strHomeState =reader.Value;
					}else if(lastTag == "<OPFContactCopyHomeStreetAddress>"){
						strHomeAddress =reader.Value;
					}else if(lastTag == "<OPFContactCopyHomeZip>"){
						strHomePostalCode =reader.Value;
					}else if(lastTag == "<OPFContactCopyHomeWebPage>"){
						strHomePage = reader.Value;
					}else if(lastTag == "<OPFContactCopyHomePhone>"){
						strHomePhone = reader.Value;
					}else if(lastTag == "<OPFContactCopyOtherPhone>"){
                        strOtherPhone = reader.Value;
					}else if(lastTag == "<OPFContactCopyOtherFax>"){
						strOtherFax = reader.Value;
					}else if(lastTag == "<OPFContactCopyCellPhone>"){
						strMobilePhone =reader.Value;
					}else if(lastTag == "<OPFContactCopyTitle>"){
						strTitle =reader.Value;
					}else if(lastTag == "<OPFContactCopyAnniversary>"){
                        strAnniversary = reader.Value;
					}else if(lastTag == "<OPFContactCopySetNameSuffix>"){
						strSuffix =reader.Value;
					}else if(lastTag == "<OPFContactCopyBirthday>"){
						strBirthDay = reader.Value;
					}else if(lastTag == "<OPFContactCopyNickName>"){
                        strNickName = reader.Value;
					}else if(lastTag == "<OPFContactCopyBusinessTitle>"){
						strJobTitle =reader.Value;
					}
					break; 
				// At a group's end its members are written out. At a contact's end the vCard is
				// built, saved, parsed and added as a row.
				case XmlNodeType.EndElement:
					try{	
						if( reader.Name == "group" ){						
							try {
								// Characters that are not allowed or awkward in file names become
								// underscores, so Team: A/B becomes Team_ A_B.
								strGroupName = strGroupName.Replace(':', '_');
								strGroupName = strGroupName.Replace('*', '_');
								strGroupName = strGroupName.Replace('?', '_');
								strGroupName = strGroupName.Replace('>', '_');
								strGroupName = strGroupName.Replace('<', '_');
								strGroupName = strGroupName.Replace('|', '_');
								strGroupName = strGroupName.Replace('\"', '_');
								strGroupName = strGroupName.Replace('\\', '_');
								strGroupName = strGroupName.Replace('/', '_');
								strGroupName = strGroupName.Replace('\t', '_');
								strGroupName = strGroupName.Replace('\n', '_');
							}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RFS034");
							}
							
							string strTmp = string.Empty;
							// AppendAllText adds to an existing file of that name rather than
							// replacing it.
							strTmp = Path.GetTempPath()+"/TalsaTix/OLMViewer/" + strGroupName + ".vcf";
							for(int j =0; j<EmailAddresses.Count; j++){
							try{
								// One minimal vCard per member: the member name as N and FN, and
								// the address as a preferred internet EMAIL line when it is not
								// empty.
								string vcfFileString = "BEGIN:VCARD";
								vcfFileString +="\n";
								vcfFileString += "VERSION:3.0";
								vcfFileString +="\n";
								vcfFileString += "N:";
								vcfFileString += EmailNames[j];
								vcfFileString +="\n";
								vcfFileString += "FN:";
								vcfFileString += EmailNames[j];
								vcfFileString +="\n";
								if(EmailAddresses[j].Length > 0){
								vcfFileString += "EMAIL;TYPE=PREF,INTERNET:";
								vcfFileString += EmailAddresses[j];
								vcfFileString +="\n";
								}
								vcfFileString += "END:VCARD";
								vcfFileString +="\n";
								vcfFileString +="\n";
								File.AppendAllText(strTmp, vcfFileString);
							}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RFS036");
							}
							}
						}else if(reader.Name == "contact" ){ 
							string myTitle = strTitle;
							string myFirstName = strFirstName;
							string myMiddleName = strMiddleName;
							string myLastName = strLastName;
							string mySuffix = strSuffix;
							string myEmailAddress = strEmailAddress;
							string myEmailAddress2 = string.Empty;
							string myEmailAddress3 = string.Empty;
							string myCompanyName = strCompanyName;
	                        string myJobTitle = strJobTitle;
	                        string myPhoneNumber = strBusinessPhone;
	                        string myBusinessHomePage = strBusinessHomePage;
	                        string myBusinessFaxNumber = strBusinessFax;
	                        string myHomePhoneNumber = strHomePhone;
	                        string myMobilePhoneNumber = strMobilePhone;
	                        string myHomePage = strHomePage;
							string myHomeExtAddress = string.Empty;
							string myHomeCity = strHomeCity;
	                        string myHomeState = strHomeState;
	                        string myHomePostalCode = strHomePostalCode;
	                        string myHomeCountry = strHomeCountry;
	                        string myOtherTelephoneNumber = strOtherPhone;
	                        string myOtherFaxNumber = strOtherFax;
							string myIMAddress = string.Empty;
							string myCategories = string.Empty;
							string myBusinessExtAddress = string.Empty;
							string myBusinessCity = strCity;
	                        string myBusinessState = strState;
	                        string myBusinessPostalCode = strPostalCode;
							string myBusinessCountry = strCountry;
							string myNickName = strNickName;
							string mySpouse = string.Empty;
							string myNotes = strNotesPlain;
							string myAnniversary = strAnniversary;
							string myBirthday = strBirthDay;
							string myBusinessAddress = strAddress;
							string myHomeAddress = strHomeAddress;
							string myRev = string.Empty;
							string vcfFileString = "BEGIN:VCARD";
							vcfFileString +="\n";
							vcfFileString += "VERSION:3.0";
							vcfFileString +="\n";
							// N is written only when some name part exists, in vCard order
							// Last;First;Middle;Title;Suffix.
							if(myLastName.Length > 0 || myFirstName.Length > 0 || myMiddleName.Length > 0 || myTitle.Length > 0 || mySuffix.Length > 0){
								vcfFileString += "N:";
								vcfFileString += myLastName;
								vcfFileString += ";";
								vcfFileString += myFirstName;
								vcfFileString += ";";
								vcfFileString += myMiddleName;
								vcfFileString += ";";
								vcfFileString += myTitle;
								vcfFileString += ";";
								vcfFileString += mySuffix;
								vcfFileString +="\n";
							}
							// FN is always written as title, first, middle, last and suffix joined
							// by single spaces, so empty parts leave extra spaces. With only first
							// name A and last name B, the value has a leading space, two spaces
							// between A and B and a trailing space.
							vcfFileString += "FN:";
							vcfFileString += myTitle;
							vcfFileString += " ";
							vcfFileString += myFirstName;
							vcfFileString += " ";
							vcfFileString += myMiddleName;
							vcfFileString += " ";
							vcfFileString += myLastName;
							vcfFileString += " ";
							vcfFileString += mySuffix;
							vcfFileString +="\n";
							// ORG holds the company and, when present, the department after a
							// semicolon.
							if(myCompanyName.Length > 0){		
								vcfFileString += "ORG:";
								vcfFileString += myCompanyName;
								if(strDepartment.Length > 0){
								vcfFileString += ";";
								vcfFileString += strDepartment;
								}
								vcfFileString +="\n";
							}
							if(myJobTitle.Length > 0){
								vcfFileString += "TITLE:";
								vcfFileString += myJobTitle;
								vcfFileString +="\n";
							}
							if(myPhoneNumber.Length > 0){
								vcfFileString += "TEL;WORK;VOICE:";
								vcfFileString += myPhoneNumber;
								vcfFileString +="\n";
							}
							if(myBusinessFaxNumber.Length > 0){
								vcfFileString += "TEL;WORK;FAX:";
								vcfFileString += myBusinessFaxNumber;
								vcfFileString +="\n";
							}
							if(myHomePhoneNumber.Length > 0){
								vcfFileString += "TEL;HOME;VOICE:";
								vcfFileString += myHomePhoneNumber;
								vcfFileString +="\n";
							}
							if(myMobilePhoneNumber.Length > 0){
								vcfFileString += "TEL;CELL;VOICE:";
								vcfFileString += myMobilePhoneNumber;
								vcfFileString +="\n";
							}
							if(myOtherTelephoneNumber.Length > 0){
								vcfFileString += "TEL;VOICE:";
								vcfFileString += myOtherTelephoneNumber;
								vcfFileString +="\n";
							}
							if(myOtherFaxNumber.Length > 0){
								vcfFileString += "TEL;FAX:";
								vcfFileString += myOtherFaxNumber;
								vcfFileString +="\n";
							}
						
							// The work address line is written when any of its parts is set. Line
							// breaks inside parts become spaces so the property stays on one vCard
							// line. The value starts with an empty first component, then extended
							// address, street, city, state, postal code and country.
							if(myBusinessExtAddress.Length > 0 || myBusinessCity.Length > 0 || myBusinessAddress.Length > 0 || myBusinessPostalCode.Length > 0 || myBusinessCountry.Length > 0){
								try{
								myBusinessExtAddress = myBusinessExtAddress.Replace("\n"," ");
								myBusinessAddress = myBusinessAddress.Replace("\n"," ");
								myBusinessCity = myBusinessCity.Replace("\n"," ");
								myBusinessPostalCode = myBusinessPostalCode.Replace("\n"," ");
								myBusinessState = myBusinessState.Replace("\n"," ");
								myBusinessCountry = myBusinessCountry.Replace("\n"," ");
								}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RFS040");
								}
								vcfFileString += "ADR;WORK;PREF:;";
								vcfFileString += myBusinessExtAddress;
								vcfFileString += ";";
								vcfFileString += myBusinessAddress;
								vcfFileString += ";";
								vcfFileString += myBusinessCity;
								vcfFileString += ";";
								vcfFileString += myBusinessState;
								vcfFileString += ";";
								vcfFileString += myBusinessPostalCode;
								vcfFileString += ";";
								vcfFileString += myBusinessCountry;
								vcfFileString += ";";      
								vcfFileString +="\n";
							}
							// Same layout for the home address.
							if(myHomeExtAddress.Length > 0 || myHomeCity.Length > 0 || myHomeState.Length > 0 || myHomePostalCode.Length > 0 || myHomeCountry.Length > 0 ){
								try{
								myHomeExtAddress = myHomeExtAddress.Replace("\n"," ");
								myHomeAddress = myHomeAddress.Replace("\n"," ");
								myHomeCity = myHomeCity.Replace("\n"," ");
								myHomePostalCode = myHomePostalCode.Replace("\n"," ");
								myHomeState = myHomeState.Replace("\n"," ");
								myHomeCountry = myHomeCountry.Replace("\n"," ");
								}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RFS041");
								}
								vcfFileString += "ADR;HOME:;";
								vcfFileString += myHomeExtAddress;
								vcfFileString += ";";
								vcfFileString += myHomeAddress;
								vcfFileString += ";";
								vcfFileString += myHomeCity;
								vcfFileString += ";";
								vcfFileString += myHomeState;
								vcfFileString += ";";
								vcfFileString += myHomePostalCode;
								vcfFileString += ";";
								vcfFileString += myHomeCountry;
								vcfFileString += ";";  
								vcfFileString +="\n";
							}
						
							if(myBusinessHomePage.Length > 0){
								vcfFileString += "URL;WORK:";
								vcfFileString += myBusinessHomePage;
								vcfFileString +="\n"; 
							}
							if(myHomePage.Length > 0){
								vcfFileString += "URL;HOME:";
								vcfFileString += myHomePage;
								vcfFileString +="\n"; 
							}               
							if(myIMAddress.Length > 0){
								vcfFileString += "X-MS-IMADDRESS:";
								vcfFileString += myIMAddress;
								vcfFileString +="\n"; 
							}                                        
							if(myNickName.Length > 0){
								vcfFileString += "NICKNAME:";
								vcfFileString += myNickName;
								vcfFileString +="\n";
							}
							if(myEmailAddress.Length > 0){
								vcfFileString += "EMAIL;TYPE=PREF,INTERNET:";
								vcfFileString += myEmailAddress;
								vcfFileString +="\n";
							}
							if(myEmailAddress2.Length > 0){
								vcfFileString += "EMAIL;TYPE=INTERNET:";
								vcfFileString += myEmailAddress2;
								vcfFileString +="\n"; 
							}
							if(myEmailAddress3.Length > 0){
								vcfFileString += "EMAIL;TYPE=INTERNET:";
								vcfFileString += myEmailAddress3;
								vcfFileString +="\n"; 
							}   
						
							// Notes longer than two characters are kept. Line breaks become a
							// backslash followed by n, so a CRLF between a and b is written as
							// a\nb on one line.
							if(myNotes.Length > 2){					
								char Ch_ = '\\';
								string tobeReplaced = Ch_ + "n";
								myNotes = myNotes.Replace("\r\n", tobeReplaced);
								myNotes = myNotes.Replace("\n", tobeReplaced);
								vcfFileString += "NOTE;CHARSET=WINDOWS-1252;ENCODING=QUOTED-PRINTABLE:";
								vcfFileString += myNotes;
								vcfFileString += "\n";
							}
							if(myCategories.Length > 0){
								vcfFileString += "CATEGORIES:";
								vcfFileString += myCategories;
								vcfFileString += "\n";
							}
							if(mySpouse.Length > 0){
								vcfFileString += "X-SPOUSE:";
								vcfFileString += mySpouse;
								vcfFileString += "\n";
							}
							if(myAnniversary.Length > 0){
								vcfFileString += "X-ANNIVERSARY:";
								vcfFileString += myAnniversary;
								vcfFileString += "\n";
							}
							if(myBirthday.Length > 0){
								vcfFileString += "BDAY:";
								vcfFileString += myBirthday;
								vcfFileString += "\n";
							}
							// REV is written with an empty value.
							vcfFileString += "REV:";
							vcfFileString += myRev;
							vcfFileString += "\n";
							vcfFileString += "END:VCARD";
							vcfFileString += "\n";		
							// The vCard is written first to tempVcf.vcf and then to a file named
							// after the first name; the second file is the one parsed and then
							// deleted.
							StreamWriter fileReadTextWriter = null;	
							try{		
								fileReadTextWriter = new StreamWriter ( tempPath );
								fileReadTextWriter.Write (vcfFileString);
								fileReadTextWriter.Write ("\n",1);
								fileReadTextWriter.Close ( );	
								
								string myTempPath = pathTemp;
								myTempPath += "/";
								// Path.GetFileName keeps only the part after the last slash, so a
								// first name a/b yields b.vcf, and an empty first name yields
								// .vcf.
								myTempPath += Path.GetFileName(myFirstName);
								myTempPath += ".vcf";
	            				if(File.Exists (myTempPath)){
								File.Delete (myTempPath);
								}
					
								StreamWriter contactWriter = new StreamWriter ( myTempPath );
								contactWriter.Write (vcfFileString);
								contactWriter.Write ("\n",1);
								contactWriter.Close ( );	
												
								if(File.Exists (myTempPath)){	
									string tmpValue = "false";
								 	// Parsing the written vCard with Aspose.Email gives the
								 	// MapiContact that is stored in the row and shown by
								 	// TableViewClick.
								 	Aspose.Email.Mapi.MapiContact contact = Aspose.Email.Mapi.MapiContact.FromVCard(myTempPath, System.Text.Encoding.UTF8);											
					
									// The first column holds the text true or false for whether
									// the item has attachments, the same convention messages use.
									if (contact.Attachments.Count>0 ){
									tmpValue = "true";
									}							
									string displayName = "";
									if (contact.NameInfo.DisplayName ==null||contact.NameInfo.DisplayName.Length <= 0){
									displayName ="";
									}else{
										displayName = contact.NameInfo.DisplayName;
										}
									
									string toElectronicAddresses = "";
									if(contact.ElectronicAddresses.Email1.EmailAddress == null || contact.ElectronicAddresses.Email1.EmailAddress.Length <= 0){
									toElectronicAddresses ="";
									}else{
										toElectronicAddresses = contact.ElectronicAddresses.Email1.EmailAddress;
										}
									
									// Row kind 2 marks a contact. The contact is passed ninth, and
									// TableViewClick reads it from NinthColumn.
									tableDataSourceObj.TableList.Add(new Table(tmpValue,displayName,toElectronicAddresses," "," "," ",2,null,contact,null));							
									curMsgCount ++;
									BeginInvokeOnMainThread (delegate {
										RefreshTable();
									});
									BeginInvokeOnMainThread (delegate {
										UpdateLodingCountFooterLabel ();
									});
									File.Delete (myTempPath);
									// A stop ends the contact file after the current contact,
									// closing the reader first.
									if(stopFlag == 1){
										reader.Close();
										return;
									}
								}
							}catch(Exception e){
								fileReadTextWriter.Close ( );
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RFS043");
							}
						}
					}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.RFS097");
						break;
					}
					lastTag = "</" + reader.Name + ">";
					tagStr = tagStr +"</" + reader.Name + ">";
					break;
				}
				}catch(Exception e){
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RFS098");
					break;
				}
			}
			reader.Close();
			}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RFS099");
			}
			}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RFS100");
			}
		}
		}
	/// <summary>
	/// Loads an appointments XML file into table rows. It collects each appointment's fields by
	/// last start tag, as ReadContact does. At the appointment's end tag it writes an iCalendar
	/// event to tempCalendarVcf.ics, loads it with Appointment.Load and shifts its times by the UTC
	/// offset named in the start time zone text. It then converts it to a MapiCalendar and adds a
	/// row of kind 3 holding the Appointment. Returns early on a stop.
	/// </summary>
	public void ReadCalendar(string strPath)
		{
		try{
		BeginInvokeOnMainThread (delegate {
				ChangeColumnName ("Sender", "To");
		});

		string tempPath = Path.GetTempPath();
		if(tempPath.Substring(tempPath.Length-1,1) != "/"){tempPath += "/";}
		tempPath = tempPath + "TalsaTix/OLMViewer/";
		string pathTemp = tempPath;
		// One temporary .ics file is reused for every appointment; a leftover from an earlier run
		// is deleted up front.
		tempPath = tempPath + "tempCalendarVcf" + ".ics";
		if(File.Exists(tempPath))
		{
			File.Delete(tempPath);
		}
 		if(File.Exists(strPath))
		{	
			try{
			string txtBody = string.Empty;
			string myBody = string.Empty;
			string txtDescription = string.Empty;
			string txtDescriptionPlain = string.Empty;
			string txtSubject = string.Empty;
			string myStartDate = string.Empty;
			string myEnd = string.Empty;
			string myLocation = string.Empty;
			string txtRecurrenceInterval = string.Empty;
			string txtPrivate = string.Empty;
			string hidIsAllDayField = string.Empty;
			string myOrganizer = string.Empty;
			string txtStatus = string.Empty;
			string txtRecurrenceCount = string.Empty;
			string txtRecurrenceByDay = string.Empty;
			string txtRecurrenceDayOfMonth = string.Empty;
			string txtRecurrenceMonth = string.Empty;
			string txtRecurrenceUntil = string.Empty;
			string txtRecurrenceType = string.Empty;
			string txtTimeZone = string.Empty;
			string txtStartTimeZone = string.Empty;			
			List<string> txtAttendeesList = new List<string>();
            XmlTextReader reader = new XmlTextReader(strPath);
			reader.XmlResolver = null;
			string lastTag = string.Empty;
            bool end = false;
			// Counts appointments that loaded.
			int register = 0;
		    while(reader.Read()){  
                if((reader.Name == "appointments") && (reader.NodeType == XmlNodeType.Element)){
                    string Attrb = reader.GetAttribute ("elementCount");
                }
				try{
				try{
					// Same top-level check as ReadContact, but only appointments is accepted at
					// the start of a line.
					if((reader.Name != "appointments") && (reader.LinePosition == 2)){
						break;
					}
				}catch(Exception e){
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RFS102");
				}
                if(end){break;}
				switch (reader.NodeType){
					case XmlNodeType.Element:
						// Clears the previous appointment's values so missing fields stay empty.
						if( reader.Name == "appointment" ){
							txtBody = string.Empty;
							myBody = string.Empty;
							txtDescription = string.Empty;
							txtDescriptionPlain = string.Empty;
							txtSubject = string.Empty;
							myStartDate = string.Empty;
							myEnd = string.Empty;
							myLocation = string.Empty;
							txtRecurrenceInterval = string.Empty;
							txtPrivate = string.Empty;
							hidIsAllDayField = string.Empty;
							myOrganizer = string.Empty;
							txtStatus = string.Empty;
							txtRecurrenceCount = string.Empty;
							txtRecurrenceByDay = string.Empty;
							txtRecurrenceDayOfMonth = string.Empty;
							txtRecurrenceMonth = string.Empty;
							txtRecurrenceUntil = string.Empty;
							txtRecurrenceType = string.Empty;
							txtTimeZone = string.Empty;
							txtStartTimeZone = string.Empty;							
						}
						lastTag = "<" + reader.Name + ">";
						break;
				case XmlNodeType.Text:
					if(lastTag == "<OPFCalendarEventCopySummary>"){
						txtSubject = reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyStartTime>"){
						myStartDate =reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyEndTime>"){
						myEnd =reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyDescription>"){
						txtDescription = reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyDescriptionPlain>"){
						txtDescriptionPlain =reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyTimeZone>"){
						txtTimeZone =reader.Value;
					}else if(lastTag == "<OPFCalendarEventGetIsAllDayEvent>"){
						hidIsAllDayField =reader.Value;
					}else if(lastTag == "<OPFCalendarEventGetIsPrivate>"){
						txtPrivate =reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyFreeBusyStatus>"){
						txtStatus =reader.Value;
					}else if(lastTag == "<OPFRecurrencePatternType>"){
						txtRecurrenceType =reader.Value;
					}else if(lastTag == "<OPFRecurrenceGetOccurenceCount>"){
						txtRecurrenceCount =reader.Value;
					}else if(lastTag == "<OPFRecurrencePatternInterval>"){
						txtRecurrenceInterval =reader.Value;
					}else if(lastTag == "<OPFRecurrencePatternDayOfMonth>"){
						txtRecurrenceDayOfMonth =reader.Value;
					}else if(lastTag == "<OPFRecurrencePatternMonth>"){
						txtRecurrenceMonth =reader.Value;
					}else if(lastTag == "<OPFCalendarEventCopyStartTimeZone>"){
						txtStartTimeZone =reader.Value;
					}					
					break; 
				case XmlNodeType.EndElement:
				try{
					if( reader.Name == "appointment" ){
						try{
						// A count of 1E0 is dropped, so that rule gets no COUNT part.
						if(txtRecurrenceCount =="1E0"){
							txtRecurrenceCount= "";
						}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS104");
						}						
						try{
							if(myBody.Length > 0){
								txtDescription = myBody;
							}else if(txtBody.Length > 0){
								txtDescription = txtBody;
							}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS105");
						}					
						try {
							// Four pattern names are mapped to iCalendar FREQ values; any other
							// non-empty value is written into RRULE unchanged.
							if(txtRecurrenceType == "OPFRecurrencePatternAbsoluteYearly"){
								txtRecurrenceType = "FREQ=YEARLY";				
							}else if(txtRecurrenceType == "OPFRecurrencePatternRelativeMonthly"){
								txtRecurrenceType = "FREQ=MONTHLY";								
							}else if(txtRecurrenceType == "OPFRecurrencePatternWeekly"){
								txtRecurrenceType = "FREQ=WEEKLY";								
							}else if(txtRecurrenceType == "OPFRecurrencePatternDaily"){
								txtRecurrenceType = "FREQ=DAILY";								
							}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS106");
						}	
						try{
							// Adds the TZID= parameter name to the event time zone, or to the
							// start time zone when the event has none.
							if(txtTimeZone.Length > 0){txtTimeZone = "TZID="+ txtTimeZone;
							}else if(txtStartTimeZone.Length > 0){txtStartTimeZone = "TZID="+ txtStartTimeZone;}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS107");
						}
						try {
							// Removes dashes and colons, turning yyyy-MM-ddTHH:mm:ss into the
							// compact yyyyMMddTHHmmss form that iCalendar uses.
							if(myStartDate.Length > 0){
								myStartDate = myStartDate.Replace("-", "");
								myStartDate = myStartDate.Replace(":", "");
							}
							if(myEnd.Length > 0){
								myEnd = myEnd.Replace("-", "");
								myEnd = myEnd.Replace(":", "");
							}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS108");
						}
						DateTime mystartDate = DateTime.Today;
						DateTime myEndDate = DateTime.Today;
						string myStart = myStartDate;
						string myEnd1 = myEnd;
						string mySubject = txtSubject;
						string myDescription = txtDescription;
						string myPriority = string.Empty;
						string myTimeZone = txtTimeZone;
						List<string> myAttendeesAddress = txtAttendeesList;
						string txtRecurrenceRule = string.Empty;
						// Without an event time zone, the start time zone, already prefixed with
						// TZID=, is used for DTSTART and DTEND.
						if(myTimeZone == "" & txtStartTimeZone.Length >0){
						myTimeZone = txtStartTimeZone;
						}
						// Builds a VCALENDAR holding one VEVENT, one property per line.
						string tempStr = "BEGIN:VCALENDAR";
						tempStr +="\n";
						tempStr += "VERSION:3.0";
						tempStr +="\n";
						bool tzFlag = false;
						try {
							if(myTimeZone.IndexOf("TZID", 0, 4, StringComparison.CurrentCultureIgnoreCase) == 0){									
								tzFlag = true;
							}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS109");
						}
						
						tempStr += "BEGIN:VEVENT";
						tempStr +="\n";						
						for(int j =0; j<myAttendeesAddress.Count; j++){ 
							tempStr += "ATTENDEE;CN=";
							tempStr += myAttendeesAddress[j];
							tempStr += ";RSVP=TRUE:mailto:";
							tempStr += myAttendeesAddress[j];
							tempStr +="\n";
						}
						// With a time zone the property reads DTSTART;TZID=zone:value, otherwise
						// DTSTART:value.
						if(myStart.Length > 0){
							if(myTimeZone.Length > 0){
								tempStr += "DTSTART;";
								tempStr += myTimeZone;
								tempStr += ":";
								tempStr += myStart; 
							}else{
								tempStr += "DTSTART:";
								tempStr += myStart;
							}
							tempStr +="\n";
						}
						if(myEnd1.Length > 0){								
								// For a recurring event, DTEND is rebuilt from the date part of
								// the start and the time part of the end, so the first occurrence
								// ends on its start day. Example: start D1T100000 and end
								// D2T110000 give DTEND D1T110000.
								if(txtRecurrenceType.Length > 0){
								string tempDate = mystartDate.ToString();					
								int tempIndex = tempDate.IndexOf(' ', 0);
								if(tempIndex != -1){
									tempDate = tempDate.Substring(0, tempIndex);
								}
								string dateTemp = myEndDate.ToString();
								tempIndex = dateTemp.IndexOf(' ', 0);
								if(tempIndex != -1){
									dateTemp = dateTemp.Substring(tempIndex, dateTemp.Length - tempIndex);
								}
								myEndDate = Convert.ToDateTime(tempDate + dateTemp);
								string myTemp = "";
								string myDtTime = "";
								int tempIndex1 = myStart.IndexOf('T', 0);
								if(tempIndex1 != -1){
									myTemp = myStart.Substring(0, tempIndex1);
								}								
								myDtTime =myEnd1;
								tempIndex1 =myDtTime.IndexOf('T', 0);
								if(tempIndex1 != -1){
									myDtTime = myDtTime.Remove(0,tempIndex1);
								}
								 myEnd1 = myTemp + myDtTime;
								
								}
							if(myTimeZone.Length > 0){ 
								tempStr += "DTEND;";
								tempStr += myTimeZone;
								tempStr += ":";
								tempStr += myEnd1;
							}else{
								tempStr += "DTEND:";
								tempStr += myEnd1;
							}
							tempStr +="\n";	
						}
						if(mySubject.Length > 0){
							tempStr += "SUMMARY;CHARSET=UTF-8:";
							tempStr += mySubject;
							tempStr +="\n";
						}
						if(myDescription.Length > 0){
							tempStr += "DESCRIPTION;CHARSET=UTF-8:";
							tempStr += myDescription;
							tempStr +="\n";
						}
						if(myLocation.Length > 0){
							tempStr += "LOCATION;CHARSET=UTF-8:";
							tempStr += myLocation;
							tempStr +="\n";
						}
						if(myOrganizer.Length > 0){
							tempStr += "ORGANIZER;CHARSET=UTF-8:";
							tempStr += myOrganizer;
							tempStr +="\n";
						}
						if(myPriority.Length > 0){
							tempStr += "PRIORITY:";
							tempStr += myPriority;
							tempStr +="\n";
						}
						// Free/busy status 1 gives BUSY and 0 gives FREE; any other value leaves
						// the property empty.
						if(txtStatus.Length > 0){
							tempStr += "X-MICROSOFT-CDO-INTENDEDSTATUS:";
							if(txtStatus == "1"){
								tempStr +="BUSY";
							}else if(txtStatus == "0"){
								tempStr += "FREE";
							}
							tempStr +="\n";
						}
						// Any non-empty private or all-day value, whatever it says, adds its line.
						if(txtPrivate.Length > 0){
							tempStr += "CLASS:PRIVATE";
							tempStr +="\n";
						}
						if(hidIsAllDayField.Length > 0){
							tempStr += "X-DCM-ALLDAY:1";
							tempStr +="\n";
						}
						// RRULE joins FREQ with whichever parts are set. Example: FREQ=WEEKLY with
						// interval 2 gives RRULE:FREQ=WEEKLY;INTERVAL=2. txtRecurrenceRule
						// receives the same text without the prefix.
						if(txtRecurrenceType.Length > 0){
							txtRecurrenceRule = string.Empty;
							tempStr += "RRULE:";
							tempStr += txtRecurrenceType;	
							txtRecurrenceRule += txtRecurrenceType;					
							if(txtRecurrenceUntil.Length > 0){
							tempStr += ";UNTIL=";
							tempStr += txtRecurrenceUntil;
							txtRecurrenceRule += ";UNTIL=";
							txtRecurrenceRule += txtRecurrenceUntil;
							}
							if(txtRecurrenceByDay.Length > 0){
							tempStr += ";BYDAY=";
							tempStr += txtRecurrenceByDay;
							txtRecurrenceRule += ";BYDAY=";
							txtRecurrenceRule += txtRecurrenceByDay;
							}
							if(txtRecurrenceInterval.Length > 0){
							tempStr += ";INTERVAL=";
							tempStr += txtRecurrenceInterval;
							txtRecurrenceRule += ";INTERVAL=";
							txtRecurrenceRule += txtRecurrenceInterval;
							}
							if(txtRecurrenceDayOfMonth.Length > 0){
							tempStr += ";BYMONTHDAY=";
							tempStr += txtRecurrenceDayOfMonth;
							txtRecurrenceRule += ";BYMONTHDAY=";
							txtRecurrenceRule += txtRecurrenceDayOfMonth;
							}
							if(txtRecurrenceMonth.Length > 0){
							tempStr += ";BYMONTH=";
							tempStr += txtRecurrenceMonth;
							txtRecurrenceRule += ";BYMONTH=";
							txtRecurrenceRule += txtRecurrenceMonth;
							}
							if(txtRecurrenceCount.Length > 0){
							tempStr += ";COUNT=";
							tempStr += txtRecurrenceCount;
							txtRecurrenceRule += ";COUNT=";
							txtRecurrenceRule += txtRecurrenceCount;
							}
							tempStr +="\n";
						}						
						tempStr += "END:VEVENT";
						tempStr +="\n";
						tempStr += "END:VCALENDAR";
						tempStr +="\n";
        				StreamWriter fileReadTextWriter = null;                                
						try{
						fileReadTextWriter = new StreamWriter ( tempPath );
						if(fileReadTextWriter != null){

						fileReadTextWriter.Write (tempStr);
						fileReadTextWriter.Write ("\n",1);
						fileReadTextWriter.Close ( );

						}
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS111");
							try{
							fileReadTextWriter.Write (tempStr);
							fileReadTextWriter.Write ("\n",1);
							}catch(Exception ex){
							String MM = String.Format( "{0} exception caught", ex);
							Log.WriteErrorLog( " " + MM + " in VC.RFS112");}
							fileReadTextWriter.Close ( );
						}
						try{
		   					Aspose.Email.Mapi.MapiCalendar mapiCalendar = null;
							// Aspose.Email parses the file just written; a load failure skips this
							// appointment through the catch below.
							Aspose.Email.Calendar.Appointment myAppt = Aspose.Email.Calendar.Appointment.Load(tempPath);
							if(myAppt != null){
								register++;
											
									if(txtStartTimeZone.Length >0){	
									try{	
									// Parses an offset such as (UTC+05:30) from the start time
									// zone text. The part between the brackets without UTC is
									// +05:30, which splits on the colon into 5 hours and 30
									// minutes, added to start and end. An offset without a leading
									// plus sign is subtracted instead, and a plain (UTC) gives an
									// empty offset and no shift.
									int uTCIndex = txtStartTimeZone.IndexOf("(UTC", StringComparison.CurrentCulture);
									if(uTCIndex != -1){
									int closeIndex = txtStartTimeZone.IndexOf(")", uTCIndex, StringComparison.CurrentCulture);
									if(closeIndex != -1){
									string utcOffset = txtStartTimeZone.Substring(uTCIndex+1, closeIndex-uTCIndex-1);						
									utcOffset = utcOffset.Replace("UTC","");
									if(utcOffset.Length >0){									
										if(utcOffset.IndexOf('+') == 0){
										utcOffset = utcOffset.Replace("+","");
										string [] tempArray = System.Text.RegularExpressions.Regex.Split(utcOffset, ":");
										if(tempArray.Length > 1){
										int hour = Convert.ToInt16(tempArray[0]);
										int min =Convert.ToInt16(tempArray[1]);
										DateTime mySD = myAppt.StartDate;
										DateTime myED = myAppt.EndDate;	
										mySD = mySD.AddHours(hour);
										mySD = mySD.AddMinutes(min);
										myED = myED.AddHours(hour);
										myED = myED.AddMinutes(min);
										myAppt.StartDate = mySD;
										myAppt.EndDate = myED;
										}
										}else{
											utcOffset = utcOffset.Replace("-","");
											string [] tempArray = System.Text.RegularExpressions.Regex.Split(utcOffset, ":");
											if(tempArray.Length > 1){
											int hour = Convert.ToInt16(tempArray[0]);
											int min =Convert.ToInt16(tempArray[1]);
											DateTime mySD = myAppt.StartDate;
											DateTime myED = myAppt.EndDate;	
											mySD = mySD.Subtract(TimeSpan.FromHours(hour));
											mySD = mySD.Subtract(TimeSpan.FromMinutes(min));
											myED = myED.Subtract(TimeSpan.FromHours(hour));
											myED = myED.Subtract(TimeSpan.FromMinutes(min));
											myAppt.StartDate = mySD;
											myAppt.EndDate = myED;
											}
										}	
									}
									}
									}
									}catch(Exception e){
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RFS115");
									}
									}
									// The appointment becomes a request alternate view on an empty
									// MailMessage, which converts to a MapiMessage and then to a
									// MapiCalendar item. A conversion failure leaves mapiCalendar
									// null.
									Aspose.Email.MailMessage newMsg = new Aspose.Email.MailMessage()	;
									
									try {											
											newMsg.AddAlternateView(myAppt.RequestApointment());
											mapiCalendar = (Aspose.Email.Mapi.MapiCalendar)Aspose.Email.Mapi.MapiMessage.FromMailMessage(newMsg).ToMapiMessageItem();
									} catch ( Exception e ) {
										mapiCalendar = null;
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RFS116");										
									}
									// The shifted times are copied onto the converted calendar.
									if(txtStartTimeZone.Length >0){
									try{
									mapiCalendar.StartDate = myAppt.StartDate;
									mapiCalendar.EndDate = myAppt.EndDate;									
									}catch(Exception e){
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RFS117");
									}
									}									
					
									try {
										// Attendees are copied into a MAPI recipient collection,
										// using each attendee's text as both address and display
										// name, with no response requested.
										if(myAppt != null && myAppt.Attendees !=null && myAppt.Attendees.Count > 0){
					                        	Aspose.Email.Mapi.MapiRecipientCollection myAttendees= new Aspose.Email.Mapi.MapiRecipientCollection ();
												for(int j=0;j<myAppt.Attendees.Count;j++){
													myAttendees.Add(myAppt.Attendees[j].ToString(),myAppt.Attendees[j].ToString(),Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
												}
												Aspose.Email.Mapi.MapiCalendarAttendees myAttendees2 = new Aspose.Email.Mapi.MapiCalendarAttendees(); 
												myAttendees2.AppointmentRecipients = myAttendees;
												myAttendees2.ResponseRequested = false;
												mapiCalendar.Attendees = myAttendees2;
					                }
									} catch ( Exception e ) {
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RFS118");
									}
									string tmpValue = "false"; 
									string displayName = " ";
									// Without an organizer, the second column keeps a single
									// space; an organizer without a display name gives an empty
									// string.
									if(myAppt.Organizer !=null){
										if (myAppt.Organizer.DisplayName ==null||myAppt.Organizer.DisplayName.Length <= 0){
										displayName ="";
										}else{
										displayName = myAppt.Organizer.DisplayName;
										}
									}
									// The third column is the text form of the attendee
									// collection.
									string toElectronicAddresses = "";
									if (myAppt.Attendees.ToString() ==null|| myAppt.Attendees.ToString().Length <= 0){
									toElectronicAddresses ="";
									}else{
									toElectronicAddresses = myAppt.Attendees.ToString();
									}
									// Row kind 3 marks an appointment. The Appointment is passed
									// tenth, and TableViewClick reads it from TenthColumn.
									tableDataSourceObj.TableList.Add(new Table(tmpValue,displayName,toElectronicAddresses, myAppt.Summary,"","",3,null,null,myAppt));									
									curMsgCount++;
									BeginInvokeOnMainThread (delegate {
											RefreshTable();
									});
									BeginInvokeOnMainThread (delegate {
											UpdateLodingCountFooterLabel ();
									});
								// A stop ends the file after the current appointment.
								if(stopFlag == 1){
									reader.Close();
									return;
								}
								if(mapiCalendar != null){
								try{									
										string myMailAddressFilePath = pathTemp+"/"+"Calendar_"+register.ToString()+".ics";
								        string myMailAddressFilePath2 = pathTemp+"/"+"AllCalendars"+".ics";
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RFS122");
								}
								}
							}						
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RFS123");
						}
					}
				}catch(Exception e){
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RFS124");
				}
					lastTag = "</" + reader.Name + ">";
					break;
			}
		}catch(Exception e) {
			String M = String.Format( "{0} exception caught", e);
			Log.WriteErrorLog( " " + M + " in VC.RFS125");
		}
		}
		reader.Close();
		}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RFS126");
		}
		}
		}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RFS127");
		}
		}

         /// <summary>
         /// Classifies an XML file and, for a message, loads it. If the top-level element at the
         /// start of a line is contacts or appointments, it closes the reader and returns 1 or 2
         /// with nothing loaded. Otherwise it collects subject, dates, bodies, recipients and
         /// attachment data by last start tag, builds an Aspose.Email MailMessage, attaches files
         /// found in the attachments folder beside the XML, adds a row of kind 1 and returns 0. An
         /// XML syntax error in reader.Read propagates to the caller.
         /// </summary>
         private int ReadXMLFile(string strPath)
		{
			string txtSubject =string.Empty;
			string txtSendTo = string.Empty;
			string txtFrom =string.Empty;
			string txtCC = string.Empty;
			string txtBCC =string.Empty;
			string txtSender =string.Empty;
			string txtBody =string.Empty;
			string txtHtmlBody =string.Empty;
			string txtModifiedDate =string.Empty;
			string txtCreateDt =string.Empty;
			string txtRecDate =string.Empty;
			string txtAttDoc =string.Empty;
			
			// contentLocation, attachDocs and myFilePath hold each attachment's content ID, name
			// and URL; the loops below read them by the same index j.
			List<string> contentLocation =new List<string>();
			List<string> attachDocs = new List<string>();
			List<string> myFilePath = new List<string>();
            XmlTextReader reader = new XmlTextReader(strPath);
			reader.XmlResolver = null;
			
			string lastTag = string.Empty;
	    	string tagStr = string.Empty;
		    while(reader.Read()){  
				try{
				try{
	                // Same top-level detection as the contact and calendar readers: the root
	                // element at the start of a line decides the kind of file.
	                if(reader.Name == "contacts" && reader.LinePosition == 2 ){					
						reader.Close();
						return 1;
					}
	                if(reader.Name == "appointments" && reader.LinePosition == 2 ){					
						reader.Close();
						return 2;
					}
				}catch(Exception e){
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RXF01");
				}
				// Posted for each node read until the method returns, so message files leave the
				// column titles set to From and To.
				BeginInvokeOnMainThread (delegate {
					ChangeColumnName("From", "To" );
				});
				switch (reader.NodeType){
					case XmlNodeType.Element:
						// Recipient lists are read child by child with ReadOuterXml, as in
						// ReadContact. Each emailAddress child is searched for the address, name
						// and type markers, and the results are joined with '; ', each as Name
						// <address> or the bare address. Example: N1 with v1 and an unnamed v2
						// give N1 <v1>; v2.
						if(lastTag == "<OPFMessageCopyToAddresses>"){
						lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}
									if(tempStr2.IndexOf("<emailAddress", 0,StringComparison.CurrentCultureIgnoreCase) == 0){
										try{
										string tempAddress = string.Empty;	
										string tempStr2_ = tempStr2;
										
										while(true){										
											int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCultureIgnoreCase);
											int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddressType",0,StringComparison.CurrentCultureIgnoreCase);
											if(emaddindex == -1 || emtypeindex == -1){
												break;
											}
											string tempName="";										
											tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
											int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCultureIgnoreCase);
											
											if(tempIndex1 != -1){
												tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFContactEmailAddressName=","");													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}												
												tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );
																						
											}	
											tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");													
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}		
														if (txtSendTo.Length >0){
														txtSendTo +="; ";
														}
														if(tempName.Length >0){
															txtSendTo = txtSendTo+ tempName+" " +"<"+tempAddress+">";
														}else{txtSendTo += tempAddress;}
												// Skips past the current marker pair to look for the
												// next address in the same element.
												tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
												}										
										}catch(Exception e){
											String M = String.Format( "{0} exception caught", e);
											Log.WriteErrorLog( " " + M + " in VC.RXF03");
										}							
									}
									
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RXF04");
									break;
								}
							}							
						}if(lastTag == "<OPFMessageCopyBCCAddresses>"){
							lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}									
									if(tempStr2.IndexOf("<emailAddress", 0,StringComparison.CurrentCultureIgnoreCase) == 0){
										try{
											string tempAddress = string.Empty;	
											string tempStr2_ = tempStr2;
											while(true){										
												int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCultureIgnoreCase);
												int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddressType",0,StringComparison.CurrentCultureIgnoreCase);
												if(emaddindex == -1 || emtypeindex == -1){
													break;
												}
												string tempName="";										
												tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
												int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCultureIgnoreCase);
												
												if(tempIndex1 != -1){
													tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFContactEmailAddressName=","");													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}												
													tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );													
												}
												tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");													
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}												
														if (txtBCC.Length >0){
														txtBCC +="; ";
														}
														if(tempName.Length >0){
															txtBCC = txtBCC+ tempName+" " +"<"+tempAddress+">";
														}else{txtBCC += tempAddress;}
												tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
											}										
										}catch(Exception e){
											String M = String.Format( "{0} exception caught", e);
											Log.WriteErrorLog( " " + M + " in VC.RXF06");
										}
									}
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RXF07");
									break;
								}
							}							
						}if(lastTag == "<OPFMessageCopyCCAddresses>"){
							lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}
									if(tempStr2.IndexOf("<emailAddress", 0,StringComparison.CurrentCultureIgnoreCase) == 0){
										try{
											string tempAddress = string.Empty;	
											string tempStr2_ = tempStr2;
											
											while(true){										
												int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCultureIgnoreCase);
												int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddressType",0,StringComparison.CurrentCultureIgnoreCase);
												if(emaddindex == -1 || emtypeindex == -1){
													break;
												}
												string tempName="";										
												tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
												int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCultureIgnoreCase);
												
												if(tempIndex1 != -1){
													tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFContactEmailAddressName=","");													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}												
													tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );													
												}
												tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");													
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}
														if (txtCC.Length >0){
														txtCC +="; ";
														}
														if(tempName.Length >0){
															txtCC = txtCC+ tempName+" " +"<"+tempAddress+">";
														}else{txtCC += tempAddress;}
												tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
											}										
										}catch(Exception e){
											String M = String.Format( "{0} exception caught", e);
											Log.WriteErrorLog( " " + M + " in VC.RXF09");
										}
									}
								}catch(Exception e){
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RXF10");
									break;
								}
							}							
						}if(lastTag == "<OPFMessageCopySenderAddress>"){
							lastTag = string.Empty;
							string tempStr2 = reader.ReadOuterXml(); 
							if(tempStr2.Length == 0){
								break;
							}
							if(tempStr2.IndexOf("<emailAddress", 0,StringComparison.CurrentCultureIgnoreCase) == 0){
									try{
										string tempAddress = string.Empty;	
										string tempStr2_ = tempStr2;
										
										while(true){
											int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCultureIgnoreCase);
											int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddressType",0,StringComparison.CurrentCultureIgnoreCase);
											if(emaddindex == -1 || emtypeindex == -1){
												break;
											}
											string tempName="";
											tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
											int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCultureIgnoreCase);
											if(tempIndex1 != -1){
												tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
												tempName =tempName.Replace("OPFContactEmailAddressName=","");													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
														}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
														}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
														}											
												tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );													
											}
											tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");													
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}
											
											if(tempName.Length >0){
												txtSender = txtSender+ tempName+" " +"<"+tempAddress+">";
												}else{txtSender += tempAddress;}
											tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);							
										}										
									}catch(Exception e){
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RXF12");
										
									}				
								}
							}else{
						// From addresses are only looked at when the previous tag was not the
						// sender address.
						if(lastTag == "<OPFMessageCopyFromAddresses>"){
						lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}
									
									if(tempStr2.IndexOf("<emailAddress", 0,StringComparison.CurrentCultureIgnoreCase) == 0){
									try{
										string tempAddress = string.Empty;	
										string tempStr2_ = tempStr2;
										
										while(true){										
											int emaddindex= tempStr2_.IndexOf("OPFContactEmailAddressAddress",0,StringComparison.CurrentCultureIgnoreCase);
											int emtypeindex = tempStr2_.IndexOf("OPFContactEmailAddressType",0,StringComparison.CurrentCultureIgnoreCase);
											if(emaddindex == -1 || emtypeindex == -1){
												break;
											}
											string tempName="";										
											tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
											int tempIndex1 =tempAddress.IndexOf("OPFContactEmailAddressName",0, StringComparison.CurrentCultureIgnoreCase);
											
											if(tempIndex1 != -1){
												tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFContactEmailAddressName=","");													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}												
												tempAddress =tempAddress.Remove(tempIndex1, tempAddress.Length-tempIndex1 );														
											}
											tempAddress =tempAddress.Replace("OPFContactEmailAddressAddress=","");													
													if(tempAddress[0] == '"'){														
														tempAddress = tempAddress.Remove(0,1);
													}	
													if( tempAddress[tempAddress.Length-1] == ' '){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}			
													if( tempAddress[tempAddress.Length-1] == '"'){
														tempAddress = tempAddress.Remove(tempAddress.Length-1,1);
													}
											
											if (txtFrom.Length >0){
												txtFrom +="; ";
											}
											if(tempName.Length >0){
												txtFrom = txtFrom+ tempName+" " +"<"+tempAddress+">";
												}else{txtFrom += tempAddress;}
											tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
											}										
									}catch(Exception e){
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RXF14");
									}
								}
							}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RXF15");
								break;
							}
						}
					}
					// Each messageAttachment element yields three values: the content ID (text
					// between the ContentID and ContentType markers), the name (between the Name
					// and URL markers) and the URL (from the URL marker to the end of the element,
					// trimmed of a closing '>' and quote).
					if(lastTag == "<OPFMessageCopyAttachmentList>"){
						lastTag = string.Empty;
							while(true){
								try{
									string tempStr2 = reader.ReadOuterXml(); 
									if(tempStr2.Length == 0){
										break;
									}
									
									if(tempStr2.IndexOf("<messageAttachment", 0,StringComparison.CurrentCultureIgnoreCase) == 0){
									try{
										string tempAddress = string.Empty;	
										string tempStr2_ = tempStr2;
										
										while(true){										
											int emaddindex= tempStr2_.IndexOf("<messageAttachment",0,StringComparison.CurrentCultureIgnoreCase);
											int emtypeindex = tempStr2_.IndexOf("</messageAttachment>",0,StringComparison.CurrentCultureIgnoreCase);
											if(emaddindex == -1 || emtypeindex == -1){
												break;
											}
											string tempName="";										
											tempAddress =tempStr2_.Substring(emaddindex,emtypeindex-emaddindex );													
											int tempIndex1 =tempAddress.IndexOf("OPFAttachmentContentID",0, StringComparison.CurrentCultureIgnoreCase);											
											if(tempIndex1 != -1){
												int tempIndex2 =tempStr2_.IndexOf("OPFAttachmentContentType",0, StringComparison.CurrentCultureIgnoreCase);
												if(tempIndex2 != -1){
													tempName = tempAddress.Substring(tempIndex1,tempIndex2-tempIndex1 ) ;
													tempName =tempName.Replace("OPFAttachmentContentID=","");																					
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == ' '){
														tempName = tempName.Remove(tempName.Length-1,1);
													}			
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}	
													contentLocation.Add(tempName);
												}
											}
											string myTemp=string.Empty;
											tempIndex1 =tempAddress.IndexOf("OPFAttachmentName",0, StringComparison.CurrentCultureIgnoreCase);											
											if(tempIndex1 != -1){
												int tempIndex2 =tempStr2_.IndexOf("OPFAttachmentURL",0, StringComparison.CurrentCultureIgnoreCase);
												if(tempIndex2 != -1){
													myTemp = tempAddress.Substring(tempIndex1,tempIndex2-tempIndex1 ) ;
													myTemp =myTemp.Replace("OPFAttachmentName=","");																					
													if(myTemp[0] == '"'){														
														myTemp = myTemp.Remove(0,1);
													}	
													if( myTemp[myTemp.Length-1] == ' '){
														myTemp = myTemp.Remove(myTemp.Length-1,1);
													}			
													if( myTemp[myTemp.Length-1] == '"'){
														myTemp = myTemp.Remove(myTemp.Length-1,1);
													}													
													attachDocs.Add(myTemp);
													
													// An attachment with a name but no content ID gets
													// an empty content ID, so the two lists keep the
													// same length.
													if(contentLocation.Count !=attachDocs.Count){
														contentLocation.Add("");
													}
												}
											}
											tempIndex1 =tempAddress.IndexOf("OPFAttachmentURL",0, StringComparison.CurrentCultureIgnoreCase);											
											if(tempIndex1 != -1){
												tempName = tempAddress.Substring(tempIndex1,tempAddress.Length-tempIndex1 ) ;
													tempName =tempName.Replace("OPFAttachmentURL=","");													
													
													if(tempName[0] == '"'){														
														tempName = tempName.Remove(0,1);
													}	
													if( tempName[tempName.Length-1] == '>'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}															
													if( tempName[tempName.Length-1] == '"'){
														tempName = tempName.Remove(tempName.Length-1,1);
													}											
												myFilePath.Add(tempName);
											}												
												tempStr2_ = tempStr2_.Remove(0,emtypeindex+5);	
											}										
									}catch(Exception e){
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RXF17");
									}
								}
							}catch(Exception e){
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RXF18");
								break;
							}
						}
					}							
						}
						lastTag = "<" + reader.Name + ">";
						tagStr = tagStr + "<" +reader.Name + ">";
						if(reader.NodeType == XmlNodeType.EndElement){
							lastTag = "</" + reader.Name + ">";
							tagStr = tagStr + "</" +reader.Name + ">";
						}
						break;
				case XmlNodeType.Text:
					tagStr = tagStr +reader.Value;
					// The variable names do not follow the tags: ModDate fills txtCreateDt,
					// SentTime fills txtRecDate and ReceivedTime fills txtModifiedDate. GetHasHTML
					// fills txtAttDoc, which later picks the HTML body.
					switch(lastTag){
					case "<OPFMessageCopySubject>":
					txtSubject = reader.Value;
					break;
					case "<OPFMessageCopyModDate>":
					txtCreateDt = reader.Value;
					break;
					case "<OPFMessageCopySentTime>":
					txtRecDate = reader.Value;
					break;
					case "<OPFMessageCopyReceivedTime>":
					txtModifiedDate = reader.Value;
					break;
					case "<OPFMessageCopyBody>":
					txtBody = reader.Value;
					break;
					case "<OPFMessageCopyHTMLBody>":
					txtHtmlBody = reader.Value;
					break;
					case "<OPFMessageGetHasHTML>":
					txtAttDoc = reader.Value;
					break;
					}
					break;
				case XmlNodeType.EndElement:
					lastTag = "</" + reader.Name + ">";
					tagStr = tagStr +"</" + reader.Name + ">";
					break;
					}
					
				}catch(Exception e) {
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RXF25");
					}
		}
		// From here the collected text becomes a MailMessage. Each assignment has its own try, so
		// one field that fails does not lose the others.
		reader.Close();
		Aspose.Email.MailMessage msg = new Aspose.Email.MailMessage ();
			try {				
				// The string is converted to an address by Aspose.Email; if that fails, a fixed
				// placeholder sender named Unknown is used.
				msg.From = txtFrom;
				
			} catch ( Exception e ) {
				msg.From = new Aspose.Email.MailAddress ("unknown@unknown.com ", "Unknown", false);
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RXF26");
			}
			try {
				msg.To = txtSendTo;
			} catch ( Exception e ) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RXF27");
				}
			try {
				msg.CC = txtCC;
			} catch ( Exception e ) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RXF28");
			}
			try {
				msg.Bcc = txtBCC;
			} catch ( Exception e ) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RXF29");
			}
			try {
				msg.Subject = txtSubject;
			} catch ( Exception e ) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RXF30");
			}
			// Replaces each attachment's content ID in both bodies with its file name when both
			// are known and the name has an extension. Example: content ID img01 and name
			// photo.png turn cid:img01 into cid:photo.png, and the step below drops the cid:
			// prefix.
			for(int j = 0; j < attachDocs.Count; j++){
						try{
							string attachName=string.Empty;
							try {
									if(attachDocs[j].LastIndexOf('.') != -1){
						                attachName = attachDocs[j];
									}
							} catch ( Exception e ) {
									attachName = string.Empty;
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RXF31");
							}
							string myTest =string.Empty;
							try { 
									myTest =contentLocation[j];
							} catch ( Exception e ) {
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RXF32");
							}
							if(txtBody.Length >0 && myTest.Length>0 && attachName.Length>0){
								txtBody = txtBody.Replace(myTest, attachName);
							}
								if(txtHtmlBody.Length >0 && myTest.Length>0 && attachName.Length>0){
								txtHtmlBody = txtHtmlBody.Replace(myTest, attachName);
							}							
						} catch ( Exception e ) {
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RXF33");
						}
					}					
					// Removes every cid: prefix from the bodies; cidFlag records that one was
					// found.
					bool cidFlag = false;
					try {
						string storeStr="cid:";
						if(txtBody.Length >0 && txtBody.IndexOf(storeStr,0, StringComparison.CurrentCultureIgnoreCase) != -1){
							cidFlag =true;
							txtBody = txtBody.Replace("cid:","");
						}
						if(txtHtmlBody.Length >0 && txtHtmlBody.IndexOf(storeStr,0, StringComparison.CurrentCultureIgnoreCase) != -1){
							cidFlag =true;
							txtHtmlBody = txtHtmlBody.Replace("cid:","");
						}
					} catch ( Exception e ) {
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RXF34");
					}
					try {
						// A HasHTML value starting with 1 selects the HTML body; anything else
						// selects the plain body.
						if(txtAttDoc.StartsWith("1")){
							msg.HtmlBody = txtHtmlBody;
						}else{
							msg.Body = txtBody;
						}

					} catch ( Exception e ) {
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.RXF35");
						msg.Body = "";
					}
					try {
					// Message date preference is received time, then sent time, then modification
					// date. Each is parsed, treated as UTC and converted to local time.
					if(txtModifiedDate.Length > 0){
							DateTime offsetTime =TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(txtModifiedDate), TimeZoneInfo.Local);
							msg.Date = offsetTime;
							}else if(txtModifiedDate.Length == 0 && txtRecDate.Length >0){
							DateTime offsetTime =TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(txtRecDate), TimeZoneInfo.Local);
							msg.Date = offsetTime;
							}else{
							DateTime offsetTime =TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(txtCreateDt), TimeZoneInfo.Local);
							msg.Date = offsetTime;
						}
					} catch ( Exception e ) {
							// Fallback: the modification date parsed as-is, or DateTime.MinValue
							// when it cannot be parsed.
							msg.Date = DateTime.TryParse(txtCreateDt, out DateTime createDt) ? createDt : DateTime.MinValue;
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RXF36");
						}
						// Sent time in local time, for the fifth column. If it cannot be
						// converted, TryParse of the raw text is used, which leaves
						// DateTime.MinValue on failure.
						DateTime offsetTime1;
					try {
							offsetTime1 =TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(txtRecDate), TimeZoneInfo.Local);
					} catch ( Exception e ) {
						DateTime.TryParse(txtRecDate, out offsetTime1);
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.RXF3601");
					}
				string weHaveOLK = "false";
				
					try {				
						string tempM = string.Empty;
						// The attachments folder sits beside the XML file, in the same directory.
						int attIndex = strPath.LastIndexOf('/');
						if(attIndex != -1){
							tempM = strPath.Substring(0,attIndex);
							tempM += "/com.microsoft.__Attachments" ;
						}

						// For each attachment, the name used is its own name when it has an
						// extension, otherwise its content ID. Only the part after the last slash
						// is kept, and &amp; is decoded to &.
						for(int j = 0; j < attachDocs.Count; j++){
						try{
							string attachName=string.Empty;
							try{
							try {
									if(attachDocs[j].LastIndexOf('.') != -1){
						                attachName = attachDocs[j];
									}
							} catch ( Exception e ) {
									attachName = string.Empty;
									String M = String.Format( "{0} exception caught", e);
									Log.WriteErrorLog( " " + M + " in VC.RXF38");
							}
							if(attachName == string.Empty){
								attachName = contentLocation[j];
								if(attachName.LastIndexOf('.') == -1 && attachDocs[j].LastIndexOf('.') != -1){
									attachName = attachDocs[j];
								}
							}
							}catch(Exception e){
								attachName = attachDocs[j];
								String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.RXF39");
							}
							int aF = attachName.LastIndexOf("/",StringComparison.CurrentCulture);
							if(aF != -1){
								attachName = attachName.Substring(aF+1, attachName.Length-aF-1);
							}
							string theFilePath = tempM + "/" + attachName.Replace("&amp;","&");
							string vcIFileName = string.Empty;
							// The file tested for is the last segment of the attachment URL, with
							// &lt;, &gt; and &amp; decoded; when it exists, the file named by the
							// attachment name in the same folder is attached. Example: a URL
							// ending in /a&amp;b.pdf is tested as a&b.pdf.
							int tIndex = myFilePath[j].LastIndexOf('/');
							if(tIndex != -1){
								vcIFileName = myFilePath[j].Substring(tIndex+1);
								vcIFileName = vcIFileName.Replace("&lt;","<");
								vcIFileName = vcIFileName.Replace("&gt;",">");
								vcIFileName = vcIFileName.Replace("&amp;","&");
							}
							if(File.Exists(tempM + "/" + vcIFileName)){
								if(cidFlag){
									try{
										string myTempPath_ = Path.GetTempPath();
											if(myTempPath_.Substring(myTempPath_.Length-1,1) != "/"){myTempPath_ += "/";}
											myTempPath_ = myTempPath_ +"PDS_WizardTemp" ;
										myTempPath_ = myTempPath_ + "/" + attachName;
									}catch(Exception e){
										String M = String.Format( "{0} exception caught", e);
										Log.WriteErrorLog( " " + M + " in VC.RXF41");
									}
								}
								// The first column becomes true once an attachment file has been
								// found.
								weHaveOLK = "true";											
							msg.Attachments.Add (new Aspose.Email.Attachment (theFilePath));							
								
							}							
						}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.RXF42");
						}
					}					
					} catch ( Exception e ) {
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.RXF44");
					}
					try{
						msg.IsDraft = false;												
						new Aspose.Email.MsgSaveOptions(Aspose.Email.MailMessageSaveType.OutlookMessageFormatUnicode).PreserveOriginalDates = true;
						// Row kind 1 marks a message. The columns receive the attachment flag,
						// From, To, Subject, local sent time and message date, and the MailMessage
						// is passed eighth, where TableViewClick reads EightColumn.
						tableDataSourceObj.TableList.Add(new Table(weHaveOLK,msg.From.ToString(),msg.To.ToString(),msg.Subject,offsetTime1.ToString(),msg.Date.ToString(),1,msg,null,null));
						
						BeginInvokeOnMainThread (delegate {
							RefreshTable();
						});
					}
					catch ( Exception e ) {
					String M = String.Format( "{0} exception caught", e);
					Log.WriteErrorLog( " " + M + " in VC.RXF45");
					}
				return 0;
		}
		/// <summary>
		/// Sets the titles of the table's second and third columns, indexes 1 and 2, so the headers
		/// match the kind of item last read. This is AppKit state, so workers post it to the main
		/// thread.
		/// </summary>
		public void ChangeColumnName(string name1, string name2){
			NSTableColumn[] tableColomn = RPaneTable.TableColumns();
			tableColomn[1].Title = name1;
			tableColomn[2].Title = name2;
		}
        
		/// <summary>
		/// Reattaches the data source with a new TableDelegate and reloads every row. Workers post
		/// it once per loaded item while a folder loads.
		/// </summary>
		public void RefreshTable()
		{
			try{
			   RPaneTable.DataSource = tableDataSourceObj;
               RPaneTable.Delegate = new TableDelegate(tableDataSourceObj);
               RPaneTable.ReloadData();
			}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RT01");
			}
            
		}
        /// <summary>
        /// Scrolls to the last row and shows the row count; with an empty list the row index is -1.
        /// </summary>
        public void ShowLastLineInTable() {
            try {
                RPaneTable.ScrollRowToVisible(tableDataSourceObj.TableList.Count-1);
                FooterLabelText.StringValue = "Items: " + (tableDataSourceObj.TableList.Count); 
            }catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.SLLIT01");
			}
        }
        public void ShowExitDlg () {
            try {
				storyboard = NSStoryboard.MainStoryboard;
                controller = storyboard.InstantiateControllerWithIdentifier ("ExitSBI") as ExitDlg;
                window = NSWindow.GetWindowWithContentViewController (controller);
                window.MakeKeyAndOrderFront (this);
                NSWindowController windowController = new NSWindowController (window);
                windowController.ShowWindow(this);
            }catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.SED01");
			}
        }
        /// <summary>
        /// Action for removing marked nodes. It asks for confirmation only when some node has State
        /// 2, then runs DeleteNodes passes until one removes nothing. It warns if nothing was
        /// marked, clears all marks and refreshes the tree.
        /// </summary>
        [Export ("RemoveItem:")]
        public void RemoveItem(NSObject sender) {
            try {
                bool bFlag = false;
                CheckForDeleteNodeSelection(nodeTree, ref bFlag);
                if (bFlag) {
                    NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Are you sure, you want to remove the selected item(s) from tree control.", MessageText = "Remove Confirmation" };
					alert.AddButton("Yes");
					alert.AddButton("No");
					// NSAlert returns 1000 for the first button and 1001 for the second, so 1001
					// is No.
					if(alert.RunModal() == 1001){										
						return;
					}
                }
                removeFlag = 0;
                deleteFlag = 1;
                // A removal changes the child list being walked. Each removal therefore ends its
                // pass by setting deleteFlag, and a fresh pass starts from the root.
                while (deleteFlag == 1) {
                    deleteFlag = 0;
                    DeleteNodes(nodeTree);
                }
			// removeFlag stays 0 when DeleteNodes met no node with State 2.
			if(removeFlag == 0){NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed (NSImageName.Computer), InformativeText = "Please select onr or more items to remove.", MessageText = "No Selection" };
					alert.RunModal();}
                // Marks are cleared on every remaining node, so a later remove starts unmarked.
                ResetNodes(nodeTree);
                RefreshTree();
            }catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.TOVC01");
			}
        }

        /// <summary>
        /// Sets bFlag when node or any node below it has State 2; once a node is marked, it does
        /// not descend below it.
        /// </summary>
        public void CheckForDeleteNodeSelection(Node node, ref bool bFlag) {
            try {
                if (node.State == 2) {
                    bFlag = true;
                    return;
                }
                if (node.HasChildren) {
                    foreach(var obj in node.leaf){
                        CheckForDeleteNodeSelection(obj, ref bFlag);
                    }
                }
            }catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.DN01");
			}
        }
        public void ResetFooterStatus() {
			try{
					FooterLabelText.StringValue = " ";
			}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RFS01");
			}
		}
		/// <summary>
		/// Removes marked nodes, one per pass. For a marked node other than the root, it scans the
		/// parent's leaf for the first marked node with the same Name and removes the child at that
		/// position from the parent's NodeList; the node's subtree goes with it. It also drops the
		/// path from inputList, empties the table if this was the selected node, sets deleteFlag
		/// and stops scanning. It then recurses into the node's children.
		/// </summary>
		public void DeleteNodes(Node node) {
            try {
            if (node.State == 2) {
                    removeFlag++;
                    if (node.State == 2 && node.FullName != "DesktopRoot") {						
                        int count = 0;
                        if (removeList.Count > 0) {
                            removeList.Clear();
                        }
						// count is the position in Parent.leaf and is used as the index into
						// Parent.NodeList.
						foreach (var node1 in node.Parent.leaf) {
							if (node1.State == 2) {
                                    removeFlag++;
                                    if (node1.State == 2 && node.Name == node1.Name) {
										// The table shows the clicked node's items, so removing
										// that node clears the rows, detail fields and footer.
										if(node.Name == curSelectedRowName){
											tableDataSourceObj.TableList.Clear();
											ResetMailDetails();
											RPaneTable.ReloadData();
											ResetFooterStatus();
										}
                                        RemoveItemFromInputList(node.FullName);
										node.Parent.NodeList.RemoveAt (count);
                                        deleteFlag = 1;
                                        RefreshTree();
										break;
                                    }
                                }
                            count++;
					}				
					}
				}
				if(node.HasChildren){
					foreach(Node cNode in node.leaf)
					{
						DeleteNodes(cNode);
					}
				}
            }catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.DN01");
			}
        }

        /// <summary>
        /// Sets State 1 on node and every node below it.
        /// </summary>
        public void ResetNodes(Node node) {
            try {
				node.State = 1;
				if(node.HasChildren){
					foreach(Node cNode in node.leaf)
					{
						ResetNodes(cNode);
					}
				}			
			}catch(Exception e)
			{
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.RN01");
			}
        }	
        public void ShowStatus(string text){
            StatusText.StringValue = text;
        }
        /// <summary>
        /// The text argument is ignored; the status field is emptied.
        /// </summary>
        public void HideStatus(string text){
            StatusText.StringValue = "";
        }
        public void ShowProgressBar(){
			try{
            WaitCursor.StartAnimation( this);
			}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.SPB01");
			}
        }
        public void HideProgressBar(){
			try{
            WaitCursor.StopAnimation( this);
			}catch(Exception e){
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.HPB01");
			}
        }
		#endregion
		
		#region Action methods
		/// <summary>
		/// Asks for confirmation and raises stopFlag on Yes, the first button (1000). The running
		/// worker notices at its next check and clears the flag when it ends.
		/// </summary>
		partial void StopButtonClick (NSObject sender)
		{
			try {
				NSAlert su = new NSAlert{AlertStyle = NSAlertStyle.Informational, InformativeText = "Are you sure, you want to stop the operation?", Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "Stop" };
				su.AddButton ("Yes");
				su.AddButton ("No");
				if (su.RunModal () == 1000) {
					stopFlag = 1;
				} 
			} catch ( Exception e ) {
				String M = String.Format( "{0} exception caught", e);
				Log.WriteErrorLog( " " + M + " in VC.SBC01");
			}
        }
			
		/// <summary>
		/// Fills the detail pane for the clicked table row according to its kind in SeventhColumn:
		/// 2 a contact, 3 an appointment, 1 a message. Each field is filled in its own try, so a
		/// missing part leaves only that field blank.
		/// </summary>
		partial void TableViewClick (NSObject sender)
		{
			try {
					nint count = RPaneTable.ClickedRow;
					// ClickedRow is negative when the click was not on a row.
					if(count < 0){
						return;
					}
					if(tableDataSourceObj.TableList[(int)count].SeventhColumn == 2){					
						EnableConUI();
						DisableCalUI();
						MailBodyLabel.Hidden = true;
						Aspose.Email.Mapi.MapiContact contact1 = tableDataSourceObj.TableList[(int)count].NinthColumn;
						string NAME1 = "";		
						Tab1Att.StringValue = " ";
						string attachments =string.Empty;
						try{
							
						// Attachment names prefer LongFileName, then DisplayName, then FileName,
						// and each is followed by '; ', so two files give a.pdf; b.doc; .
						foreach(Aspose.Email.Mapi.MapiAttachment eachAttachment in contact1.Attachments)
						{
						    string LongFileName = string.Empty;
							if(eachAttachment.LongFileName != null )
							{
								LongFileName = eachAttachment.LongFileName;
							}
							else if(eachAttachment.DisplayName != null){
								LongFileName = eachAttachment.DisplayName;
							}else if(eachAttachment.FileName != null){
								LongFileName = eachAttachment.FileName;
							}	
							if(LongFileName.Length > 0){
								attachments += LongFileName;
								attachments += "; ";
							}
						}
						Tab1Att.StringValue = attachments;	
						Tab1Att.ToolTip = attachments;						
						}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.TVC02");
						}
						try{
							// Values from the previously shown contact are cleared first, so a
							// field that fails below does not keep old text.
							ConName2.StringValue = "";
							ConName2.ToolTip = "";
							ConBPh2.StringValue = "";
							ConBPh2.ToolTip = "";
							ConHPh2.StringValue = "";
							ConHPh2.ToolTip = "";
							ConMPh2.StringValue = "";
							ConMPh2.ToolTip = "";
							
							ConHAdd2.StringValue = "";
							ConHAdd2.ToolTip = "";
							ConBAdd2.StringValue = "";
							ConBAdd2.ToolTip = "";
							ConBFax2.StringValue = "";
							ConBFax2.ToolTip = "";
							ConCom2.StringValue = "";
							ConCom2.ToolTip = "";
							ConEmail2.StringValue = "";
							ConEmail2.ToolTip = "";
							ConWAdd2.StringValue = "";
							ConWAdd2.ToolTip ="";
							ConJobT2.StringValue = "";
							ConJobT2.ToolTip = "";
						}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.TVC0001");
						}
						if (contact1 != null) {
							try{
							NAME1 = contact1.NameInfo.DisplayName;
							// An empty display name is shown as Contact.
							if(NAME1 .Length <= 0){
								NAME1 = "Contact";
							}}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC001");
							NAME1 = " " ;
							}
							try{
							ConName2.StringValue = NAME1;
							ConName2.ToolTip = NAME1;																				
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
								Log.WriteErrorLog( " " + M + " in VC.TVC01");
							}
							try{
							ConCom2.StringValue = contact1.ProfessionalInfo.CompanyName;
							ConCom2.ToolTip = contact1.ProfessionalInfo.CompanyName;														
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC02");
							}
							try{
							ConWAdd2.StringValue = contact1.PersonalInfo.BusinessHomePage.ToString();
							ConWAdd2.ToolTip =contact1.PersonalInfo.BusinessHomePage.ToString();														
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC03");
							}
							try{
							ConHAdd2.StringValue = contact1.PhysicalAddresses.HomeAddress.Address.ToString();
							ConHAdd2.ToolTip = contact1.PhysicalAddresses.HomeAddress.Address.ToString();																									
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC04");
							}
							try{
							ConBPh2.StringValue = contact1.Telephones.BusinessTelephoneNumber.ToString();
							ConBPh2.ToolTip = contact1.Telephones.BusinessTelephoneNumber.ToString();							
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC05");
							}
							try{
							ConHPh2.StringValue = contact1.Telephones.HomeTelephoneNumber.ToString();
							ConHPh2.ToolTip = contact1.Telephones.HomeTelephoneNumber.ToString();							
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC06");
							}
							try{
							ConMPh2.StringValue = contact1.Telephones.MobileTelephoneNumber.ToString();
							ConMPh2.ToolTip = contact1.Telephones.MobileTelephoneNumber.ToString();							
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC07");
							}
							try{
							ConBAdd2.StringValue = contact1.PhysicalAddresses.WorkAddress.Address.ToString();
							ConBAdd2.ToolTip = contact1.PhysicalAddresses.WorkAddress.Address.ToString();							
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC08");
							}
							try{
							ConEmail2.StringValue = contact1.ElectronicAddresses.Email1.EmailAddress.ToString();
							ConEmail2.ToolTip = contact1.ElectronicAddresses.Email1.EmailAddress.ToString();							
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC09");
							}
							try{
							ConBFax2.StringValue = contact1.ElectronicAddresses.BusinessFax.FaxNumber.ToString();
							ConBFax2.ToolTip = contact1.ElectronicAddresses.BusinessFax.FaxNumber.ToString();												
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC10");
							}
							try{
							ConJobT2.StringValue = contact1.ProfessionalInfo.Title.ToString();
							ConJobT2.ToolTip = contact1.ProfessionalInfo.Title.ToString();														
							}catch(Exception e){
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVC11");
							}
						}										
	}else if(tableDataSourceObj.TableList[(int)count].SeventhColumn == 3){						
						MailBodyLabel.Hidden = true;
						EnableCalUI();
						DisableConUI();					
						// The Appointment stored by ReadCalendar. To shows only the first
						// attendee, while Cc shows the text of the whole attendee collection.
						Aspose.Email.Calendar.Appointment cal1 = tableDataSourceObj.TableList[(int)count].TenthColumn;						
						try{
							Tab1Sub.StringValue = cal1.Summary;
							Tab1Sub.ToolTip = cal1.Summary;
						}catch(Exception e){
							Tab1Sub.StringValue = " ";
							Tab1Sub.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP01");
						}
						try{
							CalStartTime2.StringValue = cal1.StartDate.ToString();
							CalStartTime2.ToolTip = cal1.StartDate.ToString();
						}catch(Exception e){
							CalStartTime2.StringValue = " ";
							CalStartTime2.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP02");
						}

						try{						
							CalEndTime2.StringValue = cal1.EndDate.ToString();
							CalEndTime2.ToolTip = cal1.EndDate.ToString();
						}catch(Exception e){
							CalEndTime2.StringValue = " ";
							CalEndTime2.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP03");
						}
						try{
							CalLoc2.StringValue = cal1.Location;
							CalLoc2.ToolTip = cal1.Location;
						}catch(Exception e){
							CalLoc2.StringValue = " ";
							CalLoc2.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP04");
						}
						try{
						// Index 0 throws for an appointment without attendees, which leaves a
						// single space in the field.
						Tab1To.StringValue = cal1.Attendees[0].ToString();
						Tab1To.ToolTip = cal1.Attendees[0].ToString();
						}catch(Exception e){
							Tab1To.StringValue = " ";
							Tab1To.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP05");
						}
						try{
						Tab1Cc.StringValue = cal1.Attendees.ToString();
						Tab1Cc.ToolTip = cal1.Attendees.ToString();
						}catch(Exception e){
							Tab1Cc.StringValue = " ";
							Tab1Cc.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP06");
						}
						try{
						Tab1Bcc.StringValue = "";
						Tab1Bcc.ToolTip = "";
						}catch(Exception e){
							Tab1Bcc.StringValue = " ";
							Tab1Bcc.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP07");
						}
						try{
						Tab1From.StringValue = cal1.Organizer.DisplayName;
						Tab1From.ToolTip = cal1.Organizer.DisplayName;
						}catch(Exception e){
							Tab1From.StringValue = " ";
							Tab1From.ToolTip = " ";
							String M = String.Format( "{0} exception caught", e);
							Log.WriteErrorLog( " " + M + " in VC.TVCAPP08");
						}
						
						Tab1Att.StringValue = " ";
						string attachments =string.Empty;
						try{
						
						foreach(Aspose.Email.Attachment eachAttachment in cal1.Attachments)
						{						    
						    string LongFileName = string.Empty;
							if(eachAttachment.Name != null ){
								LongFileName = eachAttachment.Name;
							}			
							if(LongFileName.Length > 0){
								attachments += LongFileName;
								attachments += "; ";
							}
						}
						Tab1Att.StringValue = attachments;	
						Tab1Att.ToolTip = attachments;						
						}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.TVC02");
						}
					}else if(tableDataSourceObj.TableList[(int)count].SeventhColumn == 1){
						// Messages use the row's stored strings for From, To, Subject and Date
						// (the sixth column, the message date). The MailMessage in EightColumn
						// supplies CC, BCC, attachments and body.
						DisableConUI();
						DisableCalUI();
						MailBodyLabel.Hidden = false;
						string fromTemp = tableDataSourceObj.TableList[(int)count].SecondColumn;
						string toTemp = tableDataSourceObj.TableList[(int)count].ThirdColumn;
						string subTemp = tableDataSourceObj.TableList[(int)count].ForthColumn;
						string dateTemp = tableDataSourceObj.TableList[(int)count].SixthColumn;

						Tab1From.StringValue = fromTemp;
						Tab1From.ToolTip = fromTemp;
						
						Tab1To.StringValue = toTemp;
						Tab1To.ToolTip = toTemp;
						
						Tab1Sub.StringValue = subTemp;
						Tab1Sub.ToolTip = subTemp;
						
						Tab1Date.StringValue = dateTemp;
						Tab1Date.ToolTip = dateTemp;
						
						Tab1Cc.StringValue = " ";
						Tab1Bcc.StringValue = " ";
						try{
							if(tableDataSourceObj.TableList[(int)count].EightColumn.CC.ToString() != null){
								Tab1Cc.StringValue = tableDataSourceObj.TableList[(int)count].EightColumn.CC.ToString();
								Tab1Cc.ToolTip = tableDataSourceObj.TableList[(int)count].EightColumn.CC.ToString();
							}
							if(tableDataSourceObj.TableList[(int)count].EightColumn.Bcc.ToString() != null){
								Tab1Bcc.StringValue = tableDataSourceObj.TableList[(int)count].EightColumn.Bcc.ToString();
								Tab1Bcc.ToolTip = tableDataSourceObj.TableList[(int)count].EightColumn.Bcc.ToString();
							}							
						}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.TVC01");
						}
						Tab1Att.StringValue = " ";
						string attachments =string.Empty;
						try{
						
						foreach(Aspose.Email.Attachment eachAttachment in tableDataSourceObj.TableList[(int)count].EightColumn.Attachments)
						{
						    string LongFileName = string.Empty;
							if(eachAttachment.Name != null ){
								LongFileName = eachAttachment.Name;
							}
							if(LongFileName.Length > 0){
								attachments += LongFileName;
								attachments += "; ";
							}
						}
						Tab1Att.StringValue = attachments;	
						Tab1Att.ToolTip = attachments;						
						}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.TVC02");
						}
						// The message's Body property is the text displayed.
						MailBodyTextView.TextStorage.MutableString.SetString ( (NSString)tableDataSourceObj.TableList[(int)count].EightColumn.Body);
					}
					}catch(Exception e){
						String M = String.Format( "{0} exception caught", e);
						Log.WriteErrorLog( " " + M + " in VC.TVC03");
					}
        }
	
		/// <summary>
		/// Handles a click in the tree. If a table load is running, it offers to cancel it; on Yes
		/// it waits for the worker, and on No the click is ignored. Row 0, or a node whose itemFlag
		/// is not 3, just clears the table and details. An unpacked folder node clears them and
		/// starts DisplayMsgInTable on its FullName.
		/// </summary>
		partial void TreeOutlineViewClick (NSObject sender)
		{
		try {	

            nint row = TreeOutlineView.ClickedRow;
			Node node = (Node)TreeOutlineView.ItemAtRow(row);

            curSelectedRowName = node.Name;
            if(iTableTreadFlag == 1){
             NSAlert alert = new NSAlert{AlertStyle = NSAlertStyle.Informational, InformativeText = "Messages are still being loaded for previously selected folder. Do you want to cancel it?", Icon = NSImage.ImageNamed (NSImageName.Computer), MessageText = "In Progress" };
            alert.AddButton("Yes");
			alert.AddButton("No");
					if(alert.RunModal() == 1000){		
						stopFlag=1;
						// Busy-waits on the main thread, checking every 50 ms, until the worker
						// clears the flag. The worker clears it directly on its own thread, so the
						// wait can end even though the worker's posted UI blocks wait for the main
						// thread.
						while (iTableTreadFlag == 1) {
							Thread.Sleep(50);//wait for 0.05seconds
						}
					} else {
						return;
					}
					}
			// Row 0 is the first item shown, and a click beside the rows gives -1; both clear the
			// table.
			if(row <= 0){
				FooterLabelText.StringValue = " ";
				tableDataSourceObj.TableList.Clear ();
				ResetMailDetails();
				RPaneTable.ReloadData ();
				return;
			}
			
			curSelectedRowName = node.Name;
            if(node.itemFlag != 3){
				FooterLabelText.StringValue = " ";
				tableDataSourceObj.TableList.Clear ();
				ResetMailDetails();
				RPaneTable.ReloadData ();
                return;
			}
			tableDataSourceObj.TableList.Clear ();
			ResetMailDetails();
			RPaneTable.ReloadData ();
			FooterLabelText.StringValue = "Loading...";
            // Set before the worker starts, so a click arriving meanwhile sees the load as
            // running.
            iTableTreadFlag = 1;
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(DisplayMsgInTable);
            backgroundWorker.RunWorkerAsync(node.FullName);
			} catch ( Exception e ) {
		      String M = String.Format( "{0} exception caught", e);
		      Log.WriteErrorLog( " " + M + " in VC.TOVC01");
		}
		}
		#endregion
	}
}
