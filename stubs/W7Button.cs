// Small working replacement of CloudToolkitN6.W7Button, a third-party button control that can't be
// had here: a focusable button with a rounded face in the colours of its state and an icon.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CloudToolkitN6
{
	public class W7Button : Control
	{
		private bool m_Hover;
		private bool m_Pressed;
		private Image m_Icon;

		public Color Normal_BorderColor { get; set; }
		public Color Normal_FillColor1 { get; set; }
		public Color Normal_FillColor2 { get; set; }
		public Color Hover_BorderColor { get; set; }
		public Color Hover_FillColor1 { get; set; }
		public Color Hover_FillColor2 { get; set; }
		public Color Clicked_BorderColor { get; set; }
		public Color Clicked_FillColor1 { get; set; }
		public Color Clicked_FillColor2 { get; set; }
		public int CornerRadius { get; set; }
		public int ControlOpacity { get; set; }
		public float IconOpacity { get; set; }

		public Image Icon
		{
			get { return m_Icon; }
			set { m_Icon = value; Invalidate(); }
		}

		public event EventHandler ButtonClicked;

		public W7Button()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
			TabStop = true;
		}

		// стрелки и Enter должны доходить до KeyDown
		protected override bool IsInputKey(Keys AKeyData)
		{
			switch (AKeyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Return:
					return true;
			}
			return base.IsInputKey(AKeyData);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			m_Hover = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			m_Hover = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_Pressed = true;
			Focus();
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_Pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (ButtonClicked != null)
				ButtonClicked(this, e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color LBorder = m_Pressed ? Clicked_BorderColor : (m_Hover ? Hover_BorderColor : Normal_BorderColor);
			Color LFill1 = m_Pressed ? Clicked_FillColor1 : (m_Hover ? Hover_FillColor1 : Normal_FillColor1);
			Color LFill2 = m_Pressed ? Clicked_FillColor2 : (m_Hover ? Hover_FillColor2 : Normal_FillColor2);
			Rectangle LRect = new Rectangle(0, 0, Width - 1, Height - 1);
			if (LRect.Width < 1 || LRect.Height < 1)
				return;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath LPath = new GraphicsPath())
			{
				int LDiameter = Math.Min(2 * CornerRadius, Math.Min(LRect.Width, LRect.Height));
				if (LDiameter > 0)
				{
					LPath.AddArc(LRect.Left, LRect.Top, LDiameter, LDiameter, 180, 90);
					LPath.AddArc(LRect.Right - LDiameter, LRect.Top, LDiameter, LDiameter, 270, 90);
					LPath.AddArc(LRect.Right - LDiameter, LRect.Bottom - LDiameter, LDiameter, LDiameter, 0, 90);
					LPath.AddArc(LRect.Left, LRect.Bottom - LDiameter, LDiameter, LDiameter, 90, 90);
					LPath.CloseFigure();
				}
				else
					LPath.AddRectangle(LRect);
				using (LinearGradientBrush LBrush = new LinearGradientBrush(LRect, LFill2, LFill1, LinearGradientMode.Vertical))
					e.Graphics.FillPath(LBrush, LPath);
				using (Pen LPen = new Pen(LBorder))
					e.Graphics.DrawPath(LPen, LPath);
			}
			if (m_Icon != null)
				e.Graphics.DrawImage(m_Icon, ClientRectangle);
			if (Focused)
				ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle, -2, -2));
		}
	}
}
