/*
 * Android launch step that makes sure the main expansion file is present before loading
 * EntryScene. Without external storage it only logs and stays in this scene. If the file is
 * missing, it requests a download and polls every half second until the file appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MainOBB : MonoBehaviour
	{
		void Start()
		{
			CheckObb();
		}

		private void LoadEntryScene()
		{
			Application.LoadLevel("EntryScene");
		}

		private void CheckObb()
		{
			string obbPath = GooglePlayDownloader.GetExpansionFilePath();
			if (obbPath == null)
			{
				Debug.Log("External storage is not available!");
			}
			else
			{
				string main = GooglePlayDownloader.GetMainOBBPath(obbPath);

				// Logs the path relative to the expansion directory by cutting off the obbPath
				// prefix.
				Debug.Log("Main = ..." + (main == null ? " NOT AVAILABLE" : main.Substring(obbPath.Length)));

				if (main == null)
				{
					GooglePlayDownloader.FetchOBB();

					StartCoroutine(ValidateObb());
				}
				else
				{
					LoadEntryScene();
				}
			}
		}

		private IEnumerator ValidateObb()
		{
			string obbPath = GooglePlayDownloader.GetExpansionFilePath();
			string main = null;

			do
			{
				yield return new WaitForSeconds(0.5f);

				main = GooglePlayDownloader.GetMainOBBPath(obbPath);
			}
			while (main == null);

			LoadEntryScene();
		}
	}
}
