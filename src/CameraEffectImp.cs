/*
 * Runs table-driven camera effect groups keyed by a table index, each holding at most one shake,
 * one zoom and one handheld effect. PlayEffect builds a group from the table row on first use,
 * stores it and starts its parts. A later call for the same index reuses the stored group and
 * plays it again. Update ticks every stored group once per frame unless the game is paused, and
 * drops a group as soon as all of its present effects report IsStop. StopEffect and ClearEffect
 * stop effects explicitly and remove them, so Update no longer ticks them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TELRATO
{
    public class CameraEffectImp : MonoBehaviour
    {
        /// <summary>
        /// Active groups by table index. A key exists only from PlayEffect until Update, StopEffect
        /// or ClearEffect removes the group.
        /// </summary>
        Dictionary<int, CameraEffectGroup> _dicCameraEffect = new Dictionary<int, CameraEffectGroup>();

		void Update()
		{
            if ( TSingleton< GameEnviroment >.instance.isPauseGame )
                return;

            if ( _dicCameraEffect.Count == 0 )
                return;



            // The keys are copied to a list because the loop removes finished groups, and removing
            // from the live dictionary would break its enumeration.
            foreach ( int index in _dicCameraEffect.Keys.ToList() )
			{
				CameraEffectGroup group = _dicCameraEffect[ index ];

				if ( group.Shake != null )
					group.Shake.Update();

                if ( group.Zoom != null )
                    group.Zoom.Update();

                if ( group.HandHeld != null )
                    group.HandHeld.Update();

                if ( IsGroupStop( group ) )
					_dicCameraEffect.Remove( index );
			}
		}

        /// <summary>
        /// A group with no effects at all counts as stopped, so a group built from a row whose
        /// three ids are all zero is removed on the next Update.
        /// </summary>
        bool IsGroupStop( CameraEffectGroup group )
		{
			if ( group == null )
				return true;
			
			if ( group.Zoom != null && false == group.Zoom.IsStop )
				return false;

			if ( group.HandHeld != null && false == group.HandHeld.IsStop )
				return false;



            if ( group.Shake != null && false == group.Shake.IsStop )
				return false;

			return true;
		}
		
		bool HasCameraEffect( int index )
		{
			return _dicCameraEffect.ContainsKey( index );
		}



        //! 입력된 TableIndex 에 맞게 카메라 이펙트를 시작하게 해줍니다.
        public void PlayEffect( int index )
		{
			CameraEffectGroup group = null;
			group = GetCameraEffectGroup( index );

			if ( group == null )
			{
				CameraEffectElem elem = Singleton<TableManager>.instance.cameramanager.FindIndex( index );
				if ( elem == null )
					return;

				group = new CameraEffectGroup();

				// A zero id in the table row means the group has no effect of that kind, and the
				// matching field stays null.
				if ( elem.ShakeId != 0 )
				{
					group.Shake = new CameraShakeEffect ();
					group.Shake.Initialize ( elem.ShakeId );
				}

				if ( elem.ZoomId != 0 )
				{
					group.Zoom = new CameraBoostEffect();
					group.Zoom.Initialize( elem.ZoomId );
				}

                if ( elem.HandheldId != 0 )
				{
					group.HandHeld = new CameraHandHeldEffect ();
                    group.HandHeld.Initialize( elem.HandheldId );
				}

				// The lookup above returned null, so the index is new and Add cannot hit a
				// duplicate key.
				_dicCameraEffect.Add( index, group );
			}


			if ( group.Zoom != null )
				group.Zoom.Play();

			if ( group.Shake != null )
				group.Shake.Play();

			if ( group.HandHeld != null )
				group.HandHeld.Play();
		}



        //! CameraEffectGroup 을 정지 시킵니다.
        public void StopEffect( int index )
		{
			if ( _dicCameraEffect.ContainsKey ( index ) )
			{
				var group = _dicCameraEffect[ index ];

				if ( group.Zoom != null )
					group.Zoom.Stop();

				if ( group.Shake != null )
					group.Shake.Stop();

				if ( group.HandHeld != null )
					group.HandHeld.Stop();



                // Removed after stopping so Update does not tick the stopped parts again.
                _dicCameraEffect.Remove( index );
			}
		}

        //! CameraEffectGroup 을 전부 비웁니다.
        public void ClearEffect()
		{
            foreach (var elem in _dicCameraEffect)
            {
                if(elem.Value.HandHeld != null)
                {
                    elem.Value.HandHeld.Stop();
                }
                if (elem.Value.Shake != null)
                {
                    elem.Value.Shake.Stop();
                }
                if (elem.Value.Zoom != null)
                {
                    elem.Value.Zoom.Stop();
                }
            }
           

			_dicCameraEffect.Clear();
		}

        //! CameraEffectGroup 을 가져옵니다.
        //! 입력혼 index 에 해당하는 effact가 없으면 null 입니다.
        public CameraEffectGroup GetCameraEffectGroup( int index )
		{
			CameraEffectGroup group = null;

            if ( _dicCameraEffect.ContainsKey( index ) )
				group = _dicCameraEffect[ index ];
			else
				group = null;

			return group;
		}

        //! 원하는 타입의 CameraEffact을 가져옵니다. 
        //! 입력혼 index 에 해당하는 effact가 없으면 null 입니다.
        public CameraEffact GetCameraEffect( int index, ECameraEffectType type = ECameraEffectType.Shake )
		{
			CameraEffact effect = null;
			if ( _dicCameraEffect.ContainsKey( index ) )
			{
				CameraEffectGroup group = _dicCameraEffect[ index ];

				switch ( type )
				{
				case ECameraEffectType.Shake:
					effect = group.Shake;
					break;
                case ECameraEffectType.Zoom:
					effect = group.Zoom;
					break;
                case ECameraEffectType.HandHeld:
					effect = group.HandHeld;
					break;
				}
			}

			return effect;
		}
    }
}
