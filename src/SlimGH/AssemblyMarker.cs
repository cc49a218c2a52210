namespace SlimGH
{
    /// <summary>
    /// An empty type, probably serving as a marker for the SlimGH namespace that the embedded icon
    /// resource names start with.
    /// </summary>
    public class AssemblyMarker
    {
    }
}
