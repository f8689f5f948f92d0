/*
 * Keeps flares grouped per team and, every tenth of a second, gives each live flare the guided
 * missiles that the projectile manager lists for that team's key. Add and Remove maintain the
 * per-team lists. Remove deletes a team key when its list empties, and it releases the singleton
 * instance once no team has flares left. Each Unity Update first strips null flares and then runs
 * the timed search, so the search works only on flares still present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 618

/// <summary>
/// 플레어 매니져(To Projectile)
/// </summary>
namespace TELRATO
{
    public class FlareManager : Singleton<FlareManager>
    {
        /// <summary>
        /// Countdown in seconds to the next search. It starts at 0, so the first Update searches at
        /// once; after that each search waits 0.1 s.
        /// </summary>
        protected float _searchTick;

        /// <summary>
        /// One list per team key. Remove deletes a key whose list empties, but ArrangeFlareList can
        /// leave an empty list in place.
        /// </summary>
        protected Dictionary<ETeam, List<Flare>> _dicFlareList = new Dictionary<ETeam, List<Flare>>();

        /// <summary>
        /// Flare 추가
        /// </summary>
        /// <param name="flare">추가할 Flare</param>
        public void Add(ETeam teamEnum, Flare flare)
        {
            // Creates the team's list on first use. A flare already in the list is not added
            // twice.
            if (!_dicFlareList.ContainsKey(teamEnum))
            {
               _dicFlareList.Add(teamEnum, new List<Flare>());
            }

            List<Flare> flareList = _dicFlareList[teamEnum];

            if (!flareList.Contains(flare))
            {
                flareList.Add(flare);
            }
        }

        /// <summary>
        /// Flare 제거
        /// </summary>
        /// <param name="flare">제거할 Flare</param>
        public void Remove(ETeam teamEnum, Flare flare)
        {
            if (_dicFlareList.ContainsKey(teamEnum))
            {
                _dicFlareList[teamEnum].Remove(flare);

                if (_dicFlareList[teamEnum].Count == 0)
                    _dicFlareList.Remove(teamEnum);
            }

            // This check runs even when the team key was unknown, so an empty dictionary always
            // ends the singleton instance.
            if (_dicFlareList.Count == 0)
                FlareManager.ReleaseInstance();
        }
        protected void Update()
        {
            ArrangeFlareList();
            UpdateSearch();
        }

        /// <summary>
        /// 사라진 Flare는 예외 처리
        /// </summary>
        protected void ArrangeFlareList()
        {
            var enemys = _dicFlareList.GetEnumerator();
            while (enemys.MoveNext())
            {
                List<Flare> iFlareList = enemys.Current.Value;

                // After RemoveAt the next item shifts into index i, so both i and the cached count
                // step back before the loop advances.
                for (int i = 0, cnt = iFlareList.Count; i < cnt; i++)
                {
                    if (iFlareList[i] != null) continue;

                    iFlareList.RemoveAt(i);
                    --i; --cnt;
                }
            }
        }

        /// <summary>
        /// 검색
        /// </summary>
        protected void UpdateSearch()
        {
            _searchTick -= Time.deltaTime;

            if (_searchTick <= 0f)
            {
                _searchTick = 0.1f;

                var enemys = _dicFlareList.GetEnumerator();
                while (enemys.MoveNext())
                {
                    // The list is keyed by this team and is filtered in place below.
                    List<Projectile> giudeMssiles = ProjectileManager.instance.GetEnemyProjectileList(enemys.Current.Key);

                    for (int i = 0, cnt = giudeMssiles.Count; i < cnt; i++)
                    {
                        // A projectile is kept only if it is an air-to-ground, air-to-air or
                        // air-to-ship missile that is alive, has a guide, and whose guide is in
                        // the Guide state. Every other projectile is removed from the list.
                        bool bRemove = false;
                        switch (giudeMssiles[i]._weaponBaseData._eWeaponType)
                        {
                            case EWeaponType.MissileAirToGround:
                            case EWeaponType.MissileAirToAir:
                            case EWeaponType.MissileAirToShip:
                                if (giudeMssiles[i].death || giudeMssiles[i]._Guide == null ||
                                    (giudeMssiles[i]._Guide != null && giudeMssiles[i]._Guide._State != Projectile.Guide.State.Guide))
                                {
                                    bRemove = true;
                                }
                                break;

                            default:
                                bRemove = true;
                                break;
                        }

                        if (bRemove)
                        {
                            giudeMssiles.RemoveAt(i);
                            --i;
                            --cnt;
                        }
                    }

                    List<Flare> flareList = enemys.Current.Value;
                    for (int i = 0, cnt = flareList.Count; i < cnt; i++)
                    {
                        // Flares in the Disappear or Death state are skipped, and every other
                        // flare receives the whole filtered missile list. When no missiles are
                        // left, no flare is touched.
                        if (0 < giudeMssiles.Count)
                        {
                            switch (flareList[i]._State)
                            {
                                case Flare.EState.Disappear:
                                case Flare.EState.Death:
                                    continue;
                            }

                            flareList[i].AddFollower(giudeMssiles);
                        }
                    }
                }
            }
        }
    }
}
