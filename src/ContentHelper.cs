using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Helpers of the content loaders: resource keys ("id##type##name"), the local file places of a
	/// resource, checksums, saving, protobuf decoding and resource names.
	/// A resource lives under "Content/&lt;type&gt;/&lt;id&gt;/&lt;name&gt;", in the document folder
	/// (Application.persistentDataPath, where patches are saved) or in the system folder
	/// (Application.streamingAssetsPath, shipped with the game). The paths are file:// URLs, usable
	/// by SimpleWWW and by the file helpers here.
	/// </summary>
	public static class ContentHelper
	{
		private static readonly string CONTENT_FOLDER = "Content";
		private static readonly string PATCH_INFO_FILE = "patch.pb";

		private static readonly string FILE_SCHEME = "file://";
		private static readonly string ASSET_BUNDLE_EXTENSION = "assetbundle";

		public static string GetResourceKey(int contentID, int contentType, string resourceName)
		{
			return string.Format("{0}##{1}##{2}", contentID, contentType, resourceName);
		}

		public static string GetDocumentPath(int contentID, int contentType, string resourceName)
		{
			return FILE_SCHEME + GetDocumentFile(contentID, contentType, resourceName);
		}

		public static string GetSystemPath(int contentID, int contentType, string resourceName)
		{
			return FILE_SCHEME + Path.Combine(Application.streamingAssetsPath, CONTENT_FOLDER, contentType.ToString(), contentID.ToString(), resourceName);
		}

		/// <summary>
		/// The lower-case hex MD5 of a file, or an empty string when there is no such file.
		/// </summary>
		public static string GetMD5(string path)
		{
			string file = ToFile(path);

			if (!File.Exists(file)) {
				return string.Empty;
			}

			try {
				return GetMD5(File.ReadAllBytes(file));
			}
			catch (Exception e) {
				Debug.LogWarning(string.Format("Can't read {0}: {1}", file, e.Message));
				return string.Empty;
			}
		}

		private static string GetMD5(byte[] data)
		{
			using (MD5 md5 = MD5.Create()) {
				byte[] hash = md5.ComputeHash(data);
				StringBuilder builder = new StringBuilder(hash.Length * 2);

				foreach (byte b in hash) {
					builder.Append(b.ToString("x2"));
				}

				return builder.ToString();
			}
		}

		/// <summary>
		/// True when the data has the expected size and MD5 (compared without regard to case).
		/// </summary>
		public static bool Verify(byte[] data, int size, string md5)
		{
			if (data == null || data.Length != size || string.IsNullOrEmpty(md5)) {
				return false;
			}

			return string.Equals(GetMD5(data), md5, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Writes a downloaded resource to its document path, or into the sub folder subPath of it
		/// when one is given. The file is replaced only once the whole data is written.
		/// </summary>
		public static bool SaveContentRes(int contentID, int contentType, string resourceName, byte[] data, string subPath)
		{
			string file = GetDocumentFile(contentID, contentType, resourceName);

			if (!string.IsNullOrEmpty(subPath)) {
				file = Path.Combine(Path.GetDirectoryName(file), subPath, resourceName);
			}

			return SaveFile(file, data);
		}

		public static bool IsFileExists(string path)
		{
			return !string.IsNullOrEmpty(path) && File.Exists(ToFile(path));
		}

		/// <summary>
		/// Decodes a protobuf content table; null when the data is not a valid message of T.
		/// </summary>
		public static T DecodeContent<T>(byte[] data) where T : class
		{
			if (data == null) {
				return null;
			}

			try {
				using (MemoryStream stream = new MemoryStream(data)) {
					return ProtoBuf.Serializer.Deserialize<T>(stream);
				}
			}
			catch (Exception e) {
				Debug.LogWarning(string.Format("Can't decode {0}: {1}", typeof(T).Name, e.Message));
				return null;
			}
		}

		/// <summary>
		/// The tag of the running platform in the names of platform builds of asset bundles:
		/// "&lt;stem&gt;.&lt;tag&gt;.assetbundle".
		/// </summary>
		private static string PlatformTag
		{
			get
			{
				switch (Application.platform) {
					case RuntimePlatform.Android: return "android";
					case RuntimePlatform.IPhonePlayer: return "ios";
					default: return "standalone";
				}
			}
		}

		/// <summary>
		/// Maps a generic asset bundle name, "spine.assetbundle", to the build of the running
		/// platform, "spine.android.assetbundle", when the patch list has that build. Any other
		/// name, and a bundle shared by all platforms, is returned as it is.
		/// </summary>
		public static string ConvertPlatformResourceName(string resourceName)
		{
			if (string.IsNullOrEmpty(resourceName)) {
				return resourceName;
			}

			string[] parts = resourceName.Split('.');

			if (parts.Length == 2 && string.Equals(parts[1], ASSET_BUNDLE_EXTENSION, StringComparison.OrdinalIgnoreCase)) {
				string platformName = string.Format("{0}.{1}.{2}", parts[0], PlatformTag, parts[1]);

				if (ContentManager.Instance.IsPatchResourceName(platformName)) {
					return platformName;
				}
			}

			return resourceName;
		}

		/// <summary>
		/// False only for an asset bundle built for another platform.
		/// </summary>
		public static bool IsCurrentPlatformResource(string resourceName)
		{
			string[] parts = resourceName.Split('.');

			if (parts.Length == 3 && string.Equals(parts[2], ASSET_BUNDLE_EXTENSION, StringComparison.OrdinalIgnoreCase)) {
				return string.Equals(parts[1], PlatformTag, StringComparison.OrdinalIgnoreCase);
			}

			return true;
		}

		/// <summary>
		/// The generic name of a platform build: "spine.android.assetbundle" gives
		/// "spine.assetbundle". Other names are returned as they are.
		/// </summary>
		public static string GetGenericResourceName(string resourceName)
		{
			string[] parts = resourceName.Split('.');

			if (parts.Length == 3 && string.Equals(parts[2], ASSET_BUNDLE_EXTENSION, StringComparison.OrdinalIgnoreCase)) {
				return string.Format("{0}.{1}", parts[0], parts[2]);
			}

			return resourceName;
		}

		/// <summary>
		/// The name up to its first dot: "icon.android.assetbundle" gives "icon".
		/// </summary>
		public static string GetResourceStem(string resourceName)
		{
			int found = resourceName.IndexOf('.');

			return (found >= 0) ? resourceName.Substring(0, found) : resourceName;
		}

		/// <summary>
		/// The id (SSLocalization.LocaleConfig.ID) of the current language, 0 when it has none.
		/// </summary>
		public static int GetLocaleID()
		{
			string locale = SSLocalization.Instance.GetLocale();

			if (!string.IsNullOrEmpty(locale)) {
				foreach (SSLocalization.LocaleConfig config in SSLocalization.Instance.LocaleConfigList) {
					if (locale.Contains(config.Locale)) {
						return config.ID;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// A content name may carry an editor's note after a '#' ("Fire Ball#test"); the name shown
		/// to the player is the part before it.
		/// </summary>
		public static string GetDisplayName(string name)
		{
			if (string.IsNullOrEmpty(name)) {
				return string.Empty;
			}

			int found = name.IndexOf('#');

			return ((found >= 0) ? name.Substring(0, found) : name).Trim();
		}

		/// <summary>
		/// Deletes every downloaded resource and the saved patch list, so the next patch downloads
		/// everything again.
		/// </summary>
		public static void ClearPatchContent()
		{
			string folder = Path.Combine(Application.persistentDataPath, CONTENT_FOLDER);

			try {
				if (Directory.Exists(folder)) {
					Directory.Delete(folder, true);
				}
			}
			catch (Exception e) {
				Debug.LogWarning(string.Format("Can't clear {0}: {1}", folder, e.Message));
			}
		}

		public static bool SavePatchInfo(byte[] data)
		{
			return SaveFile(GetPatchInfoFile(), data);
		}

		/// <summary>
		/// The patch list saved by the last patch, or null.
		/// </summary>
		public static PatchInfo LoadPatchInfo()
		{
			string file = GetPatchInfoFile();

			if (!File.Exists(file)) {
				return null;
			}

			try {
				return DecodeContent<PatchInfo>(File.ReadAllBytes(file));
			}
			catch (Exception e) {
				Debug.LogWarning(string.Format("Can't read {0}: {1}", file, e.Message));
				return null;
			}
		}

		private static string GetDocumentFile(int contentID, int contentType, string resourceName)
		{
			return Path.Combine(Application.persistentDataPath, CONTENT_FOLDER, contentType.ToString(), contentID.ToString(), resourceName);
		}

		private static string GetPatchInfoFile()
		{
			return Path.Combine(Application.persistentDataPath, CONTENT_FOLDER, PATCH_INFO_FILE);
		}

		private static string ToFile(string path)
		{
			if (path.StartsWith(FILE_SCHEME, StringComparison.OrdinalIgnoreCase)) {
				return path.Substring(FILE_SCHEME.Length);
			}

			return path;
		}

		private static bool SaveFile(string file, byte[] data)
		{
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(file));

				string temporary = file + ".tmp";
				File.WriteAllBytes(temporary, data ?? new byte[0]);

				if (File.Exists(file)) {
					File.Delete(file);
				}
				File.Move(temporary, file);

				return true;
			}
			catch (Exception e) {
				Debug.LogWarning(string.Format("Can't save {0}: {1}", file, e.Message));
				return false;
			}
		}
	}
}
