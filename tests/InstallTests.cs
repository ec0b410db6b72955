/*
 * Drives two install helpers through reflection, with public and non-public static binding flags.
 * The first helper is steered by command-line arguments and by a registry value naming a temporary
 * root, and is checked against the files in a folder below that root. The second works on a
 * toolbox built entirely from Moq mocks of the automation interfaces, and every Delete call is
 * written to a shared log so the order of removals can be checked. The registry key and the
 * temporary folder tree are removed again in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Moq;
using Xunit;

namespace JalveVex.Tests
{
	/// <summary>
	/// The two Visual Studio install helpers.
	/// </summary>
	public class InstallTests
	{
		/// <summary>
		/// The test points this key's default value at a temporary root, and the copied files are
		/// expected in WindowsCE\DesignerMetadata below that root.
		/// </summary>
		const string InstallRootKey = @"SOFTWARE\Microsoft\.NETCompactFramework\v2.0.0.0\InstallRoot";
		/// <summary>
		/// Each file is written with its own name as its content, so a copy in the target can be
		/// matched to its source.
		/// </summary>
		static readonly string[] MetadataFiles = { "JalveVex.Instrumentation.PocketPC.asmmeta.dll", "JalveVex.Instrumentation.WindowsCE.asmmeta.dll" };

		/// <summary>
		/// Type.GetMethod with flags throws AmbiguousMatchException when the name is overloaded and
		/// returns null when it is absent, which then fails as a NullReferenceException; an
		/// exception thrown by the invoked method arrives wrapped in a TargetInvocationException.
		/// </summary>
		static object Call(Type type, string method, params object[] args)
		{
			return type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
		}

		[Fact]
		public void InstallToVSCopiesThenRemovesTheMetadata()
		{
			// A GUID-named root keeps repeated runs from sharing files.
			string root = Path.Combine(Path.GetTempPath(), "InstallRoot" + Guid.NewGuid().ToString("N"));
			string source = Path.Combine(root, "source");
			string target = Path.Combine(root, "WindowsCE", "DesignerMetadata");
			Directory.CreateDirectory(source);
			Directory.CreateDirectory(target);
			foreach (string name in MetadataFiles)
				File.WriteAllText(Path.Combine(source, name), name);
			// CreateSubKey opens the key if it already exists, and the empty name sets its default
			// value; the finally block deletes the key again.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallRootKey))
				key.SetValue("", root);
			try
			{
				// The array is cast to object so that it becomes Main's single args argument
				// instead of being spread over the params array.
				Call(typeof(InstallToVS.Install), "Main", (object)new string[] { "c", source });
				foreach (string name in MetadataFiles)
					Assert.Equal(name, File.ReadAllText(Path.Combine(target, name)));
				// With no arguments both files are expected to stay where they are.
				Call(typeof(InstallToVS.Install), "Main", (object)new string[0]);
				Assert.Equal(2, Directory.GetFiles(target).Length);
				// With "r" the target folder is expected to end up empty.
				Call(typeof(InstallToVS.Install), "Main", (object)new string[] { "r" });
				Assert.Empty(Directory.GetFiles(target));
			}
			finally
			{
				// The recursive delete removes the source and target trees together, even after a
				// failed assertion.
				Registry.LocalMachine.DeleteSubKey(InstallRootKey);
				Directory.Delete(root, true);
			}
		}

		/// <summary>
		/// A toolbox whose single tab holds the given number of items; every Delete is logged.
		/// </summary>
		static Mock<EnvDTE.DTE> ToolBox(string tabName, int items, List<string> log, out Mock<EnvDTE.ToolBoxTab> tab)
		{
			// Item(1) to Item(items) each return their own mock; entry is declared inside the
			// loop, so each Delete callback logs its own item name.
			Mock<EnvDTE.ToolBoxItems> toolBoxItems = new Mock<EnvDTE.ToolBoxItems>();
			toolBoxItems.Setup(i => i.Count).Returns(items);
			for (int i = 1; i <= items; i++)
			{
				Mock<EnvDTE.ToolBoxItem> item = new Mock<EnvDTE.ToolBoxItem>();
				string entry = "item " + i;
				item.Setup(x => x.Delete()).Callback(() => log.Add(entry));
				toolBoxItems.Setup(x => x.Item(i)).Returns(item.Object);
			}
			// Item(1) and Add both return this tab, so finding an existing tab and creating a new
			// one yield the same object, which the tests check with Assert.Same.
			tab = new Mock<EnvDTE.ToolBoxTab>();
			tab.Setup(t => t.Name).Returns(tabName);
			tab.Setup(t => t.ToolBoxItems).Returns(toolBoxItems.Object);
			tab.Setup(t => t.Delete()).Callback(() => log.Add("tab"));
			Mock<EnvDTE.ToolBoxTabs> tabs = new Mock<EnvDTE.ToolBoxTabs>();
			tabs.Setup(t => t.Count).Returns(1);
			tabs.Setup(t => t.Item(1)).Returns(tab.Object);
			tabs.Setup(t => t.Add(It.IsAny<string>())).Returns(tab.Object);
			Mock<EnvDTE.ToolBox> toolBox = new Mock<EnvDTE.ToolBox>();
			toolBox.Setup(t => t.ToolBoxTabs).Returns(tabs.Object);
			Mock<EnvDTE.DTE> dte = new Mock<EnvDTE.DTE>();
			// Windows.Item accepts any key, and the window's DTE points back at the same DTE mock.
			Mock<EnvDTE.Window> window = new Mock<EnvDTE.Window>();
			window.Setup(w => w.Object).Returns(toolBox.Object);
			window.Setup(w => w.DTE).Returns(dte.Object);
			Mock<EnvDTE.Windows> windows = new Mock<EnvDTE.Windows>();
			windows.Setup(w => w.Item(It.IsAny<object>())).Returns(window.Object);
			dte.Setup(d => d.Windows).Returns(windows.Object);
			return dte;
		}

		[Fact]
		public void ExistingTabIsEmptiedFromTheHighestIndexThenDeleted()
		{
			List<string> log = new List<string>();
			Mock<EnvDTE.ToolBoxTab> tab;
			Mock<EnvDTE.DTE> dte = ToolBox("Widgets", 3, log, out tab);
			Type install = typeof(CreateToolBox.Install);
			// A name that matches no tab is expected to give null.
			Assert.Null(Call(install, "GetToolBoxTab", "Other", dte.Object));
			object found = Call(install, "GetToolBoxTab", "Widgets", dte.Object);
			Assert.Same(tab.Object, found);
			// The log shows items deleted from index 3 down to 1 and only then the tab; deleting
			// from the top keeps the lower indices valid in a live collection.
			Call(install, "RemoveToolBox", found);
			Assert.Equal(new[] { "item 3", "item 2", "item 1", "tab" }, log);
		}

		[Fact]
		public void NewTabGetsTheLibraryOnlyWhenTheFileExists()
		{
			List<string> log = new List<string>();
			Mock<EnvDTE.ToolBoxTab> tab;
			Mock<EnvDTE.DTE> dte = ToolBox("Widgets", 1, log, out tab);
			Type install = typeof(CreateToolBox.Install);
			// The created tab is expected to be the one that ToolBoxTabs.Add returns.
			object created = Call(install, "CreateToolBoxTab", "Widgets", dte.Object);
			Assert.Same(tab.Object, created);
			// GetTempFileName creates an empty file, so this path exists, while the ".missing"
			// suffix gives a path that does not.
			string library = Path.GetTempFileName();
			try
			{
				Call(install, "AddLibToToolBox", library + ".missing", created);
				// For a missing file no item may be added at all.
				tab.Verify(t => t.ToolBoxItems.Add(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<EnvDTE.vsToolBoxItemFormat>()), Times.Never());
				Call(install, "AddLibToToolBox", library, created);
				// For an existing file exactly one item is added, named after the tab, in the .NET
				// component format.
				tab.Verify(t => t.ToolBoxItems.Add("Widgets", library, EnvDTE.vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent), Times.Once());
			}
			finally
			{
				File.Delete(library);
			}
		}
	}
}
