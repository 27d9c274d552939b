using System;
using System.Runtime.InteropServices;
using System.Web;
using System.Net;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using IxmeRia.Core;
using IxmeRia.Evolution;
using IxmeRia.Evolution.Generic;
using IxmeRia.Requests;
using IxmeRia.WebServices.REST;

namespace IxmeRia.WebServices
{
    /// <summary>
    /// Sybetia services.
    /// </summary>
    public class SybeTiaService
    {
        /// <summary>
        /// Name of the task in BeldaZa.
        /// </summary>
        private const string TaskName = "CNSTask";

        /// <summary>
        /// Video bitrate constant.
        /// </summary>
        private const int    DefaultVideoBitrate = 500;

        /// <summary>
        /// Task context.
        /// </summary>
        private TaskContext           _taskContext;

        /// <summary>
        /// Agent accessor.
        /// </summary>
        private BeldaZaAccessor    _beldaZaAccessor;

        /// <summary>
        /// Portal base URL.
        /// </summary>
        private Uri                   _portalBaseURL;

        /// <summary>
        /// Event sources.
        /// </summary>
        private EventSourceSet        _eventSources;

        /// <summary>
        /// Temporary path for video file, metadata, and others.
        /// </summary>
        private string                _tempPath = DefaultTempPath;

        /// <summary>
        /// Object to hold the status.
        /// </summary>
        private ThreadSafeInt         _status = new ThreadSafeInt( (int) Status.Idle );

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="portalBaseURL">Portal base URL.</param>
        public SybeTiaService( Uri portalBaseURL )
        {
            // Stored unchecked; it is resolved only when the portal configuration is first loaded
            // by Login or Execute.
            _portalBaseURL = portalBaseURL;

            // One event source per EventID value, indexed by the enum's integer value, so EventID
            // entries must stay dense and start at zero.
            _eventSources = new EventSourceSet( typeof( EventID ) );
        }

        /// <summary>
        /// Login.  Always do this first before calling "Execute", 
        /// since the library guidgen requires the login session to authenticate.
        /// </summary>
        /// <param name="email">A user name.</param>
        /// <param name="password">A password.</param>
        /// <returns>True on success; false on failure.</returns>
        public bool Login( string email, string password )
        {
            // Configuration is loaded once and shared; Login and Execute both try the load, so
            // either may be called first.
            if ( !PortalConfiguration.IsLoaded )
            {
                if ( !PortalConfiguration.Load( _portalBaseURL ) )
                {
                    return false;
                }
            }

            string slingLoginURL = PortalConfiguration.LoginURL.ToString();

            // Login.
            RestRequest request = new RestRequest( slingLoginURL, RestRequestMethod.POST );

            request.Parameters.Add( "context", IdentityServiceContext.SAC );
            request.Parameters.Add( "policy_code", IdentityServicePolicyCode.SingleActiveSession );
            request.Parameters.Add( "email_address", email );
            request.Parameters.Add( "password", password );

            // Login returns false when the configuration cannot be loaded or the login is refused.
            request.Execute();

            HttpStatusCode status = request.ResponseStatus;
            switch ( status )
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NonAuthoritativeInformation:
                {
                    // The body is read and discarded, presumably so the response is consumed
                    // before Close.
                    request.GetResponseText();
                    break;
                }

                default:
                {
                    request.Close();
                    return false;
                }
            }

            request.Close();

            // The endpoint and member id are fixed here rather than taken from
            // PortalConfiguration, so this second request ignores the configured base URL.
            string                        format = @"https://int.portal.example:8443/accounts/rest/v1/member/{0}/clips";
            string                        url = string.Format( format, 612 );

            // Gain a ticket from the server.
            request = new RestRequest( url, RestRequestMethod.POST );

            request.Parameters.Add( "context", IdentityServiceContext.SAC );
            request.Parameters.Add( "policy_code", IdentityServicePolicyCode.SingleActiveSession );

            request.Execute();

            status = request.ResponseStatus;
            switch ( status )
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NonAuthoritativeInformation:
                {
                    request.GetResponseText();
                    break;
                }

                default:
                {
                    break;
                }
            }

            request.Close();

            return true;
        }

        /// <summary>
        /// To start open and sling procedure.
        /// </summary>
        /// <param name="player">A player that has been opened by OpenStream or OpenFile.</param>
        /// <param name="clipBegin">Start time of video clipping.</param>
        /// <param name="clipEnd">End time of video clipping.</param>
        /// <param name="clipTitle">A title for clipped video.</param>
        /// <param name="clipThumbnail">A thumbnail image for clipped video.</param>
        /// <returns>True on success; false on error.</returns>
        public bool Execute( Player player, TimeSpan clipBegin, TimeSpan clipEnd, string clipTitle, Image clipThumbnail )
        {
            // Only one clip job at a time: status leaves Idle when clipping starts and returns to
            // Idle only when the agent reports the task as completed.
            if ( _status.Value != (int) Status.Idle )
            {
                return false;
            }

            if ( _beldaZaAccessor == null )
            {
                // The accessor is created lazily and kept for the life of the service, so the
                // TaskStatusUpdated handler is attached exactly once.
                _beldaZaAccessor = BeldaZaAccessor.CreateInstance();
                if ( _beldaZaAccessor == null )
                {
                    return false;
                }

                _beldaZaAccessor.TaskStatusUpdated += new BeldaZaAccessor.TaskStatusUpdatedEventHandler( this.OnTaskUpdated );
            }

            if ( !PortalConfiguration.IsLoaded )
            {
                bool initialized = PortalConfiguration.Load( _portalBaseURL );
                if ( !initialized )
                {
                    return false;
                }
            }

            // A fresh context per run; it captures the temp path as it is now, so a later TempPath
            // change does not affect a job already running.
            _taskContext = new TaskContext( _tempPath, player, clipBegin, clipEnd, clipTitle );

            // The GUID names every temp file of the job (.jpg, .xml, .wmv), so it must be set
            // before any file is written.
            _taskContext.GUID = GetGUID();
            if ( _taskContext.GUID == null )
            {
                return false;
            }

            // The thumbnail is taken from the caller's image; ExtractThumbnail, which grabs the
            // current frame instead, is not used here.
            bool executed = CreateThumbnailFile( clipThumbnail );
            if ( !executed )
            {
                return false;
            }

            executed = ExtractWIOInformationToFile();
            if ( !executed )
            {
                return false;
            }

            // Returns before clipping finishes; the outcome arrives later through the
            // OperationInProgress and OperationCompleted events.
            StartVideoClipping();

            return true;
        }

        /// <summary>
        /// Default temporary path.
        /// </summary>
        public static string DefaultTempPath
        {
            // The system temp path ends in a separator, which the file names built by
            // concatenation rely on.
            get { return Path.GetTempPath(); }
        }

        /// <summary>
        /// Temporary path.
        /// </summary>
        public string TempPath
        {
            get
            {
                return _tempPath;
            }
            set
            {
                // Relative paths are resolved against the current directory at the time of
                // setting.
                _tempPath = Path.GetFullPath( value );

                // Make sure the temp path has a directory separator character at the end.
                char c = Path.DirectorySeparatorChar;
                // File paths are built as TempPath + GUID + extension, so the trailing separator
                // is required.
                if ( !_tempPath.EndsWith( new string( c, 1 ) ) )
                {
                    _tempPath += c;
                }

                // Create the directory if it doesn't exist.
                if ( !Directory.Exists( _tempPath ) )
                {
                    Directory.CreateDirectory( _tempPath );
                }
            }
        }

        /// <summary>
        /// The current status.
        /// </summary>
        public Status CurrentStatus
        {
            get { return (Status) _status.Value; }
        }

        /// <summary>
        /// Progress events for sybetia service operations.
        /// </summary>
        public event OperationInProgressEventHandler OperationInProgress
        {
            // Subscribers go straight to the event source slot; this needs _eventSources to be
            // built in the constructor first.
            add { _eventSources[ (int) EventID.OperationInProgress ].AddSubscriber( value ); }
            remove { _eventSources[ (int) EventID.OperationInProgress ].RemoveSubscriber( value ); }
        }
        /// <summary>
        /// Completion events for sybetia service operations.
        /// </summary>
        public event OperationCompletedEventHandler OperationCompleted
        {
            add { _eventSources[ (int) EventID.OperationCompleted ].AddSubscriber( value ); }
            remove { _eventSources[ (int) EventID.OperationCompleted ].RemoveSubscriber( value ); }
        }

        /// <summary>
        /// Generate the GUID.
        /// Using the "guidgen" library, generates and reserves a new guid.
        /// </summary>
        /// <returns>A GUID; null on error.</returns>
        private string GetGUID()
        {
            // The GUID comes from the server rather than being generated locally; a non-success
            // status or a missing genGuidResult/guid node yields null.
            string url = PortalConfiguration.GenerateGuidURL.ToString();

            RestRequest request = new RestRequest( url, RestRequestMethod.GET );

            request.Execute();

            string guid = null;
            HttpStatusCode status = request.ResponseStatus;
            switch ( status )
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NonAuthoritativeInformation:
                {
                    Stream serverResponse = request.GetResponseStream();

                    XmlDocument xmlDoc = new XmlDocument();
                    // A malformed XML body throws here; the exception is not caught and reaches
                    // the caller of Execute.
                    xmlDoc.Load( serverResponse );

                    XmlNode node = xmlDoc.SelectSingleNode( @"genGuidResult/guid" );
                    if ( node != null )
                    {
                        guid = node.InnerText;
                    }

                    break;
                }

                default:
                {
                    break;
                }
            }

            request.Close();

            return guid;
        }

        /// <summary>
        /// Extract WIO information, and save into a temp file.
        /// </summary>
        /// <returns>True on success; false on error.</returns>
        private bool ExtractWIOInformationToFile()
        {
            SMBridge.SBILBridge.Render sbilObject = _taskContext.Player.SBILObject;

            // Metadata is written next to the clip as GUID.xml; the agent's task parameters refer
            // to this same name.
            string filePath = _taskContext.TempPath + _taskContext.GUID + @".xml";
            // Ticks are 100-nanosecond units, so 1.5 seconds is passed as 15000000.
            bool success = sbilObject.SaveMetaInformation( 
                _taskContext.ClipBegin.Ticks,
                _taskContext.ClipEnd.Ticks,
                SMBridge.SBILBridge.Render.MetaInformationFlags.All, 
                filePath );

            return success;
        }

        /// <summary>
        /// Extract a current frame as a thumbnail.
        /// </summary>
        /// <returns>True on success; false on error.</returns>
        private bool ExtractThumbnail()
        {
            SMBridge.SBILBridge.Render sbilObject = _taskContext.Player.SBILObject;
            Bitmap frameBitmap = sbilObject.GetCurrentVideoFrame();

            bool success = false;
            if ( frameBitmap != null )
            {
                // Scaled to a fixed 640x480 whatever the source aspect ratio, so a 16:9 frame is
                // stretched.
                frameBitmap = new Bitmap( frameBitmap, new Size( 640, 480 ) );

                string filePath = _taskContext.TempPath + _taskContext.GUID + @".jpg";
                frameBitmap.Save( filePath, ImageFormat.Jpeg );
                
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Create a thumbnail file on disk.
        /// </summary>
        /// <param name="image">A thumbnail image of type System.Drawing.Image</param>
        /// <returns>True on success; false on error.</returns>
        private bool CreateThumbnailFile( Image image )
        {
            try
            {
                // Any failure, including a null image, is caught and reported as false, which
                // stops Execute.
                using ( Bitmap sourceImage = new Bitmap( image, new Size( 640, 480 ) ) )
                {
                    string filePath = _taskContext.TempPath + _taskContext.GUID + @".jpg";
                    // An existing file of the same GUID name is overwritten.
                    sourceImage.Save( filePath, ImageFormat.Jpeg );
                }
            }
            catch ( Exception )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update portal with wio status.
        /// </summary>
        /// <returns>True on success; false on error.</returns>
        private bool UpdatePortalWIOStatus()
        {
            // A minimal WIO record: only the GUID is filled in and every program field is empty.
            string requestBody = string.Format( "<?xml version=\"1.0\" ?><wiodata><guid>{0}</guid><camefrom>player</camefrom><programwioconfidence>NONE</programwioconfidence><programid /><programname /><channelid /><channelname /><channelimageurl /><episodes /><episodeconfidence>false</episodeconfidence></wiodata>", _taskContext.GUID );

            string url = PortalConfiguration.UpdateWIOStatusURL.ToString();

            RestRequest request = new RestRequest( url, RestRequestMethod.POST );
            request.RequestBody = requestBody;

            request.Execute();

            bool success = false;
            HttpStatusCode status = request.ResponseStatus;
            switch ( status )
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NonAuthoritativeInformation:
                {
                    request.GetResponseText();
                    success = true;
                    break;
                }

                default:
                {
                    break;
                }
            }

            request.Close();

            return success;
        }

        /// <summary>
        /// Update portal with player status.
        /// </summary>
        /// <returns>True on success; false on error.</returns>
        private bool UpdatePortalPlayerStatus()
        {
            // Reports the status code CTSB for this GUID; the code is sent exactly as written.
            string requestBody = string.Format( "<?xml version=\"1.0\" ?><update_player_status><guid>{0}</guid><status>CTSB</status></update_player_status>", _taskContext.GUID );

            string url = PortalConfiguration.UpdatePlayerStatusURL.ToString();

            RestRequest request = new RestRequest( url, RestRequestMethod.POST );
            request.RequestBody = requestBody;

            request.Execute();

            bool success = false;
            HttpStatusCode status = request.ResponseStatus;
            switch ( status )
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NonAuthoritativeInformation:
                {
                    request.GetResponseText();
                    success = true;
                    break;
                }

                default:
                {
                    break;
                }
            }

            request.Close();

            return success;
        }

        /// <summary>
        /// Start video clipping to file.
        /// </summary>
        private void StartVideoClipping()
        {
            string filePath = _taskContext.TempPath + _taskContext.GUID + @".wmv";

            // The handlers are attached per job and detached in OnFileClippingFinished, so each
            // finish must arrive once or handlers build up on the Player.
            _taskContext.Player.ClippingFinished += new Player.ClippingFinishedEventHandler( this.OnFileClippingFinished );
            _taskContext.Player.ClippingProgress += new Player.ClippingProgressEventHandler( this.OnFileClippingProgress );

            // Status is set before ClipToFile, so a finish or progress event raised during the
            // call already sees ClippingInProgress.
            _status.Value = (int) Status.ClippingInProgress;

            _taskContext.Player.ClipToFile( filePath, _taskContext.ClipBegin, _taskContext.ClipEnd );

            return;
        }

        #region ProgressEventHandler and Event Arguments

        /// <summary>
        /// Progress events for sybetia service operations.
        /// </summary>
        public class OperationInProgressEventArgs : EventArgs
        {
            /// <summary>
            /// Total percentage (100%).
            /// </summary>
            private const int PercentageTotal = 100;

            /// <summary>
            /// Current status.
            /// </summary>
            private Status    _status;

            /// <summary>
            /// Task completion rate.
            /// </summary>
            private int       _completionPercentage;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="status">Current status.</param>
            /// <param name="totalToGo">Total amount of work.</param>
            /// <param name="currentProgress">Amount of work done.</param>
            internal OperationInProgressEventArgs( Status status, int totalToGo, int currentProgress )
                : this( status, ( currentProgress * PercentageTotal ) / totalToGo )
            {
                return;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="status">Current status.</param>
            /// <param name="completionPercentage">Percentage on progress.</param>
            internal OperationInProgressEventArgs( Status status, int completionPercentage ) 
            {
                _status               = status;
                _completionPercentage = completionPercentage;
            }
            /// <summary>
            /// The current status.
            /// </summary>
            public Status CurrentStatus
            {
                get { return _status; }
            }
            /// <summary>
            /// The percentage of the current success rate.
            /// </summary>
            public int CompletionPercentage
            {
                get { return _completionPercentage; }
            }
        }
        /// <summary>
        /// Event handler for operation in progress.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Progress event arguments; instance of OperationInProgressEventArgs.</param>
        public delegate void OperationInProgressEventHandler( SybeTiaService sender, SybeTiaService.OperationInProgressEventArgs args );

        #endregion

        #region Event Completion EventHandler

        /// <summary>
        /// Event handler for operation complete.
        /// </summary>
        /// <param name="sender">SybeTiaService instance.</param>
        /// <param name="args">Progress event arguments; instance of OperationCompletedEventArgs.</param>
        public delegate void OperationCompletedEventHandler( SybeTiaService sender, OperationCompletedEventArgs args );

        #endregion

        #region Status

        /// <summary>
        /// The current status.
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// Nothing is progressing.
            /// </summary>
            Idle,
            /// <summary>
            /// Currently clipping.
            /// </summary>
            ClippingInProgress,
            /// <summary>
            /// Currently progressing WIO.
            /// </summary>
            WIOInProgress,
            /// <summary>
            /// Currently transcoding.
            /// </summary>
            TranscodingInProgress,
            /// <summary>
            /// Currently uploading.
            /// </summary>
            UploadingInProgress
        }

        #endregion

        #region EventID

        /// <summary>
        /// SybeTia event identifiers.
        /// </summary>
        private enum EventID
        {
            /// <summary>
            /// OperationInProgress event identifier.
            /// </summary>
            OperationInProgress,
            /// <summary>
            /// OperationCompleted event identifier.
            /// </summary>
            OperationCompleted
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Called when video clipping is finished.
        /// </summary>
        /// <param name="sender">A Player instance.</param>
        /// <param name="eventArgs">RequestCompletedEventArgs object.</param>
        private void OnFileClippingFinished( object sender, RequestCompletedEventArgs eventArgs )
        {
            // The sender must be the Player, otherwise this cast throws.
            Player player = (Player) sender;
            // Detaching here keeps a later job on the same Player from calling these handlers
            // twice.
            player.ClippingProgress -= new Player.ClippingProgressEventHandler( this.OnFileClippingProgress );
            player.ClippingFinished -= new Player.ClippingFinishedEventHandler( this.OnFileClippingFinished );

            Error.ErrorID errorType;

            if ( eventArgs.Status == RequestCompletionStatus.Success )
            {
                string taskParameters = CreateBeldaZaTaskParams();

                // Issue task to BeldaZa.
                _taskContext.TaskID = _beldaZaAccessor.AddTask( TaskName, taskParameters );
                // -1 means the agent did not accept the task.
                if ( _taskContext.TaskID != -1 )
                {
                    // Status stays TranscodingInProgress until OnTaskUpdated reports completion.
                    _status.Value = (int) Status.TranscodingInProgress;

                    RaiseZeroProgressEvent( Status.TranscodingInProgress );
                    return;
                }

                errorType = Error.ErrorID.TranscodingFailed;
            }
            else
            {
                errorType = Error.ErrorID.ClippingFailed;
            }

            // On a clipping or task-submission failure, status is set back to Idle, so a later
            // Execute can start the next job.
            _status.Value = (int) Status.Idle;
            Error                   error = new Error( errorType );
            OperationCompletedEventArgs completedEventArgs = OperationCompletedEventArgs.CreateEventArgsOnError( error );
            _eventSources[ (int) EventID.OperationCompleted ].Raise( this, completedEventArgs );
        }

        /// <summary>
        /// Called when a task status is updated.
        /// </summary>
        /// <param name="taskID">Task id.</param>
        /// <param name="taskStatus">New task status.</param>
        private void OnTaskUpdated( int taskID, BeldaZaAccessor.TaskClientStatus taskStatus )
        {
            // The accessor reports every task it tracks, so updates for other tasks are ignored,
            // as are all updates before an Execute has built a task context.
            if ( _taskContext == null || taskID != _taskContext.TaskID ) // Not our task.
            {
                return;
            }

            if ( taskStatus.taskState == BeldaZaAccessor.TaskState.Completed )
            {
                OperationCompletedEventArgs completedEventArgs;
                if ( taskStatus.completionStatus == BeldaZaAccessor.TaskCompletionStatus.Succeeded )
                {
                    completedEventArgs = OperationCompletedEventArgs.CreateEventArgsOnSuccess();
                }
                else
                {
                    Error error = new Error( Error.ErrorID.Unexpected );
                    completedEventArgs = OperationCompletedEventArgs.CreateEventArgsOnError( error );
                }

                // Status is set back to Idle before the event is raised, so a completion handler
                // can start the next Execute.
                _status.Value = (int) Status.Idle;
                _eventSources[ (int) EventID.OperationCompleted ].Raise( this, completedEventArgs );
            }
            else // In progress.
            {
                // The phase is read from the agent's text prefix; anything that does not start
                // with "Transcoding:" is treated as uploading.
                if ( taskStatus.stateDescription.StartsWith( @"Transcoding:" ) )
                {
                    _status.Value = (int) Status.TranscodingInProgress;
                }
                else // Assuming "Uploading:".
                {
                    _status.Value = (int) Status.UploadingInProgress;
                }

                // percentageCompleted is passed through as a percentage, without the totalToGo
                // scaling.
                SybeTiaService.OperationInProgressEventArgs progressEventArgs = new SybeTiaService.OperationInProgressEventArgs( this.CurrentStatus, taskStatus.percentageCompleted );
                _eventSources[ (int) EventID.OperationInProgress ].Raise( this, progressEventArgs );
            }
        }

        /// <summary>
        /// Called when video clipping is progressing.
        /// </summary>
        /// <param name="sender">A Player instance.</param>
        /// <param name="eventArgs">ClippingProgressEventArgs object.</param>
        private void OnFileClippingProgress( object sender, ClippingProgressEventArgs eventArgs )
        {
            // The latest offset reported during clipping is what the agent's StartTimeOffset
            // receives; if no progress event arrives, it stays -1.
            _taskContext.VideoStartOffset = eventArgs.Offset;

            int total = eventArgs.ProgressTotal;
            int current = eventArgs.ProgressCurrent;

            OperationInProgressEventArgs progressEventArgs = new OperationInProgressEventArgs( Status.ClippingInProgress, total, current );
            _eventSources[ (int) EventID.OperationInProgress ].Raise( this, progressEventArgs );
        }

        #endregion

        /// <summary>
        /// Create CNS Task XML file for the agent.
        /// </summary>
        /// <returns>CNS Task XML string.</returns>
        private string CreateBeldaZaTaskParams()
        {
            // Common file name.
            string fileName = _taskContext.TempPath + _taskContext.GUID;

            // Encoding section.
            string format =
                "<Encoding><Input><Source FileName=\"{0}\" /><TaskFile Name=\"{1}\" /><SourceRectangle X=\"{2}\" Y=\"{3}\" Width=\"{4}\" Height=\"{5}\" /><StartTimeOffset value=\"{6}\" /><ServerURL ServerURL=\"{7}\" GUID=\"{8}\" /></Input><Output><Video Framerate=\"{9}\" Bitrate=\"{10}\" /><Audio Profile=\"{11}\" /><Resolution Width=\"{12}\" Height=\"{13}\" /></Output></Encoding>";
            string encoding = string.Format(
                format,
                fileName + ".wmv",
                System.Security.SecurityElement.Escape( _taskContext.ClipTitle ),
                0, 0, _taskContext.VideoInputSize.X, _taskContext.VideoInputSize.Y,
                _taskContext.VideoStartOffset,
                PortalConfiguration.UpdatePlayerStatusURL.ToString(),
                _taskContext.GUID,
                _taskContext.FrameRate,
                _taskContext.VideoBitrate,
                0 /*Stereo*/,
                _taskContext.VideoOutputSize.X, _taskContext.VideoOutputSize.Y );

            // Upload section.
            format =
                "<Upload><GUID>{0}</GUID><XDS FileName=\"{1}\" /><TaskFile Name=\"{2}\" /><CC FileName=\"{3}\" /><Thumbnail FileName=\"{4}\" /><ServerTranscode VideoStartTime=\"{5}\" VideoEndTime=\"{6}\" VideoAspectX=\"{7}\" VideoAspectY=\"{8}\" /><Server UploadEndpoint=\"{9}?guid={10}\" /></Upload>";
            string upload = string.Format(
                format,
                _taskContext.GUID,
                fileName + ".xml",
                System.Security.SecurityElement.Escape( _taskContext.ClipTitle ),
                fileName + ".xml",
                fileName + ".jpg",
                /*VideoStartTime*/ 0 / /*TimeScale*/ 1000000, /*VideoEndTime*/ -1L /*PREROLLCLIP_UNLIMITED*/,
                _taskContext.AspectRatio.X,
                _taskContext.AspectRatio.Y,
                PortalConfiguration.UploadClipURL.ToString(),
                _taskContext.GUID );

            // Complete CNSTask's XML string: the Encoding and Upload sections are joined into one
            // CNSTask document.
            return string.Format( "<?xml version=\"1.0\" ?><TaskParameters type=\"CNSTask\">{0}{1}</TaskParameters>", encoding, upload );
        }
        /// <summary>
        /// Raise OperationInProgress event.
        /// </summary>
        /// <param name="status">The current status.</param>
        private void RaiseZeroProgressEvent( Status status )
        {
            // Send OperateInProgress event at progress zero.
            OperationInProgressEventArgs progressEventArgs = new OperationInProgressEventArgs( status, 0 );
            // Gives subscribers a 0% transcoding event right away, before the agent's first
            // update.
            _eventSources[ (int) EventID.OperationInProgress ].Raise( this, progressEventArgs );

            return;
        }

        /// <summary>
        /// Task context.
        /// </summary>
        private class TaskContext
        {
            /// <summary>
            /// Default frame rate.
            /// </summary>
            private const int DefaultFrameRate   = 30;
            /// <summary>
            /// Default video bitrate.
            /// </summary>
            private const int DefaultVideoBitrate = 500;

            /// <summary>
            /// Temporary path.
            /// </summary>
            private string          _tempPath;

            /// <summary>
            /// GUID.
            /// </summary>
            private string          _guid;

            /// <summary>
            /// A player instance.
            /// </summary>
            private Player          _player;

            /// <summary>
            /// A start time of the clip.
            /// </summary>
            private TimeSpan        _clipBegin;
            /// <summary>
            /// An end time of the clip.
            /// </summary>
            private TimeSpan        _clipEnd;

            /// <summary>
            /// A title of the clip.
            /// </summary>
            private string          _clipTitle;

            /// <summary>
            /// Frame rate in frames per second.
            /// </summary>
            private int             _frameRate;

            /// <summary>
            /// Video input size.
            /// </summary>
            private Point           _videoInputSize;
            /// <summary>
            /// Video output size.
            /// </summary>
            private Point           _videoOutputSize;
            /// <summary>
            /// Aspect ratio of the video.
            /// </summary>
            private Point           _aspectRatio;

            /// <summary>
            /// Video bitrate.
            /// </summary>
            private int             _videoBitrate;

            /// <summary>
            /// Video start offset value.
            /// Must be set in ClippingProgress event for ClippingFinished event. 
            /// </summary>
            private int             _videoStartOffset;

            /// <summary>
            /// Task id.
            /// </summary>
            private int             _taskID;

            #region Initializer
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="tempPath">Temporary path.</param>
            /// <param name="player">A player.</param>
            /// <param name="clipBegin">Start of clip.</param>
            /// <param name="clipEnd">End of clip.</param>
            /// <param name="clipTitle"> A title of clip.</param>
            internal TaskContext( string tempPath, Player player, TimeSpan clipBegin, TimeSpan clipEnd, string clipTitle )
            {
                // The tempPath given is expected to end in a separator; names are built by
                // concatenating onto it.
                _tempPath         = tempPath;
                _player           = player;
                _clipBegin        = clipBegin;
                _clipEnd          = clipEnd;
                _clipTitle        = clipTitle;

                _videoBitrate     = DefaultVideoBitrate;
                _frameRate        = DefaultFrameRate;

                // Sizes must be set before the aspect ratio and before the task parameters are
                // built; both run inside the constructor, on the caller's thread.
                this.SetVideoInputAndOutputSize();
                this.SetAspectRatio();

                _guid             = null;

                // -1 means no value yet, for both the start offset and the agent task id.
                _videoStartOffset = -1;
                _taskID           = -1;
            }
            #endregion

            #region Properties

            internal string TempPath
            {
                get { return _tempPath; }
            }

            /// <summary>
            /// The player instance.
            /// </summary>
            internal Player Player
            {
                get { return _player; }
            }

            /// <summary>
            /// The beginning time of the clip.
            /// </summary>
            internal TimeSpan ClipBegin
            {
                get { return _clipBegin; }
            }

            /// <summary>
            /// The end time of the clip.
            /// </summary>
            internal TimeSpan ClipEnd
            {
                get { return _clipEnd; }
            }

            /// <summary>
            /// The title of the clip.
            /// </summary>
            internal string ClipTitle
            {
                get { return _clipTitle; }
            }

            /// <summary>
            /// The input video frame size.
            /// </summary>
            internal Point VideoInputSize
            {
                get { return _videoInputSize; }
            }

            /// <summary>
            /// The output video frame size.
            /// </summary>
            internal Point VideoOutputSize
            {
                get { return _videoOutputSize; }
            }

            /// <summary>
            /// Video aspect ratio.
            /// </summary>
            internal Point AspectRatio
            {
                get { return _aspectRatio; }
            }

            /// <summary>
            /// The frame rate in FPS.
            /// 30 FPS is default.
            /// </summary>
            internal int FrameRate
            {
                get { return _frameRate; }
            }

            /// <summary>
            /// The GUID.
            /// </summary>
            internal string GUID
            {
                get { return _guid; }
                set { _guid = value; }
            }

            /// <summary>
            /// The video start offset.
            /// </summary>
            internal int VideoStartOffset
            {
                get { return _videoStartOffset; }
                set { _videoStartOffset = value; }
            }

            /// <summary>
            /// Video bitrate.
            /// 500 is default at 30fps.
            /// </summary>
            internal int VideoBitrate
            {
                get { return _videoBitrate; }
                set { _videoBitrate = value; }
            }

            /// <summary>
            /// Task ID.
            /// </summary>
            internal int TaskID
            {
                get { return _taskID; }
                set { _taskID = value; }
            }

            #endregion

            /// <summary>
            /// Set video input and output size.
            /// </summary>
            private void SetVideoInputAndOutputSize()
            {
                #region
                // The statistics read runs on a thread-pool thread; it is waited for before the
                // sizes are read below.
                this.RequestStatisticsVideoFrameSize();

                // Force VideoWidth/VideoHeight update in Statistics.
                Application.DoEvents();
                #endregion

                // When the input height is 480, 16 lines are cropped and the output is 480x360;
                // otherwise 8 lines are cropped and the output is 320x240. For example, 480
                // becomes 464.
                if ( _videoInputSize.Y == 480 )
                {
                    _videoInputSize.Y -= 16;

                    _videoOutputSize.X = 480;
                    _videoOutputSize.Y = 360;
                }
                else
                {
                    _videoInputSize.Y -= 8;

                    _videoOutputSize.X = 320;
                    _videoOutputSize.Y = 240;
                }
            }

            /// <summary>
            /// Set aspect ratio.
            /// </summary>
            private void SetAspectRatio()
            {
                PlayerAspectRatio aspectRatio = _player.AspectRatio;
                // Automatic is resolved from the source's own aspect ratio property; any result
                // other than 16:9 is treated as 4:3.
                if ( aspectRatio == PlayerAspectRatio.Automatic )
                {
                    using ( SMBridge.SBILBridge.Property aspectRatioProperty = _player.SBILObject.GetProperty( SMBridge.SBILBridge.Defs.SBILProperty.SourceAspectRatio ) )
                    {
                        aspectRatio = (PlayerAspectRatio) aspectRatioProperty.Value;
                    }
                }

                if ( aspectRatio == PlayerAspectRatio.Ratio16x9 )
                {
                    _aspectRatio.X = 16;
                    _aspectRatio.Y = 9;
                }
                else
                {
                    _aspectRatio.X = 4;
                    _aspectRatio.Y = 3;
                }
            }

            #region Request Statistics from Player
            private delegate void TaskDelegate();

            private void RequestStatisticsVideoFrameSize()
            {
                TaskDelegate dele = new TaskDelegate( this.UpdateStatistics );
                // BeginInvoke on a delegate runs UpdateStatistics on a thread-pool thread; the
                // callback does nothing. Messages are pumped while it runs, then EndInvoke ends it.
                IAsyncResult result = dele.BeginInvoke( this.StatisticsUpdated, this );
                while ( !result.AsyncWaitHandle.WaitOne( 10 ) )
                {
                    Application.DoEvents();
                }
                dele.EndInvoke( result );
            }
            private void UpdateStatistics()
            {
                _videoInputSize.X = _player.Statistics.VideoWidth;
                _videoInputSize.Y = _player.Statistics.VideoHeight;
            }

            private void StatisticsUpdated( IAsyncResult ar )
            {
            }
            #endregion
        }
    }
}
