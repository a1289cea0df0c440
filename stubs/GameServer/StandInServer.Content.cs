// The game server stand-in's content patch: the patch list (GET Patch.php?version=&loc=) and the
// content files (GET Request.php?id=&type=&version=&file=&loc=), from the content set kept as JSON
// in content/ beside the program. The set is read once per process, each table serialized with the
// client's own content class and protobuf-net; sizes and md5s are those of the bytes served.
//
// Layout of content/:
// - content/<type>/<id>.json is one content: <type> is the number of the client's df.pb switch
//   (ContentResource.Create): 1 config, 2 basic skills, 3 level flow, 4 localization, 5 store,
//   6 basic equipment (those six exist once, as id 1), 21 unit (hero, monster, item, equipment),
//   22 custom skill, 23 scene, 24 level, 51 image, 52 sound.
// - The JSON is the table itself, read into the client's class by Newtonsoft.Json: property names
//   as in the class, enums by name or number. Its baseContent gets the id and type of its place
//   (give it a "name"). It is served as df.pb.
// - "files" (not a table field) names the content's other files, served as the text of their name:
//   "icon.assetbundle" (a unit's icon), "spine.assetbundle" (its Spine model), "image.assetbundle"
//   (an image), "sound.assetbundle" (a sound), "bg.assetbundle" (a scene's background).
// - content/<type>/<id>.<part>.json adds to that same table (its lists are appended, its other
//   values set), so an area adds its rows to a shared table, localization above all, in a file of
//   its own: content/4/1.store.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GalriVo.Inverse;
using GalriVo.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        /// <summary>The table class of each content type, as the client decodes it.</summary>
        private static readonly Dictionary<int, Type> s_TableTypes = new Dictionary<int, Type>
        {
            { 1, typeof(ConfigContent) }, { 2, typeof(BasicSkillContent) }, { 3, typeof(LevelFlowContent) },
            { 4, typeof(LocalizationContent) }, { 5, typeof(StoreContent) }, { 6, typeof(BasicEquipmentContent) },
            { 21, typeof(UnitContent) }, { 22, typeof(CustomSkillContent) }, { 23, typeof(SceneContent) },
            { 24, typeof(LevelContent) }, { 51, typeof(ImageContent) }, { 52, typeof(SoundContent) },
        };

        private static readonly Lazy<ContentSet> s_Content = new Lazy<ContentSet>(() => new ContentSet(Path.Combine(AppContext.BaseDirectory, "content")));

        /// <summary>The content set, for the handlers that answer from it (levels, store, units...).</summary>
        public static ContentSet Content { get { return s_Content.Value; } }

        /// <summary>Every Request.php file served, as "id##type##name", in order.</summary>
        public readonly List<string> ServedFiles = new List<string>();

        [Serves("Patch.php")]
        private byte[] ServePatchInfo(NameValueCollection query)
        {
            var patchInfo = new PatchInfo { version = query["version"] ?? "" };
            patchInfo.contents.AddRange(Content.PatchContents);
            return Serializer.Serialize(patchInfo);
        }

        [Serves("Request.php")]
        private byte[] ServeContentFile(NameValueCollection query)
        {
            int.TryParse(query["id"], out int id);
            int.TryParse(query["type"], out int type);
            string key = ContentHelper.GetResourceKey(id, type, query["file"] ?? "");
            if (!Content.Files.TryGetValue(key, out byte[] data)) return null;
            ServedFiles.Add(key);
            return data;
        }

        public sealed class ContentSet
        {
            private readonly Dictionary<string, object> m_Tables = new Dictionary<string, object>();

            /// <summary>The bytes of every file, by "id##type##name".</summary>
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public readonly List<PatchContent> PatchContents = new List<PatchContent>();

            public ContentSet(string folder)
            {
                foreach (string typeFolder in Directory.GetDirectories(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    int type = int.Parse(Path.GetFileName(typeFolder));
                    var parts = Directory.GetFiles(typeFolder, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                        .GroupBy(f => Path.GetFileName(f).Split('.')[0]);
                    foreach (var content in parts.OrderBy(g => int.Parse(g.Key)))
                        Add(int.Parse(content.Key), type, content);
                }
            }

            /// <summary>The table of this id and type as the JSON gives it, or null.</summary>
            public T Get<T>(int id, ContentType type) where T : class
            {
                m_Tables.TryGetValue(ContentHelper.GetResourceKey(id, (int)type, ""), out object table);
                return table as T;
            }

            /// <summary>Every table of a type, by id.</summary>
            public IEnumerable<T> All<T>(ContentType type) where T : class
            {
                return PatchContents.Where(c => c.type == (int)type).Select(c => Get<T>(c.id, type));
            }

            private void Add(int id, int type, IEnumerable<string> jsonFiles)
            {
                object table = null;
                var names = new List<string>();
                foreach (string file in jsonFiles)
                {
                    JObject json = JObject.Parse(File.ReadAllText(file));
                    if (json["files"] is JArray files) names.AddRange(files.Values<string>());
                    json.Remove("files");
                    if (table == null) table = json.ToObject(s_TableTypes[type]);
                    else JsonConvert.PopulateObject(json.ToString(), table);
                }
                var header = (BaseContent)table.GetType().GetProperty("baseContent").GetValue(table) ?? new BaseContent();
                header.id = id;
                header.type = (ContentType)type;
                table.GetType().GetProperty("baseContent").SetValue(table, header);
                m_Tables[ContentHelper.GetResourceKey(id, type, "")] = table;

                var patchContent = new PatchContent { id = id, type = type, version = 1 };
                AddFile(patchContent, "df.pb", SerializeTable(table));
                foreach (string name in names) AddFile(patchContent, name, Encoding.UTF8.GetBytes(name));
                PatchContents.Add(patchContent);
            }

            private void AddFile(PatchContent patchContent, string name, byte[] data)
            {
                Files[ContentHelper.GetResourceKey(patchContent.id, patchContent.type, name)] = data;
                patchContent.resources.Add(new PatchContent.PatchContentResource
                {
                    resourceName = name,
                    size = data.Length,
                    md5 = string.Concat(MD5.HashData(data).Select(b => b.ToString("x2"))),
                });
            }

            private static byte[] SerializeTable(object table)
            {
                using (var stream = new MemoryStream())
                {
                    ProtoBuf.Serializer.NonGeneric.Serialize(stream, table);
                    return stream.ToArray();
                }
            }
        }
    }
}
