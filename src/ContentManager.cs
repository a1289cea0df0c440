using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// The content database, keyed by content id and type.
	/// Patch step (PatchGo): fetches the patch list from SERVER_HOST (or reuses the saved one while
	/// IsSkipPatchTurnedOn), then downloads through ContentResDownloadManager every file whose local
	/// copy does not match it. Load step (AddLoad*, LoadGo): loads the queued df.pb tables through
	/// ContentResLoadManager, which decodes them and registers them here (AddContent), and reports
	/// progress. Both steps report from Update, never within the call that started them, and then
	/// drop their listeners. The getters answer from the loaded tables and map ids to resource keys.
	/// </summary>
	public class ContentManager : MonoBehaviour
	{
		private static ContentManager m_Instance;

		/// <summary>
		/// The content server's base URL, ending with '/'. The host sets it.
		/// </summary>
		public static string SERVER_HOST = string.Empty;

		/// <summary>
		/// The patch version this build asks the content server for. The host sets it.
		/// </summary>
		public static string PATCH_VERSION = string.Empty;

		/// <summary>
		/// While on, PatchGo reuses the patch list it already has, or the saved one of
		/// PATCH_VERSION, instead of asking the server for it. Files that do not match it are still
		/// downloaded.
		/// </summary>
		public static bool IsSkipPatchTurnedOn = false;

		public delegate void handlePatchComplete();
		public delegate void handlePatchError(int errorCode);
		public delegate void handleLoadProgress(int loaded, int total);
		public delegate void handleLoadComplete();
		public delegate void handleLoadError(int errorCode);

		public event handlePatchComplete notifyPatchComplete;
		public event handlePatchError notifyPatchError;
		public event handleLoadProgress notifyLoadProgress;
		public event handleLoadComplete notifyLoadComplete;
		public event handleLoadError notifyLoadError;

		protected const int ERROR_PATCH_INFO = 1;
		protected const int ERROR_PATCH_DOWNLOAD = 2;
		protected const int ERROR_LOAD = 3;

		protected const string CONTENT_RESOURCE_NAME = "df.pb";
		protected const string SPINE_NAME_PREFIX = "SPINE@";

		protected class LoadItem
		{
			public int ContentID;
			public int ContentType;
			public bool WithLinkedContent;
		}

		// content tables by "id##type"
		protected Dictionary<string, object> m_ContentMap = new Dictionary<string, object>();

		// patch list
		protected PatchInfo m_PatchInfo = null;
		protected Dictionary<string, PatchContent> m_PatchContentMap = new Dictionary<string, PatchContent>();
		protected Dictionary<string, PatchContent.PatchContentResource> m_PatchResourceMap = new Dictionary<string, PatchContent.PatchContentResource>();
		protected HashSet<string> m_PatchResourceNames = new HashSet<string>();
		protected Dictionary<string, PatchInfo.PatchResource> m_NeedPatchMap = new Dictionary<string, PatchInfo.PatchResource>();
		protected bool m_IsPatching = false;

		// load batch
		protected List<LoadItem> m_LoadQueue = new List<LoadItem>();
		protected Dictionary<string, bool> m_BatchLinkedMap = new Dictionary<string, bool>();
		protected bool m_IsBatchRunning = false;
		protected bool m_IsBatchChanged = false;
		protected bool m_HasBatchError = false;
		protected bool m_NotifyWhenNothingToLoad = false;
		protected int m_BatchTotal = 0;
		protected int m_BatchLoaded = 0;
		protected int m_BatchPending = 0;

		// background load
		protected HashSet<string> m_AsyncLoadKeys = new HashSet<string>();

		public static ContentManager Instance
		{
			get
			{
				if (null == m_Instance) {
					m_Instance = FindObjectOfType(typeof(ContentManager)) as ContentManager;
				}

				if (null == m_Instance) {
					var gameObject = new GameObject("ContentManager");
					m_Instance = gameObject.AddComponent<ContentManager>();
					DontDestroyOnLoad(m_Instance);
				}

				return m_Instance;
			}
		}

		#region Content tables

		public ConfigContent ConfigContent
		{
			get { return GetConfigContent(); }
		}

		public bool IsAsyncLoading
		{
			get { return m_AsyncLoadKeys.Count > 0; }
		}

		public void AddContent(int contentID, int contentType, object data)
		{
			if (data != null) {
				m_ContentMap[GetContentKey(contentID, contentType)] = data;
			}
		}

		public void RemoveContent(int contentID, int contentType)
		{
			m_ContentMap.Remove(GetContentKey(contentID, contentType));
		}

		/// <summary>
		/// The loaded table of this id and type, or default(T) when it is not loaded or not a T.
		/// </summary>
		public T GetContent<T>(int contentID, int contentType)
		{
			object data = GetContentObject(contentID, contentType);

			if (data is T) {
				return (T)data;
			}

			return default(T);
		}

		public ConfigContent GetConfigContent()
		{
			return GetContent<ConfigContent>(1, (int)ContentType.CONTENT_CONFIG);
		}

		public LevelFlowContent GetLevelFlowContent()
		{
			return GetContent<LevelFlowContent>(1, (int)ContentType.CONTENT_LEVEL_FLOW);
		}

		public LocalizationContent GetLocalizationContent()
		{
			return GetContent<LocalizationContent>(1, (int)ContentType.CONTENT_LOCALIZATION);
		}

		public StoreContent GetStoreContent()
		{
			return GetContent<StoreContent>(1, (int)ContentType.CONTENT_STORE);
		}

		public BasicEquipmentContent GetBasicEquipmentContent()
		{
			return GetContent<BasicEquipmentContent>(1, (int)ContentType.CONTENT_BASIC_EQUIPMENT);
		}

		public UnitContent GetUnitContent(int id)
		{
			return GetContent<UnitContent>(id, (int)ContentType.CONTENT_UNIT);
		}

		public CustomSkillContent GetCustomSkillContent(int id)
		{
			return GetContent<CustomSkillContent>(id, (int)ContentType.CONTENT_SKILL);
		}

		public SceneContent GetSceneContent(int id)
		{
			return GetContent<SceneContent>(id, (int)ContentType.CONTENT_SCENE);
		}

		public LevelContent GetLevelContent(int id)
		{
			return GetContent<LevelContent>(id, (int)ContentType.CONTENT_LEVEL);
		}

		/// <summary>
		/// The row of a player level, or null when the config has no such level.
		/// </summary>
		public ConfigContent.PlayerProperty GetPlayerProperty(int level)
		{
			ConfigContent config = GetConfigContent();

			if (config != null && level > 0 && level <= config.playerPropertyData.Count) {
				return config.playerPropertyData[level - 1];
			}

			return null;
		}

		/// <summary>
		/// The stats of a unit at a level, or null when the unit has no row for it.
		/// </summary>
		public UnitLevelProperty GetUnitLevelProperty(UnitContent unitContent, int level)
		{
			if (unitContent != null && level > 0 && level <= unitContent.unitPropertyData.Count) {
				return new UnitLevelProperty(unitContent.unitPropertyData[level - 1]);
			}

			return null;
		}

		/// <summary>
		/// The properties of an equipment at a level: its fixed properties and the random ones it
		/// rolled (named in propertyIDs), or every property with includeAllProperties. Each one gets
		/// its ability command and the arguments of that level (the last row above the table).
		/// </summary>
		public List<UnitEquipmentProperty> GetUnitEquipmentData(UnitContent unitContent, int level, int[] propertyIDs, bool includeAllProperties)
		{
			List<UnitEquipmentProperty> result = new List<UnitEquipmentProperty>();

			if (unitContent == null) {
				return result;
			}

			foreach (UnitContent.EquipmentPropertyData data in unitContent.equipmentPropertyData) {
				if (data.isRandom && !includeAllProperties && (propertyIDs == null || Array.IndexOf(propertyIDs, data.id) < 0)) {
					continue;
				}

				UnitEquipmentProperty property = new UnitEquipmentProperty();
				property.id = data.id;
				property.command = GetEquipmentAbilityCommand(data.id);
				property.isPercentage = data.isPercentage;

				if (data.levelArguments.Count > 0) {
					int row = Mathf.Clamp(level - 1, 0, data.levelArguments.Count - 1);
					property.arguments.AddRange(data.levelArguments[row].arguments);
				}

				result.Add(property);
			}

			return result;
		}

		public BasicSkillContent.BasicSkillProperty GetBasickSkillProperty(int id)
		{
			BasicSkillContent basicSkillContent = GetContent<BasicSkillContent>(1, (int)ContentType.CONTENT_BASIC_SKILL);

			if (basicSkillContent != null) {
				foreach (BasicSkillContent.BasicSkillProperty property in basicSkillContent.skillList) {
					if (property.id == id) {
						return property;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The effects of the skill property propertyID in the custom skill skillContentID: the basic
		/// skill's defaults overridden by the custom skill's. Null when neither is known.
		/// </summary>
		public SkillEffectOfContent GetSkillEffect(int skillContentID, int propertyID)
		{
			BasicSkillContent.BasicSkillProperty basicSkillProperty = GetBasickSkillProperty(propertyID);
			CustomSkillContent.SkillProperty skillProperty = null;

			CustomSkillContent customSkillContent = GetCustomSkillContent(skillContentID);
			if (customSkillContent != null) {
				skillProperty = customSkillContent.skillPropertyData.Find(each => each.id == propertyID);
			}

			if (basicSkillProperty == null && skillProperty == null) {
				return null;
			}

			SkillEffectOfContent skillEffect = new SkillEffectOfContent();
			skillEffect.Load(
				(basicSkillProperty != null) ? basicSkillProperty.matchSkill : null,
				(basicSkillProperty != null) ? basicSkillProperty.teamSkill : null,
				(skillProperty != null) ? skillProperty.overrideMatchSkill : null,
				(skillProperty != null) ? skillProperty.overrideTeamSkill : null);

			return skillEffect;
		}

		/// <summary>
		/// The effect prefab name of a skill effect id, or an empty string.
		/// </summary>
		public string GetSkillEffectName(int effectID)
		{
			BasicSkillContent basicSkillContent = GetContent<BasicSkillContent>(1, (int)ContentType.CONTENT_BASIC_SKILL);

			if (basicSkillContent != null && effectID != 0) {
				foreach (BasicSkillContent.EffectProperty effect in basicSkillContent.effectList) {
					if (effect.id == effectID) {
						return effect.name;
					}
				}
			}

			return string.Empty;
		}

		public string GetUnitWeaponEffectName(int weaponID)
		{
			ConfigContent.UnitWeaponProperty weapon = GetUnitWeapon(weaponID);

			return (weapon != null) ? GetSkillEffectName(weapon.effectID) : string.Empty;
		}

		public int GetUnitWeaponSoundID(int weaponID)
		{
			ConfigContent.UnitWeaponProperty weapon = GetUnitWeapon(weaponID);

			return (weapon != null) ? weapon.soundID : 0;
		}

		#endregion

		#region Resource names

		/// <summary>
		/// The resource key of an image (content type 51), or an empty string.
		/// </summary>
		public string GetImageName(int imageID)
		{
			return FindResourceKey(imageID, (int)ContentType.CONTENT_IMAGE, null);
		}

		/// <summary>
		/// The resource key of a sound (content type 52), or an empty string.
		/// </summary>
		public string GetSoundName(int soundID)
		{
			return FindResourceKey(soundID, (int)ContentType.CONTENT_SOUND, null);
		}

		/// <summary>
		/// The background image of a scene: the image the scene table names, else the scene's own
		/// image file.
		/// </summary>
		public string GetSceneImageName(int sceneID)
		{
			SceneContent sceneContent = GetSceneContent(sceneID);

			if (sceneContent != null && sceneContent.imageID != 0) {
				string imageName = GetImageName(sceneContent.imageID);

				if (!string.IsNullOrEmpty(imageName)) {
					return imageName;
				}
			}

			return FindResourceKey(sceneID, (int)ContentType.CONTENT_SCENE, null);
		}

		/// <summary>
		/// The resource key of a unit's icon ("icon.*" in the unit's files), or an empty string.
		/// </summary>
		public string GetUnitIconName(int unitID)
		{
			return FindResourceKey(unitID, (int)ContentType.CONTENT_UNIT, "icon");
		}

		/// <summary>
		/// The skeleton name of a unit: "SPINE@&lt;unit id&gt;". GetIDFromSpineName reads the id back.
		/// </summary>
		public string GetSpineName(int unitID)
		{
			if (unitID <= 0) {
				return string.Empty;
			}

			return SPINE_NAME_PREFIX + unitID;
		}

		/// <summary>
		/// The unit id in a skeleton name, or 0 when the name has none.
		/// </summary>
		public int GetIDFromSpineName(string spineName)
		{
			if (string.IsNullOrEmpty(spineName)) {
				return 0;
			}

			Match match = Regex.Match(spineName, Regex.Escape(SPINE_NAME_PREFIX) + "([0-9]+)");
			int id = 0;

			if (match.Success) {
				int.TryParse(match.Groups[1].Value, out id);
			}

			return id;
		}

		/// <summary>
		/// The resource key of a unit's Spine model ("spine.*" in the unit's files), or an empty
		/// string.
		/// </summary>
		public string GetSpineResourceName(int unitID)
		{
			return FindResourceKey(unitID, (int)ContentType.CONTENT_UNIT, "spine");
		}

		/// <summary>
		/// The story played before a level ("story_begin.*" in the level's files), or an empty
		/// string.
		/// </summary>
		public string GetLevelBeginStoryName(int levelID)
		{
			return FindResourceKey(levelID, (int)ContentType.CONTENT_LEVEL, "story_begin");
		}

		/// <summary>
		/// The story played after a level ("story_end.*" in the level's files), or an empty string.
		/// </summary>
		public string GetLevelEndStoryName(int levelID)
		{
			return FindResourceKey(levelID, (int)ContentType.CONTENT_LEVEL, "story_end");
		}

		/// <summary>
		/// True when the patch list has the resource of this key.
		/// </summary>
		public bool IsResourceExists(string resourceKey)
		{
			int contentID;
			int contentType;
			string resourceName;

			if (!ParseResourceKey(resourceKey, out contentID, out contentType, out resourceName)) {
				return false;
			}

			return GetPatchResource(contentID, contentType, ContentHelper.ConvertPlatformResourceName(resourceName)) != null;
		}

		#endregion

		#region Patch

		public PatchContent GetPatchContent(int contentID, int contentType)
		{
			PatchContent patchContent;

			if (m_PatchContentMap.TryGetValue(GetContentKey(contentID, contentType), out patchContent)) {
				return patchContent;
			}

			return null;
		}

		public PatchContent.PatchContentResource GetPatchResource(int contentID, int contentType, string resourceName)
		{
			PatchContent.PatchContentResource resource;

			if (m_PatchResourceMap.TryGetValue(ContentHelper.GetResourceKey(contentID, contentType, resourceName), out resource)) {
				return resource;
			}

			return null;
		}

		/// <summary>
		/// True when some content of the patch list has a file of this name.
		/// </summary>
		public bool IsPatchResourceName(string resourceName)
		{
			return m_PatchResourceNames.Contains(resourceName);
		}

		/// <summary>
		/// Marks a resource of the patch list as missing locally; the next PatchGo downloads it.
		/// </summary>
		public void AddNeedPatchResource(int contentID, int contentType, string resourceName)
		{
			PatchContent.PatchContentResource resource = GetPatchResource(contentID, contentType, resourceName);

			if (resource == null) {
				return;
			}

			PatchInfo.PatchResource patchResource = new PatchInfo.PatchResource();
			patchResource.contentID = contentID;
			patchResource.contentType = contentType;
			patchResource.resourceName = resourceName;
			patchResource.size = resource.size;
			patchResource.md5 = resource.md5;

			m_NeedPatchMap[ContentHelper.GetResourceKey(contentID, contentType, resourceName)] = patchResource;
		}

		public void RemoveNeedPatchResource(int contentID, int contentType, string resourceName)
		{
			m_NeedPatchMap.Remove(ContentHelper.GetResourceKey(contentID, contentType, resourceName));
		}

		public void PatchGo()
		{
			if (m_IsPatching) {
				return;
			}

			m_IsPatching = true;
			StartCoroutine(Patch());
		}

		protected IEnumerator Patch()
		{
			// Listeners hear back from a later frame, never within PatchGo.
			yield return null;

			PatchInfo patchInfo = null;

			if (IsSkipPatchTurnedOn) {
				patchInfo = m_PatchInfo;

				if (patchInfo == null) {
					patchInfo = ContentHelper.LoadPatchInfo();

					// A list saved for another patch version is not used.
					if (patchInfo != null && patchInfo.version != PATCH_VERSION) {
						patchInfo = null;
					}
				}
			}

			if (patchInfo == null) {
				byte[] data = null;
				bool isDone = false;

				SimpleWWW www = SimpleWWW.Create(GetPatchInfoUrl());
				www.timeout = 30.0f;
				www.retryCount = 2;
				www.notifyComplete += delegate(WWW result) {
					if (result != null) {
						data = result.bytes;
					}
					isDone = true;
				};
				www.Go();

				while (!isDone) {
					yield return null;
				}

				if (data != null) {
					patchInfo = ContentHelper.DecodeContent<PatchInfo>(data);
				}

				if (patchInfo == null) {
					Debug.LogWarning("Patch list request failed : " + GetPatchInfoUrl());
					FinishPatch(ERROR_PATCH_INFO);
					yield break;
				}

				ContentHelper.SavePatchInfo(data);
			}

			SetPatchInfo(patchInfo);

			if (m_NeedPatchMap.Count > 0) {
				List<PatchInfo.PatchResource> downloads = new List<PatchInfo.PatchResource>(m_NeedPatchMap.Values);
				bool isDone = false;
				bool hasError = false;

				ContentResDownloadManager downloadManager = ContentResDownloadManager.Instance;
				downloadManager.Clear();

				foreach (PatchInfo.PatchResource resource in downloads) {
					downloadManager.Add(resource);
				}

				downloadManager.notifyComplete += delegate(bool error) {
					hasError = error;
					isDone = true;
				};
				downloadManager.Go();

				while (!isDone) {
					yield return null;
				}

				// A file loaded before it was replaced is dropped, so the next load reads the new one.
				foreach (PatchInfo.PatchResource resource in downloads) {
					if (!m_NeedPatchMap.ContainsKey(ContentHelper.GetResourceKey(resource.contentID, resource.contentType, resource.resourceName))) {
						ContentResLoadManager.Instance.Release(resource.contentID, resource.contentType, resource.resourceName);
					}
				}

				if (hasError) {
					FinishPatch(ERROR_PATCH_DOWNLOAD);
					yield break;
				}
			}

			FinishPatch(0);
		}

		protected void FinishPatch(int errorCode)
		{
			m_IsPatching = false;

			handlePatchComplete completeHandler = notifyPatchComplete;
			handlePatchError errorHandler = notifyPatchError;
			notifyPatchComplete = null;
			notifyPatchError = null;

			if (errorCode != 0) {
				if (errorHandler != null) {
					errorHandler(errorCode);
				}
			}
			else if (completeHandler != null) {
				completeHandler();
			}
		}

		/// <summary>
		/// Takes a new patch list and marks every file of it (of this platform) that has no matching
		/// copy in the document or the system folder as needing a patch.
		/// </summary>
		protected void SetPatchInfo(PatchInfo patchInfo)
		{
			m_PatchInfo = patchInfo;
			m_PatchContentMap.Clear();
			m_PatchResourceMap.Clear();
			m_PatchResourceNames.Clear();
			m_NeedPatchMap.Clear();

			foreach (PatchContent patchContent in patchInfo.contents) {
				m_PatchContentMap[GetContentKey(patchContent.id, patchContent.type)] = patchContent;

				foreach (PatchContent.PatchContentResource resource in patchContent.resources) {
					m_PatchResourceMap[ContentHelper.GetResourceKey(patchContent.id, patchContent.type, resource.resourceName)] = resource;
					m_PatchResourceNames.Add(resource.resourceName);
				}
			}

			foreach (PatchContent patchContent in patchInfo.contents) {
				foreach (PatchContent.PatchContentResource resource in patchContent.resources) {
					if (!ContentHelper.IsCurrentPlatformResource(resource.resourceName)) {
						continue;
					}

					if (IsSameMD5(ContentHelper.GetMD5(ContentHelper.GetDocumentPath(patchContent.id, patchContent.type, resource.resourceName)), resource.md5) ||
						IsSameMD5(ContentHelper.GetMD5(ContentHelper.GetSystemPath(patchContent.id, patchContent.type, resource.resourceName)), resource.md5)) {
						continue;
					}

					AddNeedPatchResource(patchContent.id, patchContent.type, resource.resourceName);
				}
			}
		}

		protected string GetPatchInfoUrl()
		{
			return string.Format("{0}Patch.php?version={1}&loc={2}", SERVER_HOST, Uri.EscapeDataString(PATCH_VERSION ?? string.Empty), ContentHelper.GetLocaleID());
		}

		#endregion

		#region Load

		/// <summary>
		/// Queues a table for the next LoadGo. With withLinkedContent, the tables it refers to are
		/// loaded too: a unit's skills, or a level's enemies (with their skills), skills and scenes.
		/// </summary>
		public void AddLoadContent(int contentID, int contentType, bool withLinkedContent)
		{
			if (contentID <= 0) {
				return;
			}

			foreach (LoadItem item in m_LoadQueue) {
				if (item.ContentID == contentID && item.ContentType == contentType) {
					item.WithLinkedContent |= withLinkedContent;
					return;
				}
			}

			LoadItem loadItem = new LoadItem();
			loadItem.ContentID = contentID;
			loadItem.ContentType = contentType;
			loadItem.WithLinkedContent = withLinkedContent;

			m_LoadQueue.Add(loadItem);
		}

		/// <summary>
		/// Queues the level tables of an act of the level flow.
		/// </summary>
		public void AddLoadAct(int actID)
		{
			LevelFlowContent levelFlowContent = GetLevelFlowContent();

			if (levelFlowContent == null) {
				return;
			}

			foreach (LevelFlowContent.LevelLand land in levelFlowContent.lands) {
				foreach (LevelFlowContent.LevelFaction faction in land.factions) {
					foreach (LevelFlowContent.LevelAct act in faction.acts) {
						if (act.id == actID) {
							foreach (LevelFlowContent.LevelDetail level in act.levels) {
								AddLoadContent(level.id, (int)ContentType.CONTENT_LEVEL, false);
							}
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Queues every table of the patch list.
		/// </summary>
		public void AddLoadAllContents(bool withLinkedContent)
		{
			foreach (PatchContent patchContent in GetLoadablePatchContents(0)) {
				AddLoadContent(patchContent.id, patchContent.type, withLinkedContent);
			}
		}

		/// <summary>
		/// Queues every unit table (heroes, enemies, items and equipment) of the patch list.
		/// </summary>
		public void AddLoadAllHeroAndItemContents(bool withLinkedContent)
		{
			foreach (PatchContent patchContent in GetLoadablePatchContents((int)ContentType.CONTENT_UNIT)) {
				AddLoadContent(patchContent.id, patchContent.type, withLinkedContent);
			}
		}

		/// <summary>
		/// Starts loading the queued tables; tables already loaded count as done. Returns true when
		/// something is still loading. notifyLoadProgress and then notifyLoadComplete (or
		/// notifyLoadError) follow from Update; with notifyWhenNothingToLoad they follow even when
		/// nothing was queued. Loads started while a batch runs join it.
		/// </summary>
		public bool LoadGo(bool notifyWhenNothingToLoad)
		{
			List<LoadItem> items = m_LoadQueue;
			m_LoadQueue = new List<LoadItem>();

			if (!m_IsBatchRunning) {
				m_IsBatchRunning = true;
				m_HasBatchError = false;
				m_NotifyWhenNothingToLoad = false;
				m_BatchTotal = 0;
				m_BatchLoaded = 0;
				m_BatchPending = 0;
				m_BatchLinkedMap.Clear();
			}

			m_NotifyWhenNothingToLoad |= notifyWhenNothingToLoad;
			m_IsBatchChanged = true;

			foreach (LoadItem item in items) {
				StartBatchLoad(item.ContentID, item.ContentType, item.WithLinkedContent);
			}

			return m_BatchPending > 0;
		}

		/// <summary>
		/// Loads the unit tables of the patch list that are not loaded yet, in the background and
		/// without telling the load listeners; IsAsyncLoading stays true until they are done.
		/// </summary>
		public void AsyncLoadAllHeroAndItemContents()
		{
			foreach (PatchContent patchContent in GetLoadablePatchContents((int)ContentType.CONTENT_UNIT)) {
				int contentID = patchContent.id;
				int contentType = patchContent.type;
				string key = GetContentKey(contentID, contentType);

				if (GetContentObject(contentID, contentType) != null || m_AsyncLoadKeys.Contains(key)) {
					continue;
				}

				m_AsyncLoadKeys.Add(key);
				ContentResLoadManager.Instance.Load(contentID, contentType, CONTENT_RESOURCE_NAME, delegate(ContentResource resource) {
					m_AsyncLoadKeys.Remove(key);
				});
			}
		}

		/// <summary>
		/// Loads one table and hands it to the handler (null when it can't be loaded); a loaded table
		/// is handed over at once.
		/// </summary>
		public void LoadContent(int contentID, ContentType contentType, Action<object> handler)
		{
			int type = (int)contentType;
			object data = GetContentObject(contentID, type);

			if (data != null) {
				if (handler != null) {
					handler(data);
				}
				return;
			}

			ContentResLoadManager.Instance.Load(contentID, type, CONTENT_RESOURCE_NAME, delegate(ContentResource resource) {
				if (handler != null) {
					handler(GetContentObject(contentID, type));
				}
			});
		}

		public void Update()
		{
			if (!m_IsBatchRunning) {
				return;
			}

			if (m_IsBatchChanged) {
				m_IsBatchChanged = false;

				if (m_BatchTotal > 0 && notifyLoadProgress != null) {
					notifyLoadProgress(m_BatchLoaded, m_BatchTotal);
				}
			}

			if (m_BatchPending == 0) {
				FinishLoad();
			}
		}

		protected void StartBatchLoad(int contentID, int contentType, bool withLinkedContent)
		{
			string key = GetContentKey(contentID, contentType);
			bool isLinked;

			if (m_BatchLinkedMap.TryGetValue(key, out isLinked)) {
				// Already in this batch: only the linked tables may still be wanted.
				if (withLinkedContent && !isLinked) {
					m_BatchLinkedMap[key] = true;

					object loaded = GetContentObject(contentID, contentType);
					if (loaded != null) {
						StartLinkedLoads(loaded);
					}
				}
				return;
			}

			PatchContent patchContent = GetPatchContent(contentID, contentType);

			if (GetContentObject(contentID, contentType) == null && !HasContentResource(patchContent)) {
				Debug.LogWarning(string.Format("No content {0} of type {1} in the patch list", contentID, contentType));
				return;
			}

			m_BatchLinkedMap[key] = withLinkedContent;
			++m_BatchTotal;
			m_IsBatchChanged = true;

			object data = GetContentObject(contentID, contentType);

			if (data != null) {
				++m_BatchLoaded;

				if (withLinkedContent) {
					StartLinkedLoads(data);
				}
				return;
			}

			++m_BatchPending;
			ContentResLoadManager.Instance.Load(contentID, contentType, CONTENT_RESOURCE_NAME, delegate(ContentResource resource) {
				OnBatchLoaded(contentID, contentType);
			});
		}

		protected void OnBatchLoaded(int contentID, int contentType)
		{
			--m_BatchPending;
			++m_BatchLoaded;
			m_IsBatchChanged = true;

			object data = GetContentObject(contentID, contentType);

			if (data == null) {
				Debug.LogWarning(string.Format("Load content fail : {0}, {1}", contentID, contentType));
				m_HasBatchError = true;
				return;
			}

			bool isLinked;

			if (m_BatchLinkedMap.TryGetValue(GetContentKey(contentID, contentType), out isLinked) && isLinked) {
				StartLinkedLoads(data);
			}
		}

		/// <summary>
		/// Adds to the batch the tables a loaded table refers to.
		/// </summary>
		protected void StartLinkedLoads(object data)
		{
			int skillType = (int)ContentType.CONTENT_SKILL;

			UnitContent unitContent = data as UnitContent;

			if (unitContent != null) {
				if (unitContent.teamSkill != null && unitContent.teamSkill.id > 0) {
					StartBatchLoad(unitContent.teamSkill.id, skillType, false);
				}

				foreach (UnitContent.SkillMatchProperty skillMatch in unitContent.skillMatchData) {
					if (skillMatch.id > 0) {
						StartBatchLoad(skillMatch.id, skillType, false);
					}
				}

				foreach (UnitContent.UnitProperty unitProperty in unitContent.unitPropertyData) {
					foreach (UnitContent.UnitProperty.SkillPoolProperty skillPool in unitProperty.skillPool) {
						foreach (UnitContent.UnitProperty.SkillPoolProperty.SkillProperty skill in skillPool.skillList) {
							if (skill.skillID > 0) {
								StartBatchLoad(skill.skillID, skillType, false);
							}
						}
					}
				}
				return;
			}

			LevelContent levelContent = data as LevelContent;

			if (levelContent != null) {
				foreach (LevelContent.EnemyProperty enemy in levelContent.enemyList) {
					if (enemy.linkUnitID > 0) {
						StartBatchLoad(enemy.linkUnitID, (int)ContentType.CONTENT_UNIT, true);
					}

					StartSkillPoolLoads(enemy.customSkillPool);

					foreach (LevelContent.EnemyProperty.LevelData levelData in enemy.levelData) {
						StartSkillPoolLoads(levelData.customSkillPool);
					}
				}

				foreach (LevelContent.PatternProperty pattern in levelContent.patternList) {
					if (pattern.linkSceneID > 0) {
						StartBatchLoad(pattern.linkSceneID, (int)ContentType.CONTENT_SCENE, false);
					}
				}
			}
		}

		protected void StartSkillPoolLoads(List<LevelContent.EnemyProperty.SkillPoolProperty> skillPools)
		{
			foreach (LevelContent.EnemyProperty.SkillPoolProperty skillPool in skillPools) {
				foreach (LevelContent.EnemyProperty.SkillPoolProperty.SkillProperty skill in skillPool.skillList) {
					if (skill.skillID > 0) {
						StartBatchLoad(skill.skillID, (int)ContentType.CONTENT_SKILL, false);
					}
				}
			}
		}

		protected void FinishLoad()
		{
			m_IsBatchRunning = false;

			if (m_BatchTotal == 0 && !m_NotifyWhenNothingToLoad) {
				return;
			}

			handleLoadComplete completeHandler = notifyLoadComplete;
			handleLoadError errorHandler = notifyLoadError;
			notifyLoadProgress = null;
			notifyLoadComplete = null;
			notifyLoadError = null;

			if (m_HasBatchError) {
				if (errorHandler != null) {
					errorHandler(ERROR_LOAD);
				}
			}
			else if (completeHandler != null) {
				completeHandler();
			}
		}

		#endregion

		protected object GetContentObject(int contentID, int contentType)
		{
			object data;

			if (m_ContentMap.TryGetValue(GetContentKey(contentID, contentType), out data)) {
				return data;
			}

			return null;
		}

		protected static string GetContentKey(int contentID, int contentType)
		{
			return string.Format("{0}##{1}", contentID, contentType);
		}

		protected static bool HasContentResource(PatchContent patchContent)
		{
			if (patchContent != null) {
				foreach (PatchContent.PatchContentResource resource in patchContent.resources) {
					if (string.Equals(resource.resourceName, CONTENT_RESOURCE_NAME, StringComparison.OrdinalIgnoreCase)) {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The contents of the patch list that have a table, of one type or (with 0) of all types.
		/// </summary>
		protected List<PatchContent> GetLoadablePatchContents(int contentType)
		{
			List<PatchContent> result = new List<PatchContent>();

			if (m_PatchInfo != null) {
				foreach (PatchContent patchContent in m_PatchInfo.contents) {
					if ((contentType == 0 || patchContent.type == contentType) && HasContentResource(patchContent)) {
						result.Add(patchContent);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The key of the first file of a content that is not its table, is for this platform and,
		/// when a stem is given, is named "&lt;stem&gt;.*"; a platform build is keyed by its generic
		/// name. An empty string when there is none.
		/// </summary>
		protected string FindResourceKey(int contentID, int contentType, string stem)
		{
			PatchContent patchContent = GetPatchContent(contentID, contentType);

			if (patchContent == null) {
				return string.Empty;
			}

			foreach (PatchContent.PatchContentResource resource in patchContent.resources) {
				string name = resource.resourceName;

				if (string.IsNullOrEmpty(name) || string.Equals(name, CONTENT_RESOURCE_NAME, StringComparison.OrdinalIgnoreCase)) {
					continue;
				}

				if (!ContentHelper.IsCurrentPlatformResource(name)) {
					continue;
				}

				if (stem != null && !string.Equals(ContentHelper.GetResourceStem(name), stem, StringComparison.OrdinalIgnoreCase)) {
					continue;
				}

				return ContentHelper.GetResourceKey(contentID, contentType, ContentHelper.GetGenericResourceName(name));
			}

			return string.Empty;
		}

		protected static bool ParseResourceKey(string resourceKey, out int contentID, out int contentType, out string resourceName)
		{
			contentID = 0;
			contentType = 0;
			resourceName = string.Empty;

			if (string.IsNullOrEmpty(resourceKey)) {
				return false;
			}

			string[] tokens = Regex.Split(resourceKey, "##");

			if (tokens.Length < 3 || !int.TryParse(tokens[0], out contentID) || !int.TryParse(tokens[1], out contentType)) {
				return false;
			}

			resourceName = tokens[2];
			return true;
		}

		protected static bool IsSameMD5(string left, string right)
		{
			return !string.IsNullOrEmpty(left) && string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
		}

		protected string GetEquipmentAbilityCommand(int abilityID)
		{
			BasicEquipmentContent basicEquipmentContent = GetBasicEquipmentContent();

			if (basicEquipmentContent != null) {
				foreach (BasicEquipmentContent.EquipmentAbility ability in basicEquipmentContent.abilityList) {
					if (ability.id == abilityID) {
						return ability.command;
					}
				}
			}

			return string.Empty;
		}

		protected ConfigContent.UnitWeaponProperty GetUnitWeapon(int weaponID)
		{
			ConfigContent config = GetConfigContent();

			if (config != null) {
				foreach (ConfigContent.UnitWeaponProperty weapon in config.unitWeaponList) {
					if (weapon.id == weaponID) {
						return weapon;
					}
				}
			}

			return null;
		}
	}
}
