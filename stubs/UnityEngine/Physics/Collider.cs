// Stand-in for Unity's engine (UnityEngine): colliders and physics queries.
namespace UnityEngine
{
    public class Collider : Component { }
    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
    public class TerrainCollider : Collider { }
    public class CharacterController : Collider { }
    public class Rigidbody : Component { }
    public class Collision { }
    public class ControllerColliderHit { }
    public static class Physics { }
}
