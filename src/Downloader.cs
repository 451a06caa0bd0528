/*
 * Loads one named resource per call. It waits until the remote and local version lists are
 * initialized, then tries each remote version in order, skipping any the local record already
 * matches, and stops at the first success. If no remote attempt succeeds, it loads the copy under
 * the persistent data path using the locally recorded version. Results go into AssetBundle, Text
 * and Texture, an empty Error means success, and listeners are told through the succeeded or
 * failed subjects. Each Download call resets these results and stops any running load, so only the
 * latest request reports.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObdeNex.AttributeLoader;
using UniRx;

public class Downloader : AttributeLoaderBaseBehaviour { 

	[TagComponent("RemoteVersionJson", "")]
	private RemoteVersionJson remoteJson;

	[TagComponent("LocalVersionJson", "")]
	private LocalVersionJson localJson;

	#region ref result
	public AssetBundle AssetBundle { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }
	public string Error { get; private set; }
	#endregion
		

	#region flag
	public bool IsSucceeded { get { return string.IsNullOrEmpty(Error); } }
	public bool IsFailed { get { return !IsSucceeded; } }
	#endregion

	#region rx
	private Subject<Unit> succeeded;
	private Subject<Unit> failed;
	#endregion

	#region for debug
	private int tick;
	private int Time { get { return System.Environment.TickCount - tick; } }
	#endregion

	#region interface

	public Coroutine Download(string folder, string name)
	{
		#region for debug
		tick = System.Environment.TickCount;
		#endregion

		// Unload previous file
		if (this.AssetBundle != null) {
			// Unload(true) also destroys objects already loaded from the previous bundle, so
			// callers must stop using them before calling Download again.
			this.AssetBundle.Unload(true);
		}
		Debug.Log("Downloader unload assetbundle " +  Time);

		this.AssetBundle = null;
		this.Text = string.Empty;
		this.Texture = null;
		this.Error =  string.Empty;

		// Stops any earlier Core and its nested DownloadWWW, so an older request cannot overwrite
		// the freshly reset results.
		StopAllCoroutines();
		return StartCoroutine(Core(folder, name));
	}

	#endregion

	IEnumerator Core(string folder, string name)
	{ 
		// Wait initializing Local/RemoteVersion
		while (!remoteJson.IsInitialized || !localJson.IsInitialized) {
			yield return null;
		}

		// Retry fetching remote versions
		if (remoteJson.versions.Count == 0) {
			Debug.Log("Downloader Retry download for RemoteJson");
			yield return remoteJson.Retry();
		}
	

		// Try Download Resource From Remote In Order
		if (0 < remoteJson.versions.Count) { 
			foreach (var version in remoteJson.versions) {
				// If not local download
				if(!localJson.IsMatch(name, version)) {
					var iteratee = DownloadWWW(DownloadURL.CreateRemote(version, folder, name), name, version);
					yield return StartCoroutine(iteratee);
						
					// Until can be downloaded
					if (IsSucceeded) {
						Debug.Log("Downloader Succeeded Remote " + name + " " + version + " " + Time);
						OnSucceeded();
						yield break; // Exit
					}
				}
			}		
		}

		// Try Download Resource From Local by Last Time
		var iter2 = DownloadWWW(DownloadURL.CreateLocal(name), name, localJson.Get(name));
		yield return StartCoroutine(iter2);

		// Local Result
		if (IsSucceeded) { 
			Debug.Log("Downloader Succeeded Local " + name + " " + Time);
			OnSucceeded();
		}
		else { 
			Debug.Log("Downloader Failed " + name + " " + Time);
			OnFailed();
		}
	}

	IEnumerator DownloadWWW(string url, string name, string version)
	{
		#region for debug
		Debug.Log("Try Download " + url + " [" + System.IO.Path.GetExtension(name) + "] ");
		// A URL counts as remote only when it does not contain Application.persistentDataPath.
		System.Func<bool> IsRemote = () => { return -1 == url.IndexOf(Application.persistentDataPath); };
		// After a failed local load, the name's recorded version is dropped and saved, so the
		// record no longer claims a copy that could not be loaded.
		System.Action RemoveVersionFromLocalIfLocalLoad = () =>
		{
			if(!IsRemote()) { 
				localJson.Remove(name);
				localJson.Save();
			}
		};
		System.Action SaveVersionToLocalIfRemoteLoad = () =>
		{ 
			if(IsRemote()) {
				localJson.versions[name] = version;
				localJson.Save();
			}
		};
		#endregion

		// Each attempt starts clear, so an earlier failed attempt cannot mark a later success failed.
		this.Error = string.Empty;

		// Names with an extension are fetched raw and, when remote, written to persistent storage.
		// Names without one go through Unity's bundle cache, which needs an integer version: "3"
		// gives cache version 3, but "v3" fails to parse and sets Error.
		if(System.IO.Path.GetExtension(name).Length != 0) {
			
			int start = System.Environment.TickCount;
			WWW www = new WWW(url);
			yield return www;
			Debug.Log("Download Time " + name + " " + (System.Environment.TickCount - start));
			
			if(string.IsNullOrEmpty(www.error)) { 
	
				// Save To Local
				if(IsRemote()) {
					string localPath = Application.persistentDataPath + "/" + name;
					// An existing file is removed first, so the new bytes fully replace the old
					// copy.
					if (System.IO.File.Exists(localPath)) { 
						System.IO.File.Delete(localPath);
					}
					System.IO.File.WriteAllBytes(localPath, www.bytes);
					SaveVersionToLocalIfRemoteLoad();
				}

				this.AssetBundle = www.assetBundle;
				this.Texture = www.texture;
				this.Text = www.text;

			}
			else {
				Error = www.error;
				RemoveVersionFromLocalIfLocalLoad();
			}
			www.Dispose();

		} 
		else {
			int ver = 0;
			if(!int.TryParse(version, out ver)) { 
				Error = "Downloader version number parse error";
				RemoveVersionFromLocalIfLocalLoad();
				yield break;
			}

			Debug.LogWarning("Downloader From Cache " + url + " " + ver);
			int start = System.Environment.TickCount;
			WWW www = WWW.LoadFromCacheOrDownload(url, ver);
			yield return www;
			Debug.Log("Download Time " + name + " " + (System.Environment.TickCount - start));

			if (string.IsNullOrEmpty(www.error))
			{ 
				this.AssetBundle = www.assetBundle;
				SaveVersionToLocalIfRemoteLoad();
			}
			else
			{ 
				Error = www.error;
				RemoveVersionFromLocalIfLocalLoad();
			}
			www.Dispose();
		}
	}

	void OnDestroy() {
		// Cleanup File that succeeded to Download
		if (this.AssetBundle != null) {
			this.AssetBundle.Unload(true);
		}
	}

	#region event
	void OnSucceeded() {
		// Events fire only to listeners who subscribed before the load finished, because the
		// subjects are created lazily by the AsObservable methods.
		if (succeeded != null) {
			succeeded.OnNext(Unit.Default);
		}
	}
	public IObservable<Unit> SucceededAsObservable() { 
		return succeeded ?? (succeeded = new Subject<Unit>());
	}

	void OnFailed()	{
		if (failed != null) {
			failed.OnNext(Unit.Default);
		}
	}
	public IObservable<Unit> FailedAsObservable() { 
		return failed ?? (failed = new Subject<Unit>());
	}
	#endregion
}
