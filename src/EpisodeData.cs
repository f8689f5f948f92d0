/*
 * Plain record of one episode: its name, title and description caption indices, and the clear
 * points, dollars and gold it requires.
 */
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class EpisodeData
    {
        public int EpisodeIndex { get; set; }
        public string Name { get; set; }
        public int TitleCaptionIndex { get; set; }
        public int DescCaptionIndex { get; set; }
        public int RequiredClearPoint { get; set; }
        public int RequiredDollar { get; set; }
        public int RequiredGold { get; set; }
    }

}
