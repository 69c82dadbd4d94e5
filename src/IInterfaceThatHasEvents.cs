/*
 * Declares the calls through which a tree control is driven across a Hydra cross-platform
 * interface. They cover building, finding and deleting nodes, and reading or setting each node's
 * text, data, colours, fonts, images, expansion and visibility, plus zoom, layout flow and
 * printing. Nodes and parents are named by strings rather than object references, so arguments
 * stay strings, numbers, booleans and one COM stream. SetEventSink links the reverse direction by
 * handing over an ImyInterfaceEvents object that receives callbacks.
 */
using System;
using RemObjects.Hydra;

namespace TreeGXPlugins {
	/// <summary>
	/// The fixed GUID is the identity by which this interface is matched across the interop
	/// boundary; changing it stops callers built against the old value from binding to it.
	/// </summary>
	[System.Runtime.InteropServices.Guid("be177c76-b8b0-47ce-b268-1be1a3006866")]
	public interface IInterfaceThatHasEvents : RemObjects.Hydra.CrossPlatform.IHYCrossPlatformInterface {
		void ClearTree();
		void SetRootText(string text);
		string AddNode(string Parent, string text, string data);
		/// <summary>
		/// The sink passed here is typed as ImyInterfaceEvents, so whatever object is supplied must
		/// implement every callback declared in that interface.
		/// </summary>
		void SetEventSink(ImyInterfaceEvents Sink);
		void RefreshTree();
		void SetBackColor(Int32 ABackColor);
		Int32 GetNodeCount(string AParentIndex);
		Int32 GetVisibleNodeCount(string AParentIndex);
		string GetNodeData(string AIndex);
		void SetNodeData(string AIndex, string AData);
		void SetNodeVisible(string AIndex, bool AVisible);
		string GetSelected();
		void SetNodeBackColor(string AIndex, Int32 AColor);
		void SetNodeBackColor2(string AIndex, Int32 AColor);
		string GetChildUniqueIndex(string AIndex, Int32 ANum);
		/// <summary>
		/// Bitmap handles, like colours throughout this interface, are passed as plain Int32
		/// values; the stream overload below takes image data through a COM IStream instead of a
		/// handle.
		/// </summary>
		Int32 AddNodeImage(Int32 AhBitmap, bool Transparent);
		Int32 AddNodeImageFromStream(System.Runtime.InteropServices.ComTypes.IStream AStream);
		void DeleteNodeImage(Int32 ABitmapIndex);
		void ClearNodeImages();
		bool SetNodeImageIndex(string AIndex, Int32 ABitmapIndex);
		void SetNodeFont(string AIndex, string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor);
		string GetParentNode(string AIndex);
		void DeleteNode(string AIndex);
		bool GetNodeExpanded(string AIndex);
		void SetNodeExpanded(string AIndex, bool AExpanded);
		void SetAllNodeExpanded(string AIndex, bool AExpanded);
		bool GetAtLeastChildNodeExpanded(string AIndex);
		void SetFirstLevelNodeExpanded(string AIndex, bool AExpanded);
		void SetSelectedNodeColor(Int32 AColor);
		void SetMouseHoverNodeColor(Int32 AColor);
		void SetSelectedNodeFont(string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor);
		void SetMouseHoverNodeFont(string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor);
		void SetNodeConnectorColor(Int32 AColor);
		void SetSelectedConnectorColor(Int32 AColor);
		string GetIndexNodeByData(string AData);
		string GetIndexNodeByExtendedData(string AExtendedData);
		void SelectNode(string AIndex);
		bool GetFocused();
		Int32 GetHWND();
		void SetNodeText(string AIndex, string ANewText);
		Int32 GetDisplayWidth();
		Int32 GetDisplayHeight();
		string GetInfo();
		/// <summary>
		/// Results with several parts come back through out parameters rather than a returned
		/// structure, keeping every argument a simple type.
		/// </summary>
		void GetNodeRect(string AIndex, out Int32 ALeft, out Int32 ATop, out Int32 ARight, out Int32 ABottom);
		void SetNodeParams(string ANodeIndex);
		void AddNodeTypeName(string ANodeTypeName);
		bool GetNodeObject(string AIndex, out string ANodeObjectName, out string ANodeObjectType, out string ANodeObjectLink);
		void UpdateNodeControlStyle(string AIndex);
		string GetNodeText(string AIndex);
		void BeginUpdate();
		void EndUpdate();
		void GetOuterNodePos(out Int32 ALeft, out Int32 ATop, out Int32 ARight, out Int32 ABottom);
		string GetNodeDataExtended(string AIndex);
		void SetNodeDataExtended(string AIndex, string DataExtended);
		void SetZoom(float AZoom);
		float GetZoom();
		void SetNodeObject(string AIndex, string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink);
		void SetNodeDescription(string AIndex, string ADescription);
		void SetHintFont(string AFontName, float AFontSize, Int32 AFontStyle, Int32 ATextColor);
		void SetMapLayoutFlow(Int32 AMode);
		Int32 GetMapLayoutFlow();
		void Print();
		void PrintTreeGXPreview();
		void SetPrintParams(bool APrintAll, Int32 AScale, string APages, bool APageIndeces);
		void ShowSetupPageSettings();
	}
}
