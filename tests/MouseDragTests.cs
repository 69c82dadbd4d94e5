/*
 * Checks that mouse events, node drops, other dropped data and QueryContinueDrag reach the host
 * sink. Input is simulated by calling the protected handlers of TreeGX, the node control and
 * MindMap through the base's Call helper with built event arguments. The sink's DropAnswer and
 * DragAnswer decide whether a node move is accepted and which drag action comes back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Tree;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// События мыши и перетаскивание узлов и объектов
	public class MouseDragTests : MindMapTestBase
	{
		private string m_A, m_A1, m_B;

		public MouseDragTests()
		{
			// Root - A - A1; Root - B
			m_A = m_Plugin.AddNode("", "A", "a");
			m_A1 = m_Plugin.AddNode(m_A, "A1", "a1");
			m_B = m_Plugin.AddNode("", "B", "b");
			ShowInForm();
			// The calls made during setup are dropped, so that asserts which read Calls[0] or
			// expect an empty list see only what the test itself causes.
			m_Sink.Calls.Clear();
		}

		private Point Center(string AIndex)
		{
			Rectangle LBounds = GetNode(AIndex).Bounds;
			return new Point(LBounds.Left + LBounds.Width / 2, LBounds.Top + LBounds.Height / 2);
		}

		private void Drop(object AData, Point AClientPoint)
		{
			// DragEventArgs carry screen coordinates, so the client point goes through
			// TreeGX.PointToScreen. Data that is not already a DataObject is wrapped in one.
			Point LScreen = m_MindMap.GetTreeGX().PointToScreen(AClientPoint);
			Call(m_MindMap.GetTreeGX(), "OnDragDrop", new DragEventArgs(AData as DataObject ?? new DataObject(AData), 0, LScreen.X, LScreen.Y, DragDropEffects.All, DragDropEffects.Move));
		}

		[Fact]
		public void MapMouseEventsReachHost()
		{
			TreeGX LTree = m_MindMap.GetTreeGX();
			Point LPoint = Center(m_B);
			Call(LTree, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, LPoint.X, LPoint.Y, 0));
			Call(LTree, "OnMouseMove", new MouseEventArgs(MouseButtons.Middle, 0, 500, 400, 0));
			Call(LTree, "OnMouseUp", new MouseEventArgs(MouseButtons.Middle, 1, 500, 400, 0));
			Call(LTree, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 6, -120));
			// The buttons come out as Win32 key-state flags: Right as 2 and Middle as 16.
			// MouseDown carries the index of the node under the point, and MouseMove away from all
			// nodes carries an empty index. The wheel delta of -120 passes through unchanged.
			Assert.Equal(new[] { "MouseDown(" + m_B + "," + LPoint.X + "," + LPoint.Y + ",2)", "MouseMove(,500,400,16)", "MouseUp(500,400,16)", "MouseWheel(5,6,-120)" },
				m_Sink.Calls.FindAll(LCall => LCall.StartsWith("Mouse")).ToArray());
		}

		[Fact]
		public void DoubleClickOnNodeAndMouseUpOnControl()
		{
			Point LPoint = Center(m_A1);
			Call(m_MindMap.GetTreeGX(), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, LPoint.X, LPoint.Y, 0));
			Call(GetControl(m_B), "panelCaption_MouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, 3, 4, 0));
			Assert.Contains("NodeDblClick(" + m_A1 + ",A1,a1)", m_Sink.Calls);
			// The position stays relative to the control, and Right is reported as 2. Once Tag is
			// cleared, the index and parameter come out empty while the text B stays, so both are
			// taken from Tag.
			Assert.Contains("NodeMouseUp(3,4,2," + m_B + ",B,b)", m_Sink.Calls);
			// узел без параметров в Tag
			GetNode(m_B).Tag = null;
			Call(GetControl(m_B), "panelCaption_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 6, 0));
			Assert.Contains("NodeMouseUp(5,6,1,,B,)", m_Sink.Calls);
		}

		[Fact]
		public void NodeDroppedOnNodeMovesWhenHostAgrees()
		{
			Drop(GetNode(m_A), Center(m_B));
			// The host is asked with the dragged node, the target and the old parent, in that
			// order. On consent, A moves under B and takes A1 along, m_NodeDroped is set, and the
			// new layout puts A below B.
			Assert.Equal("NodeDrop(" + m_A + "," + m_B + "," + Root + ")", m_Sink.Calls[0]);
			Assert.Equal(m_B, m_Plugin.GetParentNode(m_A));
			Assert.Equal(m_A, m_Plugin.GetParentNode(m_A1));
			Assert.True(m_MindMap.m_NodeDroped);
			Assert.True(GetNode(m_A).Bounds.Top > GetNode(m_B).Bounds.Top);
		}

		[Fact]
		public void RefusedMovesLeaveTheTree()
		{
			// A drop onto the node itself or onto its own child never reaches the host. With
			// DropAnswer false, a drop sends one NodeDrop call but leaves the tree unchanged and
			// the flag unset.
			Drop(GetNode(m_A), Center(m_A));
			Drop(GetNode(m_A), Center(m_A1));
			Assert.Empty(m_Sink.Calls);
			m_Sink.DropAnswer = false;
			Drop(GetNode(m_B), Center(m_A1));
			Assert.Single(m_Sink.Calls);
			Assert.Equal(Root, m_Plugin.GetParentNode(m_B));
			Assert.Equal(Root, m_Plugin.GetParentNode(m_A));
			Assert.False(m_MindMap.m_NodeDroped);
		}

		[Fact]
		public void OtherDataGoesToHostAsText()
		{
			// A string is reported by its type name and value. A file list is reported as FileDrop
			// with the paths joined by \n. A drop at (500,400), away from every node, is still
			// reported.
			Drop("hello", Center(m_A));
			DataObject LFiles = new DataObject();
			LFiles.SetData(DataFormats.FileDrop, new[] { "/tmp/a.txt", "/tmp/b.txt" });
			Drop(LFiles, new Point(500, 400));
			Assert.Equal(new[] { "DropObject(System.String,hello)", "DropObject(FileDrop,/tmp/a.txt\n/tmp/b.txt)" }, m_Sink.Calls.ToArray());
		}

		[Fact]
		public void HostAnswersQueryContinueDrag()
		{
			// The host's answer replaces the event's Action, and the key state 0 is passed to it.
			m_Sink.DragAnswer = (int)DragAction.Drop;
			QueryContinueDragEventArgs LArgs = new QueryContinueDragEventArgs(0, false, DragAction.Continue);
			Call(m_MindMap, "OnQueryContinueDrag", LArgs);
			Assert.Equal(DragAction.Drop, LArgs.Action);
			Assert.Equal("QueryContinueDrag(0)", m_Sink.Calls[0]);
		}
	}
}
