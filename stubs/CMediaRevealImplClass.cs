// Stand-in for the media engine's class CMediaRevealImplClass (LibMediaReveal, outside code that
// can't be had). It reads the file with TagLibSharp and, for an AVI, the stream headers from the
// file itself; SetFourCC writes them back in place. ole32/ole32.c creates it for the form's
// licensed COM handshake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TagLib;

namespace LibMediaReveal
{
	[Guid("F2C6D893-BECA-443F-9AC6-2ED868F18732")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class CMediaRevealImplClass : IMediaReveal, IMediaRevealComment, IMediaRevealStreamsInfo, IMediaRevealAVIFile
	{
		string sFile;
		EMR_FILE_FORMAT eFormat;
		EMR_DRM_STATUS eDRMStatus;
		UInt64 iSize;
		Int64 iDuration;
		string sDescription;
		List<string> lTagNames = new List<string>();
		List<string> lTagTexts = new List<string>();
		List<EMR_TAG_NAME> lTags = new List<EMR_TAG_NAME>();
		List<VideoStream> lVideo = new List<VideoStream>();
		List<AudioStream> lAudio = new List<AudioStream>();

		public void Open(string sFileName, uint dwFlags, uint dwReserved)
		{
			sFile = null; lTagNames.Clear(); lTagTexts.Clear(); lTags.Clear(); lVideo.Clear(); lAudio.Clear();
			eDRMStatus = EMR_DRM_STATUS.EMR_DRM_STATUS_NONE;
			using (TagLib.File tf = TagLib.File.Create(sFileName))
			{
				sFile = sFileName;
				iSize = (UInt64)new FileInfo(sFileName).Length;
				iDuration = tf.Properties.Duration.Ticks;
				sDescription = tf.Properties.Description;
				TagLib.Tag t = tf.Tag;
				AddTag(EMR_TAG_NAME.EMR_TAG_TITLE, "Title", t.Title);
				AddTag(EMR_TAG_NAME.EMR_TAG_ARTIST, "Artist", t.JoinedPerformers);
				AddTag(EMR_TAG_NAME.EMR_TAG_ALBUM, "Album", t.Album);
				AddTag(EMR_TAG_NAME.EMR_TAG_YEAR, "Year", t.Year > 0 ? t.Year.ToString() : null);
				AddTag(EMR_TAG_NAME.EMR_TAG_GENRE, "Genre", t.JoinedGenres);
				AddTag(EMR_TAG_NAME.EMR_TAG_COMMENT, "Comment", t.Comment);
				AddTag(EMR_TAG_NAME.EMR_TAG_TRACK, "Track", t.Track > 0 ? t.Track.ToString() : null);
				foreach (ICodec c in tf.Properties.Codecs)
				{
					if (c is IVideoCodec) { lVideo.Add(new VideoStream((IVideoCodec)c)); }
					else if (c is IAudioCodec) { lAudio.Add(new AudioStream((IAudioCodec)c)); }
				}
				if (lAudio.Exists(a => a.sName == "drms")) { eDRMStatus = EMR_DRM_STATUS.EMR_DRM_STATUS_ITUNES_ENCRYPTED; }
				if (tf is TagLib.Asf.File)
				{
					// An ASF's encryption objects stand in its header, before the data object.
					ByteVector bvData = new Guid("75B22636-668E-11CF-A6D9-00AA0062CE6C").ToByteArray();
					if (tf.Find(new Guid("2211B3FB-BD23-11D2-B4B7-00C04FB6BD2B").ToByteArray(), 0, bvData) >= 0) { eDRMStatus = EMR_DRM_STATUS.EMR_DRM_STATUS_WMA9_ENCRYPTED; }
					if (tf.Find(new Guid("298AE614-2622-4C17-B935-DAE07EE9289C").ToByteArray(), 0, bvData) >= 0) { eDRMStatus = EMR_DRM_STATUS.EMR_DRM_STATUS_WMA10_ENCRYPTED; }
				}
				eFormat = FormatOf(tf);
			}
			if (eFormat == EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI) { ReadAviStreamHeaders(); }
		}

		void AddTag(EMR_TAG_NAME eTag, string sName, string sText)
		{
			if (string.IsNullOrEmpty(sText)) { return; }
			lTags.Add(eTag); lTagNames.Add(sName); lTagTexts.Add(sText);
		}

		EMR_FILE_FORMAT FormatOf(TagLib.File tf)
		{
			// Bytes 8 to 11 hold a RIFF file's form type, or an MP4's major brand after "ftyp".
			byte[] bHead = new byte[12];
			using (FileStream fs = System.IO.File.OpenRead(sFile)) { fs.Read(bHead, 0, 12); }
			string sKind = Encoding.ASCII.GetString(bHead, 8, 4);
			bool bVideo = lVideo.Count > 0;
			if (tf is TagLib.Riff.File)
			{
				if (sKind == "AVI ") { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_AVI; }
				return sKind == "WAVE" ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_WAVE : EMR_FILE_FORMAT.EMR_FILE_FORMAT_UNKNOWN;
			}
			if (tf is TagLib.Mpeg.AudioFile)
			{
				return lAudio.Count > 0 && lAudio[0].sName == "MP3" ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MPEG_3 : EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MPEG_A;
			}
			if (tf is TagLib.Mpeg.File) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_MPEG; }
			if (tf is TagLib.Mpeg4.File)
			{
				if (sKind == "qt  ") { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_QT_MOV; }
				if (sKind.StartsWith("3gp")) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_3GP; }
				if (sKind.StartsWith("3g2")) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_3GP2; }
				if (sKind == "M4V ") { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4_M4V; }
				if (sKind == "M4P ")
				{
					return eDRMStatus == EMR_DRM_STATUS.EMR_DRM_STATUS_NONE ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_M4P : EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_M4P_DRM;
				}
				return EMR_FILE_FORMAT.EMR_FILE_FORMAT_MP4;
			}
			if (tf is TagLib.Asf.File) { return bVideo ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_WMV : EMR_FILE_FORMAT.EMR_FILE_FORMAT_ASF; }
			if (tf is TagLib.Ogg.File) { return bVideo ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_OGG : EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_OGG; }
			if (tf is TagLib.Matroska.File) { return bVideo ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_MATROSKA : EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_MATROSKA; }
			if (tf is TagLib.Flac.File) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_FLAC; }
			if (tf is TagLib.Aiff.File) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AIFF; }
			if (tf is TagLib.Ape.File) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_APE; }
			if (tf is TagLib.Aac.File) { return EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO_AAC; }
			return lAudio.Count > 0 ? EMR_FILE_FORMAT.EMR_FILE_FORMAT_AUDIO : EMR_FILE_FORMAT.EMR_FILE_FORMAT_UNKNOWN;
		}

		/// <summary>
		/// An AVI starts with the list "hdrl": the main header "avih", then a list "strl" a stream,
		/// each with its header "strh" (type, fccHandler, scale, rate, length) and its format "strf"
		/// (for video a BITMAPINFOHEADER, whose biCompression stands at offset 16).
		/// </summary>
		void ReadAviStreamHeaders()
		{
			using (BinaryReader br = new BinaryReader(System.IO.File.OpenRead(sFile)))
			{
				Stream s = br.BaseStream;
				s.Position = 12;
				if (FourCC(br.ReadUInt32()) != "LIST") { return; }
				long lEnd = br.ReadUInt32() + s.Position;
				s.Position += 4;
				long lStrh = 0; int iVideo = 0;
				while (s.Position + 8 <= lEnd)
				{
					string sId = FourCC(br.ReadUInt32());
					long lSize = br.ReadUInt32(), lData = s.Position;
					if (sId == "LIST") { s.Position += 4; continue; }
					if (sId == "strh") { lStrh = lData; }
					else if (sId == "strf" && iVideo < lVideo.Count && ReadFourCCAt(br, lStrh) == "vids")
					{
						VideoStream v = lVideo[iVideo++];
						v.lHandlerPos = lStrh + 4; v.lCompressionPos = lData + 16;
						v.sHandler = FourCC(br.ReadUInt32());
						s.Position = lStrh + 20;
						UInt32 iScale = br.ReadUInt32(), iRate = br.ReadUInt32();
						s.Position += 4;
						v.iFrames = br.ReadUInt32();
						if (iScale > 0) { v.dFramerate = (double)iRate / iScale; }
					}
					s.Position = lData + lSize + (lSize & 1);
				}
			}
		}

		static string ReadFourCCAt(BinaryReader br, long lPosition)
		{
			br.BaseStream.Position = lPosition;
			return FourCC(br.ReadUInt32());
		}

		static string FourCC(UInt32 iFourCC)
		{
			return Encoding.ASCII.GetString(BitConverter.GetBytes(iFourCC)).TrimEnd('\0', ' ');
		}

		public void SetFourCC(UInt32 dwStream, UInt32 dwFlags, ref UInt32 fccHandler, ref UInt32 fccCompression)
		{
			// A code of 0 leaves that field as it is.
			VideoStream v = lVideo.Find(x => x.lHandlerPos > 0);
			if (v == null) { throw new InvalidOperationException("The open file has no AVI video stream."); }
			using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Write))
			{
				if (fccHandler != 0) { fs.Position = v.lHandlerPos; fs.Write(BitConverter.GetBytes(fccHandler), 0, 4); v.sHandler = FourCC(fccHandler); }
				if (fccCompression != 0) { fs.Position = v.lCompressionPos; fs.Write(BitConverter.GetBytes(fccCompression), 0, 4); v.sDecoder = FourCC(fccCompression); }
			}
		}

		public void GetFormatType(out EMR_FILE_FORMAT eFormatType) { eFormatType = eFormat; }
		public void GetSize(out UInt64 iFileSize) { iFileSize = iSize; }
		public void GetDuration(out Int64 iFileDuration) { iFileDuration = iDuration; }
		public void GetAverageBitrate(out UInt32 iBitrate) { iBitrate = iDuration > 0 ? (UInt32)(iSize * 80000000UL / (UInt64)iDuration) : 0; }
		public void GetDRMStatus(out EMR_DRM_STATUS eStatus) { eStatus = eDRMStatus; }
		public void GetShortDescription(out string sShortDescription) { sShortDescription = sDescription; }
		public void GetComment(out IMediaRevealComment iComment) { iComment = this; }
		public void GetNumberOfTitles(out UInt32 iCount) { iCount = 1; }
		public void GetTitleStreamsInfo(UInt32 iTitle, out IMediaRevealStreamsInfo iStreamsInfo) { iStreamsInfo = this; }

		public void GetCommentsCount(out UInt32 iCount) { iCount = (UInt32)lTags.Count; }
		public string GetComment(UInt32 iIndex, out string sTagName, out EMR_TAG_NAME eTagName)
		{
			sTagName = lTagNames[(int)iIndex]; eTagName = lTags[(int)iIndex];
			return lTagTexts[(int)iIndex];
		}

		public void GetNumberOfVideoStreams(out UInt32 iCount) { iCount = (UInt32)lVideo.Count; }
		public void GetVideoStreamInfo(UInt32 iIndex, out IMediaRevealVideoStreamDescription iVideo) { iVideo = lVideo[(int)iIndex]; }
		public void GetNumberOfAudioStreams(out UInt32 iCount) { iCount = (UInt32)lAudio.Count; }
		public void GetAudioStreamsInfo(UInt32 iIndex, out IMediaRevealAudioStreamDescription iAudio) { iAudio = lAudio[(int)iIndex]; }
		public void GetNumberOfSubpictureStreams(out UInt32 iCount) { iCount = 0; }
		public void GetNumberOfChapters(out UInt32 iCount) { iCount = 0; }

		/// <summary>TagLib describes a FourCC when it stands as a BITMAPINFOHEADER's biCompression.</summary>
		static string DescribeFourCC(string sFourCC)
		{
			byte[] bHeader = new byte[40];
			Encoding.ASCII.GetBytes(sFourCC.PadRight(4)).CopyTo(bHeader, 16);
			return new TagLib.Riff.BitmapInfoHeader(new ByteVector(bHeader), 0).Description;
		}

		class VideoStream : IMediaRevealVideoStreamDescription
		{
			public int iWidth, iHeight;
			public double dFramerate;
			public UInt32 iFrames;
			public string sHandler = "", sDecoder = "", sDecoderDescription;
			public long lHandlerPos, lCompressionPos;

			public VideoStream(IVideoCodec c)
			{
				iWidth = c.VideoWidth; iHeight = c.VideoHeight; sDecoderDescription = c.Description;
				if (c is TagLib.Riff.BitmapInfoHeader) { sDecoder = ((TagLib.Riff.BitmapInfoHeader)c).CompressionId.ToString(StringType.Latin1).TrimEnd('\0', ' '); }
				if (c is TagLib.Mpeg4.IsoVisualSampleEntry) { sDecoder = ((TagLib.Mpeg4.IsoVisualSampleEntry)c).BoxType.ToString(); }
				if (c is TagLib.Mpeg.VideoHeader) { dFramerate = ((TagLib.Mpeg.VideoHeader)c).VideoFrameRate; }
			}

			public void GetFrameSize(out int iFrameWidth, out int iFrameHeight) { iFrameWidth = iWidth; iFrameHeight = iHeight; }
			public void GetFramerate(out double dRate) { dRate = dFramerate; }
			public void GetBitrate(out UInt32 iBitrate) { iBitrate = 0; }
			public void GetBitrateControlMode(out EMR_BITRATE_CONTROL_MODE eMode) { eMode = 0; }
			public void GetNumberOfFrames(out UInt32 iFrameCount) { iFrameCount = iFrames; }
			public void GetHandlerFourCCDescription(out string sDescription) { sDescription = sHandler.Length > 0 ? DescribeFourCC(sHandler) : ""; }
			public void GetHandlerFourCCName(out string sName) { sName = sHandler; }
			public void GetDecoderFourCCDescription(out string sDescription) { sDescription = sDecoder.Length > 0 ? DescribeFourCC(sDecoder) : sDecoderDescription ?? ""; }
			public void GetDecoderFourCCName(out string sName) { sName = sDecoder; }
			public void GetInterlacing(out UInt32 iInterlaced) { iInterlaced = 0; }
			public void GetMpegLevel(out UInt32 iLevel) { iLevel = 0; }
			public void GetMpegProfile(out UInt32 iProfile) { iProfile = 0; }
			public void GetPictureAspectRatio(out UInt32 iX, out UInt32 iY)
			{
				int a = iWidth, b = iHeight;
				while (b > 0) { int r = a % b; a = b; b = r; }
				iX = a > 0 ? (UInt32)(iWidth / a) : 0; iY = a > 0 ? (UInt32)(iHeight / a) : 0;
			}
			public void GetPixelAspectRatio(out UInt32 iX, out UInt32 iY) { iX = 0; iY = 0; }
			public void GetDecoderCompatibilityFlags(out UInt32 iFlags) { iFlags = 0; }
		}

		class AudioStream : IMediaRevealAudioStreamDescription
		{
			public EMR_DVD_AUDIO_FORMAT eFormat = EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_UNKNOWN;
			public EMR_BITRATE_CONTROL_MODE eMode;
			public string sDescription, sName = "";
			public UInt32 iBitrate, iChannels, iSampleRate, iBits;

			public AudioStream(IAudioCodec c)
			{
				sDescription = c.Description ?? ""; iBitrate = (UInt32)c.AudioBitrate * 1000;
				iChannels = (UInt32)c.AudioChannels; iSampleRate = (UInt32)c.AudioSampleRate;
				if (c is ILosslessAudioCodec) { iBits = (UInt32)((ILosslessAudioCodec)c).BitsPerSample; }
				if (c is TagLib.Mpeg.AudioHeader)
				{
					TagLib.Mpeg.AudioHeader h = (TagLib.Mpeg.AudioHeader)c;
					sName = "MP" + h.AudioLayer;
					eFormat = h.Version == TagLib.Mpeg.Version.Version1 ? EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_1 : EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_2;
					eMode = h.XingHeader.Present || h.VBRIHeader.Present ? EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_VBR : EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_CBR;
				}
				if (c is TagLib.Riff.WaveFormatEx)
				{
					TagLib.Riff.WaveFormatEx w = (TagLib.Riff.WaveFormatEx)c;
					sName = "0x" + w.FormatTag.ToString("X4"); iBitrate = w.AverageBytesPerSecond * 8;
					if (w.FormatTag == 0x0001) { eFormat = EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_LPCM; eMode = EMR_BITRATE_CONTROL_MODE.EMR_BitrateControlMode_CBR; }
					// MPEG audio below 32 kHz is MPEG-2's low sample rate extension.
					if (w.FormatTag == 0x0050 || w.FormatTag == 0x0055) { eFormat = iSampleRate >= 32000 ? EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_1 : EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_MPEG_2; }
					if (w.FormatTag == 0x2000) { eFormat = EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_AC3; }
					if (w.FormatTag == 0x2001) { eFormat = EMR_DVD_AUDIO_FORMAT.EMR_DVD_AUDIO_FORMAT_DTS; }
				}
				if (c is TagLib.Mpeg4.IsoAudioSampleEntry) { sName = ((TagLib.Mpeg4.IsoAudioSampleEntry)c).BoxType.ToString(); }
			}

			public void GetAudioFormat(out EMR_DVD_AUDIO_FORMAT eAudioFormat) { eAudioFormat = eFormat; }
			public void GetFormatDescription(out string sFormatDescription) { sFormatDescription = sDescription; }
			public void GetFormatName(out string sFormatName) { sFormatName = sName; }
			public void GetLanguageName(out string sLanguage) { sLanguage = ""; }
			public void GetBitrate(out UInt32 iAudioBitrate) { iAudioBitrate = iBitrate; }
			public void GetBitrateControlMode(out EMR_BITRATE_CONTROL_MODE eBitrateMode) { eBitrateMode = eMode; }
			public void GetNumberOfChannels(out UInt32 iAudioChannels) { iAudioChannels = iChannels; }
			public void GetSamplesPerSec(out UInt32 iSamplesPerSec) { iSamplesPerSec = iSampleRate; }
			public void GetBitsPerSample(out UInt32 iBitsPerSample) { iBitsPerSample = iBits; }
		}
	}
}
