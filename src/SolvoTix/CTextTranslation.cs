/*
 * Writes the looked-up string into the UI Text on this object, fetching that component once on
 * first use.
 */
using UnityEngine.UI;

namespace SolvoTix
{
	public class CTextTranslation : CTextMeshTranslationBase
	{
		private Text _textComponent;

		protected Text textComponent
		{
			get
			{
				if(_textComponent == null)
				{
					_textComponent = GetComponent<Text>();
				}
				return _textComponent;
			}
		}

		protected override void SetText(string text)
		{
			if(text == null)
				return;

			textComponent.text = text;
		}
	}
}
