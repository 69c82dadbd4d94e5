// Plain stand-in for DevComponents.Tree, the TreeGX diagram control (a renderer that is not rebuilt
// here): a node tree laid out top to bottom and indented by depth, with node backgrounds, images and
// straight connector lines, selection and expand events. Only the members that src/ uses; no mind-map
// drawing, zoom and map flow are kept as plain values.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.Tree
{
	public enum eTreeAction
	{
		Code,
		Mouse,
		Keyboard
	}

	public enum eMapFlow
	{
		Spread,
		TopToBottom,
		BottomToTop
	}

	public class ElementStyle
	{
		public Color BackColor { get; set; } = Color.White;
		public Color BackColor2 { get; set; } = Color.Empty;
		public Color TextColor { get; set; } = Color.Black;
		public Font Font { get; set; }
		public int PaddingLeft { get; set; }
		public int PaddingRight { get; set; }
		public int PaddingTop { get; set; }
		public int PaddingBottom { get; set; }
	}

	public class NodeConnector
	{
		public Color LineColor { get; set; } = Color.Gray;
	}

	public class TreeGXNodeEventArgs : CancelEventArgs
	{
		public Node Node { get; private set; }
		public eTreeAction Action { get; private set; }

		public TreeGXNodeEventArgs(Node ANode, eTreeAction AAction)
		{
			Node = ANode;
			Action = AAction;
		}
	}

	public class NodeCollection : Collection<Node>
	{
		internal Node m_ParentNode;
		internal TreeGX m_Tree;

		internal NodeCollection(Node AParentNode, TreeGX ATree)
		{
			m_ParentNode = AParentNode;
			m_Tree = ATree;
		}

		protected override void InsertItem(int AIndex, Node AItem)
		{
			AItem.m_Owner = this;
			base.InsertItem(AIndex, AItem);
		}

		protected override void RemoveItem(int AIndex)
		{
			this[AIndex].m_Owner = null;
			base.RemoveItem(AIndex);
		}

		protected override void ClearItems()
		{
			foreach (Node LNode in this)
				LNode.m_Owner = null;
			base.ClearItems();
		}
	}

	public class Node
	{
		internal NodeCollection m_Owner;
		private bool m_Expanded = true;

		public Node()
		{
			Nodes = new NodeCollection(this, null);
			Style = new ElementStyle();
			Text = "";
			Visible = true;
			ImageIndex = -1;
		}

		public string Text { get; set; }
		public object Tag { get; set; }
		public string DataKeyString { get; set; }
		public NodeCollection Nodes { get; private set; }
		public ElementStyle Style { get; set; }
		public Control HostedControl { get; set; }
		public bool Visible { get; set; }
		public int ImageIndex { get; set; }
		public Rectangle Bounds { get; internal set; }

		public Node Parent
		{
			get { return m_Owner == null ? null : m_Owner.m_ParentNode; }
		}

		public TreeGX TreeControl
		{
			get
			{
				if (m_Owner == null)
					return null;
				return m_Owner.m_ParentNode == null ? m_Owner.m_Tree : m_Owner.m_ParentNode.TreeControl;
			}
		}

		public bool IsSelected
		{
			get { return TreeControl != null && TreeControl.SelectedNode == this; }
		}

		public bool Expanded
		{
			get { return m_Expanded; }
			set
			{
				if (m_Expanded == value)
					return;
				m_Expanded = value;
				if (TreeControl != null)
					TreeControl.OnNodeExpandChanged(this);
			}
		}

		public void Remove()
		{
			if (m_Owner != null)
				m_Owner.Remove(this);
		}
	}

	public class TreeGX : Control
	{
		const int LAYOUT_MARGIN = 10;
		const int LAYOUT_INDENT = 24;
		const int LAYOUT_GAP = 6;

		private Node m_SelectedNode;
		private int m_UpdateCount;
		private List<Node> m_ShownNodes = new List<Node>();

		public event EventHandler<TreeGXNodeEventArgs> BeforeNodeSelect;
		public event EventHandler<TreeGXNodeEventArgs> AfterNodeSelect;
		public event EventHandler<TreeGXNodeEventArgs> AfterExpand;
		public event EventHandler<TreeGXNodeEventArgs> AfterCollapse;
		public event EventHandler<TreeGXNodeEventArgs> NodeDoubleClick;

		public TreeGX()
		{
			Nodes = new NodeCollection(null, this);
			NodeStyleSelected = new ElementStyle();
			NodeStyleSelected.BackColor = Color.LightSteelBlue;
			NodeStyleMouseOver = new ElementStyle();
			NodesConnector = new NodeConnector();
			SelectedPathConnector = new NodeConnector();
			SelectedPathConnector.LineColor = Color.Black;
			Zoom = 1f;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public NodeCollection Nodes { get; private set; }
		public Node DisplayRootNode { get; set; }
		public ElementStyle NodeStyleSelected { get; set; }
		public ElementStyle NodeStyleMouseOver { get; set; }
		public NodeConnector NodesConnector { get; private set; }
		public NodeConnector SelectedPathConnector { get; private set; }
		public ImageList ImageList { get; set; }
		public float Zoom { get; set; }
		public eMapFlow MapFlow { get; set; }
		public Size LayoutSize { get; private set; }

		public Node SelectedNode
		{
			get { return m_SelectedNode; }
		}

		public void SelectNode(Node ANode, eTreeAction AAction)
		{
			if (ANode == m_SelectedNode)
				return;
			TreeGXNodeEventArgs LArgs = new TreeGXNodeEventArgs(ANode, AAction);
			if (BeforeNodeSelect != null)
				BeforeNodeSelect(this, LArgs);
			if (LArgs.Cancel)
				return;
			m_SelectedNode = ANode;
			Invalidate();
			if (AfterNodeSelect != null)
				AfterNodeSelect(this, LArgs);
		}

		internal void OnNodeExpandChanged(Node ANode)
		{
			RecalcLayout();
			EventHandler<TreeGXNodeEventArgs> LHandler = ANode.Expanded ? AfterExpand : AfterCollapse;
			if (LHandler != null)
				LHandler(this, new TreeGXNodeEventArgs(ANode, eTreeAction.Code));
		}

		// пока идет обновление, дерево не рисуется
		public void BeginUpdate()
		{
			m_UpdateCount++;
		}

		public void EndUpdate()
		{
			if (m_UpdateCount > 0)
				m_UpdateCount--;
			if (m_UpdateCount == 0)
				RecalcLayout();
		}

		private void AddShownNodes(Node ANode, int ADepth, List<Node> AList, List<int> ADepths)
		{
			AList.Add(ANode);
			ADepths.Add(ADepth);
			if (ANode.Expanded)
				foreach (Node LChild in ANode.Nodes)
					if (LChild.Visible)
						AddShownNodes(LChild, ADepth + 1, AList, ADepths);
		}

		public void RecalcLayout()
		{
			List<Node> LShown = new List<Node>();
			List<int> LDepths = new List<int>();
			foreach (Node LNode in Nodes)
				if (LNode.Visible)
					AddShownNodes(LNode, 0, LShown, LDepths);
			if (m_SelectedNode != null && m_SelectedNode.TreeControl != this)
				m_SelectedNode = null;

			int LTop = LAYOUT_MARGIN;
			int LRight = 0;
			List<Control> LShownControls = new List<Control>();
			for (int i = 0; i < LShown.Count; i++)
			{
				Node LNode = LShown[i];
				ElementStyle LStyle = LNode.Style;
				int LImageWidth = GetNodeImage(LNode) == null ? 0 : ImageList.ImageSize.Width + LAYOUT_GAP;
				Size LSize = LNode.HostedControl == null ? Size.Empty : LNode.HostedControl.Size;
				int LLeft = LAYOUT_MARGIN + LDepths[i] * LAYOUT_INDENT;
				LNode.Bounds = new Rectangle(LLeft, LTop, LImageWidth + LSize.Width + LStyle.PaddingLeft + LStyle.PaddingRight,
					Math.Max(LSize.Height, LImageWidth) + LStyle.PaddingTop + LStyle.PaddingBottom);
				if (LNode.HostedControl != null)
				{
					if (LNode.HostedControl.Parent != this)
						Controls.Add(LNode.HostedControl);
					LNode.HostedControl.Location = new Point(LLeft + LImageWidth + LStyle.PaddingLeft, LTop + LStyle.PaddingTop);
					LNode.HostedControl.Visible = true;
					LShownControls.Add(LNode.HostedControl);
				}
				LTop = LNode.Bounds.Bottom + LAYOUT_GAP;
				LRight = Math.Max(LRight, LNode.Bounds.Right);
			}
			// контролы скрытых и свернутых узлов уходят с карты
			foreach (Control LControl in Controls)
				if (!LShownControls.Contains(LControl))
					LControl.Visible = false;
			m_ShownNodes = LShown;
			LayoutSize = new Size(LRight + LAYOUT_MARGIN, LTop - LAYOUT_GAP + LAYOUT_MARGIN);
			Invalidate();
		}

		private Image GetNodeImage(Node ANode)
		{
			if (ImageList == null || ANode.ImageIndex < 0 || ANode.ImageIndex >= ImageList.Images.Count)
				return null;
			return ImageList.Images[ANode.ImageIndex];
		}

		public Node GetNodeAt(Point APoint)
		{
			foreach (Node LNode in m_ShownNodes)
				if (LNode.Bounds.Contains(APoint))
					return LNode;
			return null;
		}

		private bool IsOnSelectedPath(Node ANode)
		{
			for (Node LNode = m_SelectedNode; LNode != null; LNode = LNode.Parent)
				if (LNode == ANode)
					return true;
			return false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_UpdateCount == 0)
				PaintNodes(e.Graphics);
		}

		// вся карта вместе с контролами узлов, например для печати
		public void DrawMap(Graphics AGraphics)
		{
			AGraphics.Clear(BackColor);
			PaintNodes(AGraphics);
			foreach (Node LNode in m_ShownNodes)
				if (LNode.HostedControl != null)
					DrawControl(LNode.HostedControl, AGraphics, LNode.HostedControl.Location);
		}

		private static void DrawControl(Control AControl, Graphics AGraphics, Point ALocation)
		{
			if (AControl.Width > 0 && AControl.Height > 0)
				using (Bitmap LBitmap = new Bitmap(AControl.Width, AControl.Height))
				{
					AControl.DrawToBitmap(LBitmap, new Rectangle(Point.Empty, LBitmap.Size));
					AGraphics.DrawImage(LBitmap, ALocation);
				}
			for (int i = AControl.Controls.Count - 1; i >= 0; i--)
				if (AControl.Controls[i].Visible)
					DrawControl(AControl.Controls[i], AGraphics, ALocation + (Size)AControl.Controls[i].Location);
		}

		private void PaintNodes(Graphics AGraphics)
		{
			foreach (Node LNode in m_ShownNodes)
			{
				if (LNode.Parent != null)
				{
					Color LLineColor = IsOnSelectedPath(LNode) ? SelectedPathConnector.LineColor : NodesConnector.LineColor;
					using (Pen LPen = new Pen(LLineColor))
						AGraphics.DrawLine(LPen, LNode.Parent.Bounds.Left + LAYOUT_INDENT / 2, LNode.Parent.Bounds.Bottom,
							LNode.Bounds.Left, LNode.Bounds.Top + LNode.Bounds.Height / 2);
				}
				ElementStyle LStyle = LNode.IsSelected ? NodeStyleSelected : LNode.Style;
				if (LNode.Bounds.Width > 0 && LNode.Bounds.Height > 0)
					using (Brush LBrush = LStyle.BackColor2.IsEmpty ? (Brush)new SolidBrush(LStyle.BackColor)
						: new LinearGradientBrush(LNode.Bounds, LStyle.BackColor, LStyle.BackColor2, LinearGradientMode.Vertical))
						AGraphics.FillRectangle(LBrush, LNode.Bounds);
				Image LImage = GetNodeImage(LNode);
				if (LImage != null)
					AGraphics.DrawImage(LImage, LNode.Bounds.Left + LStyle.PaddingLeft, LNode.Bounds.Top + LStyle.PaddingTop);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Node LNode = GetNodeAt(e.Location);
			if (LNode != null)
				SelectNode(LNode, eTreeAction.Mouse);
			base.OnMouseDown(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			Node LNode = GetNodeAt(e.Location);
			if (LNode != null && NodeDoubleClick != null)
				NodeDoubleClick(this, new TreeGXNodeEventArgs(LNode, eTreeAction.Mouse));
			base.OnMouseDoubleClick(e);
		}
	}
}
