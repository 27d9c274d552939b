namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Describes an operation: its id, the name of the box library method that starts it, and
	/// whether it can be cancelled.
	/// </summary>
	internal class SBILAsyncOperationDescriptor
	{
		private readonly int _id;
		private readonly string _methodName;
		private readonly bool _isCancellable;

		internal SBILAsyncOperationDescriptor(int id, string methodName, bool isCancellable)
		{
			_id = id;
			_methodName = methodName;
			_isCancellable = isCancellable;
		}

		internal int ID { get { return _id; } }
		internal string MethodName { get { return _methodName; } }
		internal bool IsCancellable { get { return _isCancellable; } }
	}
}
