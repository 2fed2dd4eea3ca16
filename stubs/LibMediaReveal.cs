// Stand-in for the media engine LibMediaReveal (outside code that can't be had): its enums and
// interfaces, in the shapes that FormMediaAnalyst calls. The engine itself is CMediaRevealImplClass.
using System;
using System.Runtime.InteropServices;

namespace LibMediaReveal
{
	public enum EMR_FILE_FORMAT
	{
		EMR_FILE_FORMAT_UNKNOWN, EMR_FILE_FORMAT_AVI, EMR_FILE_FORMAT_AVI_SUB, EMR_FILE_FORMAT_AVI_DV_TY1, EMR_FILE_FORMAT_AVI_DV_TY2,
		EMR_FILE_FORMAT_DIVX, EMR_FILE_FORMAT_MPEG, EMR_FILE_FORMAT_MPEG_1, EMR_FILE_FORMAT_MPEG_VCD, EMR_FILE_FORMAT_MPEG_2,
		EMR_FILE_FORMAT_MPEG_SVCD, EMR_FILE_FORMAT_MPEG_M1V, EMR_FILE_FORMAT_MPEG_M2V, EMR_FILE_FORMAT_MPEG_VOB, EMR_FILE_FORMAT_MP4,
		EMR_FILE_FORMAT_MP4_M4V, EMR_FILE_FORMAT_MP4_3GP, EMR_FILE_FORMAT_MP4_3GP2, EMR_FILE_FORMAT_MP4_PSP, EMR_FILE_FORMAT_WMV,
		EMR_FILE_FORMAT_ASF, EMR_FILE_FORMAT_ASF_NDS, EMR_FILE_FORMAT_OGG, EMR_FILE_FORMAT_MATROSKA, EMR_FILE_FORMAT_CSS,
		EMR_FILE_FORMAT_CSS2, EMR_FILE_FORMAT_CSS3, EMR_FILE_FORMAT_QT, EMR_FILE_FORMAT_QT_MOV, EMR_FILE_FORMAT_RAM,
		EMR_FILE_FORMAT_AUDIO, EMR_FILE_FORMAT_AUDIO_WAVE, EMR_FILE_FORMAT_AUDIO_MPEG_3, EMR_FILE_FORMAT_AUDIO_MPEG_A, EMR_FILE_FORMAT_AUDIO_MPEG_1A,
		EMR_FILE_FORMAT_AUDIO_MPEG_2A, EMR_FILE_FORMAT_AUDIO_MATROSKA, EMR_FILE_FORMAT_AUDIO_RPM, EMR_FILE_FORMAT_AUDIO_AIFF, EMR_FILE_FORMAT_AUDIO_AIFC,
		EMR_FILE_FORMAT_AUDIO_AU, EMR_FILE_FORMAT_AUDIO_IFF, EMR_FILE_FORMAT_AUDIO_PAF, EMR_FILE_FORMAT_AUDIO_SD2, EMR_FILE_FORMAT_AUDIO_SF,
		EMR_FILE_FORMAT_AUDIO_VOC, EMR_FILE_FORMAT_AUDIO_V64, EMR_FILE_FORMAT_AUDIO_MAT, EMR_FILE_FORMAT_AUDIO_PVF, EMR_FILE_FORMAT_AUDIO_XI,
		EMR_FILE_FORMAT_AUDIO_HTK, EMR_FILE_FORMAT_AUDIO_SDS, EMR_FILE_FORMAT_AUDIO_AVR, EMR_FILE_FORMAT_AUDIO_AC3, EMR_FILE_FORMAT_AUDIO_DTS,
		EMR_FILE_FORMAT_AUDIO_AAC, EMR_FILE_FORMAT_AUDIO_APE, EMR_FILE_FORMAT_AUDIO_MAC, EMR_FILE_FORMAT_AUDIO_FLAC, EMR_FILE_FORMAT_AUDIO_CDXA,
		EMR_FILE_FORMAT_AUDIO_CDDA, EMR_FILE_FORMAT_AUDIO_M4P_DRM, EMR_FILE_FORMAT_AUDIO_M4P, EMR_FILE_FORMAT_AUDIO_OGG, EMR_FILE_FORMAT_SUB,
		EMR_FILE_FORMAT_DIV, EMR_FILE_FORMAT_DIV_IFO, EMR_FILE_FORMAT_CONT_MATROSKA, EMR_FILE_FORMAT_CONT_RM
	}

	public enum EMR_DRM_STATUS
	{
		EMR_DRM_STATUS_NONE, EMR_DRM_STATUS_ITUNES_ENCRYPTED, EMR_DRM_STATUS_ITUNES_FREE, EMR_DRM_STATUS_WMA9_ENCRYPTED,
		EMR_DRM_STATUS_WMA9_FREE, EMR_DRM_STATUS_WMA10_ENCRYPTED, EMR_DRM_STATUS_WMA10_FREE, EMR_DRM_STATUS_DIVX_ENCRYPTED,
		EMR_DRM_STATUS_DIVX_FREE, EMR_DRM_STATUS_FILTER_ENCRYPTED, EMR_DRM_STATUS_FILTER_FREE, EMR_DRM_STATUS_FILTER_REGION
	}

	/// <summary>0 is neither: the mode is not known.</summary>
	public enum EMR_BITRATE_CONTROL_MODE { EMR_BitrateControlMode_CBR = 1, EMR_BitrateControlMode_VBR = 2 }

	/// <summary>The form presets 9 to mean none of these.</summary>
	public enum EMR_DVD_AUDIO_FORMAT
	{
		EMR_DVD_AUDIO_FORMAT_AC3, EMR_DVD_AUDIO_FORMAT_MPEG_1, EMR_DVD_AUDIO_FORMAT_MPEG_1_DRC, EMR_DVD_AUDIO_FORMAT_MPEG_2,
		EMR_DVD_AUDIO_FORMAT_MPEG_2_DRC, EMR_DVD_AUDIO_FORMAT_LPCM, EMR_DVD_AUDIO_FORMAT_DTS, EMR_DVD_AUDIO_FORMAT_SDDS,
		EMR_DVD_AUDIO_FORMAT_UNKNOWN
	}

	public enum EMR_TAG_NAME { EMR_TAG_TITLE = 1, EMR_TAG_ARTIST, EMR_TAG_ALBUM, EMR_TAG_YEAR, EMR_TAG_GENRE, EMR_TAG_COMMENT, EMR_TAG_TRACK }

	[Guid("516BEDF5-ECBB-431D-9461-A004B07E6A39")]
	public interface IMediaReveal
	{
		void Open(string sFileName, uint dwFlags, uint dwReserved);
		void GetFormatType(out EMR_FILE_FORMAT eFormat);
		void GetSize(out UInt64 iSize);
		void GetDuration(out Int64 iDuration);
		void GetAverageBitrate(out UInt32 iBitrate);
		void GetDRMStatus(out EMR_DRM_STATUS eStatus);
		void GetShortDescription(out string sDescription);
		void GetComment(out IMediaRevealComment iComment);
		void GetNumberOfTitles(out UInt32 iCount);
		void GetTitleStreamsInfo(UInt32 iTitle, out IMediaRevealStreamsInfo iStreamsInfo);
	}

	[Guid("A66116F5-A092-44DE-8A86-802DE6042D79")]
	public interface IMediaRevealComment
	{
		void GetCommentsCount(out UInt32 iCount);
		string GetComment(UInt32 iIndex, out string sTagName, out EMR_TAG_NAME eTagName);
	}

	[Guid("A47F9555-B2E6-4733-9995-D9C64B921AC8")]
	public interface IMediaRevealStreamsInfo
	{
		void GetNumberOfVideoStreams(out UInt32 iCount);
		void GetVideoStreamInfo(UInt32 iIndex, out IMediaRevealVideoStreamDescription iVideo);
		void GetNumberOfAudioStreams(out UInt32 iCount);
		void GetAudioStreamsInfo(UInt32 iIndex, out IMediaRevealAudioStreamDescription iAudio);
		void GetNumberOfSubpictureStreams(out UInt32 iCount);
		void GetNumberOfChapters(out UInt32 iCount);
	}

	[Guid("30CA9387-123A-4F50-ACBF-DE179F439044")]
	public interface IMediaRevealVideoStreamDescription
	{
		void GetFrameSize(out int iWidth, out int iHeight);
		void GetFramerate(out double dFramerate);
		void GetBitrate(out UInt32 iBitrate);
		void GetBitrateControlMode(out EMR_BITRATE_CONTROL_MODE eMode);
		void GetNumberOfFrames(out UInt32 iFrames);
		void GetHandlerFourCCDescription(out string sDescription);
		void GetHandlerFourCCName(out string sName);
		void GetDecoderFourCCDescription(out string sDescription);
		void GetDecoderFourCCName(out string sName);
		void GetInterlacing(out UInt32 iInterlaced);
		void GetMpegLevel(out UInt32 iLevel);
		void GetMpegProfile(out UInt32 iProfile);
		void GetPictureAspectRatio(out UInt32 iX, out UInt32 iY);
		void GetPixelAspectRatio(out UInt32 iX, out UInt32 iY);
		void GetDecoderCompatibilityFlags(out UInt32 iFlags);
	}

	[Guid("C1759B49-C118-495F-A72D-79AA5661207A")]
	public interface IMediaRevealAudioStreamDescription
	{
		void GetAudioFormat(out EMR_DVD_AUDIO_FORMAT eFormat);
		void GetFormatDescription(out string sDescription);
		void GetFormatName(out string sName);
		void GetLanguageName(out string sLanguage);
		void GetBitrate(out UInt32 iBitrate);
		void GetBitrateControlMode(out EMR_BITRATE_CONTROL_MODE eMode);
		void GetNumberOfChannels(out UInt32 iChannels);
		void GetSamplesPerSec(out UInt32 iSampleRate);
		void GetBitsPerSample(out UInt32 iBits);
	}

	[Guid("17D15EC9-EFCC-48DB-A3E0-552E7AC125D7")]
	public interface IMediaRevealAVIFile
	{
		void SetFourCC(UInt32 dwStream, UInt32 dwFlags, ref UInt32 fccHandler, ref UInt32 fccCompression);
	}
}
