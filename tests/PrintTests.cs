using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace TreeGXPlugins.Tests
{
	// Печать карты на принтер по умолчанию (cups-pdf кладет страницы в $HOME/PDF)
	public class PrintTests : MindMapTestBase
	{
		private string m_Folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

		public PrintTests()
		{
			string LA = m_Plugin.AddNode("", "A", "a");
			m_Plugin.AddNode(LA, "B", "b");
			m_Plugin.AddNode("", "C", "c");
			ShowInForm();
		}

		private string[] PdfFiles()
		{
			return Directory.Exists(m_Folder) ? Directory.GetFiles(m_Folder, "*.pdf") : new string[0];
		}

		// печатает и ждет новый PDF; возвращает число страниц в нем
		private int PrintPages(bool APrintAll, int AScale, string APages)
		{
			string[] LBefore = PdfFiles();
			m_Plugin.SetPrintParams(APrintAll, AScale, APages, true);
			m_Plugin.Print();
			for (int i = 0; i < 600; i++)
			{
				string[] LNew = PdfFiles().Except(LBefore).ToArray();
				if (LNew.Length > 0)
				{
					Thread.Sleep(500);
					Assert.Single(LNew);
					string LText = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(LNew[0]));
					return Regex.Matches(LText, @"/Type\s*/Page[^s]").Count;
				}
				Thread.Sleep(100);
			}
			return 0;
		}

		private int Ceiling(int AValue, int ADivisor)
		{
			return (AValue + ADivisor - 1) / ADivisor;
		}

		[Fact]
		public void ScaleGivesThePagesItImplies()
		{
			PageSettings LPage = new PrinterSettings().DefaultPageSettings;
			int LColumns = Ceiling(m_Plugin.GetDisplayWidth() * 1000 / 100, LPage.PaperSize.Width - LPage.Margins.Left - LPage.Margins.Right);
			int LRows = Ceiling(m_Plugin.GetDisplayHeight() * 1000 / 100, LPage.PaperSize.Height - LPage.Margins.Top - LPage.Margins.Bottom);
			Assert.True(LColumns * LRows > 2);
			Assert.Equal(LColumns * LRows, PrintPages(true, 1000, ""));
			Assert.Equal(1, PrintPages(true, 100, "2"));
		}

		[Fact]
		public void PageListPrintsOnlyThosePages()
		{
			Assert.Equal(3, PrintPages(false, 1000, "1,3-4"));
		}

		[Fact]
		public void ListNamingNoPagePrintsNothing()
		{
			string[] LBefore = PdfFiles();
			m_Plugin.SetPrintParams(false, 100, "5-9", false);
			m_Plugin.Print();
			Assert.Equal(1, PrintPages(false, 100, "1"));
			Assert.Equal(LBefore.Length + 1, PdfFiles().Length);
		}
	}
}
