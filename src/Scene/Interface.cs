namespace TELRATO.Scene
{
    /// <summary>
    /// Marks a scene object; the scene manager drives it through Scene.Base.
    /// </summary>
    public interface Interface
    {
    }
}
