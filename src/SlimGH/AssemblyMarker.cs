namespace SlimGH
{
    /// <summary>
    /// An empty marker type for the SlimGH namespace, which the embedded icon resource names start
    /// with.
    /// </summary>
    public class AssemblyMarker
    {
    }
}
