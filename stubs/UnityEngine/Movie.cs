// Stand-in for the game engine: downloads, the Ogg Theora movie texture and sound. Nothing is decoded or heard;
// the movie's size, frame rate and length come from its Ogg headers, and the clock is Time.realtimeSinceStartup.
using System.Buffers.Binary;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient http = new HttpClient();
		Task<byte[]> download;
		MovieTexture movieTexture;
		long received, length;

		// Starts at once: http:// and https:// in the background; file:// is read from disk before this returns.
		public WWW(string url)
		{
			if (!url.StartsWith("file://"))
			{
				download = Task.Run(() => Get(url));
				return;
			}
			download = new Task<byte[]>(() => File.ReadAllBytes(new Uri(url).LocalPath));
			download.RunSynchronously();
		}

		async Task<byte[]> Get(string url)
		{
			using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
			response.EnsureSuccessStatusCode();
			length = response.Content.Headers.ContentLength ?? 0;
			var stream = await response.Content.ReadAsStreamAsync();
			var bytes = new MemoryStream();
			var buffer = new byte[16384];
			for (int n; (n = await stream.ReadAsync(buffer)) > 0; received = bytes.Length)
				bytes.Write(buffer, 0, n);
			return bytes.ToArray();
		}

		public bool isDone => download.IsCompleted;
		public float progress => isDone ? 1 : length > 0 ? (float)received / length : 0;
		public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
		public MovieTexture movie => download.IsCompletedSuccessfully ? movieTexture ??= new MovieTexture(download.Result) : null;
	}

	public class MovieTexture : Texture
	{
		float start, pausedAt;
		bool playing;
		public float duration { get; }
		public bool isReadyToPlay { get; }
		public AudioClip audioClip { get; }

		// Reads the Ogg pages: the Theora identification header (picture size, frame rate, granule shift),
		// the last granule position of that stream (the frame count), and whether a Vorbis stream is there too.
		internal MovieTexture(byte[] ogg)
		{
			uint theora = 0, rateNumerator = 0, rateDenominator = 1;
			int shift = 0;
			long granule = 0;
			for (int p = 0; p + 27 <= ogg.Length && ogg.AsSpan(p, 4).SequenceEqual("OggS"u8); )
			{
				uint serial = BinaryPrimitives.ReadUInt32LittleEndian(ogg.AsSpan(p + 14));
				int segments = ogg[p + 26], body = p + 27 + segments, size = 0;
				for (int i = 0; i < segments; i++)
					size += ogg[p + 27 + i];
				var packet = ogg.AsSpan(body, Math.Min(size, ogg.Length - body));
				bool firstPage = (ogg[p + 5] & 2) != 0 && packet.Length > 7;
				if (firstPage && packet[0] == 0x80 && packet[1..].StartsWith("theora"u8))
				{
					theora = serial;
					width = (int)ReadBigEndian(packet, 14, 3);
					height = (int)ReadBigEndian(packet, 17, 3);
					rateNumerator = ReadBigEndian(packet, 22, 4);
					rateDenominator = ReadBigEndian(packet, 26, 4);
					shift = (packet[40] & 3) << 3 | packet[41] >> 5;
					isReadyToPlay = true;
				}
				else if (firstPage && packet[0] == 1 && packet[1..].StartsWith("vorbis"u8))
					audioClip = new AudioClip();
				long position = BinaryPrimitives.ReadInt64LittleEndian(ogg.AsSpan(p + 6));
				if (isReadyToPlay && serial == theora && position > 0)
					granule = position;
				p = body + size;
			}
			if (rateNumerator > 0)
				duration = ((granule >> shift) + (granule & ((1L << shift) - 1))) * (float)rateDenominator / rateNumerator;
		}

		static uint ReadBigEndian(ReadOnlySpan<byte> data, int at, int count)
		{
			uint value = 0;
			for (int i = 0; i < count; i++)
				value = value << 8 | data[at + i];
			return value;
		}

		public bool isPlaying => playing && Time.realtimeSinceStartup - start < duration;
		public void Play()
		{
			if (!isPlaying)
				start = Time.realtimeSinceStartup - pausedAt;
			pausedAt = 0;
			playing = true;
		}
		public void Pause()
		{
			if (isPlaying)
				pausedAt = Time.realtimeSinceStartup - start;
			playing = false;
		}
		public void Stop()
		{
			pausedAt = 0;
			playing = false;
		}
	}

	public class AudioClip : Object
	{
		public bool isReadyToPlay => true;
	}

	public class AudioSource : Component
	{
		public bool bypassEffects, isPlaying;
		public float volume = 1;
		public AudioClip clip;
		public void Play()
		{
			isPlaying = clip != null;
			Console.WriteLine($"AudioSource.Play volume {volume:0.##}" + (clip == null ? " (no clip)" : ""));
		}
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}
}
