// Stand-in for Unity's engine (UnityEngine): rendering, animation, particles, navigation; plain until the object model they rest on is in.
namespace UnityEngine
{
    public class Camera : Behaviour { }
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class Mesh : Object { }
    public class Material : Object { }
    public class MaterialPropertyBlock { }
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Light : Behaviour { }
    public class Projector : Behaviour { }
    public class FlareLayer : Behaviour { }
    public class Terrain : Behaviour { }
    public class Animator : Behaviour { }
    public class Animation : Behaviour { }
    public class AnimationClip : Object { }
    public class ParticleSystem : Component { }
    public class NavMeshAgent : Behaviour { }
    public class NavMeshPath { }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
}
