using IxmeRia.Core;
using IxmeRia.Utils;
using NativeLayer;

namespace IxmeRia.Contexts
{
    /// <summary>
    /// Context of an object that wraps a box library object; disposing the context disposes it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class SBILObjectContext<T> : BaseObjectContext where T : Disposable
    {
        private T _sbilObject;

        internal SBILObjectContext(ObroTra core)
            : base(core)
        {
        }

        internal T SBILObject
        {
            get { return _sbilObject; }
            set { TypeUtils.AssignDisposableVariable<T>(ref _sbilObject, value); }
        }

        public override void Dispose()
        {
            SBILObject = null;
            base.Dispose();
        }
    }
}
