/*
 * Implements the map control that a host drives through string node indexes. Each call looks the
 * index up in a dictionary, changes the tree node or its hosted control, and usually asks the tree
 * to recalculate its layout. Every node carries a NodeExtParams in its Tag and a TreeGXHostControl
 * as its hosted control; both are created in CreateNode and released in ForgetNode. Tree, mouse,
 * drag and hint events become callbacks on the host's sink whenever one is set. Printing renders
 * the whole layout into one bitmap in BeginPrint and cuts it into page-sized pieces in PrintPage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevComponents.Tree;

namespace TreeGXPlugins
{
	// Плагин: карта, которую вызывает хост
	public class MindMap : UserControl, IInterfaceThatHasEvents
	{
		/// <summary>
		/// Button codes sent to the host. GetButtonCode maps every button other than right and
		/// middle, including no button at all, to the left code.
		/// </summary>
		const int MOUSEBTN_LEFT = 1;
		const int MOUSEBTN_RIGHT = 2;
		const int MOUSEBTN_MIDDLE = 16;
		const int MAXHINT_WIDTH = 300;
		const int MAXHINT_HEIGHT = 200;

		// параметры узла, хранятся в Tag
		public class NodeExtParams
		{
			/// <summary>
			/// Decimal counter string that is unique for the life of the control and is not handed
			/// out again after its node is deleted.
			/// </summary>
			public string UniqueIndex;
			public string DataString = "";
			/// <summary>
			/// Stays 8 until SetNodeFont stores the size the host chose.
			/// </summary>
			public float FontSize = 8;
		}

		public ImyInterfaceEvents fEventSink;
		/// <summary>
		/// Set to true after a node has been moved by a drop.
		/// </summary>
		public bool m_NodeDroped;
		public HintControl HintCtrl;

		private TreeGX m_TreeGX;
		private Node m_RootNode;
		private ImageList m_NodeImages;
		/// <summary>
		/// Maps an index to its node. It holds every node created and not yet forgotten, including
		/// the root, and is the lookup used by all index-based methods.
		/// </summary>
		private Dictionary<string, Node> m_Nodes = new Dictionary<string, Node>();
		/// <summary>
		/// Last index handed out; it is only ever incremented.
		/// </summary>
		private int m_LastIndex;
		private List<string> m_NodeTypeNames = new List<string>();
		/// <summary>
		/// Node whose hint is currently shown, or null.
		/// </summary>
		private Node m_HintNode;

		private PrintDocument m_PrintDocument;
		/// <summary>
		/// When turned off by SetPrintParams, only the pages listed in m_PrintPages are printed.
		/// </summary>
		private bool m_PrintAll = true;
		/// <summary>
		/// Percentage applied to the rendered map; 100 keeps its size.
		/// </summary>
		private int m_PrintScale = 100;
		private string m_PrintPages = "";
		private bool m_PrintPageIndeces;
		/// <summary>
		/// True only while the preview dialog is open.
		/// </summary>
		private bool m_InPreview;
		/// <summary>
		/// Scaled picture of the whole map, rebuilt at each print start and read by the page
		/// events.
		/// </summary>
		private Bitmap m_PrintMap;
		private Size m_PrintPageSize;
		private int m_PrintColumns;
		/// <summary>
		/// Page numbers still to print, consumed from the front by PrintPage.
		/// </summary>
		private List<int> m_PrintPageList;

		public MindMap()
		{
			m_TreeGX = new TreeGX();
			m_TreeGX.Dock = DockStyle.Fill;
			m_NodeImages = new ImageList();
			m_TreeGX.ImageList = m_NodeImages;
			m_TreeGX.BeforeNodeSelect += TreeGX_BeforeNodeSelect;
			m_TreeGX.AfterNodeSelect += TreeGX_AfterNodeSelect;
			m_TreeGX.AfterExpand += TreeGX_AfterExpandCollapse;
			m_TreeGX.AfterCollapse += TreeGX_AfterExpandCollapse;
			m_TreeGX.NodeDoubleClick += TreeGX_NodeDoubleClick;
			m_TreeGX.MouseDown += TreeGX_MouseDown;
			m_TreeGX.MouseMove += TreeGX_MouseMove;
			m_TreeGX.MouseUp += TreeGX_MouseUp;
			m_TreeGX.MouseWheel += TreeGX_MouseWheel;
			// Registers the tree, and any child controls it has at this moment, as drop targets.
			SetDropTarget(m_TreeGX);
			// Lets the host decide each step of a drag raised on this control.
			QueryContinueDrag += MindMap_QueryContinueDrag;

			HintCtrl = new HintControl();
			// Added before the tree so the hint lies above it in z-order.
			Controls.Add(HintCtrl);
			Controls.Add(m_TreeGX);

			m_PrintDocument = new PrintDocument();
			m_PrintDocument.BeginPrint += PrintDocument_BeginPrint;
			m_PrintDocument.PrintPage += PrintDocument_PrintPage;

			// The root is created last, after the events are wired, and takes index 1. DeleteNode
			// and ClearTree never remove it.
			m_RootNode = CreateNode(m_TreeGX.Nodes, "", "");
			m_TreeGX.DisplayRootNode = m_RootNode;
			RefreshTree();
		}

		public TreeGX GetTreeGX()
		{
			return m_TreeGX;
		}

		private TreeGXHostControl GetControl(Node ANode)
		{
			return (TreeGXHostControl)ANode.HostedControl;
		}

		private NodeExtParams GetParams(Node ANode)
		{
			return (NodeExtParams)ANode.Tag;
		}

		public string GetUniqueIndexNode(Node ANode)
		{
			// A null node, or one without params, yields an empty string, so callers can pass the
			// root's Parent or a failed search straight through.
			if (ANode == null || ANode.Tag == null)
				return "";
			return GetParams(ANode).UniqueIndex;
		}

		private Node FindNode(string AIndex)
		{
			Node LNode;
			// A null index is rejected before the lookup, because Dictionary throws on a null key.
			if (AIndex != null && m_Nodes.TryGetValue(AIndex, out LNode))
				return LNode;
			return null;
		}

		private Node CreateNode(NodeCollection ANodes, string AText, string AData)
		{
			Node LNode = new Node();
			LNode.Text = AText ?? "";
			NodeExtParams LParams = new NodeExtParams();
			// Pre-increment: the root gets 1, the first added node gets 2, and so on.
			LParams.UniqueIndex = (++m_LastIndex).ToString();
			LParams.DataString = AData ?? "";
			LNode.Tag = LParams;
			m_Nodes[LParams.UniqueIndex] = LNode;
			ANodes.Add(LNode);
			TreeGXHostControl LControl = new TreeGXHostControl(this, LNode);
			// размер контрол задает сам в ResizeControl; AutoSize под Mono спорит с ним без конца
			LControl.AutoSize = false;
			LNode.HostedControl = LControl;
			// Each node control also accepts drops, so dropping onto a node's own control reaches
			// the same handlers.
			SetDropTarget(LControl);
			// New controls start at the current zoom, matching the ones SetZoom has already
			// rescaled.
			LControl.SetScale(m_TreeGX.Zoom);
			return LNode;
		}

		// удаленные узлы забываются вместе с их контролами
		private void ForgetNode(Node ANode)
		{
			// Children are handled first, so every descendant leaves the dictionary and loses its
			// control.
			foreach (Node LChild in ANode.Nodes)
				ForgetNode(LChild);
			// Clears the hint reference so HideNodeHint cannot reach a disposed control.
			if (m_HintNode == ANode)
				m_HintNode = null;
			m_Nodes.Remove(GetUniqueIndexNode(ANode));
			ANode.HostedControl.Dispose();
		}

		private void AddShownNodes(Node ANode, List<Node> AList)
		{
			// Adds the node, then recurses only when it is expanded and only into visible
			// children; a hidden child hides its whole subtree.
			AList.Add(ANode);
			if (ANode.Expanded)
				foreach (Node LChild in ANode.Nodes)
					if (LChild.Visible)
						AddShownNodes(LChild, AList);
		}

		// узлы в порядке показа: в глубину, только видимые узлы под развернутыми родителями
		private List<Node> GetShownNodes()
		{
			List<Node> LList = new List<Node>();
			if (m_RootNode.Visible)
				AddShownNodes(m_RootNode, LList);
			return LList;
		}

		private Node FindNodeBy(Node ANode, Predicate<Node> AMatch)
		{
			// Preorder search: the node itself first, then each child subtree in order; the first
			// match wins.
			if (AMatch(ANode))
				return ANode;
			foreach (Node LChild in ANode.Nodes)
			{
				Node LFound = FindNodeBy(LChild, AMatch);
				if (LFound != null)
					return LFound;
			}
			return null;
		}

		public void SetEventSink(ImyInterfaceEvents Sink)
		{
			fEventSink = Sink;
		}

		public void SetRootText(string text)
		{
			SetNodeText(GetUniqueIndexNode(m_RootNode), text);
		}

		public string AddNode(string Parent, string text, string data)
		{
			// An empty or null parent means the root. An unknown parent index returns an empty
			// string and adds nothing.
			Node LParent = String.IsNullOrEmpty(Parent) ? m_RootNode : FindNode(Parent);
			if (LParent == null)
				return "";
			Node LNode = CreateNode(LParent.Nodes, text, data);
			RefreshTree();
			return GetUniqueIndexNode(LNode);
		}

		public void DeleteNode(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			// The root cannot be deleted.
			if (LNode == null || LNode == m_RootNode)
				return;
			// The node is detached first, then it and its subtree are unregistered and their
			// controls disposed.
			LNode.Remove();
			ForgetNode(LNode);
			RefreshTree();
		}

		public void ClearTree()
		{
			// Only the children are forgotten; the root keeps its entry and its control.
			foreach (Node LChild in m_RootNode.Nodes)
				ForgetNode(LChild);
			m_RootNode.Nodes.Clear();
			RefreshTree();
		}

		public void SetNodeText(string AIndex, string ANewText)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			GetControl(LNode).SetNodeCaption(ANewText ?? "", true);
			RefreshTree();
		}

		public string GetNodeText(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			return LNode == null ? "" : LNode.Text;
		}

		public string GetParentNode(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			// The root's Parent is null, so asking for the root's parent returns an empty string.
			return LNode == null ? "" : GetUniqueIndexNode(LNode.Parent);
		}

		public string GetChildUniqueIndex(string AIndex, Int32 ANum)
		{
			Node LNode = FindNode(AIndex);
			// ANum counts all children, hidden ones included; an index out of range returns an
			// empty string.
			if (LNode == null || ANum < 0 || ANum >= LNode.Nodes.Count)
				return "";
			return GetUniqueIndexNode(LNode.Nodes[ANum]);
		}

		public Int32 GetNodeCount(string AParentIndex)
		{
			Node LNode = FindNode(AParentIndex);
			return LNode == null ? 0 : LNode.Nodes.Count;
		}

		public Int32 GetVisibleNodeCount(string AParentIndex)
		{
			Node LNode = FindNode(AParentIndex);
			int LCount = 0;
			// Counts direct children only.
			if (LNode != null)
				foreach (Node LChild in LNode.Nodes)
					if (LChild.Visible)
						LCount++;
			return LCount;
		}

		public void RefreshTree()
		{
			m_TreeGX.RecalcLayout();
		}

		public void TreeSizeChanged()
		{
			// Used after zoom changes and node moves: the layout is recalculated first and the
			// host is notified after.
			RefreshTree();
			if (fEventSink != null)
				fEventSink.SizeChanged();
		}

		public void BeginUpdate()
		{
			m_TreeGX.BeginUpdate();
		}

		public void EndUpdate()
		{
			m_TreeGX.EndUpdate();
		}

		public string GetInfo()
		{
			System.Reflection.AssemblyName LName = typeof(MindMap).Assembly.GetName();
			return LName.Name + " " + LName.Version;
		}

		public Int32 GetHWND()
		{
			return Handle.ToInt32();
		}

		// данные узла
		public string GetNodeData(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			return LNode == null ? "" : GetParams(LNode).DataString;
		}

		public void SetNodeData(string AIndex, string AData)
		{
			Node LNode = FindNode(AIndex);
			if (LNode != null)
				GetParams(LNode).DataString = AData ?? "";
		}

		public string GetNodeDataExtended(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			// Extended data lives in the node's DataKeyString, apart from the DataString kept in
			// Tag; a null value reads back as an empty string.
			return LNode == null ? "" : LNode.DataKeyString ?? "";
		}

		public void SetNodeDataExtended(string AIndex, string DataExtended)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			LNode.DataKeyString = DataExtended;
			// Changing the value also refreshes the node's control through SetNodeParams.
			SetNodeParams(AIndex);
		}

		public string GetIndexNodeByData(string AData)
		{
			// Searches depth-first from the root for the first node whose DataString equals AData;
			// no match returns an empty string.
			return GetUniqueIndexNode(FindNodeBy(m_RootNode, LNode => GetParams(LNode).DataString == AData));
		}

		public string GetIndexNodeByExtendedData(string AExtendedData)
		{
			return GetUniqueIndexNode(FindNodeBy(m_RootNode, LNode => LNode.DataKeyString == AExtendedData));
		}

		public void SetNodeParams(string ANodeIndex)
		{
			Node LNode = FindNode(ANodeIndex);
			if (LNode == null)
				return;
			GetControl(LNode).UpdateControlNodeParams();
			RefreshTree();
		}

		public void SetNodeDescription(string AIndex, string ADescription)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			GetControl(LNode).SetDescription(ADescription);
			GetControl(LNode).SaveNodeParams();
		}

		public void SetNodeObject(string AIndex, string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			GetControl(LNode).SetNodeObject(ANodeObjectName, ANodeObjectType, ANodeObjectLink);
			RefreshTree();
		}

		public bool GetNodeObject(string AIndex, out string ANodeObjectName, out string ANodeObjectType, out string ANodeObjectLink)
		{
			ANodeObjectName = ANodeObjectType = ANodeObjectLink = "";
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return false;
			TreeGXHostControl LControl = GetControl(LNode);
			ANodeObjectName = LControl.m_NodeObjectName;
			ANodeObjectType = LControl.m_NodeObjectType;
			ANodeObjectLink = LControl.m_NodeObjectLink;
			// Success is judged by a non-empty object name, so a node with only a type or a link
			// reports false.
			return ANodeObjectName != "";
		}

		public void AddNodeTypeName(string ANodeTypeName)
		{
			m_NodeTypeNames.Add(ANodeTypeName);
		}

		/// <summary>
		/// Public so node controls can report edits; the host receives the node's index.
		/// </summary>
		public void NodeDataChanged(Node ANode)
		{
			if (fEventSink != null)
				fEventSink.NodeDataChanged(GetUniqueIndexNode(ANode));
		}

		// выделение, фокус и навигация
		public string GetSelected()
		{
			return GetUniqueIndexNode(m_TreeGX.SelectedNode);
		}

		public void SelectNode(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			if (LNode != null)
				m_TreeGX.SelectNode(LNode, eTreeAction.Code);
		}

		public bool GetFocused()
		{
			return ContainsFocus;
		}

		private void TreeGX_BeforeNodeSelect(object sender, TreeGXNodeEventArgs e)
		{
			// Both the node losing the selection and the node gaining it are restyled before the
			// change, with the second argument false for the old node and true for the new one.
			if (m_TreeGX.SelectedNode != null)
				GetControl(m_TreeGX.SelectedNode).UpdateControlNodeStyle(true, false);
			if (e.Node != null)
				GetControl(e.Node).UpdateControlNodeStyle(true, true);
		}

		private void TreeGX_AfterNodeSelect(object sender, TreeGXNodeEventArgs e)
		{
			if (e.Node == null)
				return;
			// Focus moves to the new node's control before the host is told.
			GetControl(e.Node).SetFocus();
			if (fEventSink != null)
				fEventSink.NodeSelected(GetUniqueIndexNode(e.Node), e.Node.Text, GetParams(e.Node).DataString);
		}

		public Node GetFirstVisibleChild(Node ANode)
		{
			// A collapsed node yields null even when it has children.
			if (ANode.Expanded)
				foreach (Node LChild in ANode.Nodes)
					if (LChild.Visible)
						return LChild;
			return null;
		}

		public Node GetNextVisibleNode(Node ANode)
		{
			// The shown list is rebuilt on every call, so the cost grows with the tree. A node
			// that is not in the list, such as a hidden one, gives null.
			List<Node> LShown = GetShownNodes();
			int LPos = LShown.IndexOf(ANode);
			return (LPos >= 0 && LPos + 1 < LShown.Count) ? LShown[LPos + 1] : null;
		}

		public Node GetPrevVisibleNode(Node ANode)
		{
			List<Node> LShown = GetShownNodes();
			int LPos = LShown.IndexOf(ANode);
			// The first shown node, the root, has no previous node.
			return LPos > 0 ? LShown[LPos - 1] : null;
		}

		public void SetNodeVisible(string AIndex, bool AVisible)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			LNode.Visible = AVisible;
			RefreshTree();
		}

		public bool GetNodeExpanded(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			return LNode != null && LNode.Expanded;
		}

		public void SetNodeExpanded(string AIndex, bool AExpanded)
		{
			Node LNode = FindNode(AIndex);
			if (LNode != null)
				LNode.Expanded = AExpanded;
		}

		private void SetAllExpanded(Node ANode, bool AExpanded)
		{
			// Sets the node itself, then every descendant.
			ANode.Expanded = AExpanded;
			foreach (Node LChild in ANode.Nodes)
				SetAllExpanded(LChild, AExpanded);
		}

		public void SetAllNodeExpanded(string AIndex, bool AExpanded)
		{
			Node LNode = FindNode(AIndex);
			if (LNode != null)
				SetAllExpanded(LNode, AExpanded);
		}

		public void SetFirstLevelNodeExpanded(string AIndex, bool AExpanded)
		{
			Node LNode = FindNode(AIndex);
			// Direct children only; the node itself and deeper levels keep their state.
			if (LNode != null)
				foreach (Node LChild in LNode.Nodes)
					LChild.Expanded = AExpanded;
		}

		public bool GetAtLeastChildNodeExpanded(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			if (LNode != null)
				foreach (Node LChild in LNode.Nodes)
					if (LChild.Expanded)
						return true;
			return false;
		}

		private void TreeGX_AfterExpandCollapse(object sender, TreeGXNodeEventArgs e)
		{
			if (fEventSink != null)
				fEventSink.NodeExpandChanged(GetUniqueIndexNode(e.Node), e.Node.Expanded);
		}

		// оформление
		private Font CreateFont(string AFontName, float AFontSize, Int32 AFontStyle)
		{
			return new Font(AFontName, AFontSize, (FontStyle)AFontStyle);
		}

		public void SetBackColor(Int32 ABackColor)
		{
			// Win32 colours are laid out as 0x00BBGGRR, so 255 becomes red; the control and the
			// tree take the same colour.
			BackColor = m_TreeGX.BackColor = ColorTranslator.FromWin32(ABackColor);
		}

		public void SetNodeBackColor(string AIndex, Int32 AColor)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			LNode.Style.BackColor = ColorTranslator.FromWin32(AColor);
			UpdateNodeControlStyle(AIndex);
		}

		public void SetNodeBackColor2(string AIndex, Int32 AColor)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			LNode.Style.BackColor2 = ColorTranslator.FromWin32(AColor);
			UpdateNodeControlStyle(AIndex);
		}

		public void SetNodeFont(string AIndex, string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			LNode.Style.Font = CreateFont(AFontName, AFontSize, AFontStyle);
			LNode.Style.TextColor = ColorTranslator.FromWin32(ATextColor);
			// The size is stored in the node params before the node's control is rescaled.
			GetParams(LNode).FontSize = AFontSize;
			GetControl(LNode).UpdateScale();
			RefreshTree();
		}

		public void UpdateNodeControlStyle(string AIndex)
		{
			Node LNode = FindNode(AIndex);
			if (LNode == null)
				return;
			GetControl(LNode).UpdateControlNodeStyle();
			m_TreeGX.Invalidate();
		}

		private void UpdateSelectedNodeStyle()
		{
			if (m_TreeGX.SelectedNode != null)
				GetControl(m_TreeGX.SelectedNode).UpdateControlNodeStyle();
			m_TreeGX.Invalidate();
		}

		public void SetSelectedNodeColor(Int32 AColor)
		{
			m_TreeGX.NodeStyleSelected.BackColor = ColorTranslator.FromWin32(AColor);
			UpdateSelectedNodeStyle();
		}

		public void SetSelectedNodeFont(string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor)
		{
			m_TreeGX.NodeStyleSelected.Font = CreateFont(AFontName, AFontSize, AFontStyle);
			m_TreeGX.NodeStyleSelected.TextColor = ColorTranslator.FromWin32(ATextColor);
			UpdateSelectedNodeStyle();
		}

		public void SetMouseHoverNodeColor(Int32 AColor)
		{
			m_TreeGX.NodeStyleMouseOver.BackColor = ColorTranslator.FromWin32(AColor);
		}

		public void SetMouseHoverNodeFont(string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor)
		{
			m_TreeGX.NodeStyleMouseOver.Font = CreateFont(AFontName, AFontSize, AFontStyle);
			m_TreeGX.NodeStyleMouseOver.TextColor = ColorTranslator.FromWin32(ATextColor);
		}

		public void SetNodeConnectorColor(Int32 AColor)
		{
			m_TreeGX.NodesConnector.LineColor = ColorTranslator.FromWin32(AColor);
			m_TreeGX.Invalidate();
		}

		public void SetSelectedConnectorColor(Int32 AColor)
		{
			m_TreeGX.SelectedPathConnector.LineColor = ColorTranslator.FromWin32(AColor);
			m_TreeGX.Invalidate();
		}

		public void SetHintFont(string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor)
		{
			HintCtrl.Font = CreateFont(AFontName, AFontSize, AFontStyle);
			HintCtrl.ForeColor = ColorTranslator.FromWin32(ATextColor);
		}

		// картинки узлов
		public Int32 AddNodeImage(Int32 AhBitmap, bool Transparent)
		{
			// The host passes a bitmap handle as an integer; when Transparent is set,
			// MakeTransparent uses the bitmap's own default transparency rule.
			Bitmap LImage = Image.FromHbitmap((IntPtr)AhBitmap);
			if (Transparent)
				LImage.MakeTransparent();
			m_NodeImages.Images.Add(LImage);
			// Index of the new image, for example 0 for the first image added.
			return m_NodeImages.Images.Count - 1;
		}

		public Int32 AddNodeImageFromStream(System.Runtime.InteropServices.ComTypes.IStream AStream)
		{
			MemoryStream LData = new MemoryStream();
			byte[] LBuffer = new byte[4096];
			// IStream.Read reports the number of bytes read through this native int.
			IntPtr LRead = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				int LCount;
				do
				{
					AStream.Read(LBuffer, LBuffer.Length, LRead);
					LCount = Marshal.ReadInt32(LRead);
					// Chunks of up to 4096 bytes are copied until a read returns zero bytes.
					LData.Write(LBuffer, 0, LCount);
				}
				while (LCount > 0);
			}
			finally
			{
				Marshal.FreeHGlobal(LRead);
			}
			// Rewound so Image.FromStream reads from the start.
			LData.Position = 0;
			m_NodeImages.Images.Add(Image.FromStream(LData));
			return m_NodeImages.Images.Count - 1;
		}

		public void DeleteNodeImage(Int32 ABitmapIndex)
		{
			// Out-of-range indexes are ignored; removing an image shifts every later image down by
			// one index.
			if (ABitmapIndex >= 0 && ABitmapIndex < m_NodeImages.Images.Count)
				m_NodeImages.Images.RemoveAt(ABitmapIndex);
			RefreshTree();
		}

		public void ClearNodeImages()
		{
			m_NodeImages.Images.Clear();
			RefreshTree();
		}

		public bool SetNodeImageIndex(string AIndex, Int32 ABitmapIndex)
		{
			Node LNode = FindNode(AIndex);
			// Only indexes of existing images are accepted.
			if (LNode == null || ABitmapIndex < 0 || ABitmapIndex >= m_NodeImages.Images.Count)
				return false;
			LNode.ImageIndex = ABitmapIndex;
			RefreshTree();
			return true;
		}

		// масштаб, размеры, отрисовка
		public void SetZoom(float AZoom)
		{
			m_TreeGX.Zoom = AZoom;
			// Every registered node control is rescaled, hidden and collapsed ones included, so
			// they already match when shown.
			foreach (Node LNode in m_Nodes.Values)
				GetControl(LNode).SetScale(AZoom);
			TreeSizeChanged();
		}

		public float GetZoom()
		{
			return m_TreeGX.Zoom;
		}

		public void SetMapLayoutFlow(Int32 AMode)
		{
			m_TreeGX.MapFlow = (eMapFlow)AMode;
		}

		public Int32 GetMapLayoutFlow()
		{
			return (Int32)m_TreeGX.MapFlow;
		}

		public Int32 GetDisplayWidth()
		{
			return m_TreeGX.LayoutSize.Width;
		}

		public Int32 GetDisplayHeight()
		{
			return m_TreeGX.LayoutSize.Height;
		}

		public void GetNodeRect(string AIndex, out Int32 ALeft, out Int32 ATop, out Int32 ARight, out Int32 ABottom)
		{
			Node LNode = FindNode(AIndex);
			// An unknown index reports an all-zero rectangle.
			Rectangle LBounds = LNode == null ? Rectangle.Empty : LNode.Bounds;
			ALeft = LBounds.Left;
			ATop = LBounds.Top;
			ARight = LBounds.Right;
			ABottom = LBounds.Bottom;
		}

		public void GetOuterNodePos(out Int32 ALeft, out Int32 ATop, out Int32 ARight, out Int32 ABottom)
		{
			Rectangle LBounds = Rectangle.Empty;
			foreach (Node LNode in GetShownNodes())
				LBounds = LBounds.IsEmpty ? LNode.Bounds : Rectangle.Union(LBounds, LNode.Bounds);
			ALeft = LBounds.Left;
			ATop = LBounds.Top;
			ARight = LBounds.Right;
			ABottom = LBounds.Bottom;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The host receives both the client size and the outer size after every resize.
			if (fEventSink != null)
				fEventSink.ClientSizeChanged(ClientSize.Width, ClientSize.Height, Width, Height);
		}

		public void StopPaint(string AForceName)
		{
			// Must be balanced by StartPaint, which ends the update begun here.
			m_TreeGX.BeginUpdate();
			if (fEventSink != null)
				fEventSink.StopPaint(AForceName);
		}

		public void StartPaint(string AForceName)
		{
			m_TreeGX.EndUpdate();
			if (fEventSink != null)
				fEventSink.StartPaint(AForceName);
		}

		public bool GetViewRectangle(out Int32 ALeft, out Int32 ATop, out Int32 AWidth, out Int32 AHeight)
		{
			ALeft = ATop = AWidth = AHeight = 0;
			// Outputs stay zero and the result is false when there is no sink; otherwise the host
			// supplies the rectangle.
			return fEventSink != null && fEventSink.GetViewRectangle(out ALeft, out ATop, out AWidth, out AHeight);
		}

		// подсказка
		public int MaxHintWidth()
		{
			// Capped at 300 and at the client width, for example 250 for a map 250 pixels wide.
			return Math.Min(MAXHINT_WIDTH, ClientSize.Width);
		}

		public int MaxHintHeight()
		{
			return Math.Min(MAXHINT_HEIGHT, ClientSize.Height);
		}

		public void VisibleHint(bool AVisible)
		{
			HintCtrl.Visible = AVisible;
			// Brought to the front when shown so the tree cannot cover it.
			if (AVisible)
				HintCtrl.BringToFront();
		}

		public void CheckHint()
		{
			// The mouse position is converted to tree coordinates to find the node under it.
			Node LNode = m_TreeGX.GetNodeAt(m_TreeGX.PointToClient(MousePosition));
			// A hint is shown only over a node whose control is not expanded and whose ShowHint
			// allows it.
			if (LNode != null && !GetControl(LNode).GetExpandedNodeControl() && GetControl(LNode).ShowHint())
			{
				// m_HintShowed stops repeated ShowHint callbacks while the mouse stays on one
				// node. Moving to a new node first hides the old hint, so HideHint always comes
				// before ShowHint.
				if (!GetControl(LNode).m_HintShowed)
				{
					HideNodeHint();
					m_HintNode = LNode;
					GetControl(LNode).m_HintShowed = true;
					VisibleHint(true);
					if (fEventSink != null)
						fEventSink.ShowHint(GetUniqueIndexNode(LNode), LNode.Text, GetParams(LNode).DataString);
				}
			}
			else
				HideNodeHint();
		}

		private void HideNodeHint()
		{
			VisibleHint(false);
			if (m_HintNode == null)
				return;
			Node LNode = m_HintNode;
			// Cleared before the callback, so a nested call returns at once.
			m_HintNode = null;
			GetControl(LNode).m_HintShowed = false;
			if (fEventSink != null)
				fEventSink.HideHint(GetUniqueIndexNode(LNode), LNode.Text, GetParams(LNode).DataString);
		}

		// мышь
		private int GetButtonCode(MouseButtons AButton)
		{
			switch (AButton)
			{
				case MouseButtons.Right:
					return MOUSEBTN_RIGHT;
				case MouseButtons.Middle:
					return MOUSEBTN_MIDDLE;
				default:
					return MOUSEBTN_LEFT;
			}
		}

		private void TreeGX_MouseDown(object sender, MouseEventArgs e)
		{
			if (fEventSink != null)
				fEventSink.MouseDown(GetUniqueIndexNode(m_TreeGX.GetNodeAt(e.Location)), e.X, e.Y, GetButtonCode(e.Button));
		}

		private void TreeGX_MouseMove(object sender, MouseEventArgs e)
		{
			if (fEventSink != null)
				fEventSink.MouseMove(GetUniqueIndexNode(m_TreeGX.GetNodeAt(e.Location)), e.X, e.Y, GetButtonCode(e.Button));
		}

		private void TreeGX_MouseUp(object sender, MouseEventArgs e)
		{
			if (fEventSink != null)
				fEventSink.MouseUp(e.X, e.Y, GetButtonCode(e.Button));
		}

		private void TreeGX_MouseWheel(object sender, MouseEventArgs e)
		{
			if (fEventSink != null)
				fEventSink.MouseWheel(e.X, e.Y, e.Delta);
		}

		private void TreeGX_NodeDoubleClick(object sender, TreeGXNodeEventArgs e)
		{
			if (fEventSink != null)
				fEventSink.NodeDblClick(GetUniqueIndexNode(e.Node), e.Node.Text, GetParams(e.Node).DataString);
		}

		// перетаскивание: карта и контролы узлов принимают брошенное
		private void SetDropTarget(Control AControl)
		{
			AControl.AllowDrop = true;
			AControl.DragOver += TreeGX_DragOver;
			AControl.DragDrop += TreeGX_DragDrop;
			// Includes only the child controls that exist now; controls added later are not
			// registered.
			foreach (Control LChild in AControl.Controls)
				SetDropTarget(LChild);
		}

		private void TreeGX_DragOver(object sender, DragEventArgs e)
		{
			// Dragged tree nodes are moved; any other data is offered as a copy.
			e.Effect = e.Data.GetDataPresent(typeof(Node)) ? DragDropEffects.Move : DragDropEffects.Copy;
		}

		private void TreeGX_DragDrop(object sender, DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(Node)))
			{
				// Foreign data is passed to the host under its first format; a string array, such
				// as a dropped file list, is joined with line feeds.
				string LFormat = e.Data.GetFormats()[0];
				object LObject = e.Data.GetData(LFormat);
				if (fEventSink != null)
					fEventSink.DropObject(LFormat, LObject is string[] ? String.Join("\n", (string[])LObject) : Convert.ToString(LObject));
				return;
			}
			Node LNode = (Node)e.Data.GetData(typeof(Node));
			// The drop point arrives in screen coordinates and is converted for the hit test.
			Node LNewParent = m_TreeGX.GetNodeAt(m_TreeGX.PointToClient(new Point(e.X, e.Y)));
			// нельзя бросить узел на себя или на своего потомка
			for (Node LParent = LNewParent; LParent != null; LParent = LParent.Parent)
				if (LParent == LNode)
					return;
			// Dropping on empty space, having no sink, or a host veto leaves the tree unchanged.
			if (LNewParent == null || fEventSink == null
			    || !fEventSink.NodeDrop(GetUniqueIndexNode(LNode), GetUniqueIndexNode(LNewParent), GetUniqueIndexNode(LNode.Parent)))
				return;
			LNode.Remove();
			LNewParent.Nodes.Add(LNode);
			m_NodeDroped = true;
			// The layout is recalculated and the host is told about the new size.
			TreeSizeChanged();
		}

		private void MindMap_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			if (fEventSink != null)
				e.Action = (DragAction)fEventSink.QueryContinueDrag(e.KeyState);
		}

		// печать
		public void SetPrintParams(bool APrintAll, Int32 AScale, string APages, bool APageIndeces)
		{
			m_PrintAll = APrintAll;
			m_PrintScale = AScale;
			m_PrintPages = APages ?? "";
			m_PrintPageIndeces = APageIndeces;
		}

		// номера страниц вида "1,3-4"
		private bool IsPageListed(int APage)
		{
			// Each comma-separated part is a single page or a range. "3" splits into one item, so
			// from and to are both 3, while "3-5" covers 3 to 5. Parts that fail to parse are
			// skipped.
			foreach (string LPart in m_PrintPages.Split(','))
			{
				string[] LRange = LPart.Split('-');
				int LFrom, LTo;
				if (Int32.TryParse(LRange[0], out LFrom) && Int32.TryParse(LRange[LRange.Length - 1], out LTo)
				    && APage >= LFrom && APage <= LTo)
					return true;
			}
			return false;
		}

		private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			// A print started from inside the preview dialog is reported to the host along with
			// the current cancel flag.
			if (m_InPreview && e.PrintAction != PrintAction.PrintToPreview && fEventSink != null)
				fEventSink.OnPrintInPreview(e.Cancel);
			if (m_PrintMap != null)
				m_PrintMap.Dispose();
			Size LMapSize = m_TreeGX.LayoutSize;
			// The bitmap is at least 1x1, so an empty layout still gives a valid image.
			Bitmap LMap = new Bitmap(Math.Max(1, LMapSize.Width), Math.Max(1, LMapSize.Height));
			using (Graphics LGraphics = Graphics.FromImage(LMap))
				m_TreeGX.DrawMap(LGraphics);
			// Scaled copy; for example, 1000x700 at 50 percent gives 500x350.
			m_PrintMap = new Bitmap(LMap, Math.Max(1, LMap.Width * m_PrintScale / 100), Math.Max(1, LMap.Height * m_PrintScale / 100));
			LMap.Dispose();

			PageSettings LPage = m_PrintDocument.DefaultPageSettings;
			// Landscape swaps the paper's width and height.
			Size LPaper = LPage.Landscape ? new Size(LPage.PaperSize.Height, LPage.PaperSize.Width) : new Size(LPage.PaperSize.Width, LPage.PaperSize.Height);
			m_PrintPageSize = new Size(LPaper.Width - LPage.Margins.Left - LPage.Margins.Right,
				LPaper.Height - LPage.Margins.Top - LPage.Margins.Bottom);
			// Ceiling division: a map 1000 wide with a printable width of 650 gives (1000+649)/650
			// = 2 columns. A height of 700 with a printable height of 900 gives one row, so there
			// are 2 pages, numbered row by row.
			m_PrintColumns = (m_PrintMap.Width + m_PrintPageSize.Width - 1) / m_PrintPageSize.Width;
			int LPageCount = m_PrintColumns * ((m_PrintMap.Height + m_PrintPageSize.Height - 1) / m_PrintPageSize.Height);
			m_PrintPageList = new List<int>();
			for (int i = 1; i <= LPageCount; i++)
				if (m_PrintAll || IsPageListed(i))
					m_PrintPageList.Add(i);
			// The job is cancelled when no page is selected.
			e.Cancel = m_PrintPageList.Count == 0;
		}

		private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			int LPage = m_PrintPageList[0];
			m_PrintPageList.RemoveAt(0);
			// With 2 columns, page 2 lies at column (2-1)%2 = 1 and row (2-1)/2 = 0, so its piece
			// starts at x 650.
			Rectangle LPiece = new Rectangle(((LPage - 1) % m_PrintColumns) * m_PrintPageSize.Width,
				((LPage - 1) / m_PrintColumns) * m_PrintPageSize.Height, m_PrintPageSize.Width, m_PrintPageSize.Height);
			// Clipped to the bitmap, so the last column of a map 1000 wide is 350 wide.
			LPiece.Intersect(new Rectangle(Point.Empty, m_PrintMap.Size));
			e.Graphics.DrawImage(m_PrintMap, new Rectangle(e.MarginBounds.Location, LPiece.Size), LPiece, GraphicsUnit.Pixel);
			if (m_PrintPageIndeces)
				e.Graphics.DrawString(LPage.ToString(), Font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Bottom);
			// Reports more pages while any remain in the list.
			e.HasMorePages = m_PrintPageList.Count > 0;
		}

		public void Print()
		{
			m_PrintDocument.Print();
		}

		public void PrintTreeGXPreview()
		{
			using (PrintPreviewDialog LDialog = new PrintPreviewDialog())
			{
				LDialog.Document = m_PrintDocument;
				// The flag is set around the modal dialog so BeginPrint can recognise a print
				// launched from the preview.
				m_InPreview = true;
				LDialog.ShowDialog(this);
				m_InPreview = false;
			}
		}

		public void ShowSetupPageSettings()
		{
			using (PageSetupDialog LDialog = new PageSetupDialog())
			{
				// The dialog edits the document's default page settings, which BeginPrint reads.
				LDialog.Document = m_PrintDocument;
				LDialog.ShowDialog(this);
			}
		}
	}
}
