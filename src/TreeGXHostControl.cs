/*
 * Shows one mind-map tree node as a WinForms control: a caption row with an optional object icon,
 * a shortened label or an edit box, and an expand button, plus a panel (hidden until expanded)
 * holding an object link and a rich-text description. The node's data round-trips as an XML
 * fragment in its DataKeyString: UpdateControlNodeParams parses it into the controls and the
 * m_NodeObject fields, and SaveNodeParams writes it back. ResizeControl lays everything out from
 * the expanded flag, the loaded icon and m_Zoom; SetExpandNodeControl, UpdateNodeIcon and
 * UpdateScale end by calling it. Mouse, key and click events go to the owning MindMap and, when it
 * has one, to its fEventSink, which supplies icons, lets the user choose objects and opens linked
 * objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using DevComponents.Tree;
using TreeGXPlugins.Properties;

namespace TreeGXPlugins
{
	public partial class TreeGXHostControl : UserControl
	{
			
		/// <summary>
		/// Placeholder shown in the link label when no object name is set; llObjectLink_Click
		/// compares the label against it to choose between assigning an object and opening one.
		/// </summary>
		const string STR_OBJECTNOTSET_NAME = "[установить]";
		/// <summary>
		/// Base caption length in characters; SetNodeCaption multiplies it by m_Zoom before
		/// shortening.
		/// </summary>
		const int STR_MAXNODECAPTIONSIZE = 30;
		/// <summary>
		/// Expanded panel width is max(MINWIDTH_MAINPANEL, (int)(MAXWIDTH_MAINPANEL * m_Zoom)), so
		/// it never drops below 150 pixels.
		/// </summary>
		const int MAXWIDTH_MAINPANEL = 300;
		const int MINWIDTH_MAINPANEL = 150;
		/// <summary>
		/// Upper bound for the whole expanded panel: group box, rich edit and margins together.
		/// </summary>
		const int MAXHEIGHT_MAINPANEL= 100;
		/// <summary>
		/// The rich edit height is max(25, (int)(90 * m_Zoom)) before the panel cap is applied.
		/// </summary>
		const int MINHEIGHT_RICHEDIT = 25;
		const int MAXHEIGHT_RICHEDIT = 90;
		const float PANELCAPTION_HEIGHT = 23;
		
		// коды кнопок мыши, передаваемые обработчику событий
		const int MOUSEBTN_LEFT = 1;
		const int MOUSEBTN_RIGHT = 2;
		const int MOUSEBTN_MIDDLE = 16;
		
		// Содержит всю информацию для работы нас из динамической генерации UI
        // минимальная проверка, проверять, что б это была запись для которой нужна эта компонента
		public MindMap m_MindMap;
		public Node m_Node;
		/// <summary>
		/// True while panelMain is shown; ResizeControl and btnExpand_Click branch on it.
		/// </summary>
		private bool m_MainPanelExpanded;
		/// <summary>
		/// One document reused for each parse of the node's DataKeyString.
		/// </summary>
		private XmlDocument m_Doc;
		/// <summary>
		/// Object fields are written into the node XML; the setters and the parser replace null
		/// with "".
		/// </summary>
		public String m_NodeObjectName;
		public String m_NodeObjectType;   
		public String m_NodeObjectLink;
		public bool m_HintShowed;
		
		bool DoDrag;
		/// <summary>
		/// Scale factor (1 by default) used for the caption length, font size, panel sizes and node
		/// padding.
		/// </summary>
		float m_Zoom;
		
		public TreeGXHostControl(MindMap AMindMap, Node ANode)
		{  
			// спрячем всю клиентскую часть
			InitializeComponent();
			// Must be set before UpdateControlNodeParams, because that call ends in ResizeControl,
			// which reads the zoom.
			m_Zoom = 1f;
			panelMain.Visible = false;
			m_MainPanelExpanded = false;
			
			panelMain.Top = panelCaption.Bottom;
			
			// заполним ссылку на mindmap
			m_MindMap = AMindMap;
			
			// запомним ссылку на node
			m_Node = ANode;
			
			// инициализация внутренних переменных
			m_Doc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
			// stored data.
			m_Doc.XmlResolver = null;
			
			m_HintShowed = false;
			
			// заполним параметры ноды в gui
			UpdateControlNodeParams();
			
			// Forced because m_MainPanelExpanded is already false, so an unforced call would skip
			// the first collapsed layout and icon drawing.
			SetExpandNodeControl(false, true);
			UpdateControlNodeStyle();
			DoDrag = false;
		}

		// helper function, add or substract one color from another
		public Color GetShiftColor(Color AColor, int dR, int dG, int dB)
		{
			int r = AColor.R;
			int g = AColor.G;
			int b = AColor.B;

			// Each channel moves by its delta toward the other end of the range: with a delta of
			// 50, a channel of 200 becomes 150 and 30 becomes 80. With the deltas used here (at
			// most 100), results stay within 0..255.
			if (r > dR)
				r -= dR;
			else
				r += dR;
			if (g > dG)
				g -= dG;
			else
				g += dG;
			if (b > dB)
				b -= dB;
			else
				b += dB;

			return Color.FromArgb(r, g, b);
		}

		// При смене стиля узла будем сбрасывать у контролов цвет фона
		public void UpdateControlNodeStyle(bool AForceSelected = false, bool ASelected = false)
		{
			ElementStyle LStyle;
			// AForceSelected lets the caller impose a selection state instead of reading
			// m_Node.IsSelected.
			bool LSelected = m_Node.IsSelected;
			
			// Изменение цвета фона для указателя на выделенный узел
			if (AForceSelected)
				LSelected = ASelected;
				
			if (LSelected)
			{
				LStyle = m_MindMap.GetTreeGX().NodeStyleSelected;
			}
			else
			{
				LStyle = m_Node.Style;
			}
			
			// Every child control gets the style's background explicitly, so the caption row and
			// panel match the node fill when the style changes.
			NodeCaption.BackColor = LStyle.BackColor;
			panelCaption.BackColor = LStyle.BackColor;
			NodeCaptionEdit.BackColor = LStyle.BackColor;
			panelMain.BackColor = LStyle.BackColor;
			rtbDescription.BackColor = LStyle.BackColor;
			gbObject.BackColor = LStyle.BackColor;
			llObjectLink.BackColor = LStyle.BackColor;
			btnExpand.BackColor = LStyle.BackColor;
			
			float LFontSize = 8; // дефолтный
			// The font size comes from the NodeExtParams in the node Tag, default 8. It is blended
			// as (3*size + size*zoom)/4: size 8 at zoom 2 gives (24+16)/4 = 10, and at zoom 1
			// stays 8.
			if (m_Node.Tag != null)
				LFontSize = ((MindMap.NodeExtParams)(m_Node.Tag)).FontSize;
			// 3/4 от размера, происходит во время загрузки mindmap`a
			Font f = new Font(Font.Name, (LFontSize * 3 + LFontSize * m_Zoom) / 4f, FontStyle.Regular);
			
			NodeCaption.Font = f;
			panelCaption.Font = f;
			NodeCaptionEdit.Font = f;
			panelMain.Font = f;
			rtbDescription.Font = f;
			gbObject.Font = f;
			llObjectLink.Font = f;
			btnExpand.Font = f;
			
			// изменение стилей у кнопок
			SetCloudBtnStyle(btnObjectChange, LStyle.BackColor, false);
			// Called with ABorder false, so in the normal state a button's border equals the
			// background and it shows only when hovered or clicked.
			SetCloudBtnStyle(btnExpand, LStyle.BackColor, false);
			SetCloudBtnStyle(btnNodeImage, LStyle.BackColor, false);
		}
		
		/// <summary>
		/// Derives all button state colours from one background via GetShiftColor. For background
		/// (200,200,200) without border: the normal fill and border are the background, the hover
		/// fill and border are (150,150,150), and the clicked fill and border are (125,125,125).
		/// </summary>
		private void SetCloudBtnStyle(CloudToolkitN6.W7Button AButton, Color ABackColor, bool ABorder = true)
		{
			// цвет рамки для нормального состояния кнопки
			if (ABorder)
				AButton.Normal_BorderColor = GetShiftColor(ABackColor, 50, 50, 50);
			else
				AButton.Normal_BorderColor = ABackColor;
			// цвет заливки кнопки в нормальном состоянии
			AButton.Normal_FillColor1 = ABackColor; // цвет снизу, более темный
			AButton.Normal_FillColor2 = ABackColor;
			// цвет рамки для кнопки, когда мышька над ней
			if (ABorder)
				AButton.Hover_BorderColor = GetShiftColor(ABackColor, 100, 100, 100);
			else
				AButton.Hover_BorderColor = GetShiftColor(ABackColor, 50, 50, 50);
			// цвет заливки кнопки
			AButton.Hover_FillColor1 = GetShiftColor(ABackColor, 50, 50, 50);
			AButton.Hover_FillColor2 = GetShiftColor(ABackColor, 50, 50, 50);
			// цвет рамки для кнопки, когда кликнута
			if (ABorder)
				AButton.Clicked_BorderColor = GetShiftColor(ABackColor, 100, 100, 100);
			else
				AButton.Clicked_BorderColor = GetShiftColor(ABackColor, 75, 75, 75);
			// цвет заливки
			AButton.Clicked_FillColor1 = GetShiftColor(ABackColor, 75, 75, 75); // цвет сверху, более светлый
			AButton.Clicked_FillColor2 = GetShiftColor(ABackColor, 75, 75, 75);
		}

		/// <summary>
		/// Shows the caption shortened for the label, keeps the full text in the edit box and the
		/// node, and optionally relayouts; SaveNodeParams and UpdateScale rely on this.
		/// </summary>
		public void SetNodeCaption(string ACaption, bool ARefreshSize)
		{
			// размер заголовка получается слишком большим - если он длиннее STR_MAXNODECAPTIONSIZE, сокращаем и ставим '...' индикатор
			
			// подсчет максимальной длины строки нода
			int LMaxNodeCaptionSize = (int)(STR_MAXNODECAPTIONSIZE * m_Zoom);
			
			// The limit is (int)(30 * m_Zoom): at zoom 1.5 it is 45, so a 50-character caption
			// shows its first 45 characters plus "...". At zoom 0.5 the limit drops to 15.
			if (ACaption.Length > LMaxNodeCaptionSize)
			{
				NodeCaption.Text = ACaption.Substring(0, LMaxNodeCaptionSize) + "...";
			}
			else
			{
				NodeCaption.Text = ACaption;
			}
			
			if (!m_Node.Text.Equals(ACaption, StringComparison.Ordinal))
			    m_Node.Text = ACaption;
			
			// выставим еще текст редактируемого поля
			NodeCaptionEdit.Text = ACaption;
			// поменяем при необходимости размеры
			if (ARefreshSize)
				ResizeControl();
		}
		

		
		/// <summary>
		/// Sizes the control to its content. Collapsed, it is as wide as the auto-sized label plus
		/// icon and button; expanded, it takes the zoom-based panel width. It also rescales node
		/// padding and redraws the expand icon when the button size changes.
		/// </summary>
		public void ResizeControl()
		{
			// ресайзер контрола в соответствии с размером текста
			int LCord = 0;
			int LTemp;
			// сохраним старое положение кнопки свернуть
			Rectangle LOldExpandBounds = btnExpand.Bounds;
			
			// показывать и смещать лейбл с иконкой небходимо только тогда, когда иконка загружена
			if (btnNodeImage.Visible = btnNodeImage.Icon != null)
			{
				// The assignment above also sets the icon button's visibility; when shown, text
				// starts after it plus 4 pixels (a 13-pixel button gives 17).
				LCord = btnNodeImage.Width + 4;
			}
			if (m_MainPanelExpanded)
			{
				panelCaption.Height = NodeCaptionEdit.Height + 2;
				
				// At zoom 0.4, 300*0.4 = 120, so the 150-pixel minimum applies.
				panelMain.Width = Math.Max(MINWIDTH_MAINPANEL, (int)(MAXWIDTH_MAINPANEL * m_Zoom));
				
				LTemp = Math.Max(MINHEIGHT_RICHEDIT, (int)(MAXHEIGHT_RICHEDIT * m_Zoom));
				// At zoom 1 with the designer's 39-pixel group box: 90 + 39 + 8 = 137, capped to
				// 100.
				panelMain.Height = Math.Min(LTemp + gbObject.Height + 8, MAXHEIGHT_MAINPANEL);
				panelMain.Top = panelCaption.Bottom;
				this.Height = panelMain.Height + panelCaption.Height;
				
				panelCaption.Width = panelMain.Width;
				this.Width = panelCaption.Width;
				NodeCaptionEdit.Left = LCord;
				NodeCaptionEdit.Top = 1;
				
				// Square expand button, 1 pixel inside the caption row on the top and right.
				btnExpand.Height = LTemp = panelCaption.Height - 2;
				btnExpand.Width = LTemp;
				btnExpand.Top = 1;
				btnExpand.Left = panelCaption.Width - btnExpand.Width - 1;
				NodeCaptionEdit.Width = panelCaption.Width - 8 - btnExpand.Width - NodeCaptionEdit.Left;
				
				rtbDescription.Width = gbObject.Width;				
				// этому контролу нужно меньшие координаты нежели сауб панели??????????????????
				rtbDescription.Left = gbObject.Left;
				rtbDescription.Top = gbObject.Top + gbObject.Height + 2;
				// The description fills the rest of panelMain below the group box, with 2-pixel
				// gaps.
				rtbDescription.Height = panelMain.Height - rtbDescription.Top - 2;
			}
			else
			{
				// Collapsed: the icon button becomes a square as tall as the label.
				btnNodeImage.Height = LTemp = NodeCaption.Height;
				btnNodeImage.Width = LTemp; // делаем квадратную кнопку
				NodeCaption.Left = LCord;
				panelCaption.Height = NodeCaption.Height + 2;
				this.Height = panelCaption.Height;
				
				btnExpand.Height = LTemp = panelCaption.Height - 2;
				btnExpand.Width = LTemp;
				btnExpand.Top = 1;
				
				// For example, LCord 17, label 96 and button 13 give a width of 17+96+13+8 = 134.
				panelCaption.Width = LCord + NodeCaption.Width + btnExpand.Width + 8;
				this.Width = panelCaption.Width;
				
				btnExpand.Left = panelCaption.Width - btnExpand.Width - 1;
				NodeCaption.Top = 1;
			}
			
			// try to match padding to the zoom
			// because padding is in pixels but zoom is in size, we need some magic here
			m_Node.Style.PaddingBottom = (int)Math.Max(1, 4f * m_Zoom);
			// Padding is max(1, 4*zoom) truncated: zoom 0.2 gives 1, zoom 1.1 gives 4, zoom 2
			// gives 8. All four sides copy the bottom value.
			m_Node.Style.PaddingLeft = m_Node.Style.PaddingBottom;
			m_Node.Style.PaddingRight = m_Node.Style.PaddingBottom;
			m_Node.Style.PaddingTop = m_Node.Style.PaddingBottom;
			
			// при редактировании масштаба необходимо обновить иконку кнопки развернуть!
			if ((btnExpand.Width != LOldExpandBounds.Width)
			    | (btnExpand.Bounds.Height != LOldExpandBounds.Height))
			    RefreshBtnExpandIcon(m_MainPanelExpanded);
		}
		
		/// <summary>
		/// Replaces the button icon with a new bitmap of the button's own size and draws the
		/// collapse or expand image stretched into it; the previous icon is disposed. Sizes of 1
		/// pixel or less are skipped.
		/// </summary>
		public void RefreshBtnExpandIcon(bool AExpand)
		{
			Bitmap LIcon = null;
			if ((btnExpand.Width > 1) & (btnExpand.Height > 1))
            {
                // ресайзим нашу иконку за какую-либо безкрайнюю секунду!
                Image LOldIcon = btnExpand.Icon;
                btnExpand.Icon = new Bitmap(btnExpand.Width, btnExpand.Height);
                if (LOldIcon != null)
                    LOldIcon.Dispose();
                if (AExpand)
                    LIcon = Resources.btnCollapse;
                else
                    LIcon = Resources.btnExpand;
    			
    			// устанавливаем иконку для кнопки развычивания
                using (Graphics graphics = Graphics.FromImage(btnExpand.Icon))
                    graphics.DrawImage(LIcon, new Rectangle(0, 0, btnExpand.Width, btnExpand.Height));
            }
		}
		
		/// <summary>
		/// Switches between collapsed (label) and expanded (edit box plus panel). It acts only when
		/// the requested state differs from the current one, or when AForce is set.
		/// </summary>
		public void SetExpandNodeControl(bool AExpand, bool AForce = false)
		{
			if (!(AExpand == m_MainPanelExpanded)| AForce)
			{
				RefreshBtnExpandIcon(AExpand);
				
				if (AExpand)
				{
					// The resource image is assigned directly here; ResizeControl redraws a
					// button-sized copy only if the button's size changed.
					btnExpand.Icon = Resources.btnCollapse;
					panelMain.Visible = true;
					NodeCaption.Visible = false;
					NodeCaptionEdit.Visible = true;
				}
				else
				{
                    btnExpand.Icon = Resources.btnExpand;
					panelMain.Visible = false;
					NodeCaptionEdit.Visible = false;
					NodeCaption.Visible = true;
				}
					
				// The flag must be updated before ResizeControl, which chooses its layout from it.
				m_MainPanelExpanded = AExpand;
				ResizeControl();
			}
		}
		
		public bool GetExpandedNodeControl()
		{
			return m_MainPanelExpanded;
		}

		/// <summary>
		/// Toggles the panel with tree painting paused. When collapsing, the edited fields are
		/// first serialized into the node; then the node is selected, the tree relayouted and the
		/// sink told which node has focus.
		/// </summary>
		private void btnExpand_Click(object sender, EventArgs e)
		{
			// TreeGX при умении в своем коде рисовать подобные окна, должен сам 
			// делать этот стоп
			m_MindMap.StopPaint("");
			
			// The hint is hidden before the node changes size.
			m_MindMap.VisibleHint(false);
			// если есть рич-едит: регенерируем xml
			if (GetExpandedNodeControl())
			{
				// сбрасывать необходимо только полные данные ноды!
				// сократить расход памяти возможно - только по мере необходимости (память уже не такая проблема)
				if (SaveNodeParams())
					SetExpandNodeControl(!GetExpandedNodeControl(), false);
			}
			else
				SetExpandNodeControl(!GetExpandedNodeControl(), false);
			
			// Focus goes to the tree and this node becomes selected if it was not already.
			SelectHimSelf(true);
			
			// Искусственно приводим в актуальное состояние ноды потомков
			m_MindMap.RefreshTree();
			// The tree size must be recalculated because the control's height changed.
			m_MindMap.TreeSizeChanged();
			
			m_MindMap.StartPaint("");
			
			// The sink is optional throughout; every call into it is guarded by this null check.
			if (m_MindMap.fEventSink != null)
				m_MindMap.fEventSink.OnSetFocusOnNode(m_MindMap.GetUniqueIndexNode(m_Node));
		}

		/// <summary>
		/// Copies the edit box into the node text and serializes the title, the description and the
		/// three object fields into DataKeyString; UpdateControlNodeParams reads the same element
		/// names back.
		/// </summary>
		public bool SaveNodeParams()
		{
			m_Node.Text = NodeCaptionEdit.Text;
			
			XmlWriterSettings LXmlSettings = new XmlWriterSettings();
			LXmlSettings.Indent = true;
			LXmlSettings.IndentChars = "    ";
			LXmlSettings.NewLineChars = "\n";
			LXmlSettings.OmitXmlDeclaration = true;

			// сгенерируем XML файл с помощью wrtiter'a
			System.Text.StringBuilder LStringBuilder = new System.Text.StringBuilder();
			// The output is an indented fragment with no XML declaration, shaped like
			// <NodeParams><title>..</title><description>..</description><NodeObjectName>..</NodeObjectName>..</NodeParams>.
			XmlWriter LXmlWriter = XmlWriter.Create(LStringBuilder, LXmlSettings);

			LXmlWriter.WriteStartElement("NodeParams");

			LXmlWriter.WriteElementString("title", m_Node.Text);
			LXmlWriter.WriteElementString("description", rtbDescription.Text);
			
			LXmlWriter.WriteElementString("NodeObjectName", m_NodeObjectName);
			LXmlWriter.WriteElementString("NodeObjectType", m_NodeObjectType);
			LXmlWriter.WriteElementString("NodeObjectLink", m_NodeObjectLink);

			LXmlWriter.WriteEndElement();
			LXmlWriter.Flush(); // flush the writer

			// получим результат
			m_Node.DataKeyString = LStringBuilder.ToString();
			
			// Refreshes the shortened label without relayout; the caller decides whether to
			// resize.
			SetNodeCaption(m_Node.Text, false);

			// No path returns false, so btnExpand_Click's check always passes.
			return true;
		}

		// Управление контролами с отображением параметров ноды
		string GetXMLValue(XmlNode ANode, string ANodeName)
		{
			// Looks up the named child relative to ANode and returns its text; a missing element
			// yields "".
			XmlNode LNode = ANode.SelectSingleNode(ANodeName);
			String LS = "";

			if (LNode != null)
				if (LNode.InnerText != null)
					LS = LNode.InnerText;
			if (LS == null)
				LS = "";
			
			return LS;
		}

		/// <summary>
		/// Resets every field to its empty default before parsing, so a null or malformed
		/// DataKeyString leaves a blank node with the placeholder link. It ends by refreshing the
		/// object link and icon.
		/// </summary>
		public void UpdateControlNodeParams()
		{
			NodeCaption.Text = m_Node.Text;
			NodeCaptionEdit.Text = m_Node.Text;
			rtbDescription.Text = "";
			llObjectLink.Text = STR_OBJECTNOTSET_NAME;
				
			m_NodeObjectName = "";
			m_NodeObjectType = "";
			m_NodeObjectLink = "";
			
			// Parse errors are swallowed; the flag keeps the fields untouched if LoadXml throws.
			if (m_Node.DataKeyString != null)
			{
				bool LSuccessParsing = false;
				try
				{
					m_Doc.LoadXml(m_Node.DataKeyString);
					LSuccessParsing = true;
				}
				catch
				{
					LSuccessParsing = false;
				}
				
				if ((m_Doc.DocumentElement != null) & LSuccessParsing)
				{
					// SetNodeCaption also writes the title into m_Node.Text when they differ.
					SetNodeCaption(GetXMLValue(m_Doc.DocumentElement, "title"), false);
					rtbDescription.Text = GetXMLValue(m_Doc.DocumentElement, "description");
					
					m_NodeObjectName = GetXMLValue(m_Doc.DocumentElement, "NodeObjectName");
					m_NodeObjectType = GetXMLValue(m_Doc.DocumentElement, "NodeObjectType");
					m_NodeObjectLink = GetXMLValue(m_Doc.DocumentElement, "NodeObjectLink");
				}
			}
			UpdateNodeObject();
		}

		// БЛОК ИКОНКА, Установка данных об объекте ноды
		
		private void UpdateNodeIcon()
		{
			// Asks the sink for an image handle, which is an icon or a bitmap according to
			// LIsIcon; it is drawn inset into a bitmap sized to the button. When the sink
			// declines, the icon is cleared. Without a sink the icon is left as is, but layout
			// still runs.
			int LHandle = 0;
			bool LTransparencyFlag = false;
			bool LIsIcon = false;

			if (m_MindMap.fEventSink != null)
			{
				// Kept so it can be disposed after the new icon is in place.
				Image LOldIcon = btnNodeImage.Icon;
				if (m_MindMap.fEventSink.GetNodeImage(m_MindMap.GetUniqueIndexNode(m_Node), m_NodeObjectName, m_NodeObjectType, m_NodeObjectLink, out LHandle, out LTransparencyFlag, out LIsIcon))
				{
					try
					{
						if (LIsIcon)
						{
							Icon LNewImage = Icon.FromHandle((IntPtr)LHandle);
							// Drawn at (1,1) and 4 pixels smaller: a 16x16 button gets a 12x12
							// image.
							btnNodeImage.Icon = new Bitmap(btnNodeImage.Width, btnNodeImage.Height);
							// https://connect.microsoft.com/VisualStudio/feedback/details/544039/problems-with-transparent-icon-in-winform-application
							using (Graphics g = Graphics.FromImage(btnNodeImage.Icon))
								g.DrawIcon(LNewImage, new Rectangle(1, 1, btnNodeImage.Width - 4, btnNodeImage.Height - 4));
							LNewImage.Dispose();
						}
						else
						{
							Bitmap LNewImage = Image.FromHbitmap((IntPtr)LHandle);
							if (LTransparencyFlag)
								LNewImage.MakeTransparent();
							btnNodeImage.Icon = new Bitmap(btnNodeImage.Width, btnNodeImage.Height);
							// https://connect.microsoft.com/VisualStudio/feedback/details/544039/problems-with-transparent-icon-in-winform-application
							using (Graphics g = Graphics.FromImage(btnNodeImage.Icon))
								g.DrawImage(LNewImage, new Rectangle(1, 1, btnNodeImage.Width - 4, btnNodeImage.Height - 4));
							LNewImage.Dispose();
						}
						
						btnNodeImage.Invalidate();
					}
					catch
					{
						// Any failure while converting or drawing clears the icon and shows a
						// warning naming the node.
						btnNodeImage.Icon = null;
						MessageBox.Show("Ошибка при получении иконки элемента " + m_Node.Text, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
				else
				{
					btnNodeImage.Icon = null;
					btnNodeImage.Invalidate();
				}
				if (LOldIcon != null)
					LOldIcon.Dispose();
			}
			// запомним, отображен ли контрол и сместим LForTextEditBox для позиции текста
			ResizeControl();
		}


		/// <summary>
		/// Relayout on every resize of the control.
		/// </summary>
		private void TreeGXHostControl_Resize(object sender, EventArgs e)
		{
			ResizeControl();
		}

		private void cbObjectTypes_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		private void cbObjectTypes_SelectionChangeCommitted(object sender, EventArgs e)
		{

		}

		private void cbObjectTypes_SelectedValueChanged(object sender, EventArgs e)
		{

		}

		private void cbObjectTypes_TextUpdate(object sender, EventArgs e)
		{

		}

		private void cbObjectTypes_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = false;
		}

		private void TreeGXHostControl_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The sink chooses the object; the result updates the link and the icon but is not written
		/// into DataKeyString until SaveNodeParams runs.
		/// </summary>
		private void btnObjectChange_Click(object sender, EventArgs e)
		{
			if (m_MindMap.fEventSink != null)
			{
				String LObjectName, LObjectType, LObjectLink;
				
				if (m_MindMap.fEventSink.NodeObjectChange(m_MindMap.GetUniqueIndexNode(m_Node), out LObjectName, out LObjectType, out LObjectLink))
					SetNodeObjectInner(LObjectName, LObjectType, LObjectLink);
			}
		}

		// Обновление данных и прорисовка связи объекта
		private void SetNodeObjectInner(string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink)
		{
			// Null arguments become "", which UpdateNodeObject and the XML writer expect.
			if (ANodeObjectName == null)
				m_NodeObjectName = "";
			else
				m_NodeObjectName = ANodeObjectName;
			if (ANodeObjectType == null)
				m_NodeObjectType = "";
			else
				m_NodeObjectType = ANodeObjectType;
			if (ANodeObjectLink == null)
				m_NodeObjectLink = "";
			else
				m_NodeObjectLink = ANodeObjectLink;
			// обновим
			UpdateNodeObject();
		}

		private void UpdateNodeObject()
		{
			// An empty name shows the placeholder and hides the change button; the icon is then
			// refreshed, which also relayouts.
			if (m_NodeObjectName == null)
				m_NodeObjectName = "";
			if (m_NodeObjectName != "")
			{
				llObjectLink.Text = m_NodeObjectName;
				btnObjectChange.Visible = true;
			}
			else
			{
				llObjectLink.Text = STR_OBJECTNOTSET_NAME;
				btnObjectChange.Visible = false;
			}

			UpdateNodeIcon();
		}

		private void panelCaption_Resize(object sender, EventArgs e)
		{

		}

		private void panelCaption_Click(object sender, EventArgs e)
		{

		}


		// Для корректной работы необходимо обновлять hint при уходе с контрола!
		private void panelCaption_MouseEnter(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}

		// определяем координаты хинта
		// если не хватает места - рисуем не в полный рост хинта
		// https://forums.oracle.com/forums/thread.jspa?messageID=10140611
		// http://stackoverflow.com/questions/7838821/how-can-i-change-the-border-color-of-a-tooltip
		public bool ShowHint()
		{
			// Sets the hint text; only when the description is non-empty does it compute a
			// rectangle inside the mind map's visible area. It prefers the right of the mouse and
			// above the node, and flips when the other side has more room.
			int MindMapTop, MindMapLeft, MindMapWidth, MindMapHeight;
			int X = 0;
			int hintWidth = 0;
			int Y = 0;
			int hintHeight = 0;
			int hintRight, hintBottom;
			int hintWidthDelta, hintHeightDelta;

			// The text is set even when no rectangle is computed.
			m_MindMap.HintCtrl.SetHintText(m_Node.Text, rtbDescription.Text);

			if ((rtbDescription.Text != null) && (rtbDescription.Text != "")) 
			{
				if (m_MindMap.GetViewRectangle(out MindMapLeft, out MindMapTop, out MindMapWidth, out MindMapHeight))
				{
					// получим координаты видимой области
					Point MindMapViewRectangleMin = new Point(MindMapLeft, MindMapTop);
					Point MindMapViewRectangleMax = new Point(MindMapLeft + MindMapWidth, MindMapTop + MindMapHeight);
					MindMapViewRectangleMin = m_MindMap.PointToClient(MindMapViewRectangleMin);
					// Both view corners are converted from screen to mind-map client coordinates,
					// matching the mouse and node bounds.
					MindMapViewRectangleMax = m_MindMap.PointToClient(MindMapViewRectangleMax);
						
					// курсор мыши
					Point MousePos;
					bool topAlignment = false;
					bool rightAlignment = false;

					MousePos = m_MindMap.PointToClient(System.Windows.Forms.Control.MousePosition);

					// правая координата подсказки
					hintRight = MousePos.X + Math.Min(m_MindMap.MaxHintWidth(), m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Width);
					// левая координата подсказки
					X = MousePos.X - Math.Min(m_MindMap.MaxHintWidth(), m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Width);

					// верхняя надпись может быть внизу, зная только предполагаемый размер по максимальной ширине надписи
				    hintBottom = m_Node.Bounds.Bottom +
					             Math.Min(m_MindMap.MaxHintHeight(), m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Height) + 5; // нижняя координата подсказки
					Y = m_Node.Bounds.Top -
						Math.Min(m_MindMap.MaxHintHeight(), m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Height) - 5;  // верхняя координата подсказки

					// применим выравнивания для видимого экрана
					hintWidthDelta = MousePos.X - MindMapViewRectangleMin.X;
					hintHeightDelta = m_Node.Bounds.Top - MindMapViewRectangleMin.Y;
					// Example: mouse X 500, preferred width 200, view 0..600. hintRight 700 passes
					// the edge, and the room to the right (100) is less than the room to the left
					// (500), so the hint is right-aligned: X = 300 and hintRight = 500.
					if ((hintRight < MindMapViewRectangleMax.X) || (MindMapViewRectangleMax.X - MousePos.X > hintWidthDelta))
					{
						X = MousePos.X;
						if (hintRight >= MindMapViewRectangleMax.X)
						    hintRight = MindMapViewRectangleMax.X - 1;  
					}
					else
					{
						if (X <= MindMapViewRectangleMin.X)
							X = MindMapViewRectangleMin.X + 1;
						hintRight = MousePos.X;
						rightAlignment = true;
					}
					
					// Example: node top 50, bottom 70, hint height 80, view 0..400. Y = 50-80-5 =
					// -35 is outside, and the room above (50) is less than the room below (330),
					// so it goes below: Y = 75, hintBottom = 155.
					if ((Y > MindMapViewRectangleMin.Y) || (hintHeightDelta > MindMapViewRectangleMax.Y - m_Node.Bounds.Bottom))
					{
						if (Y <= MindMapViewRectangleMin.Y)
							Y = MindMapViewRectangleMin.Y + 1;
						hintBottom = m_Node.Bounds.Top - 5;
						topAlignment = true;
					}
					else
					{
						Y = m_Node.Bounds.Bottom + 5;
						if (hintBottom >= MindMapViewRectangleMax.Y)
						    hintBottom = MindMapViewRectangleMax.Y - 1;
					}

					// computing hint width & height
					hintWidth = Math.Min(hintRight - X, m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Width);
					// If the width was narrowed, the text is measured again at that width, since
					// wrapping makes it taller.
					int hintTextHeight = m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Height;
					if (hintWidth != m_MindMap.HintCtrl.GetPreferredTextSize(m_MindMap.MaxHintWidth()).Width)
					{
						// need to recalculate the height of the text, to show all the text
						hintTextHeight = m_MindMap.HintCtrl.GetPreferredTextSize(hintWidth).Height;
					}
					// The height is limited by the text, by MaxHintHeight and by the space between
					// Y and hintBottom.
					hintHeight = Math.Min(Math.Min(hintTextHeight, m_MindMap.MaxHintHeight()), hintBottom - Y);

					// if there is free space, try to adjust hint position once more
					if (hintHeight != hintBottom - Y)
					{
						// top alignment
						if (topAlignment)
							Y = Math.Max(Y + (hintBottom - Y) - hintHeight, MindMapViewRectangleMin.Y + 1);
					}
					// A right-aligned hint narrower than its slot is shifted right so it still
					// ends at the mouse.
					if (hintWidth != hintRight - X)
					{
						// right alignment
						if (rightAlignment)
							X += hintRight - X - hintWidth;
						else
							X -= hintRight - X - hintWidth;
					}
					m_MindMap.HintCtrl.SetBorderColor(m_Node.Style.TextColor);
					m_MindMap.HintCtrl.SetAndSaveHintRectangle(X, Y, hintWidth, hintHeight);
				}
				// Returns true whenever the description is non-empty, even if the view rectangle
				// could not be obtained.
				return true;
			}
			else
				return false;
		}
		
		// Для корректной работы необходимо обновлять hint при уходе с контрола!
		private void panelCaption_MouseLeave(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}
		
		private void TreeGXHostControl_MouseEnter(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}

		private void gbObject_MouseHover(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}

		private void TreeGXHostControl_MouseLeave(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}

		private void llObjectLink_Click(object sender, EventArgs e)
		{
			// With no object set, the link acts like the change button; otherwise the sink opens
			// the linked object.
			if (llObjectLink.Text.Equals(STR_OBJECTNOTSET_NAME))
			{
				// при не назначенной ссылке - открывает диалог назначения ссылки (хм? работает?)
				btnObjectChange_Click(sender, e);
			}
			else
			{
				// открыть связанный файл
				if (m_MindMap.fEventSink != null)
					m_MindMap.fEventSink.NodeObjectOpen(m_MindMap.GetUniqueIndexNode(m_Node), m_NodeObjectName, m_NodeObjectType, m_NodeObjectLink);
			}
		}

		/// <summary>
		/// Shared mouse-up handler for the caption, panels and this control. e.X and e.Y are
		/// relative to whichever control raised the event.
		/// </summary>
		private void panelCaption_MouseUp(object sender, MouseEventArgs e)
		{
			if (m_MindMap.fEventSink != null)
			{
				int LButton;
				switch (e.Button)
				{
					case MouseButtons.Left:
						LButton = MOUSEBTN_LEFT;
						break;
					case MouseButtons.Right:
						LButton = MOUSEBTN_RIGHT;
						break;
					case MouseButtons.Middle:
						LButton = MOUSEBTN_MIDDLE;
						break;
					// Other buttons, such as the extra mouse buttons, are reported as left.
					default:
						LButton = MOUSEBTN_LEFT;
						break;
				}
				string LData = "";
				// The DataString of the node's NodeExtParams is sent, not the XML in
				// DataKeyString.
				if (m_Node.Tag != null)
					LData = ((MindMap.NodeExtParams)(m_Node.Tag)).DataString;
                // нельзя передавать просто ссылку на дату key - будет тормозить!
				m_MindMap.fEventSink.NodeMouseUp(e.X, e.Y, LButton, m_MindMap.GetUniqueIndexNode(m_Node), m_Node.Text, LData);
			}
		}

		// Позволят сделать знгачение выбранным для имени контрола, но не для всего проекта сразу
		public void SelectHimSelf(bool AFocus)
		{
			// Does nothing if the node is already selected, so repeated clicks neither refocus the
			// tree nor reselect.
			if (m_Node != null && m_MindMap != null)
			{
				if (!m_Node.IsSelected)
				{
					if (AFocus)
						m_MindMap.GetTreeGX().Focus();
					m_MindMap.GetTreeGX().SelectNode(m_Node, DevComponents.Tree.eTreeAction.Mouse);
				}
			}
		}

		private void btnNodeImage_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void NodeCaptionEdit_MouseUp(object sender, MouseEventArgs e)
		{
			SelectHimSelf(false);
		}

		private void rtbDescription_MouseUp(object sender, MouseEventArgs e)
		{
			SelectHimSelf(false);
		}

		private void llObjectLink_MouseUp(object sender, MouseEventArgs e)
		{
			SelectHimSelf(false);
		}

		private void btnObjectChange_MouseUp(object sender, MouseEventArgs e)
		{
			SelectHimSelf(false);
		}

		private void btnExpand_MouseUp(object sender, MouseEventArgs e)
		{
			SelectHimSelf(false);
		}

		private void btnNodeImage_MouseEnter(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}

		private void btnNodeImage_MouseLeave(object sender, EventArgs e)
		{
			m_MindMap.CheckHint();
		}

		/// <summary>
		/// Clicking the icon asks the sink to open the node's object, even when no object is set.
		/// </summary>
		private void btnNodeImage_MouseUp(object sender, MouseEventArgs e)
		{
			// вызовем клавишу открытия прикрепленного объекта
			if (m_MindMap.fEventSink != null)
				m_MindMap.fEventSink.NodeObjectOpen(m_MindMap.GetUniqueIndexNode(m_Node), m_NodeObjectName, m_NodeObjectType, m_NodeObjectLink);
		}

		/// <summary>
		/// Every edit of the description notifies the mind map; the XML is rebuilt only by
		/// SaveNodeParams.
		/// </summary>
		private void rtbDescription_TextChanged(object sender, EventArgs e)
		{
			NodeDataChanged();
		}

		void NodeDataChanged()
		{
			m_MindMap.NodeDataChanged(m_Node);
		}

		private void btnExpand_KeyDown(object sender, KeyEventArgs e)
		{
			// Shared by the three buttons. Navigation starts from the tree's selected node, not
			// necessarily this control's node; with nothing selected, no key is handled or
			// forwarded.
			Node LParent = m_MindMap.GetTreeGX().SelectedNode;
			if (LParent != null)
			{
				switch (e.KeyCode)
				{
					case Keys.Left:
						if (LParent.Parent != null)
							m_MindMap.GetTreeGX().SelectNode(LParent.Parent, DevComponents.Tree.eTreeAction.Mouse);
						break;
					// Right goes to the first visible child, or to the next visible node for a
					// leaf.
					case Keys.Right:
						if (m_MindMap.GetFirstVisibleChild(LParent) != null)
							m_MindMap.GetTreeGX().SelectNode(m_MindMap.GetFirstVisibleChild(LParent), DevComponents.Tree.eTreeAction.Mouse);
						else if (m_MindMap.GetNextVisibleNode(LParent) != null)
							m_MindMap.GetTreeGX().SelectNode(m_MindMap.GetNextVisibleNode(LParent), DevComponents.Tree.eTreeAction.Mouse);
						break;
					case Keys.Up:
						if (m_MindMap.GetPrevVisibleNode(LParent) != null)
							m_MindMap.GetTreeGX().SelectNode(m_MindMap.GetPrevVisibleNode(LParent), DevComponents.Tree.eTreeAction.Mouse);
						break;
					case Keys.Down:
						if (m_MindMap.GetNextVisibleNode(LParent) != null)
							m_MindMap.GetTreeGX().SelectNode(m_MindMap.GetNextVisibleNode(LParent), DevComponents.Tree.eTreeAction.Mouse);
						break;
					case Keys.Return:
						// Return on the display root is ignored. Shift+Return toggles the panel;
						// plain Return opens the object through the icon handler.
						if (LParent != m_MindMap.GetTreeGX().DisplayRootNode)
						{
							if (e.Shift)
							{
								btnExpand_Click(this, EventArgs.Empty);
							}
							else
							{
								btnNodeImage_MouseUp(this, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
							}
						}
						break;
					// Keys not handled here are passed to the sink with their modifier flags.
					default:
						if (m_MindMap.fEventSink != null)
						{
							m_MindMap.fEventSink.EventKeyDown((int)e.KeyCode, e.Alt, e.Shift, e.Control);
						}
						break;
				}
			}
		}

		private void btnExpand_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		private void btnExpand_KeyUp(object sender, KeyEventArgs e)
		{
		}

		private void btnExpand_Enter(object sender, EventArgs e)
		{
		}

		// для корректной работы необходим этот метод
		public void SetFocus()
		{
			btnExpand.Focus();
			// реальный фокус выставляется только с некоторой задержкой (возможно выставляется до вывода шарика и только окончательный результат как раз здесь!)
			btnExpand.Focus();
		}

		private void rtbDescription_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// прочитать какая ссылка была присвоена 
			Uri LUri;
			// Only absolute http, https, ftp and mailto links are started; any other link text is
			// ignored.
			if (Uri.TryCreate(e.LinkText, UriKind.Absolute, out LUri)
			    && (LUri.Scheme == Uri.UriSchemeHttp
			        || LUri.Scheme == Uri.UriSchemeHttps
			        || LUri.Scheme == Uri.UriSchemeFtp
			        || LUri.Scheme == Uri.UriSchemeMailto))
				System.Diagnostics.Process.Start(LUri.AbsoluteUri);
		}


		// Перетаскивание ноды
		private void NodeCaption_MouseDown(object sender, MouseEventArgs e)
		{
			// Selecting on mouse down means the node being dragged is the selected one.
			SelectHimSelf(true);
			DoDrag = true;
		}
		private void NodeCaption_MouseMove(object sender, MouseEventArgs e)
		{
			DoDrag = true;
			if ((e.Button == MouseButtons.Left) && (DoDrag))
			{
				m_MindMap.m_NodeDroped = false;
				// DoDragDrop returns only after the drop, so TreeSizeChanged runs once the tree
				// has its final shape; the drop flag is cleared before it starts.
				m_MindMap.DoDragDrop(m_Node, DragDropEffects.Move);
                // все изменения по нодам делаем после назое брошенной ноды
                m_MindMap.TreeSizeChanged();
			}
			else
				DoDrag = false;
		}

		/// <summary>
		/// Each keystroke updates the node text directly; DataKeyString follows only at the next
		/// SaveNodeParams.
		/// </summary>
		private void NodeCaptionEdit_TextChanged(object sender, EventArgs e)
		{
			m_Node.Text = NodeCaptionEdit.Text;
			NodeDataChanged();
		}

		// Изменяет состояние контролов в зависимости от параметра масштаба
		public void UpdateScale()
		{
			// The caption is shortened and the font rebuilt for the new zoom before layout,
			// because ResizeControl measures the label.
			this.SuspendLayout();
			SetNodeCaption(m_Node.Text, true);
			UpdateControlNodeStyle();
			ResizeControl();
			this.ResumeLayout();
			this.Update();
			this.Refresh();
			this.Invalidate();
		}
		
		public void SetScale(float AZoom)
		{
			// The zoom must be stored before UpdateScale, which reads it at each step.
			m_Zoom = AZoom;
			// текст нода
			UpdateScale();
		}

		/// <summary>
		/// Unlike SetNodeObjectInner, this also makes the object name the caption and persists it.
		/// Setting the edit box fires NodeCaptionEdit_TextChanged, which copies the name into
		/// m_Node.Text, and SaveNodeParams then writes it as the title.
		/// </summary>
		public void SetNodeObject(string ANodeObjectName, string ANodeObjectType, string ANodeObjectLink)
		{
			if (ANodeObjectName == null)
				m_NodeObjectName = "";
			else
				m_NodeObjectName = ANodeObjectName;
			if (ANodeObjectType == null)
				m_NodeObjectType = "";
			else
				m_NodeObjectType = ANodeObjectType;
			if (ANodeObjectLink == null)
				m_NodeObjectLink = "";
			else
				m_NodeObjectLink = ANodeObjectLink;
			// тут теже грабли, что и при редактировании edit
			// необходимо изменить и сохранить текст в mind map
			NodeCaptionEdit.Text = m_NodeObjectName;
			SaveNodeParams();
			UpdateNodeObject();
		}

		/// <summary>
		/// Setting the text fires rtbDescription_TextChanged, so the mind map is notified as for a
		/// user edit.
		/// </summary>
		public void SetDescription(string ADescription)
		{
			rtbDescription.Text = ADescription;
		}

		private void btnExpand_ButtonClicked(object sender, EventArgs e)
		{
		}
	}
}
