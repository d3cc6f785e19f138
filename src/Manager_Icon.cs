/*
 * Caches icon textures by name in Have_Materials and counts how many UITextures use each one. The
 * Set_* methods load a texture from the Resources folder, a file under persistentDataPath, or a
 * download. They reuse a cached entry when one exists, then size the target. Release_DownloadImage
 * finds the entry by the texture's name, which every loader sets to the cache key, and frees the
 * texture when the last user lets go. AddImageMaterial and GetImageMaterial are static and work
 * through the singleton, so Awake must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using System.IO;


[Serializable]
public class Managed_Material {
    /// <summary>
    /// Cached texture shared by every UITexture that uses this entry.
    /// </summary>
    public Texture2D    texture           = null;

    public Managed_Material_Type    Type                = Managed_Material_Type.None;
    public bool                     Save                = false;
    /// <summary>
    /// Number of targets using texture; the texture is freed when this drops to 0 in
    /// Release_DownloadImage.
    /// </summary>
    public int                      RefererCount        = 0;
    /// <summary>
    /// Key of this entry in Have_Materials.
    /// </summary>
    public string                   BundleName          = string.Empty;
    public Status_ImageDownload     Status              = Status_ImageDownload.None;
}

public class Manager_Icon : MonoBehaviour {

    private	static	Manager_Icon	m_this = null;

	public	Dictionary<string, Managed_Material>	Have_Materials	= new Dictionary<string, Managed_Material>();

	public	static	Manager_Icon	Instance		{ get { return m_this; } }

    public static string localAssetBundlePath;

    void Awake () {
        if (Instance != null) {
            Destroy(this.gameObject);
            return;
        }

        // Root under which Image_Download saves and reads files.
        localAssetBundlePath = Application.persistentDataPath + "/";

		m_this	= this;
	}

    int GCCount = 0;
    /// <summary>
    /// Does nothing for a target with no texture or one whose texture name is not cached. Each
    /// release lowers the count by one. Every 10th call, counted across all entries, forces a full
    /// GC.
    /// </summary>
    public void Release_DownloadImage(UITexture target) {
        if (target.mainTexture == null) {
            return;
        }

        Managed_Material mat = GetImageMaterial(target.mainTexture.name);
        if (mat == null) {
            Debug.LogWarning("mat is null");
            return;
        }

        mat.RefererCount --;
        GCCount ++;
        if (GCCount % 10 == 0) {
            GC.Collect();
        }

        // Textures from the Resources folder are unloaded through Resources. Others were made here
        // or downloaded and are destroyed. Either way the entry is removed, so the next request
        // loads the texture again.
        if (mat.Type == Managed_Material_Type.Resources) {
            if (mat.RefererCount == 0 && mat.Status == Status_ImageDownload.Load) {
                Resources.UnloadAsset(Have_Materials[mat.BundleName].texture);
                Have_Materials.Remove(mat.BundleName);
            }
        } else {
            if (mat.RefererCount == 0 && mat.Status == Status_ImageDownload.Load) {
                GameObject.DestroyImmediate(mat.texture, true);
                Have_Materials.Remove(mat.BundleName);
            }
        }
        target.Status = Status_ImageDownload.None;
    }

    /// <summary>
    /// These checks depend on the numeric order of Item_Type. Cash and FreeCash are tested before
    /// the "&lt;= IconStar" range. Any type up to IconStar uses number (int)type*10: a value of 3
    /// gives item_type_icon_0030.png.
    /// </summary>
    public void Set_IconByRewardType(UITexture target, Item_Type packageType, int nIndex, int nWidth, int nHeight) {
        if (packageType == Item_Type.Hero) {
            Set_Resources_Folder_Icon(target, string.Format("icon_hero_{0:0000}", nIndex) , nWidth, nHeight);
        } else if (packageType == Item_Type.EquipItem) {
            // Indexes the equip list directly by nIndex, whereas items are looked up through
            // Find_ItemByIndex.
            Data_EquipItem temp = Document.Data.List_EquipItemData[nIndex];
            Set_Resource_Icon(target, string.Format("equip_item_{0:00000}.png", temp.Icon_Index), nWidth, nHeight);
        } else if (packageType == Item_Type.Item) {
            Data_Item temp = Document.Data.Find_ItemByIndex(nIndex);
            Set_Resource_Icon(target, string.Format("item_type_icon_{0:0000}.png", temp.Icon_Index), nWidth, nHeight);
        } else if (packageType == Item_Type.Cash || packageType == Item_Type.FreeCash) {
            Set_Resource_Icon(target, "item_type_icon_0010.png", nWidth, nHeight);
        } else if (packageType <= Item_Type.IconStar) {
            Set_Resource_Icon(target, string.Format("item_type_icon_{0:0000}.png", (int)packageType*10), nWidth, nHeight);
        } else if (packageType < Item_Type.Buff_TimeAttack) {
            Set_IconByItem(target, packageType, nIndex, nWidth, nHeight);
        } else {
            Debug.LogWarning("packageType is error : " + packageType);
        }
    }

    /// <summary>
    /// Only nIndex is used: 12 gives icon_item_0012.png.
    /// </summary>
    public void Set_IconByItem(UITexture target, Item_Type packageType, int nIndex, int nWidth, int nHeight) {
        Set_Resource_Icon(target, string.Format("icon_item_{0:0000}.png", nIndex), nWidth, nHeight);
    }

    public void Set_ImageDownload(UITexture target, string fileName, int width, int height, bool isUrl) {
        Set_ImageDownload(target, fileName, width, height, Color.white, isUrl);
    }

    /// <summary>
    /// Loads from the Resources folder, not from persistentDataPath like the five-argument
    /// overload.
    /// </summary>
    public void Set_Resource_Icon(UITexture target, string fileName, int nWidth, int nHeight) {
        Set_Resources_Folder_Icon(target, fileName, nWidth, nHeight, Color.white);
    }
    public void Set_Resources_Folder_Icon(UITexture target, string fileName, int nWidth, int nHeight) {
        Set_Resources_Folder_Icon(target, fileName, nWidth, nHeight, Color.white);
    }

    /// <summary>
    /// Cuts the name at the first '.', so "equip_item_00042.png" is cached as "equip_item_00042"
    /// and loaded from Resources path "Texture/equip_item_00042". A width or height of 0 takes the
    /// texture's own size.
    /// </summary>
    public void Set_Resources_Folder_Icon(UITexture target, string fileName, int nWidth, int nHeight, Color color) {
        if (fileName.Contains(".")) {
            fileName = fileName.Substring(0, fileName.IndexOf('.'));
        }
        Managed_Material mat = GetImageMaterial(fileName);
        if (mat == null) {
            mat             = new Managed_Material();
            mat.BundleName  = fileName;
            mat.Type        = Managed_Material_Type.Resources;
            mat.Status      = Status_ImageDownload.Load;
            mat.RefererCount= 1;
            Have_Materials.Add(fileName, mat);
            
            string path = string.Format("Texture/{0}", fileName);
            Texture2D texture = Resources.Load<Texture2D>(path);
            mat.texture = texture;
            // Naming the texture after the cache key is what lets Release_DownloadImage find the
            // entry again.
            mat.texture.name = fileName;
            target.mainTexture = mat.texture;
            target.color = color;
            target.Status = Status_ImageDownload.Load;
        } else {
            target.mainTexture = mat.texture;
            mat.RefererCount ++;
        }
        
        if (nWidth == 0) {
            target.width = target.mainTexture.width;
        } else {
            target.width = nWidth;
        }

        if (nHeight == 0) {
            target.height = target.mainTexture.height;
        } else {
            target.height = nHeight;
        }

        target.color = color;

        if (target.panel == null) {
            target.CreatePanel();
        }
    }

    

    /// <summary>
    /// Reads the file from persistentDataPath and caches it under the full name, extension
    /// included. If the file is missing, it shows the Resources "black_fill" texture and returns.
    /// Nothing is cached or counted in that case, and the size is not set.
    /// </summary>
    public void Set_Resource_Icon(UITexture target, string fileName, int nWidth, int nHeight, Color color) {
        Managed_Material mat = GetImageMaterial(fileName);

        if (!File.Exists(string.Format("{0}/{1}", Application.persistentDataPath, fileName))) {
            Debug.Log("Not Found Image File : " + fileName);
            target.mainTexture = Resources.Load<Texture2D>("black_fill");
            return;
        }

        if (mat == null) {
            mat             = new Managed_Material();
            mat.BundleName  = fileName;
            mat.Type        = Managed_Material_Type.Resource;
            mat.Status      = Status_ImageDownload.Load;
            mat.RefererCount= 1;
            Have_Materials.Add(fileName, mat);

            byte[] fileData = File.ReadAllBytes(string.Format("{0}/{1}", Application.persistentDataPath, fileName));
            // The 4x4 size is only a starting size, because LoadImage resizes the texture to the
            // image. The final true creates it as a linear texture.
            mat.texture     = new Texture2D(4, 4, TextureFormat.ARGB32, false, true);
            mat.texture.LoadImage(fileData);
            mat.texture.name = fileName;
            target.mainTexture = mat.texture;
            target.color = color;
            target.Status = Status_ImageDownload.Load;
        } else {
            target.mainTexture = mat.texture;
            mat.RefererCount ++;
        }

        target.color        = color;
        if (nWidth == 0) {
            target.width = target.mainTexture.width;
        } else {
            target.width = nWidth;
        }

        if (nHeight == 0) {
            target.height = target.mainTexture.height;
        } else {
            target.height = nHeight;
        }

        if (target.panel == null) {
            target.CreatePanel();
        }
    }


    public void Set_ImageDownload(UITexture target, string fileName, int width = 0, int height = 0) {
        Set_ImageDownload(target, fileName, width, height, Color.white, false);
    }

    /// <summary>
    /// An empty or null name does nothing. A name that is not a URL is prefixed with the CDN image
    /// root. The download itself is done by the UITexture, which also gets the !isUrl flag.
    /// </summary>
    public void Set_ImageDownload(UITexture target, string fileName, int width, int height, Color color, bool isUrl) {
        
        if (string.IsNullOrEmpty(fileName)) { return; }

        if (!isUrl) {
            fileName = string.Format("{0}/{1}", Global.CDN_IMAGE_ROOT, fileName);        // 기본 경로 설정
        }

        target.ImageDownload(fileName, !isUrl, width, height, color);
    }

    /// <summary>
    /// Takes a reference first, then polls every frame until another loader marks the entry loaded.
    /// If width and height are both 0, it uses the texture's own size.
    /// </summary>
    private IEnumerator WaitForLoad(UITexture target, Managed_Material mat, int width, int height, Color color, bool isUrl) {
        Debug.Log("Wait For Load : " + mat.BundleName);
        mat.RefererCount ++;

        while(mat.Status != Status_ImageDownload.Load) { yield return 0; }
        
        target.mainTexture = mat.texture;
        if (width == 0 && height == 0) {
            target.width = mat.texture.width;
            target.height = mat.texture.height;
        } else {
            target.width = width;
            target.height = height;
        }
    }

    /// <summary>
    /// The cache key is the part after the last '/', so "hero/a.png" is cached as "a.png". A file
    /// saved under localAssetBundlePath is still found by the full relative name.
    /// </summary>
    private IEnumerator Image_Download(UITexture target, string fileName, int width, int height, Color color, bool isUrl) {
        string fullUrl = fileName;
        string bundleName = fileName;
        if (bundleName.IndexOf('/') != -1) {
            bundleName = bundleName.Substring(fileName.LastIndexOf('/') + 1);
        }

        if (!isUrl) {
            fullUrl = string.Format("{0}/{1}", Global.CDN_IMAGE_ROOT, fileName);        // 기본 경로 설정
        }

        string strTargetName = target.name;

        Managed_Material mat = GetImageMaterial(bundleName);

        if (mat == null) {
            Debug.Log("메모리에 없는 텍스처 : " + bundleName);

            mat = new Managed_Material();
            // A new entry starts with one reference, which belongs to this target.
            mat.RefererCount ++;
            mat.BundleName = bundleName;

            // Only non-URL names are looked for on disk; URLs are always downloaded.
            if (!isUrl && System.IO.File.Exists(localAssetBundlePath + fileName)) {
                byte[] fileData = File.ReadAllBytes(localAssetBundlePath + fileName);
                Texture2D tex   = new Texture2D(4, 4, TextureFormat.ARGB32, false, true);
                tex.LoadImage(fileData);
                AddImageMaterial(bundleName, mat);
                mat.texture     = tex;
                mat.texture.name= bundleName;
                mat.Status      = Status_ImageDownload.Load;
            } else {
                WWW www = new WWW(fullUrl);
                while (!www.isDone) { yield return 0; }

                if (www.isDone && www.error == null) {

                    // 키가 없다면 추가한다.
                    if (!Have_Materials.ContainsKey(bundleName)) {
                        Have_Materials.Add(bundleName, mat);
                        mat.texture = www.texture;
                        mat.texture.name = bundleName;
                        mat.BundleName = bundleName;
                        if (!isUrl) {
                            // Only CDN-relative names are stored on disk, so the next load can
                            // skip the download.
                            File.WriteAllBytes(localAssetBundlePath + fileName, www.bytes);
                        }
                        mat.Status = Status_ImageDownload.Load;
                    } else {
                        Debug.LogWarning("중복 다운로드 : " + fullUrl);
                        // The duplicate copy is destroyed, and the target takes a reference on the
                        // existing entry and waits for it to finish loading.
                        GameObject.DestroyImmediate(www.texture);

                        mat = GetImageMaterial(bundleName);
                        mat.RefererCount++;
                        while (mat.Status != Status_ImageDownload.Load) {
                            Debug.LogWarning("!mat.IsLoad");
                            yield return 0;
                        }
                    }
                } else {
                    // On error no entry is added and mat.texture stays null; the target is still
                    // given it below.
                    Debug.Log("www 에러 URL : " + www.url);
                    Debug.Log("www 에러 이유 : " + www.error);
                }
                www.Dispose();
                www = null;
            }
        } else {
            // A cache hit adds a reference and waits in case another download is still running.
            mat.RefererCount ++;
            while (mat.Status != Status_ImageDownload.Load) {
                yield return 0;
            }
        }

        target.mainTexture = mat.texture;
        target.color = color;


        target.Status = Status_ImageDownload.Load;
        if (width == 0 && height == 0) {
            target.width = mat.texture.width;
            target.height = mat.texture.height;
        } else {
            target.width = width;
            target.height = height;
        }
    }

    /// <summary>
    /// A duplicate key only logs an error; the existing entry is kept and material is not stored.
    /// </summary>
    public static void AddImageMaterial(string bundleName, Managed_Material material) {
        if (m_this.Have_Materials.ContainsKey(bundleName)) {
            Debug.LogError("이미 추가된 메테리얼");
        } else {
            material.BundleName = bundleName;
            m_this.Have_Materials.Add(bundleName, material);
        }

    }


    /// <summary>
    /// Returns null when the key is absent, so callers branch on null.
    /// </summary>
    public static Managed_Material GetImageMaterial(string url) {
        if (m_this.Have_Materials.ContainsKey(url)) {
            return m_this.Have_Materials[url];
        } else {
            return null;
        }
    }
}
