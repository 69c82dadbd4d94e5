namespace TreeGXPlugins
{
	partial class TreeGXHostControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeGXHostControl));
			this.NodeCaption = new System.Windows.Forms.Label();
			this.imList = new System.Windows.Forms.ImageList(this.components);
			this.panelCaption = new System.Windows.Forms.Panel();
			this.btnNodeImage = new CloudToolkitN6.W7Button();
			this.btnExpand = new CloudToolkitN6.W7Button();
			this.NodeCaptionEdit = new System.Windows.Forms.TextBox();
			this.panelMain = new System.Windows.Forms.Panel();
			this.gbObject = new System.Windows.Forms.GroupBox();
			this.btnObjectChange = new CloudToolkitN6.W7Button();
			this.llObjectLink = new System.Windows.Forms.LinkLabel();
			this.rtbDescription = new System.Windows.Forms.RichTextBox();
			this.panelCaption.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.gbObject.SuspendLayout();
			this.SuspendLayout();
			// 
			// NodeCaption
			// 
			this.NodeCaption.AutoSize = true;
			this.NodeCaption.Font = new System.Drawing.Font("Verdana", 8F);
			this.NodeCaption.Location = new System.Drawing.Point(58, 5);
			this.NodeCaption.Name = "NodeCaption";
			this.NodeCaption.Size = new System.Drawing.Size(96, 13);
			this.NodeCaption.TabIndex = 0;
			this.NodeCaption.Text = "Новый элемент";
			this.NodeCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NodeCaption_MouseDown);
			this.NodeCaption.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.NodeCaption.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.NodeCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.NodeCaption_MouseMove);
			this.NodeCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseUp);
			// 
			// imList
			// 
			this.imList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imList.ImageStream")));
			this.imList.TransparentColor = System.Drawing.Color.White;
			this.imList.Images.SetKeyName(0, "развернуть.png");
			this.imList.Images.SetKeyName(1, "Кнопка свернуть.png");
			// 
			// panelCaption
			// 
			this.panelCaption.Controls.Add(this.btnNodeImage);
			this.panelCaption.Controls.Add(this.btnExpand);
			this.panelCaption.Controls.Add(this.NodeCaption);
			this.panelCaption.Controls.Add(this.NodeCaptionEdit);
			this.panelCaption.Location = new System.Drawing.Point(0, 0);
			this.panelCaption.Name = "panelCaption";
			this.panelCaption.Size = new System.Drawing.Size(300, 23);
			this.panelCaption.TabIndex = 3;
			this.panelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NodeCaption_MouseDown);
			this.panelCaption.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.panelCaption.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.panelCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseUp);
			this.panelCaption.Resize += new System.EventHandler(this.panelCaption_Resize);
			// 
			// btnNodeImage
			// 
			this.btnNodeImage.BackColor = System.Drawing.Color.Transparent;
			this.btnNodeImage.Clicked_BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.btnNodeImage.Clicked_FillColor1 = System.Drawing.Color.FromArgb(221, 221, 226);
			this.btnNodeImage.Clicked_FillColor2 = System.Drawing.Color.FromArgb(161, 168, 168);
			this.btnNodeImage.ControlOpacity = 255;
			this.btnNodeImage.CornerRadius = 3;
			this.btnNodeImage.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnNodeImage.Hover_BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.btnNodeImage.Hover_FillColor1 = System.Drawing.Color.FromArgb(154, 180, 180);
			this.btnNodeImage.Hover_FillColor2 = System.Drawing.Color.FromArgb(40, 77, 71);
			this.btnNodeImage.IconOpacity = 0F;
			this.btnNodeImage.Location = new System.Drawing.Point(0, 2);
			this.btnNodeImage.Name = "btnNodeImage";
			this.btnNodeImage.Normal_BorderColor = System.Drawing.Color.FromArgb(98, 98, 98);
			this.btnNodeImage.Normal_FillColor1 = System.Drawing.Color.FromArgb(100, 112, 116);
			this.btnNodeImage.Normal_FillColor2 = System.Drawing.Color.FromArgb(25, 38, 38);
			this.btnNodeImage.Size = new System.Drawing.Size(20, 20);
			this.btnNodeImage.TabIndex = 7;
			this.btnNodeImage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btnExpand_KeyDown);
			this.btnNodeImage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnExpand_KeyPress);
			this.btnNodeImage.KeyUp += new System.Windows.Forms.KeyEventHandler(this.btnExpand_KeyUp);
			this.btnNodeImage.MouseEnter += new System.EventHandler(this.btnNodeImage_MouseEnter);
			this.btnNodeImage.MouseLeave += new System.EventHandler(this.btnNodeImage_MouseLeave);
			this.btnNodeImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnNodeImage_MouseUp);
			// 
			// btnExpand
			// 
			this.btnExpand.BackColor = System.Drawing.Color.Transparent;
			this.btnExpand.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnExpand.Clicked_BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.btnExpand.Clicked_FillColor1 = System.Drawing.Color.FromArgb(221, 221, 226);
			this.btnExpand.Clicked_FillColor2 = System.Drawing.Color.FromArgb(161, 168, 168);
			this.btnExpand.ControlOpacity = 255;
			this.btnExpand.CornerRadius = 3;
			this.btnExpand.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnExpand.Hover_BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.btnExpand.Hover_FillColor1 = System.Drawing.Color.FromArgb(154, 180, 180);
			this.btnExpand.Hover_FillColor2 = System.Drawing.Color.FromArgb(40, 77, 71);
			this.btnExpand.IconOpacity = 0F;
			this.btnExpand.Location = new System.Drawing.Point(280, 2);
			this.btnExpand.Name = "btnExpand";
			this.btnExpand.Normal_BorderColor = System.Drawing.Color.FromArgb(98, 98, 98);
			this.btnExpand.Normal_FillColor1 = System.Drawing.Color.FromArgb(100, 112, 116);
			this.btnExpand.Normal_FillColor2 = System.Drawing.Color.FromArgb(25, 38, 38);
			this.btnExpand.Size = new System.Drawing.Size(17, 21);
			this.btnExpand.TabIndex = 6;
			this.btnExpand.ButtonClicked += new System.EventHandler(this.btnExpand_ButtonClicked);
			this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
			this.btnExpand.Enter += new System.EventHandler(this.btnExpand_Enter);
			this.btnExpand.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btnExpand_KeyDown);
			this.btnExpand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnExpand_KeyPress);
			this.btnExpand.KeyUp += new System.Windows.Forms.KeyEventHandler(this.btnExpand_KeyUp);
			this.btnExpand.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.btnExpand.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.btnExpand.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnExpand_MouseUp);
			// 
			// NodeCaptionEdit
			// 
			this.NodeCaptionEdit.Font = new System.Drawing.Font("Verdana", 8F);
			this.NodeCaptionEdit.Location = new System.Drawing.Point(61, 0);
			this.NodeCaptionEdit.Name = "NodeCaptionEdit";
			this.NodeCaptionEdit.Size = new System.Drawing.Size(215, 20);
			this.NodeCaptionEdit.TabIndex = 3;
			this.NodeCaptionEdit.TextChanged += new System.EventHandler(this.NodeCaptionEdit_TextChanged);
			this.NodeCaptionEdit.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.NodeCaptionEdit.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.NodeCaptionEdit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.NodeCaptionEdit_MouseUp);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.gbObject);
			this.panelMain.Controls.Add(this.rtbDescription);
			this.panelMain.Location = new System.Drawing.Point(0, 21);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(300, 136);
			this.panelMain.TabIndex = 4;
			this.panelMain.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.panelMain.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.panelMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseUp);
			// 
			// gbObject
			// 
			this.gbObject.Controls.Add(this.btnObjectChange);
			this.gbObject.Controls.Add(this.llObjectLink);
			this.gbObject.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbObject.Location = new System.Drawing.Point(0, 0);
			this.gbObject.Name = "gbObject";
			this.gbObject.Size = new System.Drawing.Size(300, 39);
			this.gbObject.TabIndex = 8;
			this.gbObject.TabStop = false;
			this.gbObject.Text = "Объект";
			this.gbObject.MouseHover += new System.EventHandler(this.gbObject_MouseHover);
			// 
			// btnObjectChange
			// 
			this.btnObjectChange.BackColor = System.Drawing.Color.Transparent;
			this.btnObjectChange.Clicked_BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.btnObjectChange.Clicked_FillColor1 = System.Drawing.Color.FromArgb(221, 221, 226);
			this.btnObjectChange.Clicked_FillColor2 = System.Drawing.Color.FromArgb(161, 168, 168);
			this.btnObjectChange.ControlOpacity = 255;
			this.btnObjectChange.CornerRadius = 3;
			this.btnObjectChange.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnObjectChange.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnObjectChange.Hover_BorderColor = System.Drawing.Color.FromArgb(155, 155, 155);
			this.btnObjectChange.Hover_FillColor1 = System.Drawing.Color.FromArgb(154, 180, 180);
			this.btnObjectChange.Hover_FillColor2 = System.Drawing.Color.FromArgb(40, 77, 71);
			this.btnObjectChange.IconOpacity = 0F;
			this.btnObjectChange.Location = new System.Drawing.Point(271, 16);
			this.btnObjectChange.Name = "btnObjectChange";
			this.btnObjectChange.Normal_BorderColor = System.Drawing.Color.FromArgb(98, 98, 98);
			this.btnObjectChange.Normal_FillColor1 = System.Drawing.Color.FromArgb(100, 112, 116);
			this.btnObjectChange.Normal_FillColor2 = System.Drawing.Color.FromArgb(25, 38, 38);
			this.btnObjectChange.Size = new System.Drawing.Size(26, 20);
			this.btnObjectChange.TabIndex = 5;
			this.btnObjectChange.Click += new System.EventHandler(this.btnObjectChange_Click);
			this.btnObjectChange.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btnExpand_KeyDown);
			this.btnObjectChange.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnExpand_KeyPress);
			this.btnObjectChange.KeyUp += new System.Windows.Forms.KeyEventHandler(this.btnExpand_KeyUp);
			this.btnObjectChange.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.btnObjectChange.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.btnObjectChange.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnObjectChange_MouseUp);
			// 
			// llObjectLink
			// 
			this.llObjectLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.llObjectLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this.llObjectLink.Location = new System.Drawing.Point(6, 16);
			this.llObjectLink.Name = "llObjectLink";
			this.llObjectLink.Size = new System.Drawing.Size(259, 15);
			this.llObjectLink.TabIndex = 3;
			this.llObjectLink.TabStop = true;
			this.llObjectLink.Text = "[установить]";
			this.llObjectLink.Click += new System.EventHandler(this.llObjectLink_Click);
			this.llObjectLink.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.llObjectLink.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.llObjectLink.MouseUp += new System.Windows.Forms.MouseEventHandler(this.llObjectLink_MouseUp);
			// 
			// rtbDescription
			// 
			this.rtbDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.rtbDescription.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.rtbDescription.Location = new System.Drawing.Point(0, 42);
			this.rtbDescription.Name = "rtbDescription";
			this.rtbDescription.Size = new System.Drawing.Size(297, 91);
			this.rtbDescription.TabIndex = 7;
			this.rtbDescription.Text = "";
			this.rtbDescription.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbDescription_LinkClicked);
			this.rtbDescription.TextChanged += new System.EventHandler(this.rtbDescription_TextChanged);
			this.rtbDescription.MouseEnter += new System.EventHandler(this.panelCaption_MouseEnter);
			this.rtbDescription.MouseLeave += new System.EventHandler(this.panelCaption_MouseLeave);
			this.rtbDescription.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rtbDescription_MouseUp);
			// 
			// TreeGXHostControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelCaption);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "TreeGXHostControl";
			this.Size = new System.Drawing.Size(303, 160);
			this.Load += new System.EventHandler(this.TreeGXHostControl_Load);
			this.MouseEnter += new System.EventHandler(this.TreeGXHostControl_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.TreeGXHostControl_MouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseUp);
			this.Resize += new System.EventHandler(this.TreeGXHostControl_Resize);
			this.panelCaption.ResumeLayout(false);
			this.panelCaption.PerformLayout();
			this.panelMain.ResumeLayout(false);
			this.gbObject.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label NodeCaption;
		private System.Windows.Forms.ImageList imList;
		private System.Windows.Forms.Panel panelCaption;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.TextBox NodeCaptionEdit;
		private System.Windows.Forms.GroupBox gbObject;
		private System.Windows.Forms.LinkLabel llObjectLink;
		private System.Windows.Forms.RichTextBox rtbDescription;
		private CloudToolkitN6.W7Button btnObjectChange;
		private CloudToolkitN6.W7Button btnExpand;
		private CloudToolkitN6.W7Button btnNodeImage;
	}
}
