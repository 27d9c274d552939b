using System.Runtime.InteropServices;
using SMBridge.SBILBridge;
using Defs = SMBridge.SBILBridge.Defs;

namespace IxmeRia.Requests
{
    /// <summary>
    /// Request to test proxy which is already set for the SBIL Core.
    /// This request will ping specific URL to test proxy is working or not
    /// </summary>
    [ComVisible(false)]
    class TestProxyRequest : StatusSBILRequest<SMBridge.SBILBridge.Core>
    {
        private string _testURL;

        /// <summary>
        /// The test URL is stored as given and only used when the operation starts.
        /// </summary>
        public TestProxyRequest(SMBridge.SBILBridge.Core sbilCore, string testURL)
            : base(sbilCore, SMBridge.SBILBridge.Defs.SBILStatusCode.kSBILStatusTestProxyConnection)
        {
            _testURL = testURL;
        }

        protected override bool StartOperation()
        {
            // Without a core object there is nothing to send the test through, so the start fails.
            if (null == SBILObject)
            {
                return false;
            }

            // The current test proxy property set of the core is sent along with the URL.
            Request request = SBILObject.TestProxy(_testURL, IxmeRia.Utils.PropertyUtils.GetPropertyValue<PropSet>(SBILObject, Defs.SBILProperty.kSBILPropTestProxy));
            SBILAsyncRequest = request;

            // A null request means the core did not start the test, which is reported as a failed
            // start.
            return (null != request);
        }

        protected override void OnRequestCompleted(Request request)
        {
            base.OnRequestCompleted(request);
        }
    } // TestProxyRequest
}
