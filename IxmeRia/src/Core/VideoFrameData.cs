/*
 * Exposes one video frame's size, pixel format and raw pixel buffer to COM clients through
 * IVideoFrameData, reading each value from a wrapped VideoSampleData built from a
 * VideoFrameDataContext. Every getter calls EnsureNotDisposed before it reads the wrapped object.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Contexts;
using IxmeRia.COM;
using SMBridge.SBILBridge;

namespace IxmeRia.Core
{
    /// <summary>
    /// Video frame data
    /// </summary>
    [Guid("222E53A1-D238-4919-A0FF-6448CFA1B53A")]
    [ComDefaultInterface(typeof(IVideoFrameData))]
    [ClassInterface(ClassInterfaceType.None)]
    public class VideoFrameData : BaseSBILObject<VideoSampleData, VideoFrameDataContext>, IVideoFrameData, IDisposable
    {
        #region Ctors

        /// <summary>
        /// Internal, so frames can only be created inside this assembly, from a context handed to
        /// the base class.
        /// </summary>
        internal VideoFrameData(VideoFrameDataContext context)
            : base(context)
        {
        }

        #endregion

        #region Methods

        #region IDisposable Members
        /// <summary>
        /// The new modifier hides the base Dispose so this class has its own public Dispose for
        /// IDisposable, which just forwards to the base.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #endregion

        #region Properties

        public int Width 
        {
            get
            {
                EnsureNotDisposed();
                return this.SBILObject.Width;
            }
        }

        public int Height
        {
            get
            {
                EnsureNotDisposed();
                return this.SBILObject.Height;
            }
        }

        /// <summary>
        /// Hands back the wrapped object's pixel pointer as is, without copying the pixels.
        /// </summary>
        public IntPtr PixelData
        {
            get
            {
                EnsureNotDisposed();
                return this.SBILObject.Pixels;
            }
        }

        public int PixelDataSize
        {
            get
            {
                EnsureNotDisposed();
                return this.SBILObject.PixelDataSize;
            }
        }

        public int BitsPerPixel
        {
            get
            {
                EnsureNotDisposed();
                return this.SBILObject.BitsPerPixel;
            }
        }

        #endregion
    }
}
