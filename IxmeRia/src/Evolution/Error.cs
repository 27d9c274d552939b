/*
 * Holds one ErrorID fixed at construction; the internal constructor lets only this assembly create
 * instances, and ID exposes the value read-only.
 */
namespace IxmeRia.Evolution
{
    public class Error
    {
        public enum ErrorID
        {
            Unexpected,
            IxdarelNotFound,
            ClippingFailed,
            TranscodingFailed
        }

        private ErrorID _errorID;
        
        internal Error(ErrorID errorID)
        {
            _errorID = errorID;
        }

        public ErrorID ID
        {
            get { return _errorID; }
        }
    }
}
