// Stand-in for the box library's native layer (NativeLayer): the disposable base of its objects,
// the property store every object has, and its trace.
using System;
using System.Collections.Generic;
using System.Globalization;
using SMBridge.SBILBridge.Defs;

namespace NativeLayer
{
	public abstract class Disposable : IDisposable
	{
		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// An object of the box library: properties by id. A value is converted to the type it is read
	/// as; one never set reads as that type's default.
	/// </summary>
	public abstract class Interface : Disposable
	{
		private readonly Dictionary<SBILProperty, object> _properties = new Dictionary<SBILProperty, object>();

		public T GetPropertyValue<T>(SBILProperty id)
		{
			object value = GetValue(id);
			if (value == null)
				return default(T);
			if (value is T)
				return (T)value;
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		public void SetPropertyValue<T>(SBILProperty id, T value)
		{
			lock (_properties)
				_properties[id] = value;
		}

		protected virtual object GetValue(SBILProperty id)
		{
			object value;
			lock (_properties)
				_properties.TryGetValue(id, out value);
			return value;
		}

		/// <summary>
		/// A copy of every property set on this object.
		/// </summary>
		protected Dictionary<SBILProperty, object> CopyProperties()
		{
			lock (_properties)
				return new Dictionary<SBILProperty, object>(_properties);
		}
	}

	public static class Trace
	{
		public static void WriteInformation(int level, string format, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args), "SBIL " + level);
		}
	}
}
