/*
 * Plays a randomly chosen sound when a reported hp ratio falls to a threshold held in a list of
 * Data entries. Init sorts the entries by descending Ratio and sets the previous ratio to 1, so
 * call it before Change. When the ratio drops, Change tests only the head entry. When it rises,
 * entries whose threshold lies above the new ratio move to the tail without playing.
 */
namespace TELRATO
{
    /// <summary>
    /// Input된 HP비율을 비교하여 연출을 Play시킨다.
    /// </summary>
    public class HPDirecting : UnityEngine.MonoBehaviour
    {
        [System.Serializable]
        public class Data
        {
            [UnityEngine.Header( "[0.00~0.99]" )]
            [UnityEngine.Range( 0.0f, 0.99f )]
            public float                    Ratio;
            public UnityEngine.GameObject[] Sound;
            public bool                     Once;

            public bool Play( float ratio )
            {
                bool res = false;

                // Play returns true whenever the ratio is at or below the threshold, even when
                // Sound is empty or the chosen element is null.
                if( ratio <= Ratio )
                {
                    res = true;

                    if( Sound.Length > 0 )
                    {
                        // The integer overload excludes the maximum, so the index falls in
                        // 0..Length-1.
                        int selectIndex = UnityEngine.Random.Range( 0, Sound.Length );

                        if( Sound[selectIndex] )
                        {
                            Singleton<SoundManager>.instance.Play( Sound[selectIndex].name, false );
                        }
                    }
                }

                return res;
            }
        }

        #region member

        /// <summary>
        /// Data
        /// [0] Ratio
        /// [1] Sound
        /// </summary>
        public System.Collections.Generic.List<Data> DirectingData;

        protected float _prevRatio;

        #endregion

        #region inter

        private int Compare( Data x, Data y )
        {
            if( x.Ratio > y.Ratio )
                return -1;
            if( x.Ratio < y.Ratio )
                return 1;
            return 0;
        }

        public void Init()
        {
            DirectingData.Sort( Compare );
            _prevRatio = 1.0f;
        }

        public void Change( float ratio )
        {
            if( ratio < _prevRatio )
            {
                // At most one entry fires per call. For example, a drop from 1.0 to 0.3 with
                // thresholds 0.7 and 0.5 plays only 0.7, and 0.5 waits for a later drop.
                if( DirectingData.Count > 0 && DirectingData[0].Play( ratio ) )
                {
                    Data pop = DirectingData[0];
                    DirectingData.RemoveAt( 0 );

                    // Once entries leave the list for good. The others move to the tail behind
                    // every remaining entry.
                    if( pop.Once == false )
                    {
                        DirectingData.Insert( DirectingData.Count, pop );
                    }
                }
            }
            else if( ratio > _prevRatio )
            {
                System.Collections.Generic.List<Data> playList = new System.Collections.Generic.List<Data>();

                for( int i = 0, iMax = DirectingData.Count; i < iMax; i++ )
                {
                    // Removal shifts later items left, so decrementing both i and iMax revisits
                    // the shifted slot.
                    if( ratio < DirectingData[i].Ratio )
                    {
                        playList.Add( DirectingData[i] );
                        DirectingData.RemoveAt( i );
                        --i;
                        --iMax;
                    }
                }

                DirectingData.Sort( Compare );
                // Pulled entries are appended after the re-sorted remainder in their pulled order,
                // without sorting them.
                DirectingData.InsertRange( DirectingData.Count, playList );
            }

            _prevRatio = ratio;
        }

        #endregion
    }
}
