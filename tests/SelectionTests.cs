using System;
using System.Windows.Forms;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// Выделение, фокус, навигация с клавиатуры, видимость и разворачивание
	public class SelectionTests : MindMapTestBase
	{
		private string m_A, m_B, m_C, m_D;

		public SelectionTests()
		{
			// Root - A - B, C; Root - D
			m_A = m_Plugin.AddNode("", "A", "a");
			m_B = m_Plugin.AddNode(m_A, "B", "b");
			m_C = m_Plugin.AddNode(m_A, "C", "c");
			m_D = m_Plugin.AddNode("", "D", "d");
		}

		private void PressKey(Keys AKey)
		{
			Call(GetControl(m_Plugin.GetSelected()), "btnExpand_KeyDown", null, new KeyEventArgs(AKey));
		}

		[Fact]
		public void SelectionRestylesFocusesAndTellsHost()
		{
			ShowInForm();
			Assert.Equal("", m_Plugin.GetSelected());
			m_Plugin.SelectNode(m_A);
			m_Plugin.SelectNode(m_B);
			Application.DoEvents();
			Assert.Equal(m_B, m_Plugin.GetSelected());
			Assert.Contains("NodeSelected(" + m_B + ",B,b)", m_Sink.Calls);
			Assert.Equal(m_MindMap.GetTreeGX().NodeStyleSelected.BackColor, Field<Panel>(GetControl(m_B), "panelCaption").BackColor);
			Assert.Equal(GetNode(m_A).Style.BackColor, Field<Panel>(GetControl(m_A), "panelCaption").BackColor);
			Assert.True(Field<Control>(GetControl(m_B), "btnExpand").Focused);
			Assert.True(m_Plugin.GetFocused());
		}

		[Fact]
		public void NotFocusedWhenAnotherControlHasFocus()
		{
			ShowInForm();
			TextBox LOther = new TextBox();
			m_Form.Controls.Add(LOther);
			LOther.Focus();
			Application.DoEvents();
			Assert.False(m_Plugin.GetFocused());
		}

		[Fact]
		public void ArrowKeysWalkTheDisplayOrder()
		{
			m_Plugin.SelectNode(m_A);
			PressKey(Keys.Right);
			Assert.Equal(m_B, m_Plugin.GetSelected());
			PressKey(Keys.Down);
			Assert.Equal(m_C, m_Plugin.GetSelected());
			PressKey(Keys.Down);
			Assert.Equal(m_D, m_Plugin.GetSelected());
			PressKey(Keys.Up);
			Assert.Equal(m_C, m_Plugin.GetSelected());
			PressKey(Keys.Left);
			Assert.Equal(m_A, m_Plugin.GetSelected());
		}

		[Fact]
		public void WalkSkipsHiddenAndCollapsedNodesAndStopsAtTheEnd()
		{
			m_Plugin.SetNodeVisible(m_B, false);
			m_Plugin.SelectNode(m_A);
			PressKey(Keys.Right);
			Assert.Equal(m_C, m_Plugin.GetSelected());
			m_Plugin.SetNodeExpanded(m_A, false);
			m_Plugin.SelectNode(m_A);
			PressKey(Keys.Right);
			Assert.Equal(m_D, m_Plugin.GetSelected());
			PressKey(Keys.Down);
			Assert.Equal(m_D, m_Plugin.GetSelected());
			PressKey(Keys.Up);
			Assert.Equal(m_A, m_Plugin.GetSelected());
		}

		[Fact]
		public void EnterKeysOpenPanelOrObjectAndOtherKeysGoToHost()
		{
			m_Plugin.SelectNode(m_A);
			PressKey(Keys.Return | Keys.Shift);
			Assert.True(GetControl(m_A).GetExpandedNodeControl());
			Assert.Contains("OnSetFocusOnNode(" + m_A + ")", m_Sink.Calls);
			PressKey(Keys.Return);
			Assert.Contains("NodeObjectOpen(" + m_A + ",,,)", m_Sink.Calls);
			PressKey(Keys.F2 | Keys.Control);
			Assert.Contains("EventKeyDown(" + (int)Keys.F2 + ",False,False,True)", m_Sink.Calls);
		}

		[Fact]
		public void HiddenNodeLeavesTheLayout()
		{
			m_Plugin.SetNodeVisible(m_A, false);
			Assert.Equal(1, m_Plugin.GetVisibleNodeCount(Root));
			Assert.Equal(2, m_Plugin.GetNodeCount(Root));
			Assert.False(GetControl(m_A).Visible);
			Assert.False(GetControl(m_B).Visible);
			Assert.Null(m_MindMap.GetTreeGX().GetNodeAt(GetNode(m_B).Bounds.Location));
		}

		[Fact]
		public void ExpandingTellsHostAndChangesLayout()
		{
			m_Plugin.SetNodeExpanded(m_A, false);
			Assert.False(m_Plugin.GetNodeExpanded(m_A));
			Assert.False(GetControl(m_B).Visible);
			Assert.Contains("NodeExpandChanged(" + m_A + ",False)", m_Sink.Calls);
			m_Plugin.SetNodeExpanded(m_A, true);
			Assert.True(GetControl(m_B).Visible);
		}

		[Fact]
		public void ExpandingAllOrFirstLevel()
		{
			m_Plugin.SetAllNodeExpanded(Root, false);
			Assert.False(m_Plugin.GetNodeExpanded(Root));
			Assert.False(m_Plugin.GetNodeExpanded(m_B));
			Assert.False(m_Plugin.GetAtLeastChildNodeExpanded(Root));
			m_Plugin.SetFirstLevelNodeExpanded(Root, true);
			Assert.True(m_Plugin.GetNodeExpanded(m_A) && m_Plugin.GetNodeExpanded(m_D));
			Assert.False(m_Plugin.GetNodeExpanded(Root));
			Assert.False(m_Plugin.GetNodeExpanded(m_B));
			Assert.True(m_Plugin.GetAtLeastChildNodeExpanded(Root));
		}
	}
}
