// Stand-in for SimpleJSON: the tag byte that starts each node in the binary form written by Serialize.
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Object = 2,
        Value = 3,
        Null = 4
    }
}
