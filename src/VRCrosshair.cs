/*
 * Crosshair with a default aim image and an attack image. SetAttackSuccess shows the attack image,
 * and Update hides it again once it has stayed visible longer than DisplayTime. The other setters
 * switch the default image between full white, grey and a 0.8-scale look.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRCrosshair : MonoBehaviour
{
    public float DisplayTime = 0.25f;
    public Image AimDefault;
    public Image AimAttack;
    private float _elapsedTime = 0f;

    private RectTransform _rtfCrosshair;
    private GameObject _objAimAttack;
    private Transform _tfAimDefault;

    // Use this for initialization
    void Start()
    {
        // Update, SetAttackSuccess and PointPostion use these cached references, so they depend on
        // Start having run.
        _objAimAttack = AimAttack.gameObject;
        _tfAimDefault = AimDefault.transform;
        _rtfCrosshair = base.gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_objAimAttack.activeSelf == true)
        {
            _elapsedTime += Time.deltaTime;

            // For example, with DisplayTime 0.25 and 0.1-second frames, the image hides on the
            // third frame, when elapsed time reaches 0.3.
            if (DisplayTime < _elapsedTime)
            {
                _objAimAttack.SetActive(false);
                _elapsedTime = 0f;
            }
        }
    }

    public Vector3 PointPostion
    {
        get { return _rtfCrosshair.anchoredPosition; }
    }

    public void SetAimDefault()
    {
        if (_tfAimDefault != null)
            _tfAimDefault.localScale = new Vector3(1, 1, 1);
        AimDefault.color = new Color(1, 1, 1, 1);
    }

    public void SetAttackSuccess()
    {
        _objAimAttack.SetActive(true);
    }

    public void SetDisableAim()
    {
        if (_tfAimDefault != null)
            _tfAimDefault.localScale = new Vector3(1, 1, 1);
        AimDefault.color = new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    public void TempName()
    {
        if (_tfAimDefault != null)
            _tfAimDefault.localScale = new Vector3(0.8f, 0.8f, 1);
        AimDefault.color = new Color(1, 1, 1, 1);
    }
}
