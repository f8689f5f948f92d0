/*
 * Shakes the current camera each frame: it adds a random offset to the camera's additionalPos and
 * sets a random additionalRot, using settings from a shake table row. Play restarts the timer and
 * the step count. Update then runs one of three modes: a shake that fades out over
 * DecreaseMaxTime, an endless one, and a sine-weighted one that also decays per step.
 */
using UnityEngine;

namespace TELRATO
{
	public class CameraShakeEffect : CameraEffact
	{
		float _fElapsedTime = 0f;
		int _Count = 0;

        //! EShakeEffectType
		public EShakeEffectType ShakeType
		{ get; set; }

        //! 카메라가 흔들리는 비율 
		public float Shakedecay
		{ get; set; }

        //! EShakeEffectType 에 따른 Effect 를 수행할 시간
        public float DecreaseMaxTime
		{ get; set; }

        private CameraShakeElem elem;

        public override void Initialize( int index )
		{
			base.Initialize( index );
			Init( index );
		}

		private void Init( int index )
		{
            elem = Singleton< TableManager >.instance.camerashakemanager.FindIndex( index );

			ShakeType = (EShakeEffectType)elem.Type;

			Shakedecay = elem.Decay;
			DecreaseMaxTime = elem.Time;

			_fElapsedTime = 0f;
			_Count = 0;
		}

		public override void Play ()
		{
			base.Play ();
			_fElapsedTime = 0f;
			_Count = 0;
		}

		public override void Update()
		{
			if ( _bStop )
				return;

			// The mode comes from the table row, not from the ShakeType property, so setting
			// ShakeType after Init does not change it.
			switch ( (EShakeEffectType)elem.Type )
			{
			case EShakeEffectType.DecreaseTime:
				_fElapsedTime += Time.deltaTime;
				
				if ( _fElapsedTime < DecreaseMaxTime )
				{
					// Fades linearly: with DecreaseMaxTime 2 and 0.5 s elapsed the factor is 0.75,
					// and it reaches 0 at 2 s.
					float percentComplete = 1 - ( _fElapsedTime / DecreaseMaxTime );

                    CameraManager._Instance.CurrentCamera.additionalPos += UnityEngine.Random.insideUnitSphere * elem.Intensity * percentComplete;
                    CameraManager._Instance.CurrentCamera.additionalRot = Quaternion.Euler( Random.insideUnitSphere * elem.IntensityRot * percentComplete );
				}
				else
					Stop();
				
				break;
			// This mode never calls Stop itself, so it runs until stopped from outside.
			case EShakeEffectType.Loop:
                CameraManager._Instance.CurrentCamera.additionalPos += UnityEngine.Random.insideUnitSphere * elem.Intensity;

                CameraManager._Instance.CurrentCamera.additionalRot = UnityEngine.Quaternion.Euler( UnityEngine.Random.insideUnitSphere * elem.IntensityRot );
				
				break;



			case EShakeEffectType.Sin:
				_fElapsedTime += Time.deltaTime;

				if ( _fElapsedTime <= DecreaseMaxTime )
				{
					// Intensity 1, Shakedecay 0.9, DecreaseMaxTime 1 and _Count 2 give 1 × sin(2)
					// × 0.81, about 0.74.
					float xO = elem.Intensity * Mathf.Sin( ( 1f / DecreaseMaxTime ) * _Count ) * Mathf.Pow( Shakedecay, _Count );

					float percentComplete = 1 - ( _fElapsedTime / DecreaseMaxTime );

                    CameraManager._Instance.CurrentCamera.additionalPos += UnityEngine.Random.insideUnitSphere * xO;
                    CameraManager._Instance.CurrentCamera.additionalRot = UnityEngine.Quaternion.Euler( UnityEngine.Random.insideUnitSphere * elem.IntensityRot * percentComplete );
                    _Count++;
				}
				else
					Stop();
				
				break;
			}
		}
	}
}
