/*
 * Runs two service operations on a BackgroundWorker for a form. UploadAsync streams each file of
 * an UploadInfoList in chunks and stores the returned buffer uid on each entry. SaveAsync then
 * creates the content from the title, tags and other properties, listing those buffer uids, so an
 * upload has to finish first. Only one operation runs at a time. Progress, cancellation, errors
 * and success are reported through UploadStateChanged.
 */
using System;
using Ixdario.Business.Services;
using Ixdario.Business;
using System.Windows.Forms;
using Ixdario.Business.Services.Methods;
using System.ComponentModel;
using Ixdario.Workflow;

namespace Ixdario.Windows.Forms
{
    public class ObjectUploader : Component
    {

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        /// <summary>
        /// Defines the prototype of the method that will be launched in the background thread.
        /// </summary>
        private DoWorkEventHandler saveEventHandler;
        /// <summary>
        /// Both handlers are kept in fields so each launch can detach whichever one a previous
        /// launch attached.
        /// </summary>
        private DoWorkEventHandler uploadEventHandler;

        public event EventHandler<UploadStateChangedEventArgs> UploadStateChanged;

        //State oncerning the upload of the buffers
        private UploadInfoList uploadInfos; //contains the info of the objects to upload
        /// <summary>
        /// Created once in the constructor, used by every upload and save call, and disposed with
        /// the component.
        /// </summary>
        private IServiceProxy serviceProxy;
        /// <summary>
        /// Copied into every UploadStateChanged event so handlers can tell upload progress from
        /// save progress.
        /// </summary>
        private UploadOperation operation;
        /// <summary>
        /// Set to InProgress at launch and to the final outcome in RunWorkerCompleted.
        /// </summary>
        private UploadState state;

        //State concerning the save of the content
        private string title;
        private string description;
        private ObjectVisibility visibility;
        private string tags;
        private Tx tx;
        private Guid parentUid;
        private ObjectType objectType;
        private PropertyList properties;

        public UploadState State
        {
            get { return this.state; }
        }

        /// <summary>
        /// Changes the title.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string Title { get { return this.title; } set { this.title = value; } }
        
        /// <summary>
        /// Changes the description.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string Description { get { return this.description; } set { this.description = value; } }

        /// <summary>
        /// Changes the visibility. By default it is <see cref="ObjectVisibility.Any"/>
        /// </summary>
        [System.ComponentModel.DefaultValue(ObjectVisibility.Any)]
        public ObjectVisibility Visibility { get { return this.visibility; } set { this.visibility = value; } }

        /// <summary>
        /// Read-only reference: callers fill the list created in the constructor, and DoSave sends
        /// it as is.
        /// </summary>
        public PropertyList Properties { get { return this.properties; } }

        /// <summary>
        /// Changes the tags.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string Tags { get { return this.tags; } set { this.tags = value; } }

        /// <summary>
        /// Changes the transaction. By default is <see langword="null"/>.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Tx Tx { get { return this.tx; } set { this.tx = value; } }

        /// <summary>
        /// Changes the parent uid. By default, it is <see cref="Guid.Empty"/>.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Guid), "00000000-0000-0000-0000-000000000000")]
        public Guid ParentUid { get { return this.parentUid; } set { this.parentUid = value; } }
        
        /// <summary>
        /// Changes the objecttype.
        /// </summary>
        [System.ComponentModel.DefaultValue(ObjectType.Undefined)]
        public ObjectType ObjectType { get { return this.objectType; } set { this.objectType = value; } }

        /// <summary>
        /// Contains the informations about the argument that will be uploaded. This property sets the files that you want to upload.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public UploadInfoList UploadInfos { get { return this.uploadInfos; } set { this.uploadInfos = value; } }

        public ObjectUploader(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Constructor de la classe
        /// </summary>
        public ObjectUploader()
        {
            this.saveEventHandler = new DoWorkEventHandler(this.DoSave);
            this.uploadEventHandler = new DoWorkEventHandler(this.DoUpload);

            this.components = new System.ComponentModel.Container();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();

            // ReportProgress in DoUpload and DoSave needs progress enabled, and CancelAsync throws
            // unless cancellation is supported.
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;

            // BackgroundWorker raises these on the context that called RunWorkerAsync, so
            // UploadStateChanged handlers run there rather than on the worker thread.
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);

            this.serviceProxy = ProxyFactory.CreateProxy();
            this.visibility = ObjectVisibility.Any;
            this.objectType = ObjectType.Undefined;
            
            this.properties = new PropertyList();
        }

        #region Dispose

        ~ObjectUploader()
        {
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Any exception thrown while disposing the container or the proxy is swallowed.
            try
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }

                    if (this.serviceProxy != null)
                    {
                        this.serviceProxy.Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        #endregion Dispose

        /// <summary>
        /// Cancel the current asynchronous operation which may be uploading or saving.
        /// </summary>
        public void Cancel()
        {
            // Only a request: DoUpload checks it before each chunk and DoSave only before it
            // starts. The outcome arrives as a Cancelled state.
            this.backgroundWorker.CancelAsync();
        }

        #region Upload

        /// <summary>
        /// Launches the upload. <see cref="UploadStateChanged"/> event is raised when the
        /// upload has cancelled, failed or successed.
        /// </summary>
        public bool UploadAsync(UploadInfoList infos)
        {
            // Returns false without starting anything while another upload or save is still
            // running.
            if (this.backgroundWorker.IsBusy)
            {
                return false;
            }
            else
            {
                this.uploadInfos = infos;
                this.operation = UploadOperation.Uploading;
                this.state = UploadState.InProgress;

                // Detaching both handlers first leaves exactly one DoWork handler attached;
                // removing one that is not attached does nothing.
                this.backgroundWorker.DoWork -= this.saveEventHandler;
                this.backgroundWorker.DoWork -= this.uploadEventHandler;
                this.backgroundWorker.DoWork += this.uploadEventHandler;
                this.backgroundWorker.RunWorkerAsync(infos);

                return true;
            }
        }

        /// <summary>
        /// Works on the background thread. This method uploads the buffers.
        /// </summary>
        private void DoUpload(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            UploadInfoList infos = e.Argument as UploadInfoList;
            bool r;

            // Files go in order, and the loop stops at the first one cancelled, so BufferUid is
            // set only on entries that completed.
            foreach (UploadInfo info in infos)
            {
                r = this.WriteBuffer(info, worker, e);
                if (!r) { break; }
            }
        }

        /// <summary>
        /// Uploads the one buffer.
        /// </summary>
        private bool WriteBuffer(UploadInfo info, BackgroundWorker worker, DoWorkEventArgs e)
        {
            using (System.IO.Stream stream = info.OpenRead())
            {
                int bytesRead = 0;
                // Chunks are at most 16080 bytes, and the same array is reused for every read.
                byte[] rawData = new byte[16080];
                WriteObjectBufferResult result = null;

                WriteObjectBufferMethod method = new WriteObjectBufferMethod();
                method.Mime = info.MimeType;
                method.Extension = info.Extension;

                while ((bytesRead = stream.Read(rawData, 0, rawData.Length)) > 0)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return false;
                    }
                    else
                    {
                        byte[] chunkArray = rawData;

                        // Only a short read gets a right-sized copy, so a 40000-byte file sends
                        // 16080, 16080 and then a 7840-byte array.
                        if (bytesRead < rawData.Length)
                        {
                            chunkArray = new byte[bytesRead];
                            Array.Copy(rawData, 0, chunkArray, 0, bytesRead);
                        }

                        method.Chunk = chunkArray;
                        result = method.Invoke(this.serviceProxy);
                        // The uid returned by each call is sent along with the next chunk of the
                        // same file.
                        method.BufferUid = result.BufferUid;

                        // The percentage comes from the DataLength the service reports: 32160 of a
                        // 40000-byte stream gives 80.
                        int percent = (int)(100.0F * result.DataLength / stream.Length);
                        worker.ReportProgress(percent);
                    }
                }

                // An empty file sends one empty chunk, so that it still gets a buffer.
                if (result == null)
                {
                    method.Chunk = new byte[0];
                    result = method.Invoke(this.serviceProxy);
                }

                stream.Close();
                // This is the uid DoSave later lists for this file; for an empty file it comes
                // from the single empty-chunk call.
                info.BufferUid = result.BufferUid;
                return true;
            }
        }
        #endregion Upload

        #region Save

        /// <summary>
        /// Launches the saving operation.
        /// </summary>
        public bool SaveAsync()
        {
            if (this.backgroundWorker.IsBusy)
            {
                return false;
            }
            else
            {
                this.operation = UploadOperation.Saving;
                this.state = UploadState.InProgress;
                
                this.backgroundWorker.DoWork -= this.uploadEventHandler;
                this.backgroundWorker.DoWork -= this.saveEventHandler;
                this.backgroundWorker.DoWork += this.saveEventHandler;
                this.backgroundWorker.RunWorkerAsync();

                return true;
            }
        }

        
        /// <summary>
        /// Works on the background thread.
        /// </summary>
        private void DoSave(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Cancellation is checked once, before any service call; after that the save runs to
            // completion.
            if (worker != null && worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            worker.ReportProgress(0);

            //Saving the content
            CreateContentAndFlushBufferMethod method = new CreateContentAndFlushBufferMethod();
            method.Tx = this.tx;

            // Owner and culture come from the current member of MemberController, read on the
            // worker thread.
            method.OwnerUid = Ixdario.Workflow.MemberController.Instance.Member.Uid;
            method.CultureId = Ixdario.Workflow.MemberController.Instance.Member.LCID;
            method.Title = this.title;
            method.Description = this.description;
            method.Visibility = (int)this.visibility;
            method.Tags = this.tags;
            method.ParentUid = this.parentUid;
            method.ObjectType = this.objectType;
            method.MapToRule = RuleType.Normal;
            method.Properties = this.properties;

            // Each entry contributes the BufferUid that WriteBuffer stored on it, so UploadInfos
            // must hold a finished upload.
            foreach (UploadInfo info in this.uploadInfos)
            {
                method.Buffers.Add(new CreateContentAndFlushBufferMethod.BufferItem(info.RawVerb, info.BufferUid, info.ReleaseBuffer));
            }

            CreateContentAndFlushBufferResult result = method.Invoke(this.serviceProxy);
            worker.ReportProgress(100);
            // Passed on as the event's Result when the save succeeds.
            e.Result = new UploadResult(result.ContentUid, result.ParentUids);
        }

        #endregion Save

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UploadStateChangedEventArgs se = new UploadStateChangedEventArgs();
            se.Operation = (UploadOperation)operation;

            // An error takes precedence over cancellation. Result is read only on success, because
            // reading it after an error or a cancellation throws.
            if (e.Error != null)
            {
                se.State = UploadState.Error;
                se.Exception = e.Error;
            }
            else if (e.Cancelled)
            {
                se.State = UploadState.Cancelled;
            }
            else
            {
                se.State = UploadState.Success;
                se.Result = e.Result as UploadResult;
            }

            // State is updated before the event is raised, so handlers reading State see the
            // outcome.
            this.state = se.State;
            OnUploadStateChanged(se);
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UploadStateChangedEventArgs args = new UploadStateChangedEventArgs();
            // Every ReportProgress call becomes an InProgress event carrying the percentage.
            args.State = UploadState.InProgress;
            args.Operation = (UploadOperation)operation;
            args.ProgressPercent = e.ProgressPercentage;

            OnUploadStateChanged(args);
        }

        protected void OnUploadStateChanged(UploadStateChangedEventArgs args)
        {
            if (UploadStateChanged != null)
            {
                UploadStateChanged(this, args);
            }
        }
    }

}
