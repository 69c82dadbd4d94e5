using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// Данные узла, описание и связанный объект
	public class NodeDataTests : MindMapTestBase
	{
		[Fact]
		public void DataIsKeptAndFound()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			string LB = m_Plugin.AddNode(LA, "B", "b");
			m_Plugin.SetNodeData(LA, "same");
			m_Plugin.SetNodeData(LB, "same");
			Assert.Equal("same", m_Plugin.GetNodeData(LB));
			Assert.Equal(LA, m_Plugin.GetIndexNodeByData("same"));
			Assert.Equal("", m_Plugin.GetIndexNodeByData("none"));
		}

		[Fact]
		public void DescriptionIsSavedAsIndentedParams()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Sink.Calls.Clear();
			m_Plugin.SetNodeDescription(LA, "desc");
			string LParams = m_Plugin.GetNodeDataExtended(LA);
			Assert.StartsWith("<NodeParams>\n    <title>A</title>\n    <description>desc</description>", LParams);
			Assert.Contains("NodeDataChanged(" + LA + ")", m_Sink.Calls);
			Assert.Equal(LA, m_Plugin.GetIndexNodeByExtendedData(LParams));
			Assert.Equal("", m_Plugin.GetIndexNodeByExtendedData("<NodeParams/>"));
		}

		[Fact]
		public void ExtendedDataShowsInTheControl()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeDataExtended(LA, "<NodeParams><title>T</title><description>D</description><NodeObjectName>f.txt</NodeObjectName>"
				+ "<NodeObjectType>.txt</NodeObjectType><NodeObjectLink>/tmp/f.txt</NodeObjectLink></NodeParams>");
			string LName, LType, LLink;
			Assert.True(m_Plugin.GetNodeObject(LA, out LName, out LType, out LLink));
			Assert.Equal(new[] { "T", "f.txt", ".txt", "/tmp/f.txt" }, new[] { m_Plugin.GetNodeText(LA), LName, LType, LLink });
			Assert.Equal("D", Field<RichTextBox>(GetControl(LA), "rtbDescription").Text);
			Assert.Equal("f.txt", Field<LinkLabel>(GetControl(LA), "llObjectLink").Text);
		}

		[Fact]
		public void UnparsedParamsKeepDefaults()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeDataExtended(LA, "<NodeParams><title>");
			string LName, LType, LLink;
			Assert.False(m_Plugin.GetNodeObject(LA, out LName, out LType, out LLink));
			Assert.Equal("A", m_Plugin.GetNodeText(LA));
			Assert.Equal("[установить]", Field<LinkLabel>(GetControl(LA), "llObjectLink").Text);
		}

		[Fact]
		public void SetNodeParamsRereadsStoredParams()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeDescription(LA, "desc");
			m_Plugin.SetNodeText(LA, "B");
			m_Plugin.SetNodeParams(LA);
			Assert.Equal("A", m_Plugin.GetNodeText(LA));
		}

		[Fact]
		public void NodeObjectIsSetAndSaved()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeObject(LA, "f.txt", ".txt", "/tmp/f.txt");
			string LName, LType, LLink;
			Assert.True(m_Plugin.GetNodeObject(LA, out LName, out LType, out LLink));
			Assert.Equal("/tmp/f.txt", LLink);
			Assert.Contains("<NodeObjectLink>/tmp/f.txt</NodeObjectLink>", m_Plugin.GetNodeDataExtended(LA));
		}

		[Fact]
		public void TypeNamesAreKept()
		{
			m_Plugin.AddNodeTypeName("Документ");
			Assert.Equal(new[] { "Документ" }, Field<List<string>>(m_MindMap, "m_NodeTypeNames"));
		}

		[Fact]
		public void PanelEditsAreSavedOnClose()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			TreeGXHostControl LControl = GetControl(LA);
			Control LExpand = Field<Control>(LControl, "btnExpand");
			Call(LExpand, "OnClick", EventArgs.Empty);
			Assert.True(LControl.GetExpandedNodeControl());
			Field<TextBox>(LControl, "NodeCaptionEdit").Text = "Title";
			Field<RichTextBox>(LControl, "rtbDescription").Text = "Text";
			Call(LExpand, "OnClick", EventArgs.Empty);
			Assert.False(LControl.GetExpandedNodeControl());
			Assert.Contains("<title>Title</title>", m_Plugin.GetNodeDataExtended(LA));
			Assert.Contains("<description>Text</description>", m_Plugin.GetNodeDataExtended(LA));
		}

		[Fact]
		public void ObjectLinkAsksHostThenOpens()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			LinkLabel LLink = Field<LinkLabel>(GetControl(LA), "llObjectLink");
			m_Sink.ObjectAnswer = new[] { "f.txt", ".txt", "/tmp/f.txt" };
			Call(LLink, "OnClick", EventArgs.Empty);
			Assert.Contains("NodeObjectChange(" + LA + ")", m_Sink.Calls);
			Assert.Equal("f.txt", LLink.Text);
			Call(LLink, "OnClick", EventArgs.Empty);
			Call(Field<Control>(GetControl(LA), "btnNodeImage"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			string LOpen = "NodeObjectOpen(" + LA + ",f.txt,.txt,/tmp/f.txt)";
			Assert.Equal(2, m_Sink.Calls.FindAll(LCall => LCall == LOpen).Count);
		}
	}
}
