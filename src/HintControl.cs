/*
 * Draws a node hint as wrapped text inside a one-pixel border. It also measures that text so the
 * caller can size the control before placing it with SetAndSaveHintRectangle. The control starts
 * hidden, and setting the text or border colour only triggers a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TreeGXPlugins
{
	// Подсказка узла над картой: заголовок и описание в рамке цвета узла
	public class HintControl : Control
	{
		const int HINT_PADDING = 4;
		const TextFormatFlags HINT_TEXTFLAGS = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix;

		private string m_HintText = "";
		private Color m_BorderColor = Color.Black;

		public HintControl()
		{
			// Double buffering with full user painting avoids flicker when the hint is redrawn.
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Visible = false;
		}

		public void SetHintText(string ATitle, string ADescription)
		{
			m_HintText = ATitle + Environment.NewLine + ADescription;
			Invalidate();
		}

		// размер текста, перенесенного по ширине AWidth
		public Size GetPreferredTextSize(int AWidth)
		{
			// Wraps within the width minus both paddings, never below 1. For AWidth 300 the text
			// wraps at 292, and the result adds the 8 pixels back to each dimension.
			Size LSize = TextRenderer.MeasureText(m_HintText, Font, new Size(Math.Max(1, AWidth - 2 * HINT_PADDING), 0), HINT_TEXTFLAGS);
			return new Size(LSize.Width + 2 * HINT_PADDING, LSize.Height + 2 * HINT_PADDING);
		}

		public void SetBorderColor(Color AColor)
		{
			m_BorderColor = AColor;
			Invalidate();
		}

		public void SetAndSaveHintRectangle(int AX, int AY, int AWidth, int AHeight)
		{
			Bounds = new Rectangle(AX, AY, AWidth, AHeight);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle LText = Rectangle.Inflate(ClientRectangle, -HINT_PADDING, -HINT_PADDING);
			TextRenderer.DrawText(e.Graphics, m_HintText, Font, LText, ForeColor, HINT_TEXTFLAGS);
			// The border is drawn at Width-1 and Height-1 so its right and bottom edges stay
			// inside the control.
			using (Pen LPen = new Pen(m_BorderColor))
				e.Graphics.DrawRectangle(LPen, 0, 0, Width - 1, Height - 1);
		}
	}
}
