/*
 * Declares the dual COM interface for stream encoder settings: audio bitrate, type and audio-only
 * mode, frame rate, I-frame interval, video bitrate, smoothness and prefiltering. It also covers
 * quality and resolution choices for LAN and WAN, encoding type and content profile, with a
 * separate Apply method.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("025AA60A-4E49-43c3-8369-F625F02FA282"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IStreamEncodeSettings
	{
		void Apply();
		StreamAudioBitrate AudioBitrate { get; set; }
		bool AudioOnlyMode { get; set; }
		StreamAudioType AudioType { get; set; }
		int FrameRate { get; set; }
		LanQuality HighQualityModeLAN { get; set; }
		LanQuality HighQualityModeWAN { get; set; }
		int IFrameInterval { get; set; }
		StreamEncodingType EncodingType { get; set; }
		bool PrefilteringEnabled { get; set; }
		StreamEncodeProfile Profile { get; set; }
		int VideoBitrate { get; set; }
		StreamVideoResolution VideoResolution { get; set; }
		StreamVideoResolution VideoResolutionWAN { get; set; }
		StreamVideoResolution VideoResolutionManual { get; set; }
		int VideoSmoothness { get; set; }
	}
}
