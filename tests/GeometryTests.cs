/*
 * Covers zoom, layout flow, node rectangles and the display size, as well as the size and paint
 * notices sent to the host sink and the node hint. The sink keeps its calls as strings in Calls,
 * and some asserts match them in exact order. The hint tests move the real cursor over a shown
 * form and pump messages before calling CheckHint directly. They also set m_Sink.View to the
 * screen rectangle the hint must fit in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// Масштаб, раскладка, размеры, события размеров и отрисовки, подсказка узла
	public class GeometryTests : MindMapTestBase
	{
		[Fact]
		public void ZoomScalesControlsAndTellsHost()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			int LWidth = m_Plugin.GetDisplayWidth();
			m_Plugin.SetZoom(2f);
			Assert.Equal(2f, m_Plugin.GetZoom());
			Assert.Equal(10f, Field<Label>(GetControl(LA), "NodeCaption").Font.Size);
			Assert.True(m_Plugin.GetDisplayWidth() > LWidth);
			Assert.Contains("SizeChanged()", m_Sink.Calls);
		}

		[Fact]
		public void MapLayoutFlow()
		{
			m_Plugin.SetMapLayoutFlow(2);
			Assert.Equal(2, m_Plugin.GetMapLayoutFlow());
		}

		[Fact]
		public void NodeRectsLieInsideOuterPosAndDisplaySize()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			string LB = m_Plugin.AddNode(LA, "Long caption of B", "b");
			int LLeft, LTop, LRight, LBottom, LOuterLeft, LOuterTop, LOuterRight, LOuterBottom;
			m_Plugin.GetOuterNodePos(out LOuterLeft, out LOuterTop, out LOuterRight, out LOuterBottom);
			m_Plugin.GetNodeRect(LB, out LLeft, out LTop, out LRight, out LBottom);
			Assert.Equal(GetNode(LB).Bounds, Rectangle.FromLTRB(LLeft, LTop, LRight, LBottom));
			Assert.True(GetNode(LB).Bounds.Contains(GetControl(LB).Bounds));
			Assert.Equal(LBottom, LOuterBottom);
			Assert.Equal(LRight, LOuterRight);
			Assert.True(LOuterLeft > 0 && LOuterTop > 0);
			Assert.True(m_Plugin.GetDisplayWidth() > LOuterRight && m_Plugin.GetDisplayHeight() > LOuterBottom);
		}

		[Fact]
		public void SizeAndPaintEventsReachHost()
		{
			m_MindMap.TreeSizeChanged();
			m_MindMap.Size = new Size(300, 200);
			m_MindMap.StopPaint("print");
			m_MindMap.StartPaint("print");
			Assert.Equal(new[] { "SizeChanged()", "ClientSizeChanged(300,200,300,200)", "StopPaint(print)", "StartPaint(print)" }, m_Sink.Calls.ToArray());
		}

		[Fact]
		public void NoViewRectangleWithoutSink()
		{
			int LLeft, LTop, LWidth, LHeight;
			Assert.True(m_MindMap.GetViewRectangle(out LLeft, out LTop, out LWidth, out LHeight));
			m_Plugin.SetEventSink(null);
			Assert.False(m_MindMap.GetViewRectangle(out LLeft, out LTop, out LWidth, out LHeight));
		}

		private string AddLowNode()
		{
			// Five nodes without a description come first, so A sits lower on the map with room
			// above it for the hint. Only A gets a description.
			for (int i = 0; i < 5; i++)
				m_Plugin.AddNode("", "Node " + i, "");
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeDescription(LA, "desc");
			ShowInForm();
			return LA;
		}

		private void MoveMouseTo(Point AClientPoint)
		{
			// The cursor is set in screen coordinates, and DoEvents lets the form handle the mouse
			// messages that result.
			Cursor.Position = m_MindMap.PointToScreen(AClientPoint);
			Application.DoEvents();
		}

		private Point Center(Rectangle ARect)
		{
			return new Point(ARect.Left + ARect.Width / 2, ARect.Top + ARect.Height / 2);
		}

		[Fact]
		public void HintShowsOnceOverNodeAndHidesOff()
		{
			string LA = AddLowNode();
			MoveMouseTo(Center(GetNode(LA).Bounds));
			m_MindMap.CheckHint();
			m_MindMap.CheckHint();
			Assert.True(m_MindMap.HintCtrl.Visible);
			Assert.Single(m_Sink.Calls.FindAll(LCall => LCall == "ShowHint(" + LA + ",A,a)"));
			MoveMouseTo(new Point(500, 450));
			m_MindMap.CheckHint();
			Assert.False(m_MindMap.HintCtrl.Visible);
			Assert.Contains("HideHint(" + LA + ",A,a)", m_Sink.Calls);
		}

		[Fact]
		public void NoHintForOpenPanelOrEmptyDescription()
		{
			string LA = AddLowNode();
			string LB = m_Plugin.AddNode("", "B", "b");
			MoveMouseTo(Center(GetNode(LB).Bounds));
			m_MindMap.CheckHint();
			Assert.False(m_MindMap.HintCtrl.Visible);
			m_Sink.Calls.Clear();
			GetControl(LA).SetExpandNodeControl(true);
			m_Plugin.RefreshTree();
			MoveMouseTo(Center(GetNode(LA).Bounds));
			m_MindMap.CheckHint();
			Assert.False(m_MindMap.HintCtrl.Visible);
			Assert.DoesNotContain(m_Sink.Calls, LCall => LCall.StartsWith("ShowHint"));
		}

		[Fact]
		public void HintGoesRightAndAboveWhenThereIsRoom()
		{
			string LA = AddLowNode();
			Rectangle LNode = GetNode(LA).Bounds;
			Point LMouse = Center(LNode);
			MoveMouseTo(LMouse);
			m_Sink.View = m_MindMap.RectangleToScreen(m_MindMap.ClientRectangle);
			Assert.True(GetControl(LA).ShowHint());
			Size LSize = m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth());
			Assert.Equal(new Rectangle(LMouse.X, LNode.Top - 5 - LSize.Height, LSize.Width, LSize.Height), m_MindMap.HintCtrl.Bounds);
		}

		[Fact]
		public void HintGoesLeftAndBelowWhenThereIsNoRoom()
		{
			string LA = AddLowNode();
			Rectangle LNode = GetNode(LA).Bounds;
			Point LMouse = Center(LNode);
			MoveMouseTo(LMouse);
			m_Sink.View = m_MindMap.RectangleToScreen(Rectangle.FromLTRB(0, LNode.Top - 2, LMouse.X + 10, 500));
			Assert.True(GetControl(LA).ShowHint());
			Size LSize = m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth());
			Assert.Equal(new Rectangle(LMouse.X - LSize.Width, LNode.Bottom + 5, LSize.Width, LSize.Height), m_MindMap.HintCtrl.Bounds);
		}
	}
}
