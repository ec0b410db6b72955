/*
 * Mirrors an instrument's element tree in a WinForms TreeView and lets the user select, delete and
 * rearrange elements from it. Setting Instrument rebuilds the root node, and UpdateTreeView then
 * syncs each level to the model through the recursive UpdateNode. Selection state comes from the
 * ISelection service of ServiceProvider and is shown only as node background colours, since native
 * TreeView selection is cancelled. Mouse handlers share isDragDrop, canDrop, nodeToBeDeleted,
 * dropNode and selectedNode to run a custom drag: MouseDown arms it, MouseMove validates targets
 * through OwnDragDrop, and MouseUp moves the element and records the move on the undo stack.
 */
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Model.Drawing;
using System.Drawing.Design;
using Rectangle = System.Drawing.Rectangle;

namespace JalveVex.Instrumentation.Windows.Forms.Design {
	/// <summary>
	/// This is a tree view for visualization instruments.
	/// </summary>
	[ToolboxItem(false), ExcludeDocumentation]
	public class TreeViewControl: UserControl {
		System.Windows.Forms.TreeView treeView1;

		private JalveVex.Instrumentation.Model.Instrument instrument;

		private IServiceProvider serviceProvider;

		private System.ComponentModel.Container components = null;

		public TreeViewControl() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(200, 488);
			this.treeView1.TabIndex = 0;
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
			this.treeView1.MouseEnter += new System.EventHandler(this.treeView1_MouseEnter);
			this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
			this.treeView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseMove);
			this.treeView1.MouseLeave += new System.EventHandler(this.treeView1_MouseLeave);
			// 
			// TreeViewControl
			// 
			this.Controls.Add(this.treeView1);
			this.Name = "TreeViewControl";
			this.Size = new System.Drawing.Size(200, 488);
			this.VisibleChanged += new System.EventHandler(this.TreeViewControl_VisibleChanged);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Gets a tree view control.
		/// </summary>
		public System.Windows.Forms.TreeView TreeView {
			get {
				return this.treeView1;
			}
		}

		/// <summary>
		/// Assigning a different instrument discards every existing node and builds a single root
		/// tagged with it; UpdateTreeView fills the children only while the control is visible.
		/// </summary>
		internal JalveVex.Instrumentation.Model.Instrument Instrument {
			get {
				return this.instrument;
			}
			set {
				if (this.instrument != value) {
					this.instrument = value;
					InitTreeView();
					UpdateTreeView();
				}
			}
		}

		/// <summary>
		/// Gets or sets a service provider object.
		/// </summary>
		public IServiceProvider ServiceProvider {
			get {
				return serviceProvider;
			}
			set {
				serviceProvider = value;
			}
		}

		System.Drawing.Color selectNodeColor = System.Drawing.Color.LightBlue;
		/// <summary>
		/// Gets or sets a tree view is node color for inactive element object.
		/// </summary>
		public System.Drawing.Color SelectNodeColor {
			get {
				return selectNodeColor;
			}
			set {
				selectNodeColor = value;
			}
		}

		System.Drawing.Color selectActiveNodeColor = System.Drawing.Color.SkyBlue;
		/// <summary>
		/// Gets or sets a tree view is node color for element object.
		/// </summary>
		public System.Drawing.Color SelectActiveNodeColor {
			get {
				return selectActiveNodeColor;
			}
			set {
				selectActiveNodeColor = value;
			}
		}

		System.Drawing.Color dropNodeColor = System.Drawing.Color.Yellow;
		/// <summary>
		/// Gets or sets a tree view is node color when drag and drop operation is performed.
		/// </summary>
		public System.Drawing.Color DropNodeColor {
			get {
				return dropNodeColor;
			}
			set {
				dropNodeColor = value;
			}
		}

		System.Drawing.Color dragNodeFontColor = System.Drawing.Color.Black;
		/// <summary>
		/// Gets or sets a tree view is node font color when drag and drop operation is performed.
		/// </summary>
		public System.Drawing.Color DragNodeFontColor {
			get {
				return dragNodeFontColor;
			}
			set {
				dragNodeFontColor = value;
			}
		}

		/// <summary>
		/// Searches only the direct children of parentNode, comparing tags by reference, and
		/// returns null when no child is tagged with element.
		/// </summary>
		TreeNode GetNode(TreeNode parentNode, Element element) {

			foreach (TreeNode node in parentNode.Nodes) {
				if (node.Tag == element) {
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Recursively makes this node's subtree match the model: it refreshes the text and
		/// selection colour, then drops child nodes whose element is gone, inserts missing ones and
		/// moves misplaced ones to the element's index. For example, with elements [A, B, C] and
		/// child nodes [B, A], node A is moved to index 0, B is left alone and a new node for C is
		/// inserted at index 2.
		/// </summary>
		void UpdateNode(TreeNode node) {

			node.Text = (node.Tag as Element).Name;

			SelectNode(node);

			IList childElements = null;
			if (node.Tag is Composite) {
				childElements = (node.Tag as Composite).Elements;
			}

			// Nodes tagged with a non-Composite element get no child sync, so leaves keep whatever
			// child nodes they already have.
			if (childElements != null) {
				// Stale nodes are collected first and removed afterwards, because removing them
				// while the foreach is enumerating node.Nodes would break the enumeration.
				ArrayList removeList = new ArrayList();
				foreach (TreeNode childNode in node.Nodes) {
					if (!childElements.Contains(childNode.Tag)) {
						removeList.Add(childNode);
					}
				}
				foreach (TreeNode removeNode in removeList) {
					node.Nodes.Remove(removeNode);
				}

				foreach (Element childElement in childElements) {
					TreeNode childNode = GetNode(node, childElement);
					if (childNode == null) {
						childNode = new TreeNode(childElement.Name);
						childNode.Tag = childElement;
						node.Nodes.Insert(childElements.IndexOf(childElement), childNode);

					}
					else if (node.Nodes.IndexOf(childNode) != childElements.IndexOf(childElement)) {
						node.Nodes.Remove(childNode);
						node.Nodes.Insert(childElements.IndexOf(childElement), childNode);
					}
					UpdateNode(childNode);
				}
			}
		}

		/// <summary>
		/// Updates tree view content
		/// </summary>
		public void UpdateTreeView() {

			// Does nothing while hidden; TreeViewControl_VisibleChanged repeats the update once
			// the control is shown. BeginUpdate and EndUpdate keep the tree from repainting after
			// every node change.
			if (Visible && Instrument != null) {
				this.treeView1.BeginUpdate();
				// Recreates the root if the nodes were cleared, because UpdateNode always starts
				// from Nodes[0].
				if (this.treeView1.Nodes.Count == 0) {
					InitTreeView();
				}
				if (Instrument != null) {
					UpdateNode(this.treeView1.Nodes[0]);
				}
				this.treeView1.EndUpdate();
			}
		}

		void InitTreeView() {

			this.treeView1.Nodes.Clear();

			if (Instrument != null) {
				TreeNode n = new TreeNode(Instrument.Name, -1, -1);
				n.Tag = Instrument;
				this.treeView1.Nodes.Add(n);
			}
		}

		/// <summary>
		/// Select tree view node.
		/// </summary>
		/// <param name="node">node to be selected.</param>
		public void SelectNode(TreeNode node) {

			// Sets the node's background from the selection service: SelectActiveNodeColor for the
			// primary object, SelectNodeColor for other selected objects, and white otherwise.
			// With no provider or no ISelection service, the colour is left unchanged.
			if (ServiceProvider != null) {
				ISelection selection = ServiceProvider.GetService(typeof(ISelection)) as ISelection;
				if (selection != null) {
					if (selection.SelectedObjects.Contains(node.Tag)) {

						// Expands every ancestor of the primary node so that it is visible in the
						// tree.
						if (selection.Primary == node.Tag) {
							TreeNode parent = node;
							while (parent.Parent != null) {
								parent = parent.Parent;
								parent.Expand();
							}
							node.BackColor = SelectActiveNodeColor;
						}
						else {
							node.BackColor = SelectNodeColor;
						}
					}
					else {
						node.BackColor = Color.White;

					}
				}
			}
		}

		/// <summary>
		/// Returns service object of the specified type.
		/// </summary>
		/// <param name="service">service object </param>
		protected override object GetService(Type service) {
			// Tries the externally assigned ServiceProvider first and falls back to the control's
			// own site services only when that returns null.
			object component = null;
			if (ServiceProvider != null) {
				component = ServiceProvider.GetService(service);
			}
			if (component == null) {
				component = base.GetService(service);
			}
			return component;
		}

		void DeleteElemetWithChilds(Element e) {
			if (e is Composite && (e as Composite).Elements.Count != 0) {
				foreach (Element item in (e as Composite).Elements) {
					DeleteElemetWithChilds(item);
				}
			}
			e.Parent.Elements.Remove(e);
		}

		private void TreeViewControl_VisibleChanged(object sender, EventArgs e) {
			if (Visible && Instrument != null) {
				UpdateTreeView();
			}
		}

		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Delete removes the current selection through the SelectionDesigner, then clears any
			// remaining selection and resyncs the tree so the deleted nodes disappear.
			if (e.KeyCode == Keys.Delete) {
				if (ServiceProvider != null) {
					JalveVex.Framework.Model.Design.SelectionDesigner selectionDesigner = GetSelectionDesigner();
					if (selectionDesigner != null && selectionDesigner.CanDelete) {
						selectionDesigner.Delete();
						ISelection selection = ServiceProvider.GetService(typeof(ISelection)) as ISelection;
						if ((selection != null) && (selection.SelectedObjects != null) && (selection.SelectedObjects.Count != 0)) {
							selection.Clear();
						}
					}
				}
				UpdateTreeView();
			}
		}
		private SelectionDesigner GetSelectionDesigner() {
			ISelectionDesignerService selectionDesignerService = this.GetService(typeof(ISelectionDesignerService)) as ISelectionDesignerService;
			if (selectionDesignerService != null) {
				return selectionDesignerService.GetSelectionDesigner();
			}
			return null;
		}

		private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			// Every native selection is cancelled; the selected state is shown only through the
			// background colours set by SelectNode.
			e.Cancel = true;
		}

		/// <summary>
		/// Node under the pointer at the last mouse down; it is the drag source and also the node
		/// selected on mouse up.
		/// </summary>
		TreeNode nodeToBeDeleted;
		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			Point p = new Point(e.X, e.Y);
			nodeToBeDeleted = TreeView.GetNodeAt(p);
			if (nodeToBeDeleted == null) {
				return;
			}
			// The root node, which is tagged with the instrument itself, is never armed for
			// dragging, but it stays in nodeToBeDeleted so that mouse up can still select it.
			if (nodeToBeDeleted.Parent == null) {
				return;
			}
			Rectangle r = nodeToBeDeleted.Bounds;
			// Arms the drag only when the press lands inside the node's label bounds.
			if (e.X > r.Right || e.X < r.Left || e.Y > r.Bottom || e.Y < r.Top) {
				return;
			}
			isDragDrop = true;
			nodeToBeDeleted.ForeColor = DragNodeFontColor;
		}

		void ChangeParent(object target, IList oldCollection, int oldPosition, IList newCollection, int newPosition) {
			// Records the move as one undo transaction: a DeleteCommand for the old collection and
			// position, then an AddCommand for the new ones. Nothing is recorded when no
			// IUndoStack service is found.
			JalveVex.Framework.Model.CommandsModel.IUndoStack undoStack = GetService(typeof(JalveVex.Framework.Model.CommandsModel.IUndoStack))
				as JalveVex.Framework.Model.CommandsModel.IUndoStack;
			if (undoStack != null) {
				undoStack.BeginTransaction();
				undoStack.AddCommand(new JalveVex.Framework.Model.CommandsModel.DeleteCommand(target, oldCollection, oldPosition));
				undoStack.AddCommand(new JalveVex.Framework.Model.CommandsModel.AddCommand(target, newCollection, newPosition));
				undoStack.Commit();
			}
		}

		private void treeView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {

			if (nodeToBeDeleted != null) {
				ISelection selection = GetService(typeof(ISelection)) as ISelection;
				if (selection != null) {
					// Shift adds to the existing selection; any other modifier state replaces it.
					if (Control.ModifierKeys != Keys.Shift) {
						selection.Clear();
					}
					selection.Select(nodeToBeDeleted.Tag, JalveVex.Framework.Model.Design.SelectionMode.Down);
				}
			}

			if (isDragDrop && canDrop) {
				Rectangle r1 = dropNode.Bounds;


				Element e1 = nodeToBeDeleted.Tag as Element;
				int oldPosition = e1.Parent.Elements.IndexOf(e1);
				IList oldCollection = e1.Parent.Elements;
				// The element is removed before the target index is read, so indexes in the target
				// collection are those after removal.
				e1.Parent.Elements.Remove(e1);

				IList newCollection = null;
				int newPosition = 0;

				// selectedNode equals dropNode only when OwnDragDrop last saw the pointer in the
				// middle band of a Composite node, so the element is appended to that composite.
				if (selectedNode == dropNode) {
					(dropNode.Tag as Composite).Elements.Add(e1);

					newCollection = (dropNode.Tag as Composite).Elements;
					newPosition = newCollection.IndexOf(e1);
					SelectNode(dropNode);
				}
				else {
					Element e2 = dropNode.Tag as Element;
					newCollection = e2.Parent.Elements;
					int d = e2.Parent.Elements.IndexOf(e2);
					// Otherwise the element becomes a sibling of the drop node: after it when the
					// pointer is below the node's vertical centre, before it when it is not. With
					// Top 32 and Height 16 the centre is 40, so a release at Y 41 inserts at index
					// d + 1.
					if ((r1.Top + r1.Height / 2) < e.Y) {
						e2.Parent.Elements.Insert(d + 1, e1);
					}
					else {
						e2.Parent.Elements.Insert(d, e1);
					}
					newPosition = e2.Parent.Elements.IndexOf(e1);
				}
				ChangeParent(e1, oldCollection, oldPosition, newCollection, newPosition);
			}

			if (isDragDrop) {
				nodeToBeDeleted.ForeColor = Color.Empty;
			}
			isDragDrop = false;
			canDrop = false;
			this.Cursor = Cursors.Default;
		}

		TreeNode selectedNode;
		TreeNode dropNode;
		/// <summary>
		/// Checks the node under dragOverPoint as a drop target, sets canDrop and the cursor, and
		/// highlights a node only when the drop would go into it.
		/// </summary>
		private void OwnDragDrop(Point dragOverPoint) {


			TreeNode sourceNode = nodeToBeDeleted;
			dropNode = treeView1.GetNodeAt(dragOverPoint);
			TreeNode temp = dropNode;

			if (dropNode == null) {
				canDrop = false;
				this.Cursor = Cursors.No;
				return;
			}

			// Walking up from the target rejects the source node itself and every node inside its
			// subtree.
			while (temp != null) {
				if (temp == sourceNode) {
					canDrop = false;
					this.Cursor = Cursors.No;
					return;
				}
				temp = temp.Parent;
			}

			// The root cannot be a target, because sibling insertion needs a parent collection.
			if (dropNode.Parent == null) {
				canDrop = false;
				this.Cursor = Cursors.No;
				return;
			}
			canDrop = true;

			Rectangle r = dropNode.Bounds;
			// The middle band is half of the node's height: with Height 16 and Top 0 the centre is
			// 8, so Y values from 5 to 11 mean "insert into" and any other Y means "insert
			// beside".
			if (Math.Abs(r.Top + r.Height / 2 - dragOverPoint.Y) < r.Height / 4) {

				if (!(dropNode.Tag is Composite)) {
					canDrop = false;
					this.Cursor = Cursors.No;
					return;
				}

				this.Cursor = InstrumentationCursors.InsertInto;


				// Restores the colour of the previous highlighted target before painting the new
				// one in DropNodeColor.
				if (selectedNode != dropNode) {
					if (selectedNode != null)
						SelectNode(selectedNode);
					selectedNode = dropNode;
					dropNode.BackColor = DropNodeColor;
				}
			}
			else {
				this.Cursor = InstrumentationCursors.InsertBehind;
				if (selectedNode != null) {
					SelectNode(selectedNode);
					selectedNode = null;
				}
			}
		}

		/// <summary>
		/// Set by MouseDown on a draggable node and cleared by MouseUp or by a move without the
		/// left button held. canDrop holds the last result of OwnDragDrop.
		/// </summary>
		bool isDragDrop = false;
		bool canDrop = false;
		private void treeView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (isDragDrop && e.Button == MouseButtons.Left) {
				OwnDragDrop(new Point(e.X, e.Y));
				return;
			}
			// A move without the left button ends a drag whose release was missed, so the colours
			// and cursor are reset and the tree is resynced.
			if (isDragDrop) {
				nodeToBeDeleted.ForeColor = Color.Empty;
				UpdateTreeView();
				this.Cursor = Cursors.Default;
			}
			isDragDrop = false;
			canDrop = false;
		}

		private void treeView1_MouseLeave(object sender, System.EventArgs e) {
			if (isDragDrop) {
				// Restores the highlighted drop target's normal colours when the pointer leaves
				// during a drag.
				if (selectedNode != null) {
					UpdateNode(selectedNode);
					selectedNode = null;
				}
			}
		}

		private void treeView1_MouseEnter(object sender, System.EventArgs e) {
			if (isDragDrop && selectedNode == dropNode) {
				OwnDragDrop(Control.MousePosition);
			}
		}
	}
}
