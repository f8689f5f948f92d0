/*
 * Loads enemy-seek timing rows from the fixed asset "table_SeekEnemy" into a read-only-reference
 * dictionary keyed by Index. LitJson maps each array element directly onto SeekEnemy's public
 * properties, so no separate copy step is needed. Find returns null for an unknown index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    public class SeekEnemy
    {
        public int Index { get; set; }
        public float ScnsorScanTime { get; set; }
        public float AggroRefreshTime { get; set; }
    }

    public class SeekEnemyTable
    {
        /// <summary>
        /// The dictionary reference is readonly, but its contents are filled by LoadJson.
        /// </summary>
        readonly Dictionary<int, SeekEnemy> _data = new Dictionary<int, SeekEnemy> ();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset> ( "table_SeekEnemy" );
            if( null != fileAsset )
            {
                try
                {
                    JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );

                    for( int i = 0; i < fileJsonData.Count; ++i )
                    {
                        SeekEnemy loadData = JsonMapper.ToObject<SeekEnemy> ( fileJsonData[i].ToJson() );
                        // A repeated Index makes Add throw, which ends the loop. The rows added
                        // before it are kept.
                        _data.Add( loadData.Index, loadData );
                    }
                }
                catch( Exception e )
                {
                    // The error goes to Console.WriteLine rather than Unity's Debug log.
                    Console.WriteLine( "  Exception caught: {0}", e.Message );
                }
            }
        }

        /// <summary>
        /// TryGetValue does a single lookup, and seekEnemy is left null on a miss, which is what
        /// gets returned.
        /// </summary>
        public SeekEnemy Find(int index)
        {
            SeekEnemy seekEnemy;
            if( _data.TryGetValue( index, out seekEnemy ) )
            {
                return seekEnemy;
            }
            return null;
        }
    }
}
