// Stand-in for the Unity engine: JsonUtility, WWW, WWWForm, UnityWebRequest and the matchmaking
// NetworkManager (UnityEngine.Networking). Requests are real HTTP, done before they return.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    #region Json
    /// <summary>
    /// Unity's JSON reader: a top-level object only, public and [SerializeField] fields by exact
    /// name, missing keys keep their defaults, DateTime fields are left alone.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return (T)Read(doc.RootElement, typeof(T));
        }

        static object Read(JsonElement e, Type t)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return t == typeof(string) ? e.GetString() : null;
                // Enum fields are not primitive, so a number is skipped for them and they keep
                // their default. Unity's JsonUtility reads an enum from its integer value.
                case JsonValueKind.Number: return t.IsPrimitive ? Convert.ChangeType(e.GetDouble(), t) : null;
                case JsonValueKind.True:
                case JsonValueKind.False: return t == typeof(bool) ? (object)e.GetBoolean() : null;
                case JsonValueKind.Array:
                    Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                    if (item == null) return null;
                    object[] values = e.EnumerateArray().Select(x => Read(x, item) ?? (item.IsValueType ? Activator.CreateInstance(item) : null)).ToArray();
                    Array array = Array.CreateInstance(item, values.Length);
                    Array.Copy(values, array, values.Length);
                    return t.IsArray ? array : Activator.CreateInstance(t, array);
                case JsonValueKind.Object:
                    if (t.IsPrimitive || t == typeof(string) || t == typeof(DateTime)) return null;
                    // Any nested class or struct is filled here, while Unity fills a nested object
                    // only when its type is marked [Serializable].
                    object o = Activator.CreateInstance(t, true);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        // Public fields marked [NonSerialized] are still read here, while Unity
                        // skips them.
                        if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.FieldType == typeof(DateTime)) continue;
                        if (e.TryGetProperty(f.Name, out JsonElement v) && Read(v, f.FieldType) is object value) f.SetValue(o, value);
                    }
                    return o;
                default: return null;
            }
        }
    }
    #endregion

    #region Web
    /// <summary>
    /// Form fields sent urlencoded.
    /// </summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
    }

    /// <summary>
    /// One HTTP exchange; the error names a failure or an HTTP status of 400 and above.
    /// </summary>
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

        internal static string Send(HttpMethod method, string url, HttpContent content, out byte[] body)
        {
            body = new byte[0];
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(method, url.Trim()) { Content = content }))
                {
                    body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    int status = (int)response.StatusCode;
                    return status >= 400 ? "HTTP/1.1 " + status + " " + response.ReasonPhrase : null;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is NotSupportedException || e is System.Threading.Tasks.TaskCanceledException)
            {
                return e.Message;
            }
        }
    }

    /// <summary>
    /// Downloads its address when created; the response is closed once read, so Dispose has
    /// nothing left to release.
    /// </summary>
    public class WWW : IEnumerator, IDisposable
    {
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
        public int bytesDownloaded { get { return bytes.Length; } }

        public WWW(string url)
        {
            this.url = url;
            error = Http.Send(HttpMethod.Get, url, null, out byte[] body);
            bytes = body;
        }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return false; }
        void IEnumerator.Reset() { }
        public override string ToString() { return url; }
        public void Dispose() { }
    }
    #endregion
}

namespace UnityEngine.Networking
{
    #region UnityWebRequest
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    /// <summary>
    /// A GET or a form POST, sent by Send().
    /// </summary>
    public class UnityWebRequest
    {
        HttpMethod method;
        WWWForm form;
        public string url { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, method = HttpMethod.Get, downloadHandler = new DownloadHandler() }; }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url = uri, method = HttpMethod.Post, form = formData, downloadHandler = new DownloadHandler() }; }

        public AsyncOperation Send()
        {
            error = Http.Send(method, url, form?.Content(), out byte[] body);
            downloadHandler.data = body;
            return new AsyncOperation { isDone = true };
        }
    }
    #endregion

    #region Matchmaking
    /// <summary>
    /// Plain stand-in of Unity's matchmaking manager: the last one awoken is the singleton, and
    /// StartMatchMaker gives it a matchmaker.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public Match.NetworkMatch matchMaker;

        void Awake() { singleton = this; }

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<Match.NetworkMatch>();
            Debug.Log("Matchmaker started");
        }
    }
    #endregion
}

namespace UnityEngine.Networking.Match
{
    #region Matchmaking
    /// <summary>
    /// Plain stand-in of Unity's matchmaking service client.
    /// </summary>
    public class NetworkMatch : MonoBehaviour { }
    #endregion
}
