/*
 * Holds one piece of loaded content, keyed by content ID, content type and resource name, and
 * turns raw input into usable data through one of the two Create overloads. Create picks by
 * resource name. For "df.pb", it decodes the bytes through ContentHelper into the content class
 * for the content type. For an ".assetbundle" name, which only the WWW overload handles, it
 * unpacks every object into m_LoadedAssets. Any other name keeps the raw bytes. GetData and
 * GetGameObject read back what Create stored, and Release unloads a bundle. Null input stores the
 * string "none", and a failed or missing decode stores "invalid".
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace GalriVo.Inverse
{
	public class ContentResource 
	{
		protected int m_ContentID;
		protected int m_ContentType;
		protected string m_ResourceName;
		protected System.Object m_Data;

		// for AssetBundle only
		protected List<LoadedAsset> m_LoadedAssets;

		public ContentResource(int contentID, int contentType, string resourceName)
		{
			m_ContentID = contentID;
			m_ContentType = contentType;
			m_ResourceName = resourceName;
	
			m_LoadedAssets = new List<LoadedAsset>();
		}

		public int GetContentID()
		{
			return m_ContentID;
		}

		public int GetContentType()
		{
			return m_ContentType;
		}

		public string GetResourceName()
		{
			return m_ResourceName;
		}

		/// <summary>
		/// Compares case-insensitively, so "Icon.png" matches "icon.PNG".
		/// </summary>
		public bool IsResourceName(string resourceName)
		{
			if (m_ResourceName.ToLower() == resourceName.ToLower())
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Keeps only the text before the first dot: "hero.prefab.assetbundle" becomes "hero",
		/// because the first pass cuts at index 4 and the next pass finds no dot.
		/// </summary>
		public string GetFileName(string name)
		{
			// remove extention
			while (true)
			{
				int found = name.IndexOf(".");
				if (found >= 0)
				{
					name = name.Substring(0, found);
				}
				else
				{
					break;
				}
			}

			return name;
		}

		public string GetResourceFileName()
		{
			return GetFileName(m_ResourceName);
		}

		public string GetResourceKey()
		{
			return ContentHelper.GetResourceKey(m_ContentID, m_ContentType, m_ResourceName);
		}
		
		public bool IsAssetBundle
		{
			// Matches the extension anywhere in the name, not only at the end.
			get {return (m_ResourceName.ToLower().IndexOf(".assetbundle") >= 0);}
		}
		
		public bool IsByteData
		{
			get 
			{
				string name = m_ResourceName.ToLower();
				return (name == "df.pb");
			}
		}
		
		/// <summary>
		/// m_Data is set only when a case matches, so for "df.bin" or an unlisted content type it
		/// keeps its earlier value, which on a fresh object is null and then becomes "invalid".
		/// </summary>
		public void Create(object data)
		{
			if (data != null)
			{
				string name = m_ResourceName.ToLower();
				if (name == "df.bin" || name == "df.pb")
				{
					if (name == "df.pb")
					{
						switch (m_ContentType)
						{
						case 1:
							m_Data = ContentHelper.DecodeContent<ConfigContent>((byte[])data);
							break;
						case 2:
							m_Data = ContentHelper.DecodeContent<BasicSkillContent>((byte[])data);
							break;
						case 3:
							m_Data = ContentHelper.DecodeContent<LevelFlowContent>((byte[])data);
							break;
						case 4:
							m_Data = ContentHelper.DecodeContent<LocalizationContent>((byte[])data);
							break;
						case 5:
							m_Data = ContentHelper.DecodeContent<StoreContent>((byte[])data);
							break;
						case 6:
							m_Data = ContentHelper.DecodeContent<BasicEquipmentContent>((byte[])data);
							break;
						case 21:
							m_Data = ContentHelper.DecodeContent<UnitContent>((byte[])data);
							break;
						case 22:
							m_Data = ContentHelper.DecodeContent<CustomSkillContent>((byte[])data);
							break;
						case 23:
							m_Data = ContentHelper.DecodeContent<SceneContent>((byte[])data);
							break;
						case 24:
							m_Data = ContentHelper.DecodeContent<LevelContent>((byte[])data);
							break;
						case 51:
							m_Data = ContentHelper.DecodeContent<ImageContent>((byte[])data);
							break;
						case 52:
							m_Data = ContentHelper.DecodeContent<SoundContent>((byte[])data);
							break;
						}
					}
					if (m_Data == null)
					{
						m_Data = "invalid";
					}
				}
				else
				{
					// Takes the cast, so any non-null data that is not a byte array throws
					// InvalidCastException here.
					m_Data = (byte[])data;
				}
			}
			else
			{
				m_Data = "none";
			}
		}

		/// <summary>
		/// Same decoding as the object overload, but it reads the bytes from the WWW result and
		/// also unpacks asset bundles.
		/// </summary>
		public void Create(WWW www)
		{
			if (www != null)
			{
				string name = m_ResourceName.ToLower();
				if (name == "df.bin" || name == "df.pb")
				{
					if (name == "df.pb")
					{
						switch (m_ContentType)
						{
						case 1:
							m_Data = ContentHelper.DecodeContent<ConfigContent>(www.bytes);
							break;
						case 2:
							m_Data = ContentHelper.DecodeContent<BasicSkillContent>(www.bytes);
							break;
						case 3:
							m_Data = ContentHelper.DecodeContent<LevelFlowContent>(www.bytes);
							break;
						case 4:
							m_Data = ContentHelper.DecodeContent<LocalizationContent>(www.bytes);
							break;
						case 5:
							m_Data = ContentHelper.DecodeContent<StoreContent>(www.bytes);
							break;
						case 6:
							m_Data = ContentHelper.DecodeContent<BasicEquipmentContent>(www.bytes);
							break;
						case 21:
							m_Data = ContentHelper.DecodeContent<UnitContent>(www.bytes);
							break;
						case 22:
							m_Data = ContentHelper.DecodeContent<CustomSkillContent>(www.bytes);
							break;
						case 23:
							m_Data = ContentHelper.DecodeContent<SceneContent>(www.bytes);
							break;
						case 24:
							m_Data = ContentHelper.DecodeContent<LevelContent>(www.bytes);
							break;
						case 51:
							m_Data = ContentHelper.DecodeContent<ImageContent>(www.bytes);
							break;
						case 52:
							m_Data = ContentHelper.DecodeContent<SoundContent>(www.bytes);
							break;
						}
					}
					if (m_Data == null)
					{
						Debug.Log("decode content fail : " + m_ContentID + " / " + m_ContentType);
						m_Data = "invalid";
					}
				}
				else if( name.IndexOf(".assetbundle") >=0 )
				{
					m_Data = www.assetBundle;
					AssetBundle asset = (AssetBundle)m_Data;

					UnityEngine.Object[] objs = asset.LoadAllAssets();
					foreach (UnityEngine.Object o in objs)
					{
						Type t = o.GetType();
						// If the type has no "name" property, or reading it throws, the exception
						// is swallowed and the resource file name is kept as the asset name.
						System.Reflection.PropertyInfo pro = t.GetProperty("name");	
						string fileName = GetResourceFileName();
						try
						{
							fileName = (string)pro.GetValue(o, null);
						}
						catch (Exception)
						{
						}

						System.Object data = o;
						
						// convert TextAsset to string
						if (data is TextAsset)
						{
							// Text assets are stored as their string with type String, so
							// GetData<string>(name) finds them.
							t = typeof(System.String);
							TextAsset text = (TextAsset)data;
							data = text.text;
						}
						
						LoadedAsset loadedAsset = new LoadedAsset();
						loadedAsset.name = fileName;
						loadedAsset.type = t;
						loadedAsset.asset = data;
						m_LoadedAssets.Add(loadedAsset);
					}

					// Unload(false) frees the bundle's own data but keeps the loaded objects
					// alive; m_Data still refers to the bundle, so later "is AssetBundle" checks
					// still hold.
					asset.Unload(false); 
				}
				else
				{
					m_Data = www.bytes;
				}
			}
			else
			{
				m_Data = "none";
			}			
		}
		
		
		/// <summary>
		/// Returns the first GameObject found among the bundle's assets, or the stored data if it
		/// is a GameObject; otherwise null.
		/// </summary>
		public GameObject GetGameObject()
		{
			if (m_Data is AssetBundle)
			{
				foreach (LoadedAsset asset in m_LoadedAssets)
				{
					if (asset.asset is GameObject)
					{
						return (GameObject)asset.asset;
					}
				}
			}
			else
			if (m_Data is GameObject)
			{
				return (GameObject)m_Data;
			}
			
			return null;
		}	

		/// <summary>
		/// Looks up a bundle asset by name, which defaults to the resource file name, and by exact
		/// type equality, so asking for a base class does not match. For non-bundle data it returns
		/// m_Data cast to T, which must match the stored type, for example byte[] for raw bytes.
		/// </summary>
		public T GetData<T>(string name = "")
		{
			if (string.IsNullOrEmpty(name))
			{
				name = GetResourceFileName();
			}
			System.Object obj = default(T);
		
			if (m_Data is AssetBundle)
			{
				foreach (LoadedAsset asset in m_LoadedAssets)
				{
					if (name == asset.name && typeof(T) == asset.type)
					{
						obj = (T)asset.asset;
						break;
					}
				}
				
				// try to create Sprite if there is Texture2D
				if (typeof(T) == typeof(Sprite) && obj == null)
				{
					Texture2D texture = GetData<Texture2D>(name);
					if (texture != null)
					{
						Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)); 
						LoadedAsset loadedAsset = new LoadedAsset();
						loadedAsset.name = name;
						loadedAsset.type = sprite.GetType();
						loadedAsset.asset = sprite;
						m_LoadedAssets.Add(loadedAsset);
						
						obj = sprite;
					}
				}
			}
			else
			{
				obj = m_Data;
			}
						
			return (T)obj;
		}
		
		public Sprite CreateSprite()
		{
			Sprite sprite = GetData<Sprite>();
			return sprite;
		}
		
		
		/// <summary>
		/// Unload(true) also destroys the objects taken from the bundle; for data that is not a
		/// bundle this does nothing.
		/// </summary>
		public void Release()
		{
			if (m_Data is AssetBundle)
			{
				AssetBundle asset = (AssetBundle)m_Data;
				if (asset != null)
				{
					asset.Unload(true);
				}
				m_Data = null;
				m_LoadedAssets.Clear();
			}
		}
	}
}
