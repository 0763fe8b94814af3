// Stand-in for namespaces of the XNA Framework that the game names in its using lines (the real
// framework cannot be had here). Storage gives the game's folder; the others hold nothing it calls.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        /// <summary>The folder that the game runs from.</summary>
        public static string TitleLocation { get { return AppDomain.CurrentDomain.BaseDirectory; } }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    internal static class NamespacePlaceholder { }
}

namespace Microsoft.Xna.Framework.Media
{
    internal static class NamespacePlaceholder { }
}
