/*
 * Declares the dual COM interface for a session with one device. It covers opening and closing,
 * account and password settings, and optional direct connection to a fixed IP address and port. It
 * also exposes read-only status, session ID, and current and last addresses.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Core;
using IxmeRia.Requests;

namespace IxmeRia.COM
{
	[Guid("D38D5FAA-525E-4392-BDDD-0D8C90366ED0"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IIxdarelSession
	{
		void Open(UserAccountType account, String password);
		/// <summary>
		/// Second Open overload, exported to COM under a numbered name, Open_2, because it is
		/// declared after Open(account, password).
		/// </summary>
		void Open();
		void Close();
		UserAccountType UserAccountType { get; set; }
		String UserPassword { get; set; }
		bool UseDirectConnection { get; set; }
		String DirectIpAddress { get; set; }
		int DirectPort { get; set; }
		int PingPeriod { get; set; }
		int SessionId { get; }
		IxdarelSessionStatus Status { get; }
		bool IsOpened { get; }
		string CurrentIpAddress { get; }
		int CurrentPort { get; }
		string LastIpAddress { get; }
		int LastPort { get; }
	}
}
