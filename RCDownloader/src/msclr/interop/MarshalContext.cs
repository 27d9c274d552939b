/*
 * Provides a marshalling context. Each string marshalled through it is copied into unmanaged
 * UTF-16 memory, and the holder that owns the copy is kept in a clean-up list. Disposing the
 * context disposes every listed holder and frees the copies, so pointers returned by MarshalString
 * are valid only until then. If a holder is never disposed, its finalizer frees the memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public static bool _Needs_Context = true;

		public context_node_base()
		{
		}
	}

	internal class marshal_context : IDisposable
	{
		/// <summary>
		/// The holders are kept in marshalling order, and CleanUp disposes them in that same order.
		/// </summary>
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		public unsafe char* MarshalString(string from)
		{
			return MarshalAsConverter.marshal_as(from, _clean_up_list);
		}

		private void CleanUp()
		{
			// The list is not cleared, so a second Dispose disposes the holders again; that is
			// harmless because each holder zeroes its pointer once freed.
			foreach (object item in _clean_up_list)
			{
				IDisposable disposable = item as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// The context has no finalizer; for an undisposed context, the holders' own finalizers
			// free the memory.
			if (disposing)
			{
				CleanUp();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public class MarshalAsConverter
		{
			public MarshalAsConverter()
			{
			}

			/// <summary>
			/// Copies the string into unmanaged memory that the holder put on the clean-up list
			/// frees; a null string gives a null pointer.
			/// </summary>
			public static unsafe char* marshal_as(string from, LinkedList<object> cleanUpList)
			{
				char* result;
				// The holder writes the pointer through &result while it is being constructed; if
				// allocation throws, nothing is added to the list.
				cleanUpList.AddLast(new HGlobalStringHolder(&result, from));
				return result;
			}
		}
	}

	internal class NativePointerHolder : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		private void OnDispose()
		{
			ReleasePointer();
		}

		private unsafe void ReleasePointer()
		{
			// _ptr is cleared once released, so a second release frees nothing.
			if (_ptr != null)
			{
				NativeModule.DeleteArray(_ptr);
				_ptr = null;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				ReleasePointer();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This finalizer frees the pointer if the holder was never disposed.
		/// </summary>
		~NativePointerHolder()
		{
			Dispose(false);
		}
	}

	internal class HGlobalStringHolder : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe HGlobalStringHolder(char** toObject, string fromObject)
		{
			// StringToHGlobalUni allocates a null-terminated UTF-16 copy that only FreeHGlobal may
			// release.
			_ip = Marshal.StringToHGlobalUni(fromObject);
			*toObject = (char*)_ip.ToPointer();
		}

		private void OnDispose()
		{
			FreeString();
		}

		private void FreeString()
		{
			// _ip is reset once freed, so a second FreeString frees nothing.
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
				_ip = IntPtr.Zero;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				FreeString();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~HGlobalStringHolder()
		{
			Dispose(false);
		}
	}
}
