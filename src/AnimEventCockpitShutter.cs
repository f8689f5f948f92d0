/*
 * Pairs a shutter mesh with the mission UI. MeshOn hides the mission UI and shows the mesh; if a
 * culling cube is set, it hides the cube and shows it again after _cullingCubeAppearTime seconds.
 * MeshOff shows the mission UI, clears GameEnviroment's isShutter flag, hides the mesh and runs
 * any pending callback once. Both need Start to have cached the renderer first.
 */
using UnityEngine;
using System.Collections;
using TELRATO;

public class AnimEventCockpitShutter : MonoBehaviour
{
    MeshRenderer _MeshRender;
    public GameObject _cullingCube;
    /// <summary>
    /// MeshOff invokes this once and then clears it, so a caller must set it again for each shutter
    /// cycle.
    /// </summary>
    public System.Action _callback = null;
    public float _cullingCubeAppearTime = 1.0f;

    void Awake()
    { // 혹시 모르니까...
        if (_cullingCube != null)
        {
            _cullingCube.SetActive(true);
        }
    }

    void Start()
    {
        _MeshRender = GetComponent<MeshRenderer>();
    }

    void MeshOn()
    {
        if (_cullingCube != null)
        {
            _cullingCube.SetActive(false);
        }

        TSingleton<ContentsManager>.instance._missionUI.Hide();
        _MeshRender.enabled = true;

        if (_cullingCube != null)
        {
            StartCoroutine(WaitBeforeAppear());
        }
    }

    void MeshOff()
    {
        TSingleton<ContentsManager>.instance._missionUI.Show();
        TSingleton<GameEnviroment>.instance.isShutter = false;
        _MeshRender.enabled = false;

        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }

    /// <summary>
    /// Reads false, instead of throwing, before Start has fetched the renderer.
    /// </summary>
    public bool EnableMeshRender { get { return (_MeshRender != null) ? _MeshRender.enabled : false; } }
    
    public IEnumerator WaitBeforeAppear()
    {
        yield return new WaitForSeconds(_cullingCubeAppearTime);

        _cullingCube.SetActive(true);
    }
}
