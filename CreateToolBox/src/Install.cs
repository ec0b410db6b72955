/*
 * Removes and optionally rebuilds a named Visual Studio toolbox tab through the EnvDTE automation
 * model, driven by command-line arguments. Start launches a DTE instance and deletes any existing
 * tab with the fixed name. Unless the first argument is "r", it creates the tab again and adds
 * each listed assembly found under the second argument plus "bin". Once created, the DTE instance
 * is quit in a finally block, and every exception is swallowed.
 */
using System;
using System.IO;
namespace CreateToolBox {
	public class Install {
		[STAThread]
		static void Main(string[] args) {
			Start(args);
		}

		public static void Start(string[] arg) {
			try {
				// A missing first argument throws here and the outer catch ends the run silently.
				bool remove = arg[0] == "r";


				EnvDTE.DTE dteObject = InitDTE();
				try {
					EnvDTE.ToolBoxTab toolBoxTab = GetToolBoxTab("Instrumentation Widgets for Mobile Devices", dteObject);
					if (toolBoxTab != null) {
						// Deleting first means an install replaces the tab instead of adding a
						// second one.
						RemoveToolBox(toolBoxTab);
						toolBoxTab = null;
					}

					if (!remove) {
						// The path is concatenated without a separator, so arg[1] must end with
						// one: "C:\app\" gives "C:\app\bin".
						string pathToLibs = arg[1] + @"bin";
                        string[] pathToLibNames = new string[] { "JalveVex.Instrumentation.Design.dll" };
						toolBoxTab = CreateToolBoxTab("Instrumentation Widgets for Mobile Devices", dteObject);
						foreach (string name in pathToLibNames) {
							AddLibToToolBox(Path.Combine(pathToLibs, name), toolBoxTab);
						}
					}


				}
				finally {
					dteObject.Quit();
					dteObject = null;
				}
			}
			catch {
			}
		}


		private static EnvDTE.ToolBoxTab CreateToolBoxTab(string name, EnvDTE.DTE dteObject) {
			EnvDTE.Window window = dteObject.Windows.Item("{B1E99781-AB81-11D0-B683-00AA00A3EE26}");
			EnvDTE.ToolBox toolBox = (EnvDTE.ToolBox)window.Object;
			EnvDTE.ToolBoxTabs toolBoxTabs = toolBox.ToolBoxTabs;

			EnvDTE.ToolBoxTab toolBoxTab = toolBoxTabs.Add(name);

			window.Visible = true;
			window.DTE.ExecuteCommand("View.PropertiesWindow", "");

			return toolBoxTab;
		}

		private static EnvDTE.ToolBoxTab GetToolBoxTab(string name, EnvDTE.DTE dteObject) {
			try {
				EnvDTE.Window window = dteObject.Windows.Item("{B1E99781-AB81-11D0-B683-00AA00A3EE26}");
				EnvDTE.ToolBox toolBox = (EnvDTE.ToolBox)window.Object;
				EnvDTE.ToolBoxTabs toolBoxTabs = toolBox.ToolBoxTabs;

				EnvDTE.ToolBoxTab tab = null;

				// DTE collections are 1-based, so the index runs from 1 through Count inclusive.
				for (int i = 1; i <= toolBoxTabs.Count; i++) {
					tab = toolBoxTabs.Item(i);
					if (tab.Name.Equals(name)) {
						return tab;
					}
				}
			}
			catch {
			}
			return null;
		}

		static private void AddLibToToolBox(string pathToLib, EnvDTE.ToolBoxTab toolBoxTab) {
			try {
				// A missing assembly file is skipped without any message.
				if (File.Exists(pathToLib) && toolBoxTab != null) {
					toolBoxTab.Activate();
					toolBoxTab.ToolBoxItems.Item(1).Select();
					toolBoxTab.ToolBoxItems.Add(toolBoxTab.Name, pathToLib, EnvDTE.vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
				}
			}
			catch {
			}
		}


		static private void RemoveToolBox(EnvDTE.ToolBoxTab toolBoxTab) {
			try {
				// Deleting from the last index down keeps the indexes of items not yet visited
				// unchanged.
				for (int p1 = toolBoxTab.ToolBoxItems.Count; p1 >= 1; p1--) {
					// Each deletion has its own catch, so one failure does not stop the remaining
					// deletions.
					try {
						toolBoxTab.ToolBoxItems.Item(p1).Delete();
					}
					catch {
					}
				}
				toolBoxTab.Delete();
			}
			catch {
			}
		}


		static private EnvDTE.DTE InitDTE() {
			String progID = "VisualStudio.DTE.8.0";
			// The "as" cast yields null if the created object is not a DTE.
			return System.Activator.CreateInstance(System.Type.GetTypeFromProgID(progID)) as EnvDTE.DTE;
		}
	}
}
