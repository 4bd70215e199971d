using System;
using System.Text;

using Turbine;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;


namespace Ixdario.Tools.FlvEncoder {
    /// <summary>
    /// Class wrapper around Turbine TVE module
    /// </summary>
    public class FlvEncoder : IDisposable {
        
        private String videoSourceFileName;

        private String previewFileName;

        private int beginMs;

        private int endMs;

        private bool isBusy;

        private TVE2 tve;
        
        /// <summary>
        /// Video souce file name
        /// </summary>
        public String VideoSourceFileName {
            get { return videoSourceFileName; }
            set { videoSourceFileName = value; }
        }

        /// <summary>
        /// Preview's file name
        /// </summary>
        public string PreviewFileName {
            get { return previewFileName; }
            set { previewFileName = value; }
        }

        /// <summary>
        /// Begin cut's time.
        /// Default is 0
        /// </summary>
        [DefaultValue(0)]
        public int BeginMs {
            get { return beginMs; }
            set { beginMs = value; }
        }

        /// <summary>
        /// End of cut's time.
        /// Default is -1
        /// </summary>
        [DefaultValue(-1)]
        public int EndMs {
            get { return endMs; }
            set { endMs = value; }
        }

        /// <summary>
        /// Indicate if Turbine is asynchrone encoding
        /// </summary>
        public bool IsBusy {
            get { return isBusy; }
            set { isBusy = value; }
        }

        /// <summary>
        /// Default c'tor
        /// </summary>
        public FlvEncoder() {

            tve = new TVE2();
            EndMs = -1;
        }

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="fileName"></param>
        public FlvEncoder(String fileName)
            : this() {
            
            VideoSourceFileName = fileName;
           
        }

        /// <summary>
        /// Occurs when the asynchrone encoding is completed
        /// </summary>
        public event EventHandler AsynchroneEncodingCompleted;

        /// <summary>
        /// Occurs when the an asynchrone encoding progress percentage has finish
        /// </summary>
        public event ProgressChangedEventHandler AsynchroneEncodingProgressed;

        /// <summary>
        /// Wrapper around Turbine module.
        /// </summary>
        /// <param name="isAsynchrone">
        /// true to run the asynchrone encoding,
        /// false to run the synchrone encoding. 
        /// </param>
        /// <param name="videoFlvFileName">FLV target file name</param>
        public void Encode(bool isAsynchrone, String videoFlvFileName) {

            // An end below 0 (the default -1) encodes up to the end of the whole video.
            int endMs = EndMs < 0 ? (int)GetVideoDuration(VideoSourceFileName).TotalMilliseconds : EndMs;

            if (isAsynchrone) {

                if (!tve.EncodeAsyncIsEncoding)
                    EncodeAsync(VideoSourceFileName, videoFlvFileName, BeginMs, endMs);
                else
                    throw new Exception("Asynchrone encoding is already runs");
                 
            } else {

                Encode(VideoSourceFileName, videoFlvFileName, BeginMs, endMs);
            }
      
        }

        /// <summary>
        /// Encoder's preview creation
        /// </summary>
        /// <param name="previewFileName"></param>
        public void CreatePreview(String previewFileName) {
                
            CreatePreview(videoSourceFileName, previewFileName, beginMs, endMs);
        }

        /// <summary>
        /// Wrap around Turbine EncodeAsyncAbort
        /// </summary>
        public void CancelAsynchroneEncoding() {

            if(tve.EncodeAsyncIsEncoding)
                tve.EncodeAsyncAbort();
        }
        
        /// <summary>
        /// Get a source file duration
        /// </summary>
        /// <param name="videoSourceFileName"></param>
        /// <returns></returns>
        public static TimeSpan GetVideoDuration(String videoSourceFileName) {

            if (!File.Exists(videoSourceFileName))
                throw new ArgumentException("Source does not exists", videoSourceFileName);

            TVE2 tve = new TVE2();
            if(tve.InfoOpen(videoSourceFileName))
                return TimeSpan.FromMilliseconds(tve.InfoGet("totalDurationMs")) ;

            throw new Exception("Can't get infos from " + videoSourceFileName);
        }

        /// <summary>
        /// Check parameters to use when encdoing with Turbine
        /// </summary>
        /// <param name="videoSourceFileName"></param>
        /// <param name="videoFlvFileName"></param>
        /// <param name="beginMs"></param>
        /// <param name="endMs"></param>
        /// <returns></returns>
        static bool CheckVideoEncodingParameters(String videoSourceFileName, String videoFlvFileName, int beginMs, int endMs) {

            if (!File.Exists(videoSourceFileName))
                throw new ArgumentException("Source does not exists : " + videoSourceFileName, "videoSourceFileName");

            if (File.Exists(videoFlvFileName))
                throw new ArgumentException("Destination already exists : " + videoFlvFileName, "videoFlvFileName");

            if (beginMs < 0)
                throw new ArgumentException("Begin's Time can not be < 0 : " + beginMs, "beginMs");

            if (endMs < 0)
                throw new ArgumentException("End's Time can not be < 0 : " + endMs, "endMs");

            if (beginMs >= endMs)
                throw new ArgumentException("End's Time can not be < at Begin's Time : " + endMs, "endMs");

            return true;
        }
        
        /// <summary>
        /// Check parameters to use when encdoing with Turbine
        /// </summary>
        /// <param name="videoSourceFileName"></param>
        /// <param name="previewFileName"></param>
        /// <param name="beginMs"></param>
        /// <param name="endMs"></param>
        /// <returns></returns>
        static bool CheckPreviewParameters(String videoSourceFileName, String previewFileName, int beginMs, int endMs) {

            if (!File.Exists(videoSourceFileName))
                throw new ArgumentException("Source does not exists : " + videoSourceFileName, "videoSourceFileName");

            if (File.Exists(previewFileName))
                throw new ArgumentException("Destination already exists : " + previewFileName, "previewFileName");

            if (beginMs < 0)
                throw new ArgumentException("Begin's Time can not be < 0 : " + beginMs, "beginMs");

            // An end of 0 or less (the default -1) takes the preview from the middle of the whole video.
            if (endMs > 0 && beginMs >= endMs)
                throw new ArgumentException("End's Time can not be < at Begin's Time : " + endMs, "endMs");

            return true;
        }

        /// <summary>
        /// Encoder's preview creation
        /// </summary>
        /// <param name="videoSourceFileName"></param>
        /// <param name="previewFileName"></param>
        void CreatePreview(String videoSourceFileName, String previewFileName, int beginMs, int endMs) {

            CheckPreviewParameters(videoSourceFileName, previewFileName, beginMs, endMs);
        
            Debug.WriteLine("CreatePreview from " + videoSourceFileName +
                                                 " to " + previewFileName +
                                                 " from  " + beginMs +
                                                 " at  " + endMs);
            try {

                int frameTimeMs = 0;
                if (this.endMs > 0)
                    frameTimeMs = this.beginMs + (this.endMs - this.beginMs) / 2;
                else {
                    if (tve.InfoOpen(this.videoSourceFileName)) {
                        int durationMs = (int)tve.InfoGet("totalDurationMs");
                        frameTimeMs = durationMs > 0 ? durationMs / 2 : 0;
                    } else
                        throw new Exception("Unable to open informations of file " + videoSourceFileName);
                  
                }

                if (!tve.InfoSaveProcessedFrame(frameTimeMs, previewFileName, 80))
                    throw new Exception("Unable to save preview frame in file "
                        + previewFileName + " at  frametime " + frameTimeMs);

            } catch (Exception e) {
                
                throw new Exception("Preview's creation failed", e);
            }  finally {
                tve.InfoClose();
            }

            Debug.WriteLine("CreatePreview finishs");
        }

        /// <summary>
        /// Encoding with Turbine TVE.Encode
        /// </summary>
        /// <param name="videoSourceFileName">Video source file name</param>
        /// <param name="videoFlvFileName">FLV target file name</param>
        /// <param name="beginMs"></param>
        /// <param name="endMs"></param>
        void Encode(String videoSourceFileName, String videoFlvFileName, int beginMs, int endMs) {

            CheckVideoEncodingParameters(videoSourceFileName, videoFlvFileName, beginMs, endMs);
            
            Debug.WriteLine("Encode with param -> from " + videoSourceFileName + 
                                                 " to " + videoFlvFileName + 
                                                 " from  " + beginMs +
                                                 " at  " + endMs);

            try {

                tve.Reset();
                tve.Key1 = 220952510;
                tve.Key2 = 1560965230;
                tve.OutputFormat = "FLV";
                
                //NOTE: turbine doesn't resize the input video, even if PAR is set. Setting AR is just metadata
                
                tve.VideoWidth = 400;
                tve.VideoHeight = 300;
                //when encoding to flv 16:9 (700:400) input videos are not handled correctly...
                //so leave defaults AR to 4:3
    
                tve.SetOutputFile(videoFlvFileName);

                if (tve.Encode(videoSourceFileName, beginMs, endMs, true)) {

                    if (File.Exists(videoFlvFileName)) {

                        tve.EncodeFlush();

                        if (AsynchroneEncodingCompleted != null)
                            AsynchroneEncodingCompleted(this, new EventArgs());

                    } else
                        throw new Exception("Destination does not exists after success encoding : " + videoFlvFileName);
             
                } else
                   throw new Exception("Turbine encoding has failed for file " + videoSourceFileName);

            } catch (Exception e) {

                throw new Exception("Encoding failed", e);
            } 
            
            Debug.WriteLine("Encode finishs");
             
        }

        /// <summary>
        /// Asynchrone encoding with  Turbine TVE.EncodeAsync
        /// </summary>
        /// <param name="videoSourceFileName">Video source file name</param>
        /// <param name="videoFlvFileName">FLV target file name</param>
        /// <param name="beginMs"></param>
        /// <param name="endMs"></param>
        void EncodeAsync(String videoSourceFileName, String videoFlvFileName, int beginMs, int endMs) {

          
            CheckVideoEncodingParameters(videoSourceFileName, videoFlvFileName, beginMs, endMs);
            
            Debug.WriteLine("EncodeAsync with param -> from " + videoSourceFileName + 
                                                 " to " + videoFlvFileName + 
                                                 " from  " + beginMs +
                                                 " at  " + endMs);
           
            try {

                tve.Reset();
                tve.Key1 = 220952510;
                tve.Key2 = 1560965230;
                tve.OutputFormat = "FLV";

                //NOTE: turbine doesn't resize the input video, even if PAR is set. Setting AR is just metadata

                tve.VideoWidth = 400;
                tve.VideoHeight = 300;
                //when encoding to flv 16:9 (700:400) input videos are not handled correctly...
                //so leave defaults AR to 4:3
    
                tve.SetOutputFile(videoFlvFileName);

                isBusy = true;
                bool exception = true;
                String exceptionCause = String.Empty;

                if (tve.EncodeAsync(videoSourceFileName, beginMs, endMs, true)) {
                  
                    while (tve.EncodeAsyncIsEncoding) {
                        
                        if (AsynchroneEncodingProgressed != null)
                            AsynchroneEncodingProgressed(this, new ProgressChangedEventArgs((int)tve.EncodeAsyncPercentage, null));

                        System.Threading.Thread.Sleep(500);
                    }
          
                    if (tve.EncodeAsyncResult == 0) {  
                   
                        if (File.Exists(videoFlvFileName)) {
                            
                            if (tve.EncodeFlush()) {

                                if (AsynchroneEncodingCompleted != null)
                                    AsynchroneEncodingCompleted(this, new EventArgs());

                                exception = false;

                            } else
                                exceptionCause = "Turbine EncodeFlush has failed";

                        } else
                            exceptionCause = "Destination does not exists after success encoding : " + videoFlvFileName;

                    } else
                        exceptionCause = "Turbine EncodeAsyncResult != 0";

                } else
                    exceptionCause = "Unable to starts Turbine EncodeAsync";

                if (exception)
                    throw new Exception("Turbine asynchrone encoding has failed for file " + videoSourceFileName
                        + ".\n Cause due to : " + exceptionCause);

            } catch (Exception e) {

                throw new Exception("Asynchrone encoding failed", e);
            } finally {
                isBusy = false;
            }
             
        }

        /// <summary>
        /// Release the Turbine module
        /// </summary>
        public void Dispose() {

            Dispose(true);
        }

        protected void Dispose(bool disposeAll) {

            if (tve != null)
                tve.Dispose();
        }

    }
}
