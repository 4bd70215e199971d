/*
 * Upload result. Success is zero, so an unset UploadState reads as Success; Error is -1.
 */
namespace Ixdario.Windows.Forms
{
    public enum UploadState
    {
        Error = -1,
        Success = 0,
        InProgress = 1,
        Cancelled = 2
    }
}
