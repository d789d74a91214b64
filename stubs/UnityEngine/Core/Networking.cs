// Stand-in for UnityEngine.Networking (UnityWebRequest, download handlers), WWW and WWWForm. Real HTTP through HttpClient, but
// only to this machine (127.0.0.1, localhost): any other host fails as unreachable without a packet sent. A URL
// without a scheme or with file:// reads the file. The transfer is made at once (so the host's server must answer
// from another thread); a UnityWebRequest's operation then completes on the next frame, a WWW is done at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One transfer: fills code, data and error when it ends.
    class Transfer
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal long m_Code;
        internal byte[] m_Data = new byte[0];
        internal string m_NetworkError;

        internal Transfer(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            Task.Run(() => Run(url, method, body, headers)).GetAwaiter().GetResult();
        }

        async Task Run(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
                {
                    string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                    if (File.Exists(path))
                    {
                        m_Data = File.ReadAllBytes(path);
                    }
                    else
                    {
                        m_NetworkError = "Cannot connect to destination host";
                    }
                    return;
                }
                if (!uri.IsLoopback)
                {
                    m_NetworkError = "Cannot resolve destination host";
                    return;
                }
                var message = new HttpRequestMessage(new HttpMethod(method), uri);
                if (body != null)
                {
                    message.Content = new ByteArrayContent(body);
                }
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                        {
                            message.Content.Headers.Remove(h.Key);
                            message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(message))
                {
                    m_Data = await response.Content.ReadAsByteArrayAsync();
                    m_Code = (long)response.StatusCode;
                }
            }
            catch (OperationCanceledException)
            {
                m_NetworkError = "Request timeout";
            }
            catch (Exception e)
            {
                m_NetworkError = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        Transfer m_Transfer;
        UnityWebRequestAsyncOperation m_Operation;
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            // The version and crc arguments are ignored here. Unity uses them for bundle caching
            // and for a CRC check of the download.
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerAssetBundle() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation without sending again. Unity throws an
            // InvalidOperationException when a request is sent more than once.
            if (m_Operation == null)
            {
                m_Operation = new UnityWebRequestAsyncOperation { webRequest = this };
                m_Transfer = new Transfer(url, method, null, m_Headers);
                if (downloadHandler != null)
                {
                    downloadHandler.m_Data = m_Transfer.m_Data;
                }
                Action complete = null;
                complete = () =>
                {
                    PlayerLoop.RemoveFrameAction(complete);
                    m_Operation.Complete();
                };
                PlayerLoop.AddFrameAction(complete);
            }
            return m_Operation;
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public bool isDone
        {
            get { return m_Operation != null && m_Operation.isDone; }
        }

        public bool isNetworkError
        {
            get { return isDone && m_Transfer.m_NetworkError != null; }
        }

        public bool isHttpError
        {
            get { return isDone && m_Transfer.m_Code >= 400; }
        }

        public long responseCode
        {
            get { return isDone ? m_Transfer.m_Code : 0; }
        }

        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                // For an HTTP error this gives only the status line "HTTP/1.1" and the code. Unity
                // also appends the reason phrase, as in "HTTP/1.1 404 Not Found".
                return m_Transfer.m_NetworkError ?? (m_Transfer.m_Code >= 400 ? "HTTP/1.1 " + m_Transfer.m_Code : null);
            }
        }

        public float downloadProgress
        {
            // This stays 0 until the operation completes on the next frame, even though the data
            // has already arrived. Unity reports the fraction received so far.
            get { return isDone ? 1f : m_Operation == null ? -1f : 0f; }
        }

        // The transfer has already been made.
        public void Abort()
        {
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string text
        {
            get { return m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data); }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www)
        {
            byte[] data = www.downloadHandler?.data;
            if (data == null)
            {
                return null;
            }
            var texture = new Texture2D(2, 2);
            return texture.LoadImage(data) ? texture : null;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            byte[] data = www.downloadHandler?.data;
            return data == null || www.error != null ? null : AssetBundle.LoadFromMemory(data);
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerTexture() };
        }
    }
}

namespace UnityEngine
{
    // A form's fields and files, held as added; nothing here sends one.
    public class WWWForm
    {
        internal readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();
        internal readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value)
        {
            m_Fields[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            // The fileName argument is dropped here. Unity sends it as the file name of that part
            // of a multipart form.
            m_Files[fieldName] = contents;
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly Networking.Transfer m_Transfer;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Transfer = new Networking.Transfer(url, postData == null ? "GET" : "POST", postData, headers);
        }

        public string url { get; }

        public bool isDone
        {
            get { return true; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public string error
        {
            get
            {
                return m_Transfer.m_NetworkError ?? (m_Transfer.m_Code >= 400 ? m_Transfer.m_Code.ToString() : null);
            }
        }

        public byte[] bytes
        {
            get { return m_Transfer.m_Data; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }
}
