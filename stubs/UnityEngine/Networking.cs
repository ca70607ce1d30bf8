// Stand-in for Unity's WWW, WWWForm and JsonUtility: real HTTP through System.Net.Http (to the server stand-in on
// 127.0.0.1), files read for file paths, and Unity's JSON rules (public and [SerializeField] fields, byte arrays
// as number lists) through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW : IDisposable, IWaitable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] result = new byte[0];

        public string url { get; private set; }

        public string error { get; private set; }

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        /// <summary>
        /// The headers argument is ignored and a POST always goes out as form data, unlike Unity,
        /// which sends the given headers.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url, postData));
        }

        async Task Fetch(string address, byte[] postData)
        {
            try
            {
                if (!address.StartsWith("http://") && !address.StartsWith("https://"))
                {
                    string path = address.StartsWith("file://") ? address.Substring(7) : address;
                    if (File.Exists(path)) result = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                    return;
                }
                HttpResponseMessage response;
                if (postData == null) response = await client.GetAsync(address);
                else
                {
                    var content = new ByteArrayContent(postData);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    response = await client.PostAsync(address, content);
                }
                result = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }

        bool IWaitable.IsDone { get { return isDone; } }

        void IWaitable.Wait() { task.Wait(TimeSpan.FromSeconds(10)); }

        /// <summary>
        /// Progress jumps from 0 to 1 when the task ends, unlike Unity, which reports the fraction
        /// downloaded.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }

        public byte[] bytes
        {
            get
            {
                task.Wait();
                return result;
            }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        /// <summary>
        /// Gives an empty AssetBundle named after the URL without reading the bytes as a bundle,
        /// unlike Unity, which loads the bundle from the download; reading bytes here waits for the
        /// request.
        /// </summary>
        public AssetBundle assetBundle { get { return error == null && bytes != null ? new AssetBundle { name = url } : null; } }

        /// <summary>
        /// Does nothing, unlike Unity, where Dispose aborts an ongoing download and frees the
        /// request.
        /// </summary>
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        class UnityContract : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        class ByteListConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return objectType == typeof(byte[]); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String) return Convert.FromBase64String((string)reader.Value);
                return serializer.Deserialize<int[]>(reader).Select(i => (byte)i).ToArray();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, ((byte[])value).Select(b => (int)b).ToArray());
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContract(),
            Converters = { new ByteListConverter() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static string ToJson(object obj, bool prettyPrint) { return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings); }

        /// <summary>
        /// Newtonsoft also accepts a top-level array or plain value here, unlike Unity, which
        /// throws unless the JSON is an object.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type, settings); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Marks the namespace, which the scripts import; none of its classes is called.</summary>
    static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Marks the namespace, which the scripts import; none of its classes is called.</summary>
    static class NamespaceMarker
    {
    }
}
