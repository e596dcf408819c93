// Stand-in for XNA's MediaLibrary: MonoGame DesktopGL's Songs is null, and this machine has no media
// library, so its Songs is MonoGame's empty song collection.
namespace Microsoft.Xna.Framework.Media
{
    public sealed class MediaLibrary
    {
        public SongCollection Songs
        {
            get { return SongCollection.Empty; }
        }
    }
}
