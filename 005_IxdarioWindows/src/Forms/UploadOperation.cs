/*
 * The stage an upload is in: Initial (the zero default), Uploading or Saving.
 */
namespace Ixdario.Windows.Forms
{
    public enum UploadOperation
    {
        Initial,
        Uploading,
        Saving
    }
}
