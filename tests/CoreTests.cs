/*
 * Checks the plugin's tree editing through string node indexes. An empty parent index means the
 * root, and lookups of unknown or deleted indexes give empty strings rather than throwing. It also
 * covers layout after a batched update, the shortened caption of long text and the plugin's info
 * and window handle.
 */
using System;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// Основные задачи интерфейса: дерево узлов, текст, обновление, сведения о плагине
	public class CoreTests : MindMapTestBase
	{
		[Fact]
		public void AddNodeGoesUnderRootOrParent()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			string LB = m_Plugin.AddNode(LA, "B", "b");
			string LC = m_Plugin.AddNode(LA, "C", "c");
			Assert.Equal(Root, m_Plugin.GetParentNode(LA));
			Assert.Equal("", m_Plugin.GetParentNode(Root));
			Assert.Equal(LA, m_Plugin.GetParentNode(LB));
			Assert.Equal(1, m_Plugin.GetNodeCount(Root));
			Assert.Equal(2, m_Plugin.GetNodeCount(LA));
			Assert.Equal(LC, m_Plugin.GetChildUniqueIndex(LA, 1));
			Assert.Equal("", m_Plugin.GetChildUniqueIndex(LA, 2));
			Assert.Equal("", m_Plugin.AddNode("999", "D", "d"));
		}

		[Fact]
		public void IndexesStayUniqueAfterDelete()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			string LB = m_Plugin.AddNode(LA, "B", "b");
			m_Plugin.DeleteNode(LA);
			string LC = m_Plugin.AddNode("", "C", "c");
			Assert.Equal(1, m_Plugin.GetNodeCount(Root));
			Assert.Equal("", m_Plugin.GetNodeText(LB));
			Assert.NotEqual(LA, LC);
			Assert.NotEqual(LB, LC);
		}

		[Fact]
		public void ClearTreeKeepsOnlyTheRoot()
		{
			m_Plugin.SetRootText("Root");
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.AddNode(LA, "B", "b");
			m_Plugin.ClearTree();
			Assert.Equal(0, m_Plugin.GetNodeCount(Root));
			Assert.Equal("Root", m_Plugin.GetNodeText(Root));
			Assert.Equal("", m_Plugin.GetNodeText(LA));
		}

		[Fact]
		public void LongTextComesBackWhole()
		{
			string LText = new string('x', 50);
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeText(LA, LText);
			Assert.Equal(LText, m_Plugin.GetNodeText(LA));
			Assert.Equal(new string('x', 30) + "...", Field<System.Windows.Forms.Label>(GetControl(LA), "NodeCaption").Text);
		}

		[Fact]
		public void NodesAreLaidOutAfterEndUpdate()
		{
			int LLeft, LTop, LRight, LBottom, LTop2, LBottom2;
			m_Plugin.BeginUpdate();
			string LA = m_Plugin.AddNode("", "A", "a");
			string LB = m_Plugin.AddNode(LA, "B", "b");
			m_Plugin.EndUpdate();
			m_Plugin.RefreshTree();
			m_Plugin.GetNodeRect(LA, out LLeft, out LTop, out LRight, out LBottom);
			m_Plugin.GetNodeRect(LB, out LLeft, out LTop2, out LRight, out LBottom2);
			Assert.True(LTop2 > LBottom);
		}

		[Fact]
		public void InfoAndHandleComeFromThePlugin()
		{
			Assert.Equal("TreeGXPlugins " + typeof(MindMap).Assembly.GetName().Version, m_Plugin.GetInfo());
			Assert.Equal(m_MindMap.Handle.ToInt32(), m_Plugin.GetHWND());
		}
	}
}
