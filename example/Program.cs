/*
 * Builds a window that hosts the map control and wires the map to a sink that prints every
 * callback to the console. Main creates the form, docks the map in it and gives the map a HostSink
 * bound to the same form. It then fills the map through the plugin interface before starting the
 * message loop. Most sink methods only log their arguments. The few that must answer return fixed
 * values or ask the user, which shows which callbacks expect a reply.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TreeGXPlugins;

namespace Example
{
	// Часть хоста: окно с картой и приемник событий, который печатает каждый вызов в консоль
	class HostSink : ImyInterfaceEvents
	{
		/// <summary>
		/// Owner window for the file dialog, and the source of the screen rectangle reported by
		/// GetViewRectangle.
		/// </summary>
		private Form m_Form;

		public HostSink(Form AForm)
		{
			m_Form = AForm;
		}

		/// <summary>
		/// Prints the name and the arguments joined by commas. For example, Log("MouseWheel", 10,
		/// 20, -120) prints MouseWheel(10, 20, -120), and a call with no arguments prints
		/// SizeChanged().
		/// </summary>
		private void Log(string AName, params object[] AArgs)
		{
			Console.WriteLine(AName + "(" + String.Join(", ", AArgs) + ")");
		}

		public void ShowHint(string Aindex, string AName, string AData) { Log("ShowHint", Aindex, AName, AData); }
		public void HideHint(string Aindex, string AName, string AData) { Log("HideHint", Aindex, AName, AData); }
		public void NodeDblClick(string Aindex, string AName, string AData) { Log("NodeDblClick", Aindex, AName, AData); }
		public void NodeSelected(string Aindex, string AName, string AData) { Log("NodeSelected", Aindex, AName, AData); }
		public void NodeMouseUp(Int32 AX, Int32 AY, Int32 AButton, string AIndex, string AText, string AData) { Log("NodeMouseUp", AX, AY, AButton, AIndex, AText, AData); }
		public void MouseUp(Int32 AX, Int32 AY, Int32 AButton) { Log("MouseUp", AX, AY, AButton); }
		public void EventKeyDown(Int32 AKeyCode, bool AAlt, bool AShift, bool AControl) { Log("EventKeyDown", AKeyCode, AAlt, AShift, AControl); }
		public void SizeChanged() { Log("SizeChanged"); }
		public void MouseWheel(Int32 AX, Int32 AY, Int32 ADelta) { Log("MouseWheel", AX, AY, ADelta); }
		public void MouseDown(string AIndex, Int32 AX, Int32 AY, Int32 AButton) { Log("MouseDown", AIndex, AX, AY, AButton); }
		public void MouseMove(string AIndex, Int32 AX, Int32 AY, Int32 AButton) { Log("MouseMove", AIndex, AX, AY, AButton); }
		public void NodeObjectOpen(string AIndex, string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink) { Log("NodeObjectOpen", AIndex, ANodeObjectName, ANodeObjectType, ANodeObjectLink); }
		public void NodeDataChanged(string AIndex) { Log("NodeDataChanged", AIndex); }
		public void DropObject(string AObjectType, string AObject) { Log("DropObject", AObjectType, AObject); }
		public void OnPrintInPreview(bool ACancel) { Log("OnPrintInPreview", ACancel); }
		public void ClientSizeChanged(Int32 AClientWidth, Int32 AClientHeight, Int32 AWidth, Int32 AHeight) { Log("ClientSizeChanged", AClientWidth, AClientHeight, AWidth, AHeight); }
		public void StopPaint(string AForceName) { Log("StopPaint", AForceName); }
		public void StartPaint(string AForceName) { Log("StartPaint", AForceName); }
		public void OnSetFocusOnNode(string AIndex) { Log("OnSetFocusOnNode", AIndex); }
		public void NodeExpandChanged(string AIndex, bool AExpanded) { Log("NodeExpandChanged", AIndex, AExpanded); }

		public bool NodeDrop(string AIndex, string ANewParentNode, string AOldParentNode)
		{
			Log("NodeDrop", AIndex, ANewParentNode, AOldParentNode);
			// Approving every drop lets the map move the dragged node under its new parent;
			// returning false would leave the tree unchanged.
			return true;
		}

		public Int32 QueryContinueDrag(int AKeyState)
		{
			Log("QueryContinueDrag", AKeyState);
			// Answers Drop once the left button is released and Continue otherwise, ignoring
			// AKeyState; the map casts this number back to DragAction.
			return (int)((Control.MouseButtons & MouseButtons.Left) == 0 ? DragAction.Drop : DragAction.Continue);
		}

		public bool NodeObjectChange(string AIndex, out string ANodeObjectName, out string ANodeObjectType, out string ANodeObjectLink)
		{
			Log("NodeObjectChange", AIndex);
			// Out parameters must be assigned on every path, so they start empty and stay empty
			// when the dialog is cancelled.
			ANodeObjectName = ANodeObjectType = ANodeObjectLink = "";
			using (OpenFileDialog LDialog = new OpenFileDialog())
			{
				if (LDialog.ShowDialog(m_Form) != DialogResult.OK)
					return false;
				// For a chosen file report.pdf the name is report.pdf, the type is .pdf and the
				// link is the full path.
				ANodeObjectName = Path.GetFileName(LDialog.FileName);
				ANodeObjectType = Path.GetExtension(LDialog.FileName);
				ANodeObjectLink = LDialog.FileName;
				return true;
			}
		}

		public bool GetNodeImage(string AIndex, string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink, out Int32 AhImage, out bool blTransparent, out bool blIcon)
		{
			// Returns false with zeroed outputs, so this host supplies no image of its own for any
			// node.
			AhImage = 0;
			blTransparent = blIcon = false;
			return false;
		}

		public bool GetViewRectangle(out Int32 ALeft, out Int32 ATop, out Int32 AWidth, out Int32 AHeight)
		{
			// Client area in screen coordinates, so the rectangle excludes the form's border and
			// title bar.
			Rectangle LView = m_Form.RectangleToScreen(m_Form.ClientRectangle);
			ALeft = LView.Left;
			ATop = LView.Top;
			AWidth = LView.Width;
			AHeight = LView.Height;
			return true;
		}
	}

	static class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for the file dialog and for drag and
		/// drop.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Form LForm = new Form();
			LForm.Text = "TreeGXPlugins";
			LForm.ClientSize = new Size(640, 480);
			MindMap LMindMap = new MindMap();
			LMindMap.Dock = DockStyle.Fill;
			LForm.Controls.Add(LMindMap);

			// The map is driven only through its plugin interface, as an external host would drive
			// it.
			IInterfaceThatHasEvents LPlugin = LMindMap;
			// Set first so every later callback has a receiver; the map checks for a missing sink
			// before each call.
			LPlugin.SetEventSink(new HostSink(LForm));
			LPlugin.SetRootText("Проект");
			// An empty parent index means the root; the returned index is kept so children can be
			// attached below this node.
			string LPlan = LPlugin.AddNode("", "План", "plan");
			LPlugin.SetNodeDescription(LPlan, "Сроки и этапы работ");
			LPlugin.AddNode(LPlan, "Этап 1", "stage1");
			LPlugin.AddNode(LPlan, "Этап 2", "stage2");
			LPlugin.AddNode("", "Команда", "team");
			Application.Run(LForm);
		}
	}
}
