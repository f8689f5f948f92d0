/*
 * Drives the low-hull warning. The hull percentage picks a step, and each newly reached step shows
 * overlay images, plays an alarm sound and starts a camera noise-and-scratch effect; recovery
 * hides everything again. SetState decides the step, while UpdateHP is polled each frame to switch
 * the camera noise off once the effect's timer runs out. The two VisibleStep flags make each step
 * trigger once until Clear resets them.
 */
using UnityEngine;

namespace TELRATO
{
public class HPHult : MonoBehaviour
{
    public HultImage[] ImgStep;
    EHPState _eCurState = EHPState.None;
    bool VisibleStep1 = false;
    bool VisibleStep2 = false;

    public float Velocity = 1000;
    public float VelocityMax = 1200;
    public float VelocityMin = 400;
    public float hp = 100;

    /// <summary>
    /// Started with the noise-and-scratch entry's Time in UpdateNoiseAndScratch and checked in
    /// UpdateHP.
    /// </summary>
    StopWatchTimer _EffectTimer = new StopWatchTimer();
	// Use this for initialization
	void Start ()
    {
        // Copies this component's speeds to every overlay and hides them all before any step is
        // shown.
        int Max = ImgStep.Length;
        for (int i = 0; i < Max; i++)
        {
            ImgStep[i].Velocity    = Velocity      ;
            ImgStep[i].VelocityMax = VelocityMax   ;
            ImgStep[i].VelocityMin = VelocityMin   ;
            if (ImgStep[i].gameObject.activeSelf)
            {
                ImgStep[i].gameObject.SetActive(false);
            }
        }
        
	}

    EHPState HPLateToState(float hp,float maxhp)
    {
        // Step2 is tested first, so its threshold takes priority. Example: hp 30 of maxhp 120
        // gives 25; if that is below HultUIPerStep2 the result is Step2, else if it is below
        // HultUIPerStep1 the result is Step1, otherwise None.
        float result = (hp / maxhp)*100.0f;
		if (result < GameManager.Player.HultUIPerStep2)
			return EHPState.State_Step2;
		
		if (result < GameManager.Player.HultUIPerStep1)
			return EHPState.State_Step1;

        return EHPState.None;
    }

    void Clear()
    {
        int Max = ImgStep.Length;
        for (int i = 0; i < Max; i++)
        {
            if (ImgStep[i].gameObject.activeSelf)
            {
                ImgStep[i].gameObject.SetActive(false);
            }
        }
        CameraManager._Instance.NoiseAndScratchesVisible(false);
        VisibleStep1 = false;
        VisibleStep2 = false;
    }

    public void SetState(float hp,float maxhp)
    {
        EHPState ReSult = HPLateToState(hp, maxhp);
        // Clear runs only while a step is marked visible, so it does not repeat every call once
        // recovered.
        if (ReSult == EHPState.None && (VisibleStep1 || VisibleStep2))
        {
            Clear();
        }
		else if(ReSult == EHPState.State_Step1 && VisibleStep1 == false)
		{
			VisibleStep1 = true;
			ShowImgStep(EHPState.State_Step1);
			UpdateNoiseAndScratch(EHPState.State_Step1);
			_eCurState = EHPState.State_Play;
			// The alarm is played by clip name on the Player audio group, and only when the
			// gunship's User has one.
			User user = GameManager.instance._gunshipObject.GetComponent<User> ();
			if (user != null)
			{
				if(user.DamageAlarmSoundFir != null)
					Singleton<SoundManager>.instance.Play(user.DamageAlarmSoundFir.name,EAudioGroup.Player);
			}

		}
		else if(ReSult == EHPState.State_Step2 && VisibleStep2 == false)
		{
			VisibleStep2 = true;
			ShowImgStep(EHPState.State_Step2);
			UpdateNoiseAndScratch(EHPState.State_Step2);
			_eCurState = EHPState.State_Play;
			User user = GameManager.instance._gunshipObject.GetComponent<User> ();
			if (user != null)
			{
				if(user.DamageAlarmSoundSnd != null)
					Singleton<SoundManager>.instance.Play(user.DamageAlarmSoundSnd.name,EAudioGroup.Player);
			}
		}
    }
    public void UpdateHP(float hp, float maxhp)
    {
        if (maxhp == 0)
            return ;

        switch (_eCurState)
        {
            case EHPState.State_Play:
                {
                    // IsStarted covers the case where no noise entry was found and the timer never
                    // started; the noise then stays on until Clear.
                    if (_EffectTimer.IsStarted() && _EffectTimer.IsTimedOut())
                    {
                        _EffectTimer.Stop();
                        _eCurState = EHPState.None;
                        CameraManager._Instance.NoiseAndScratchesVisible(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Step1 shows the first overlay, Step2 the first two; Clear hides them again.
    /// </summary>
    void ShowImgStep(EHPState state)
    {
        // The loop count is the state's integer value, capped at the number of images.
        for (int i = 0; i < (int)state && i < ImgStep.Length; i++)
        {
            ImgStep[i].gameObject.SetActive(true);
        }
    }

    void UpdateNoiseAndScratch(EHPState state)
    {
		if (GameManager.instance._gunshipObject == null)
			return ;

		User user = GameManager.instance._gunshipObject.GetComponent<User>();
		
		if(user !=null)
		{
            // The state's integer value indexes this three-entry table, so it must be 0 to 2;
            // entry 0 is a fixed 0 and the other two come from the gunship's User.
            int[] HultStep = new int[3] { 0, user.HultPerStepEffect1, user.HultPerStepEffect2 };

            // 이펙트 테이블
            int NoiseNScratchEffect = (int)state;

            CameraManager._Instance.CurrentCamera.PlayEffect(HultStep[NoiseNScratchEffect]);
            // The camera effect table maps the effect id to a noise-and-scratch id, which selects
            // the settings and duration applied below.
            CameraEffectElem effectelem = Singleton<TableManager>.instance.cameramanager.FindIndex(HultStep[NoiseNScratchEffect]);
            if (effectelem != null)
            {
                NoiseAndScratchElem elem = Singleton<TableManager>.instance.noiseNScratchesTable.FindIndex(effectelem.NoiseNScratchId);
                if (elem != null)
                {
                    CameraManager._Instance.SetNoiseAndScratch(elem);
                    _EffectTimer.Start(elem.Time);
                }
                CameraManager._Instance.NoiseAndScratchesVisible(true);
            }
		}
    }

}
}
