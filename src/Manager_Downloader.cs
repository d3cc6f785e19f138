using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Managed_Resource:MonoBehaviour
{
    public bool IsUsed = false;
    public int Resource_Index = -1;
    public float LeftTime = 0.0f;

    public void Init(int nResourceIndex)
    {
        IsUsed = false;
        Resource_Index = nResourceIndex;
        LeftTime = 0.0f;
        // The name comes out as "Type_0007" for index 7.
        gameObject.name = string.Format("{0}_{1:0000}", GetType(), Resource_Index);
    }

    void LateUpdate()
    {
        if (!IsUsed)
        {
            return;
        }

        // Once LeftTime reaches zero the resource is released; subclasses can extend the release.
        LeftTime -= Manager_Stage.DeltaTime;
        if (LeftTime <= 0.0f)
        {
            Release_Resource();
        }
    }

    protected virtual void Release_Resource()
    {
        IsUsed = false;
    }
}

public class Manager_AssetBundle
{

	private class AssetBundleRef
	{
		public AssetBundle Bundle;
		public string FileName;

		public AssetBundleRef(string strFileName)
		{
			FileName = strFileName;
		}
	}

	static Dictionary<string, AssetBundleRef> dictAssetBundleRefs;
	
	static Manager_AssetBundle()
	{
		dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
	}

	public static AssetBundle getAssetBundle(string strFileName)
	{
		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue(strFileName, out abRef))
		{
			return abRef.Bundle;
		}
		
		return null;
	}

	public static IEnumerator LoadAssetBundle(string strFileName)
	{
		// A bundle that is already loaded only costs one frame.
		if (dictAssetBundleRefs.ContainsKey(strFileName))
		{
			yield return null;
		}
		else
		{
			string fullPath = string.Format("file://{0}/{1}.hlo", Application.persistentDataPath, strFileName);
			Debug.Log(fullPath);
			Data_Bundle_Version bundle = Manager_Downloader.Instance.Get_BundleData(fullPath);

			// A bundle missing from the list falls back to the app's resource version as the cache
			// version.
			int nVersion = bundle != null ? bundle.Version : Document.AppData.Resource_Version;

			using (WWW www = WWW.LoadFromCacheOrDownload(fullPath, nVersion))
			{
				yield return www;

				if (www.error != null)
				{
					Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_리소스로드_실패));
					// After the alert is shown, the exception ends the coroutine, so the bundle is
					// never registered.
					throw new Exception(fullPath + " File download\n" + www.error);
				}

				AssetBundleRef abRef = new AssetBundleRef(strFileName);
				abRef.Bundle = www.assetBundle;
				// Shaders are looked up again by name so the materials use the shaders present in
				// this player.
				UnityEngine.Object[] materials = abRef.Bundle.LoadAll(typeof(Material));
				foreach (Material mat in materials)
				{
					string shaderName = mat.shader.name;
					Shader newShader = Shader.Find(shaderName);
					
					if (newShader != null)
						mat.shader = newShader;
					else
						Debug.LogWarning("unable to refresh shader: " + shaderName + " in material " + mat.name);
				}

				Debug.LogWarning("Load Assetbundle : " + strFileName);
				dictAssetBundleRefs.Add(strFileName, abRef);
			}
		}
	}
	
	public static void Unload(string strFileName, bool allObjects)
	{
		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue(strFileName, out abRef))
		{
			abRef.Bundle.Unload(allObjects);
			abRef.Bundle = null;
			
			dictAssetBundleRefs.Remove(strFileName);
		}
	}
	
	public static void Unload_All()
	{
	}
}

public class Manager_Downloader : MonoBehaviour
{
    static Manager_Downloader m_this = null;
    public static Manager_Downloader Instance { get { return m_this; } }

    public Bundle_Packer BundlePacker = null;

    public bool IsReady = false;
    public bool IsCheck = false;
    public bool IsDownloadingResource = false;
    public bool IsUnZipingResource = false;
    public bool IsLoadingResource = false;
    public bool IsUse = true;
    public bool IsTest = true;

    public int Max = 0;
    public int Current = 0;
    public string ProcessVersion = string.Empty;
    public List<string> List_UnzipFiles = new List<string>();

    private string downloadlist = "downloadlist.txt";
    private bool downloadFailed = false;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_this = this;
        }
    }

    public void Reset()
    {
        IsCheck = false;
        IsDownloadingResource = false;
    }

    public IEnumerator Check_Version_Process()
    {
        IsCheck = true;
        
        if (IsUse)
        {
            Current = 0;
            Max = 0;

            string platform_url = string.Format("{0}/{1}", Global.CDN_RESOURCE_URL, Util.Get_Platform());
            // The random query value makes caches between client and server treat this as a fresh
            // request.
            string bundleList = string.Concat(platform_url, "/bundlelist.xml?v=" , UnityEngine.Random.Range(1,999) );
            Debug.LogWarning(bundleList);
            
            WWW wwwBundle = new WWW(bundleList);
            yield return wwwBundle;

            if (wwwBundle.error != null)
            {
                Control_Title.Instance.Txt_Infomation.text = string.Empty;
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_리소스로드_실패));
                yield break;
            }
            else
            {
                BundlePacker = (Bundle_Packer)Manager_File.DeserializeObject(wwwBundle.text, typeof(Bundle_Packer));
                Debug.Log(wwwBundle.url);
                IsCheck = false;
                
                Debug.Log("현재 버전 : " + Document.AppData.Resource_Version);
                Debug.Log("번들 버전 : " + BundlePacker.Version);

                if (Document.AppData.Resource_Version < BundlePacker.Version)
                {
                    // Off a local network the user has to confirm the popup before anything is
                    // downloaded; the wait has no timeout.
                    if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
                    {
                        yield return StartCoroutine (Ask_WIFI_State ());
                    }
                    // Cached bundles are dropped before the new files arrive so
                    // LoadFromCacheOrDownload cannot return an older copy.
                    Caching.CleanCache();

                    IsDownloadingResource = true;

                    //버전이 999 이하라면 999로 세팅, 테스트용
                    if (Document.AppData.Resource_Version < 1000)
                    {
                        Document.AppData.Resource_Version = 999;
                    }

                    List_UnzipFiles = new List<string>();
                    if (System.IO.File.Exists(Application.persistentDataPath + "/unziplist.txt"))
                    {
                        using (System.IO.TextReader tr = new System.IO.StreamReader(Application.persistentDataPath + "/unziplist.txt"))
                        {
                            string strLine;
                            while ((strLine = tr.ReadLine())!=null)
                            {
                                List_UnzipFiles.Add(strLine);
                            }
                        }
                    }

                    // Versions are applied one by one in ascending order, so for local 1000 and
                    // server 1003 the lists of 1001, 1002 and 1003 are processed in turn.
                    downloadFailed = false;
                    int nVersion = Document.AppData.Resource_Version + 1;
                    for (; nVersion <= BundlePacker.Version && !downloadFailed; nVersion += 1)
                    {
                        yield return StartCoroutine(Download_Resource(nVersion));
                    }
                    // The version is raised only when every listed file arrived; otherwise the
                    // alert that offers to exit is left showing.
                    if (downloadFailed)
                    {
                        yield break;
                    }
                    Document.AppData.Resource_Version = BundlePacker.Version;
                    IsDownloadingResource = false;
                }
                Document.Save_AppData();
                
                // Bundles are loaded only when the bundle list was read.
                IsLoadingResource = true;
                yield return StartCoroutine(Load_BundleResources());
            }
        }
        else
        {
            IsCheck = false;

            yield return 0;
            IsDownloadingResource = true;
            yield return 0;

            IsDownloadingResource = false;
            yield return 0;

            IsLoadingResource = true;
            yield return 0;

            IsLoadingResource = false;
            yield return 0;
            
            yield return 0;
        }
        
        
        IsReady = true;
    }

    private bool ask_wifi_state = false;
    private IEnumerator Ask_WIFI_State()
    {
        ask_wifi_state = false;
        Manager_Popup.Create_Alert(Delegate_Ask_WiFi, TranslateMessage.Write(Message_Translate.알림_다운로드_새파일));
        while (!ask_wifi_state)
        {
            yield return 0;
        }
    }
    void Delegate_Ask_WiFi(UIPopup popup)
    {
        ask_wifi_state = true;
    }

    public Data_Bundle_Version Get_BundleData(string bundleName)
    {
        // Only the part after the last slash is compared with the bundle names.
        if (bundleName.Contains("/"))
        {
            bundleName = bundleName.Substring(bundleName.LastIndexOf("/") + 1);
        }

        Debug.Log("Get_BundleData : " + bundleName);
        for (int i = 0; i < BundlePacker.List_DataBundle.Count; i++)
        {
            if (BundlePacker.List_DataBundle[i].BundleName == bundleName)
            {
                Debug.Log("BundleData Find!");
                return BundlePacker.List_DataBundle[i];
            }
        }
                    
        Debug.Log("BundleData Not Found! : " + bundleName);
        return null;
    }

    private IEnumerator Download_Resource(int nVersion)
    {
        Debug.LogWarning("Download_Resource : " + nVersion);
        // 파일 리스트
        string url = string.Format("{0}/{1}/{2:0000}/{3}?v={4}", Global.CDN_RESOURCE_URL, Util.Get_Platform(), nVersion, downloadlist, nVersion);
        Debug.Log(url);
        
        ProcessVersion = Util.VersionToString(nVersion);
        WWW wwwFileList = new WWW(url);
        while (!wwwFileList.isDone)
        {
            yield return 0;
        }

        if (wwwFileList.error != null)
        {
            Debug.LogError(wwwFileList.url + "\n" + wwwFileList.error);
            downloadFailed = true;
            Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_다운로드_실패));
        }
        else
        {
            Debug.Log(wwwFileList.text);
            List<string> listLine = new List<string>();
            listLine.AddRange(wwwFileList.text.Split('\n'));

            wwwFileList.Dispose();
            wwwFileList = null;

            Debug.LogWarning("listLine.count : " + listLine.Count);
            Max = 0;
            // The first line of the list holds the entry count; each following line is
            // "name,size". Blank or skipped entries are removed in place and nMax shrinks, so
            // after this loop listLine[1..Max] holds only the files that still need downloading.
            int nMax = int.Parse(listLine[0]);
            List<string> listFiles = new List<string>();
            for (int i = 1; i < nMax + 1; i++)
            {
                if (string.IsNullOrEmpty(listLine[i]))
                {
                    listLine.RemoveAt(i);
                    i--;
                    nMax--;
                }
                else
                {
                    string[] splitLine = listLine[i].Split(',');

                    string downfileName = splitLine[0];
                    Data_Bundle_Version bundle = Get_BundleData(downfileName);
                    // A later version in the bundle list carries this same file, so fetching it
                    // now would only be overwritten by that version.
                    if (bundle != null && nVersion < bundle.Version)
                    {
                        Debug.LogWarning("더 상위 버전의 같은 번들이 있으므로 넘어갑니다.");
                        listLine.RemoveAt(i);
                        i--;
                        nMax--;
                    }
                    else
                    {
                        int fileLength = Int32.Parse(splitLine[1]);

                        System.IO.FileInfo fi = new System.IO.FileInfo(string.Format("{0}/{1}", Application.persistentDataPath, downfileName.Substring(downfileName.IndexOf('/') + 1)));
                        // A zip already recorded in unziplist.txt was unpacked in an earlier run
                        // and is dropped, even when its archive file is gone.
                        if (downfileName.Contains("zip") && List_UnzipFiles.IndexOf(downfileName) != -1)
                        {
                            listLine.RemoveAt(i);
                            i--;
                            nMax--;
                        }
                        else if (fi.Exists && fi.Length == fileLength)
                        {
                            listFiles.Add(downfileName);
                            listLine.RemoveAt(i);
                            i--;
                            nMax--;
                        }
                        else
                        {
                            Max += 1;
                        }
                    }
                }
            }
            
            // Current doubles as the progress counter shown on the title screen, so it starts at 1
            // and ends at Max; listLine[Current] lines up with the compacted list built above.
            for (Current = 1; Current <= Max; Current += 1)
            {
                Control_Title.Instance.Txt_Infomation.text = TranslateMessage.Format(Message_Translate.Info_Resource_Download, ProcessVersion, Current, Max);

                Debug.Log(listLine[Current]);
                if (string.IsNullOrEmpty(listLine[Current]))
                {
                }
                else
                {
                    string[] splitLine = listLine[Current].Split(',');

                    string downfileName = splitLine[0];
                    int fileLength = Int32.Parse(splitLine[1]);

                    System.IO.FileInfo fi = new System.IO.FileInfo(string.Format("{0}/{1}", Application.persistentDataPath, downfileName.Substring(downfileName.IndexOf('/') + 1)));
                    if (downfileName.Contains("zip") && List_UnzipFiles.IndexOf(downfileName) != -1)
                    {
                        Debug.Log(downfileName + " was unziped");
                    }
                    else if (fi.Exists && fi.Length == fileLength)
                    {
                        Debug.Log(downfileName + " was downloaded");
                    }
                    else
                    {
                        yield return StartCoroutine(Download_And_Save(nVersion, downfileName, fileLength, 0));
                        if (downloadFailed)
                        {
                            yield break;
                        }
                        listFiles.Add(downfileName);
                    }
                }
            }

            Debug.LogWarning(ProcessVersion + " 다운로드 완료, 압축해제 시작 : " + listFiles.Count);
            Max = 0;
            for (int i = 0; i < listFiles.Count; i++)
            {
                if (listFiles[i].Contains("zip"))
                {
                    Max += 1;
                }
            }

            Current = 0;
            for (int i = 0; i < listFiles.Count; i++)
            {
                if (listFiles[i].Contains("zip"))
                {
                    Control_Title.Instance.Txt_Infomation.text = TranslateMessage.Format(Message_Translate.Info_Resource_Unpack, ProcessVersion, Current, Max);

                    string path = string.Format("{0}/{1}", Application.persistentDataPath, listFiles[i].Substring(listFiles[i].IndexOf('/') + 1));
                    if (IsUnderPersistentDataPath(path))
                    {
                        Manager_File.Unzip(path, listFiles[i]);
                    }
                    else
                    {
                        Debug.LogWarning("Invalid file name : " + listFiles[i]);
                    }
                    Current += 1;
                }
            }
            Debug.LogWarning("압축해제");
        }
    }

    /// <summary>
    /// Only paths inside the persistent data folder pass. The trailing separator keeps a sibling
    /// folder that shares the same name prefix from matching.
    /// </summary>
    private static bool IsUnderPersistentDataPath(string path)
    {
        string basePath = System.IO.Path.GetFullPath(Application.persistentDataPath).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
        string fullPath = System.IO.Path.GetFullPath(path);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    private IEnumerator Download_And_Save(int nVersion, string downfileName, int fileSize, int nCnt)
    {
        string url = string.Empty;
        if (nCnt == 0)
        {
            // The first try uses the version as its query value so shared caches can serve it;
            // retries below add a random offset to force a fresh fetch.
            url = string.Format("{0}/{1}/{2:0000}/{3}?v={2}", Global.CDN_RESOURCE_URL, Util.Get_Platform(), nVersion, downfileName);
        }
        else
        {
            url = string.Format("{0}/{1}/{2:0000}/{3}?v={4}", Global.CDN_RESOURCE_URL, Util.Get_Platform(), nVersion, downfileName, nVersion + UnityEngine.Random.Range(10000, 30000));
        }

        Debug.Log("Download_And_Save : " + nCnt);
        Debug.Log(url);

        WWW wwwFile = new WWW(url);
        yield return wwwFile;

        // A size mismatch counts as a failed download even when no error is reported.
        if (fileSize != wwwFile.bytesDownloaded)
        {
            Debug.LogWarning(wwwFile.bytesDownloaded);
            Debug.Log("다운로드 용량이 맞지 않습니다. 재시도");
            // Retries are recursive, at most 10 beyond the first try; after that the download is
            // marked failed and an alert offers to exit.
            if (nCnt < 10)
            {
                yield return StartCoroutine(Download_And_Save(nVersion, downfileName, fileSize, ++nCnt));
            }
            else
            {
                downloadFailed = true;
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_다운로드_실패));
            }
        }
        else if (string.IsNullOrEmpty(wwwFile.error))
        {
            string path = string.Empty;
            if (downfileName.IndexOf('/') != -1)
            {
                // The substring keeps the leading slash, so only the part from the first slash on
                // is kept and any folder before it is dropped.
                path = string.Format("{0}/{1}", Application.persistentDataPath, downfileName.Substring(downfileName.IndexOf('/')));
            }
            else
            {
                path = string.Format("{0}/{1}", Application.persistentDataPath, downfileName);
            }

            if (!IsUnderPersistentDataPath(path))
            {
                Debug.LogWarning("Invalid file name : " + downfileName);
                wwwFile = null;
                yield break;
            }

            System.IO.File.WriteAllBytes(path, wwwFile.bytes);
            Debug.Log(Current + " : " + downfileName + " is down");
            Debug.Log(wwwFile.size);

            wwwFile = null;

            // Downloaded files can be large, so memory is collected after each save.
            System.GC.Collect();
        }
        else
        {
            Debug.LogWarning(wwwFile.error);
            Debug.Log("다운로드 재시도");
            if (nCnt < 10)
            {
                yield return StartCoroutine(Download_And_Save(nVersion, downfileName, fileSize, ++nCnt));
            }
            else
            {
                downloadFailed = true;
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_다운로드_실패));
            }
        }
    }

	private IEnumerator Load_BundleResources()
	{
        Control_Title.Instance.Txt_Update.text = string.Format("App v{0}, Resource v{1}", Util.VersionToString(Manager_Game.Instance.AppVersion), Util.VersionToString(Instance.BundlePacker.Version));
        ProcessVersion = Util.VersionToString(BundlePacker.Version);
        Max = 0;
        for (int i = 0; i < BundlePacker.List_DataBundle.Count; i++)
        {
            if (BundlePacker.List_DataBundle[i].Type == Bundle_Type.Firsthand_Prefab)
            {
                Max++;
            }
        }
        
        Current = 0;
        for (int i = 0; i < BundlePacker.List_DataBundle.Count; i++)
        {
            Data_Bundle_Version data = BundlePacker.List_DataBundle[i];

            if (data.Type != Bundle_Type.Firsthand_Prefab)
            {
                continue;
            }

            Current++;

            Control_Title.Instance.Txt_Infomation.text = TranslateMessage.Format(Message_Translate.Info_Resource_Load, Current, Max);

            // The object name is the bundle name up to its first dot; an object of that name
            // already in the scene means the bundle is skipped.
            string objName = data.BundleName.Substring(0, data.BundleName.IndexOf('.'));
            if (GameObject.Find(objName) != null)
            {
                Debug.Log(objName + " 번들이 씬에 포함되어 있으므로 로딩하지 않습니다.");
            }
            else
            {
                string fileName = data.BundleName.Substring(0, data.BundleName.IndexOf('.'));
                yield return StartCoroutine(Manager_AssetBundle.LoadAssetBundle(fileName));
                AssetBundle bundle = Manager_AssetBundle.getAssetBundle(fileName);

                GameObject obj = Instantiate(bundle.mainAsset) as GameObject;
                obj.name = objName;
                // Passing false frees the bundle data but keeps the object just created from it
                // alive.
                Manager_AssetBundle.Unload(fileName, false);
            }
        }

		IsLoadingResource = false;
    }
}
