/*
 * Reads slash-prefixed command-line options into static fields, then drives FlvEncoder with them:
 * it sets the cut window, encodes either synchronously or, with /async, through the polling path
 * that raises progress and completion events, and then writes a preview frame if one was asked
 * for. CheckArguments must run before anything else, since Main reads the fields it fills. The
 * exit code is 0 on success, -1 for bad arguments and -2 for any exception from encoding or
 * preview.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace Ixdario.Tools.FlvEncoder {
    class Program {

        const string SOURCE     = "/source:";

        const string FLVVIDEO   = "/flv:";

        const string PREVIEW    = "/preview:";

        const string BEGIN      = "/begin:";

        const string END        = "/end:";

        const string ASYNC      = "/async";

        static readonly string Warning =  string.Format("Arguments : {0}<filename> {1}<filename> {2}<int> {3}<int> . Optionnal : [Preview : {4}<filename>] [Asynchrone : {5}]",
                                                              SOURCE,
                                                              FLVVIDEO,
                                                              BEGIN,
                                                              END,
                                                              PREVIEW,
                                                              ASYNC);
  
        /// <summary>
        /// These statics keep their initial values unless CheckArguments finds the matching option.
        /// </summary>
        static string sourceFileName = string.Empty;

        static string flvFileName = string.Empty;

        static string previewFilename = string.Empty;

        static int beginMs;

        static int endMs;

        static bool isAsynchrone = false;

        static int Main(string[] args) {
            
            // Returns before an encoder is built, so nothing needs disposing on this path.
            if (!CheckArguments(args))
                return -1;

            Console.WriteLine("FlvEncoder Starts...");
            FlvEncoder encoder = new FlvEncoder(sourceFileName);
            encoder.BeginMs = beginMs;
            // A negative /end: value still parses, and FlvEncoder.Encode then encodes up to the
            // full duration of the source.
            encoder.EndMs = endMs;

            try {

                if (!isAsynchrone) {
                    
                    Console.WriteLine("-Starts synchrone encoding");
                    encoder.Encode(false, flvFileName);

                } else {
                    
                    // Handlers are attached only in async mode; Encode(true, ...) polls every 500
                    // ms on this thread, so it returns only after encoding has finished or failed.
                    encoder.AsynchroneEncodingCompleted += new EventHandler(encoder_EncodingComplete);
                    encoder.AsynchroneEncodingProgressed += new System.ComponentModel.ProgressChangedEventHandler(encoder_AsynchroneEncodingProgressed);

                    Console.WriteLine("-Starts asynchrone encoding");
                    encoder.Encode(true, flvFileName);
               }

               // The preview runs after encoding, so a failed encode skips it. With BeginMs 1000
               // and EndMs 5000 the frame is taken at 3000 ms.
               if (!string.IsNullOrEmpty(previewFilename))
                   encoder.CreatePreview(previewFilename);

               Console.WriteLine("Encode Process finishs!"); 
               return 0;

            } catch (Exception) {

                // The inner exception is not printed; only this generic message reaches the
                // console.
                Console.WriteLine("Encoding failed.");
                return -2;

            } finally {

                // Releases the Turbine module on success and on failure alike.
                encoder.Dispose();
            }
        }

        /// <summary>
        /// Check arguments
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        static bool CheckArguments(string[] args) {
            
            // Four arguments are the least that can hold source, flv, begin and end.
            if (args.Length < 4) {

                Trace.WriteLine("Nb arguments must be > 4");
                Console.WriteLine("Nb arguments must be > 4");
                Console.WriteLine(Warning);
                return false;
            }

            string _beginMs = string.Empty;
            string _endMs = string.Empty;

            foreach (string _argument in args) {

                #region Options

                if (_argument.StartsWith("/")) { 
                  
                    #region /<param>:<value>

                    if (_argument.Contains(":")) {    
                   
                        // The split happens at the first colon, so later colons stay in the value:
                        // "/source:C:\a.avi" gives the value "C:\a.avi".
                        int _index = _argument.IndexOf(':');
                        // A colon as the last character means an empty value, and the argument is
                        // rejected.
                        if (_index < _argument.Length - 1) {

                            // _index is moved past the colon so the option keeps it. For
                            // "/begin:1500" the colon is at 6, giving the option "/begin:" (7
                            // characters) and the value "1500".
                            string _option = _argument.Substring(0, _index = _index + 1);
                            string _value = _argument.Substring(_index, _argument.Length - _index);

                            if (string.IsNullOrEmpty(_option) || string.IsNullOrEmpty(_value)) {
                                TraceWrongArgument(_argument);
                            }

                            // A repeated option overwrites the earlier value, so the last one
                            // wins.
                            switch (_option) {

                                #region /source:

                                case SOURCE:

                                    sourceFileName = _value;
                                    break;
                                #endregion

                                #region /flv:

                                case FLVVIDEO:

                                    flvFileName = _value;
                                    break;
                                #endregion

                                #region /preview:

                                case PREVIEW:

                                    previewFilename = _value;
                                    break;
                                #endregion

                                #region /begin:

                                case BEGIN:

                                    _beginMs = _value;

                                    break;
                                #endregion

                                #region /end:

                                case END:

                                    _endMs = _value;

                                    break;
                                #endregion

                                // An unknown option with a value stops parsing at once.
                                default:

                                    TraceWrongArgument(_argument);
                                    return false;
                            }

                        } else {

                            TraceWrongArgument(_argument);
                            return false;
                        }

                    #endregion

                    #region /async

                    } else if (_argument == ASYNC) {

                        // Only the exact text "/async" matches; having no colon, it reaches this
                        // branch rather than the option switch.
                        isAsynchrone = true;
                        continue;

                    } else {

                        TraceWrongArgument(_argument);
                        return false;
                    }

                    #endregion

                #endregion
               
                } else {

                    // Any argument that does not start with a slash is rejected.
                    TraceWrongArgument(_argument);
                    return false;
                }
            }

            // An absent /begin: leaves the text empty, so TryParse fails; begin and end are
            // therefore both required.
            if (!Int32.TryParse(_beginMs, out beginMs)) {

                Trace.WriteLine("Can't Parse beginMs : " + _beginMs);
                Console.WriteLine("Can't Parse beginMs : " + _beginMs);
                return false;
            }

            if (!Int32.TryParse(_endMs, out endMs)) {

                Trace.WriteLine("Can't Parse endMs : " + _endMs);
                Console.WriteLine("Can't Parse endMs : " + _endMs);
                return false;
            }
           
             return true;
        }

        /// <summary>
        /// Only reports the problem; each caller decides whether to stop parsing.
        /// </summary>
        static void TraceWrongArgument(string arg) {

            Trace.WriteLine("Wrong argument : " + arg);
            Console.WriteLine("Wrong argument : " + arg);
            Console.WriteLine(Warning);
        }

        static void encoder_AsynchroneEncodingProgressed(object sender, System.ComponentModel.ProgressChangedEventArgs e) {

            // The percentage is Turbine's EncodeAsyncPercentage cast to int.
            Console.WriteLine("-Asynchrone encoding progressed : " + e.ProgressPercentage);
        }

        static void encoder_EncodingComplete(object sender, EventArgs e) {

            Console.WriteLine("-Asynchrone encoding finishs!"); 
        }
    
    }
}
