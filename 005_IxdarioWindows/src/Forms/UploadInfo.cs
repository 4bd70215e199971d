/*
 * Holds one file queued for upload with its path, size, extension, MIME type, verb, buffer id and
 * two flags. Setting FileName reads the disk to fill in size and extension. OpenRead and
 * DeleteFile then use that same path, and Clone copies every field without touching the disk.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Ixdario.Business;

namespace Ixdario.Windows.Forms
{
    public class UploadInfo : ICloneable
    {
        bool delete;
        string fileName;
        string mimeType;
        string extension;
        long fileLength;
        Guid bufferUid;
        RawVerb rawVerb;
        bool releaseBuffer;

        internal bool ReleaseBuffer
        {
            get { return this.releaseBuffer; }
            set { this.releaseBuffer = value; }
        }
        public bool Delete
        {
            get { return this.delete; }
            set { this.delete = value; }
        }
        public RawVerb RawVerb
        {
            set { this.rawVerb = value; }
            get { return this.rawVerb; }
        }
        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                // Size and extension are refreshed only when the file exists; otherwise they keep
                // their earlier values. Extension keeps its dot, so "report.pdf" gives ".pdf".
                FileInfo fileInfo = new FileInfo(value);
                if (fileInfo.Exists)
                {
                    this.fileLength = fileInfo.Length;
                    this.extension = fileInfo.Extension;
                }
            }
        }


        public long FileLength
        {
            get { return fileLength; }
        }
        public string MimeType
        {
            get { return this.mimeType; }
            set { this.mimeType = value; }
        }
        public string Extension
        {
            get { return this.extension; }
            set { this.extension = value; }
        }

        public Guid BufferUid
        {
            get { return this.bufferUid; }
            internal set { this.bufferUid = value; }
        }
        public UploadInfo()
        {
            // ReleaseBuffer is the only flag that starts true; every other flag starts false.
            this.releaseBuffer = true;
        }
        internal Stream OpenRead()
        {
            // Throws if the file does not exist. The caller owns the returned stream and must
            // dispose it.
            return new FileStream(fileName, FileMode.Open, FileAccess.Read);
        }
        internal void DeleteFile()
        {
            try
            {
                // Deletes only when Delete is set. Any exception is caught and discarded, so
                // callers cannot tell whether the file is gone.
                if (delete && File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch
            {
            }
        }
        #region ICloneable Members
        public UploadInfo Clone()
        {
            // Assigns the fields directly instead of going through the FileName setter, so cloning
            // never reads the disk.
            return new UploadInfo()
            {
                delete = this.delete,

                fileName = this.fileName,
                mimeType = this.mimeType,
                extension = this.extension,
                fileLength = this.fileLength,
                bufferUid = this.bufferUid,
                rawVerb = this.rawVerb,
                releaseBuffer = this.releaseBuffer
            };
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
