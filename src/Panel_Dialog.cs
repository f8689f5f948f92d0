/*
 * A dialogue box panel whose setters write a speaker name, a message, the mission purpose text and
 * a portrait into fixed scene references. It holds no state of its own; callers drive it one
 * setter at a time.
 */
using TELRATO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_Dialog : Panel
    {
        public Text Name;
        public Text RichBox;
        public Text MissionPurpose;
        public Text SkipText;
        public Text SkipSimulationText;
        public Text SkipArcadeText;

        public Image Portrait;
        public Image MissionPurposeBG;
        public GameObject DialogGroup;

        public GameObject Next;

        /// <summary>
        /// Portraits chosen by SetPortrait. Their order here defines the index each caller passes.
        /// </summary>
        public Sprite[] SpritePortrait;

        public void SetName(string name)
        {
            this.Name.text = name;
        }

        public void SetMessage(string message)
        {
            RichBox.text = message;
        }

        public void SetPurposeText(string text)
        {
            MissionPurpose.text = text;
        }

        public void ShowNextText(bool show)
        {
            Next.SetActive(show);
        }

        /// <summary>
        /// index selects from SpritePortrait and must lie within the array's bounds.
        /// </summary>
        public void SetPortrait(int index)
        {
            Portrait.sprite = this.SpritePortrait[index];
        }
    }
}
