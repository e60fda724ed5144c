// Stand-in for UnityEngine.WWW (engine not available here): the request starts at once on a
// background task, http(s) for real through one HttpClient and file:// read from disk; a bundle
// download is a text file naming a folder of the Resources folder (see AssetBundle.cs).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private const string URL_FORBIDDEN = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

        private static readonly HttpClient _client = new HttpClient();

        private readonly string _url;
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly Task _task;
        private byte[] _bytes;
        private string _error;
        private long _received;
        private long _expected = -1;
        private AssetBundle _assetBundle;
        private bool _bundleOpened;

        /// <summary>
        /// Can be called from any thread here; Unity throws when a WWW is created off the main
        /// thread.
        /// </summary>
        public WWW(string pUrl) : this(pUrl, -1)
        {
        }

        // A version of 0 or more fetches a bundle for the cache (LoadFromCacheOrDownload).
        private WWW(string pUrl, int pCacheVersion)
        {
            _url = pUrl;
            _task = Task.Run(() => Fetch(pCacheVersion, _cancel.Token));
        }

        private WWW(string pUrl, byte[] pCachedBytes)
        {
            _url = pUrl;
            _bytes = pCachedBytes;
            _task = Task.CompletedTask;
        }

        public static WWW LoadFromCacheOrDownload(string pUrl, int pVersion)
        {
            byte[] cached = Caching.Find(pUrl, pVersion);
            return cached != null ? new WWW(pUrl, cached) : new WWW(pUrl, pVersion);
        }

        // As Unity: UTF-8 bytes, space as '+', reserved and non-ASCII bytes as lowercase %xx.
        public static string EscapeURL(string pText)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (byte value in Encoding.UTF8.GetBytes(pText))
            {
                if (value == ' ')
                {
                    escaped.Append('+');
                }
                else if (value < 32 || value > 126 || URL_FORBIDDEN.IndexOf((char)value) >= 0)
                {
                    escaped.Append('%').Append(value.ToString("x2"));
                }
                else
                {
                    escaped.Append((char)value);
                }
            }
            return escaped.ToString();
        }

        private async Task Fetch(int pCacheVersion, CancellationToken pToken)
        {
            try
            {
                Uri uri = new Uri(_url);
                if (uri.IsFile)
                {
                    _bytes = await File.ReadAllBytesAsync(uri.LocalPath, pToken);
                }
                else
                {
                    using (HttpResponseMessage response = await _client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, pToken))
                    {
                        _expected = response.Content.Headers.ContentLength ?? -1;
                        MemoryStream body = new MemoryStream();
                        using (Stream stream = await response.Content.ReadAsStreamAsync(pToken))
                        {
                            byte[] buffer = new byte[16384];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, pToken)) > 0)
                            {
                                body.Write(buffer, 0, read);
                                Interlocked.Add(ref _received, read);
                            }
                        }
                        _bytes = body.ToArray();
                        if (!response.IsSuccessStatusCode)
                        {
                            _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                            return;
                        }
                    }
                }
                if (pCacheVersion >= 0)
                {
                    if (AssetBundle.FolderIn(_bytes) == null)
                    {
                        _error = "Failed to decompress data for the AssetBundle '" + _url + "'.";
                        return;
                    }
                    Caching.Store(_url, pCacheVersion, _bytes);
                }
            }
            catch (Exception exception)
            {
                _error = exception.Message;
            }
        }

        public string url { get { return _url; } }

        public bool isDone { get { return _task.IsCompleted; } }

        public float progress
        {
            get
            {
                if (isDone)
                {
                    return 1f;
                }
                long expected = Interlocked.Read(ref _expected);
                return expected > 0 ? Math.Min(0.99f, (float)Interlocked.Read(ref _received) / expected) : 0f;
            }
        }

        public string error { get { return isDone ? _error : null; } }

        public byte[] bytes
        {
            get
            {
                CheckDone();
                return _bytes ?? new byte[0];
            }
        }

        public string text
        {
            get
            {
                byte[] data = bytes;
                // Always decodes as UTF-8 after dropping a leading byte-order mark; Unity instead
                // follows a charset named in the response's Content-Type header.
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        // A new texture each time, as in Unity.
        public Texture2D textureNonReadable
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D pTexture)
        {
            pTexture.LoadImage(bytes);
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || _error != null || _bytes == null)
                {
                    return null;
                }
                if (!_bundleOpened)
                {
                    _bundleOpened = true;
                    _assetBundle = AssetBundle.Open(_bytes, _url);
                }
                return _assetBundle;
            }
        }

        public void Dispose()
        {
            _cancel.Cancel();
        }

        private void CheckDone()
        {
            if (!isDone)
            {
                throw new InvalidOperationException("WWW is not ready downloading yet");
            }
        }
    }
}
