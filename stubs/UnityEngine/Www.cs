// Stand-in for Unity's WWW: files from disk, http(s) for real in the background, audio clips from WAV headers (engine stand-in; see README).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed partial class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        readonly string m_Url;
        readonly Task<byte[]> m_Task;
        byte[] m_Bytes;
        string m_Error;
        bool m_Done;

        public WWW(string url)
        {
            m_Url = url ?? "";
            if (m_Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                m_Task = Task.Run(() => s_Http.GetByteArrayAsync(m_Url));
                return;
            }
            string path = LocalPath(m_Url);
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_Error = (e is FileNotFoundException || e is DirectoryNotFoundException) ? "Couldn't open file " + path : e.Message;
            }
            m_Done = true;
        }

        static string LocalPath(string url)
        {
            string p = url;
            if (p.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) p = p.Substring(4);
            if (p.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                p = p.Substring(7);
                if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
            }
            return Uri.UnescapeDataString(p);
        }

        void Poll()
        {
            if (m_Done || m_Task == null || !m_Task.IsCompleted) return;
            if (m_Task.IsFaulted || m_Task.IsCanceled)
            {
                Exception e = m_Task.Exception != null ? m_Task.Exception.GetBaseException() : null;
                m_Error = e != null ? e.Message : "Request canceled";
            }
            else
            {
                m_Bytes = m_Task.Result;
            }
            m_Done = true;
        }

        public bool isDone
        {
            get
            {
                Poll();
                return m_Done;
            }
        }

        public string error
        {
            get
            {
                Poll();
                return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Poll();
                return m_Bytes ?? new byte[0];
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }

        /// <summary>A clip with the length, frequency and channels that the WAV header gives (zero samples for other data).</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            // Only a RIFF/WAVE header is read here and the threeD and audioType arguments are
            // ignored, so any other format gives a clip with zero samples, whereas Unity decodes
            // the data by its audio type.
            int channels = 1, frequency = 44100, samples = 0;
            byte[] b = bytes;
            if (b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
            {
                int blockAlign = 2;
                int pos = 12;
                while (pos + 8 <= b.Length)
                {
                    string id = Encoding.ASCII.GetString(b, pos, 4);
                    int size = BitConverter.ToInt32(b, pos + 4);
                    int data = pos + 8;
                    if (id == "fmt " && data + 16 <= b.Length)
                    {
                        channels = Math.Max(1, (int)BitConverter.ToInt16(b, data + 2));
                        frequency = Math.Max(1, BitConverter.ToInt32(b, data + 4));
                        blockAlign = Math.Max(1, (int)BitConverter.ToInt16(b, data + 12));
                    }
                    else if (id == "data")
                    {
                        int available = Math.Min(size < 0 ? int.MaxValue : size, b.Length - data);
                        samples = available / blockAlign;
                        break;
                    }
                    if (size < 0) break;
                    pos = data + size + (size & 1);
                }
            }
            string name = Path.GetFileNameWithoutExtension(LocalPath(m_Url.Split('?')[0]));
            return AudioClip.Create(name, samples, channels, frequency, stream);
        }

        /// <summary>
        /// Dispose does nothing in this stub, so a running http request goes on; Unity's Dispose
        /// aborts the download and frees it.
        /// </summary>
        public void Dispose() { }
    }

    public enum AudioType
    {
        /// <summary>
        /// Unity's AudioType also lists formats such as WAV, OGGVORBIS and MPEG; this stub has only
        /// UNKNOWN.
        /// </summary>
        UNKNOWN = 0
    }
}
