/*
 * Holds the UI's click and coin sound sources and its sprite arrays, all filled in the inspector.
 * Its one piece of logic is a lookup into per-kind weapon icon lists that returns null rather than
 * throwing on a bad kind or index.
 */
using UnityEngine;

namespace TELRATO.UI
{
    /// <summary>
    /// UI sounds and sprites held by the UIManager.
    /// </summary>
    public class Resources : MonoBehaviour
    {
        /// <summary>
        /// Unity does not serialize nested arrays directly, so each inner sprite array is wrapped
        /// in this serializable class, giving the inspector one editable list per weapon kind.
        /// </summary>
        [System.Serializable]
        public class SpriteList
        {
            public Sprite[] _sprites;
        }

        public SoundSource _click;
        public SoundSource _coin;

        public Sprite[] _spriteLevel;
        public Sprite[] _spriteClass;
        public Sprite[] _spriteGunshipIcon;
        public Sprite[] _spriteSelectModuleIcon;
        public Sprite[] _spriteLevelUpIcon;
        public Sprite[] _spriteEquipItemIcon;
        public Sprite[] _spriteEpisodeImage;
        public Sprite[] _spriteEpisodeLockImage;
        public Sprite[] _spriteWeaponTypeIcon;
        public Sprite[] _spriteWeaponIconLarge;
        public Sprite[] _spriteSpecialSkillIcon;
        public Sprite[] _spriteActiveSkillIcon;
        public Sprite[] _spriteDisableSkillIcon;
        public Sprite _spriteRewardDollar;
        public Sprite[] _spriteAllyRadarPoint;
        public Sprite[] _spriteEnemyRadarPoint;
        public Sprite _sprAreaRadarPoint;
        /// <summary>
        /// In-game tutorial images, indexed by InGameTutorialUI's step enums (NONE = 0 has none).
        /// </summary>
        public Sprite[] _spriteTutorialStep;
        public Sprite[] _spriteTutorialDaydreamStep;
        public Sprite[] _spriteTutorialArcadeStep;

        /// <summary>
        /// Weapon icons, one list per weapon kind.
        /// </summary>
        public SpriteList[] _spriteWeaponIcon;
        public SpriteList[] _spriteWeaponSmallIcon;

        public Sprite GetWeaponSprite(int kind, int index)
        {
            // With three kinds in _spriteWeaponIcon, GetWeaponSprite(3, 0) gives null, because
            // kind 3 is not below Length 3.
            return GetSprite(_spriteWeaponIcon, kind, index);
        }

        public Sprite GetWeaponSmallSprite(int kind, int index)
        {
            return GetSprite(_spriteWeaponSmallIcon, kind, index);
        }

        Sprite GetSprite(SpriteList[] lists, int kind, int index)
        {
            // A kind or index outside the lists gives no sprite.
            if (lists == null || kind < 0 || kind >= lists.Length || lists[kind] == null)
            {
                return null;
            }
            // A null inner list or a null inner array also gives null.
            Sprite[] sprites = lists[kind]._sprites;
            if (sprites == null || index < 0 || index >= sprites.Length)
            {
                return null;
            }
            // An in-range slot is returned as stored, so an empty slot still gives null.
            return sprites[index];
        }
    }
}
