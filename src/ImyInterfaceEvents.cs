/*
 * Declares the callbacks raised on the sink passed to IInterfaceThatHasEvents.SetEventSink,
 * covering hints, clicks, selection, mouse and key input, drag and drop, node object changes,
 * sizing, painting and expansion. Nodes are again identified by strings, often with their text and
 * data passed alongside.
 */
using System;
using RemObjects.Hydra;

namespace TreeGXPlugins {
	/// <summary>
	/// This GUID identifies the sink interface across the interop boundary and must stay fixed for
	/// both sides to bind.
	/// </summary>
	[System.Runtime.InteropServices.Guid("2227e41c-dc30-4b1e-8482-80430c0199bf")]
	public interface ImyInterfaceEvents : RemObjects.Hydra.CrossPlatform.IHYCrossPlatformInterface {
		void ShowHint(string Aindex, string AName, string AData);
		void HideHint(string Aindex, string AName, string AData);
		void NodeDblClick(string Aindex, string AName, string AData);
		void NodeSelected(string Aindex, string AName, string AData);
		void NodeMouseUp(Int32 AX, Int32 AY, Int32 AButton, string AIndex, string AText, string AData);
		void MouseUp(Int32 AX, Int32 AY, Int32 AButton);
		void EventKeyDown(Int32 AKeyCode, bool AAlt, bool AShift, bool AControl);
		/// <summary>
		/// Not every member is a plain notification: NodeDrop, QueryContinueDrag, NodeObjectChange,
		/// GetNodeImage and GetViewRectangle return values or fill out parameters, so the sink's
		/// answers flow back to the caller.
		/// </summary>
		bool NodeDrop(string AIndex, string ANewParentNode, string AOldParentNode);
		void SizeChanged();
		void MouseWheel(Int32 AX, Int32 AY, Int32 ADelta);
		void MouseDown(string AIndex, Int32 AX, Int32 AY, Int32 AButton);
		void MouseMove(string AIndex, Int32 AX, Int32 AY, Int32 AButton);
		Int32 QueryContinueDrag(int AKeyState);
		bool NodeObjectChange(string AIndex, out string ANodeObjectName, out string ANodeObjectType, out string ANodeObjectLink);
		void NodeObjectOpen(string AIndex, string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink);
		bool GetNodeImage(string AIndex, string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink, out Int32 AhImage, out bool blTransparent, out bool blIcon);
		bool GetViewRectangle(out Int32 ALeft, out Int32 ATop, out Int32 AWidth, out Int32 AHeight);
		void NodeDataChanged(string AIndex);
		void DropObject(string AObjectType, string AObject);
		void OnPrintInPreview(bool ACancel);
		void ClientSizeChanged(Int32 AClientWidth, Int32 AClientHeight, Int32 AWidth, Int32 AHeight);
		void StopPaint(string AForceName);
		void StartPaint(string AForceName);
		void OnSetFocusOnNode(string AIndex);
		void NodeExpandChanged(string AIndex, bool AExpanded);
	}
}
