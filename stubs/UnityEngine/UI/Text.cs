// Stand-in for Unity's UnityEngine.UI.Text: the string, the font size and an estimated preferred
// size (no glyphs are laid out).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	/// <summary>A UI label. <c>text</c> is read back by the game as data.</summary>
	public partial class Text : MaskableGraphic
	{
		/// <summary>Estimated advance of one character, as a fraction of fontSize.</summary>
		private const float C_CHAR_WIDTH = 0.5f;

		/// <summary>Estimated height of one line, as a fraction of fontSize.</summary>
		private const float C_LINE_HEIGHT = 1.15f;

		private static readonly Regex sRichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_FontSize = 14;

		/// <summary>The shown string; setting null stores "" as Unity does.</summary>
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		/// <summary>
		/// Width the text needs on one line per explicit line break: the longest line's character
		/// count (rich-text tags not counted) times half the font size.
		/// </summary>
		public virtual float preferredWidth
		{
			get
			{
				float widest = 0f;
				foreach (string line in Lines())
				{
					widest = Math.Max(widest, LineWidth(line));
				}
				return widest;
			}
		}

		/// <summary>
		/// Height the text needs: lines times 1.15 × font size, where a line longer than the
		/// rectangle's width (when that is positive) wraps onto further lines.
		/// </summary>
		public virtual float preferredHeight
		{
			get
			{
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				int lines = 0;
				foreach (string line in Lines())
				{
					float lineWidth = LineWidth(line);
					lines += width > 0f && lineWidth > width ? (int)Math.Ceiling(lineWidth / width) : 1;
				}
				return lines * m_FontSize * C_LINE_HEIGHT;
			}
		}

		private string[] Lines()
		{
			return sRichTextTag.Replace(m_Text, string.Empty).Split('\n');
		}

		private float LineWidth(string pLine)
		{
			return pLine.Length * m_FontSize * C_CHAR_WIDTH;
		}
	}
}
