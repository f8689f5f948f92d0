using UnityEngine;

namespace TELRATO.AssetBundles
{
    /// <summary>
    /// Values 0–3 follow declaration order. The second live-server comment line continues the
    /// description of Resources.
    /// </summary>
    public enum ELoadType
    {
        Simulation,         // 개발 에디터      : manifest 로드
        LocalAssetBundle,   // 개발/QA 실기     : manifest 로드
        LocalServer,        // QA 서버          : 로컬서버 게임 다운로드 후 manifest 로드
        Resources,          // 라이브 서버      : 인게임 모드중에 다운로드 하는 게임이 1개라도 있을시 적용, manifest 로드
                            // 라이브 서버      : 인게임 진입 전 모든 게임 다운로드가 완료된 후 동작, 다운로드 받은 에셋번들 로드 (pro)
    }

    public delegate void OnLoadResult(GameObject go);
}
