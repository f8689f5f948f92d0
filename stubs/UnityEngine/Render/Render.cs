// Stand-in for Unity's engine (UnityEngine): rendering, audio, animation, particles, navigation. Keeps values, draws and plays nothing.
namespace UnityEngine
{
    public class Camera : Behaviour { }
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class Mesh : Object { }
    public class Material : Object { }
    public class MaterialPropertyBlock { }
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }
    public class Light : Behaviour { }
    public class Projector : Behaviour { }
    public class FlareLayer : Behaviour { }
    public class Terrain : Behaviour { }
    public class Animator : Behaviour { }
    public class Animation : Behaviour { }
    public class AnimationClip : Object { }
    public class ParticleSystem : Component { }
    public class AudioSource : Behaviour { }
    public class AudioClip : Object { }
    public class AudioListener : Behaviour { }
    public class Font : Object { }
    public class AssetBundle : Object { }
    public class AssetBundleRequest : AsyncOperation { }
    public class NavMeshAgent : Behaviour { }
    public class NavMeshPath { }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
    public class AudioMixerGroup : Object { }
    public class AudioMixerSnapshot : Object { }
}
