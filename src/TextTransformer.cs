using System.IO;

namespace g
{
    /// <summary>
    /// Describes a drive of this machine by its file-system format and total size, so the same
    /// drive gives the same text on every call.
    /// </summary>
    internal class TextTransformer
    {
        public string Transform(string drive)
        {
            DriveInfo info = new DriveInfo(drive);

            return info.DriveFormat + info.TotalSize.ToString();
        }
    }
}
