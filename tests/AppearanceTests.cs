/*
 * Checks that the plugin's colour, font, connector and node-image setters reach the TreeGX map,
 * its shared node styles and each node's control. Colours go in as integers and are compared
 * through ToArgb with the named colours the asserts expect. Node images are fed as PNG bytes
 * through a COM stream that hands them out in small chunks, so reading has to repeat Read until it
 * reports zero bytes. Image indexes are then checked against the list after adding, deleting and
 * clearing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using DevComponents.Tree;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// Цвета, шрифты, соединительные линии и картинки узлов
	public class AppearanceTests : MindMapTestBase
	{
		/// <summary>
		/// The integers are in BGR order with red in the low byte: 0x0000FF must come out as
		/// Color.Red and 0xFF0000 as Color.Blue. Full green 0x00FF00 is Color.Lime, because
		/// Color.Green is only 0x008000.
		/// </summary>
		const int RED = 0x0000FF;
		const int GREEN = 0x00FF00;
		const int BLUE = 0xFF0000;

		// COM-поток поверх MemoryStream, отдает данные кусками, как его передает хост
		private class ComStream : IStream
		{
			private MemoryStream m_Stream;

			public ComStream(byte[] AData)
			{
				m_Stream = new MemoryStream(AData);
			}

			/// <summary>
			/// Each call gives at most 100 bytes, whatever cb asks for. A caller asking for 4096
			/// gets 100, and it gets 0 once the data is used up.
			/// </summary>
			public void Read(byte[] pv, int cb, IntPtr pcbRead)
			{
				Marshal.WriteInt32(pcbRead, m_Stream.Read(pv, 0, Math.Min(cb, 100)));
			}

			/// <summary>
			/// Clone, CopyTo, Seek, Stat and Write throw, and the rest do nothing. An image load
			/// that seeks or asks for the stream size therefore fails these tests, and only a
			/// sequential Read loop passes.
			/// </summary>
			public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
			public void Commit(int grfCommitFlags) { }
			public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
			public void LockRegion(long libOffset, long cb, int dwLockType) { }
			public void Revert() { }
			public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
			public void SetSize(long libNewSize) { }
			public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) { throw new NotSupportedException(); }
			public void UnlockRegion(long libOffset, long cb, int dwLockType) { }
			public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Saves a blank ASize-square bitmap as PNG and returns the index AddNodeImageFromStream
		/// reports. NodeImagesFromStream expects 0 and then 1, so each image is added at the end of
		/// the list.
		/// </summary>
		private int AddImage(int ASize)
		{
			MemoryStream LPng = new MemoryStream();
			new Bitmap(ASize, ASize).Save(LPng, ImageFormat.Png);
			return m_Plugin.AddNodeImageFromStream(new ComStream(LPng.ToArray()));
		}

		[Fact]
		public void BackColorsReachMapNodeAndControl()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetBackColor(RED);
			m_Plugin.SetNodeBackColor(LA, GREEN);
			m_Plugin.SetNodeBackColor2(LA, BLUE);
			Assert.Equal(Color.Red.ToArgb(), m_MindMap.GetTreeGX().BackColor.ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), Field<Panel>(GetControl(LA), "panelCaption").BackColor.ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), GetNode(LA).Style.BackColor2.ToArgb());
		}

		[Fact]
		public void NodeFontSetsStyleAndControlFont()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SetNodeFont(LA, "Verdana", 12, (int)FontStyle.Bold, BLUE);
			Assert.True(GetNode(LA).Style.Font.Bold);
			Assert.Equal(Color.Blue.ToArgb(), GetNode(LA).Style.TextColor.ToArgb());
			Assert.Equal(12, Field<Label>(GetControl(LA), "NodeCaption").Font.Size);
		}

		[Fact]
		public void SelectedAndHoverStyles()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.SelectNode(LA);
			m_Plugin.SetSelectedNodeColor(RED);
			m_Plugin.SetSelectedNodeFont("Verdana", 10, (int)FontStyle.Italic, GREEN);
			m_Plugin.SetMouseHoverNodeColor(BLUE);
			m_Plugin.SetMouseHoverNodeFont("Verdana", 9, (int)FontStyle.Underline, RED);
			TreeGX LTree = m_MindMap.GetTreeGX();
			Assert.Equal(Color.Red.ToArgb(), Field<Panel>(GetControl(LA), "panelCaption").BackColor.ToArgb());
			Assert.True(LTree.NodeStyleSelected.Font.Italic);
			Assert.Equal(Color.Lime.ToArgb(), LTree.NodeStyleSelected.TextColor.ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), LTree.NodeStyleMouseOver.BackColor.ToArgb());
			Assert.True(LTree.NodeStyleMouseOver.Font.Underline);
		}

		[Fact]
		public void ConnectorColors()
		{
			m_Plugin.SetNodeConnectorColor(RED);
			m_Plugin.SetSelectedConnectorColor(GREEN);
			Assert.Equal(Color.Red.ToArgb(), m_MindMap.GetTreeGX().NodesConnector.LineColor.ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), m_MindMap.GetTreeGX().SelectedPathConnector.LineColor.ToArgb());
		}

		[Fact]
		public void UpdateNodeControlStyleRestylesControl()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			GetNode(LA).Style.BackColor = Color.Yellow;
			m_Plugin.UpdateNodeControlStyle(LA);
			Assert.Equal(Color.Yellow, Field<Panel>(GetControl(LA), "panelCaption").BackColor);
		}

		[Fact]
		public void HintFont()
		{
			m_Plugin.SetHintFont("Verdana", 11, (int)FontStyle.Bold, RED);
			Assert.True(m_MindMap.HintCtrl.Font.Bold);
			Assert.Equal(Color.Red.ToArgb(), m_MindMap.HintCtrl.ForeColor.ToArgb());
		}

		[Fact]
		public void NodeImagesFromStream()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			int LWidth = GetNode(LA).Bounds.Width;
			Assert.Equal(0, AddImage(16));
			Assert.Equal(1, AddImage(32));
			Assert.True(m_Plugin.SetNodeImageIndex(LA, 1));
			Assert.False(m_Plugin.SetNodeImageIndex(LA, 2));
			Assert.True(GetNode(LA).Bounds.Width > LWidth);
			m_Plugin.DeleteNodeImage(0);
			Assert.False(m_Plugin.SetNodeImageIndex(LA, 1));
			m_Plugin.ClearNodeImages();
			Assert.False(m_Plugin.SetNodeImageIndex(LA, 0));
		}
	}
}
