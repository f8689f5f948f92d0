/*
 * Wraps a message panel: text reads and writes the Text component, and size reads and writes the
 * background's sizeDelta. The TypeWrite component on the same object is cached in Awake, or
 * fetched on first access if needed.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
	public class MessageBox : MonoBehaviour 
	{
		public Image background;
		public Text message;

		TypeWrite _TypeWirte;

		void Awake()
		{
			_TypeWirte = GetComponent<TypeWrite>();
		}


		public string text
		{
			get { return message.text; }
			set { message.text = value; }
		}
		public Vector2 size
		{
			get { return background.rectTransform.sizeDelta; }
			set { background.rectTransform.sizeDelta = value; }
		}

		public void	SetActive( bool active )
		{
			if( gameObject.activeSelf == !active )
			{
				gameObject.SetActive( active );
			}
		}

		public TypeWrite	typeWirte
		{
			get
			{
				// Covers access before Awake has run.
				if( null == _TypeWirte )
				{
					_TypeWirte = GetComponent<TypeWrite>();
				}

				return _TypeWirte;
			}
		}
	}
}
