/*
 * Declares the dual COM interface for a collection of Ixdarel objects. It offers list-style
 * indexing, adding, removing and copying, and lookups and factories keyed by finder ID or by IP
 * address and port. It also covers LAN discovery and refresh settings, and loading or saving
 * through a profile file of a given ProfileType.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("0B7210AD-8FB5-474b-BCA3-A0A2626CAB72"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IIxdarelCollection
	{
		int IndexOf(Ixdarel item);
		void RemoveAt(int index);
		Ixdarel this[int index] { get; }
		void Add(Ixdarel item);
		bool Contains(Ixdarel item);
		void Clear();
		void CopyTo(Ixdarel[] array, int arrayIndex);
		int Count { get; }
		bool IsReadOnly { get; }
		bool Remove(Ixdarel item);
		Ixdarel CreateIxdarelByFinderID(string finderId);
		Ixdarel CreateIxdarelByIPAddress(string ipAddress, int ipPort);
		/// <summary>
		/// Second Contains overload, so COM export gives it a numbered suffix, Contains_2, by
		/// declaration order.
		/// </summary>
		bool Contains(string deviceId);
		Ixdarel GetByFinderId(string deviceId);
		Ixdarel GetByIpAddress(string ipAddress, int ipPort);
		/// <summary>
		/// Exported as Remove_2. Declaring it before Remove(Ixdarel) would swap the two exported
		/// names.
		/// </summary>
		bool Remove(string finderId);
		void RefreshFromLAN();
		void ResolveRemoteIxdarel(string finderId, int timeout);
		bool LoadFromProfileFile(string fileName, ProfileType type);
		bool SaveToProfileFile(string fileName, ProfileType type, bool removeRecords);
		bool LANAutoRefreshEnabled { get; set; }
		int LANAutoRefreshInterval { get; set; }
		int LANDiscoveryTimeout { get; set; }
		/// <summary>
		/// DispId -4 marks GetEnumerator as the COM new-enum member, which lets late-bound clients
		/// walk the collection with For Each.
		/// </summary>
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
