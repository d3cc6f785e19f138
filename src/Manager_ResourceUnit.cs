/*
 * Keeps one scene-surviving instance that caches unit prefabs by prefab index, loads missing
 * prefabs from asset bundles and spawns units from them. Create_Unit spawns at once when the
 * prefab slot is filled; otherwise Load_Unit_Bundle reads the bundle file, re-binds material
 * shaders, fills the slot, then spawns. Pre_Load_Heores gathers uncached indexes for a hero list
 * and loads them one after another through LoadUnit_Porcess, with Count_Pre_Load tracking how many
 * remain. m_LoadingIndexes lets concurrent requests for the same index wait on a single load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 맵 상에서 돌아가는 유닛을 관리함
/// 유닛 프리팹을 생성하고 화면에 붙이는 일을 수행함
/// </summary>
public class Manager_ResourceUnit : MonoBehaviour {

   
    /// <summary>
    /// Set by the first Awake and read through Instance; stays null until then.
    /// </summary>
    static Manager_ResourceUnit m_this = null;
    public static Manager_ResourceUnit Instance
    {
        get
        {
            return m_this;
        }
    }
    public bool Is_Pre_Loading = false;

    /// <summary>
    /// Pending preload count; LoadUnit_Porcess decrements it only while Is_Pre_Loading is set, and
    /// clears the flag when it reaches zero.
    /// </summary>
    public int Count_Pre_Load = 0;
    /// <summary>
    /// Indexed by prefab index; a null slot means that prefab is not loaded yet, so the list must
    /// already hold a slot for every index used.
    /// </summary>
    public List<Unit> List_Prefab_Units = new List<Unit>();
    public List<Unit_MapObject> List_Prefab_MapObjects = new List<Unit_MapObject>();
    public List<int> List_PreLoad_PrefabIndexes = new List<int>();
	/// <summary>
	/// Bundle names per prefab index, parallel to List_Prefab_Units.
	/// </summary>
	public List<string> List_Prefab_UnitNames = new List<string>();
    /// <summary>
    /// Prefab indexes whose bundle file is being read, so a second request waits instead of loading
    /// again.
    /// </summary>
    private HashSet<int> m_LoadingIndexes = new HashSet<int>();

    void Awake()
    {
        // A second copy destroys itself, leaving the first instance registered.
        if (Instance != null)
        {
            Debug.LogWarning("Duplication Created Manager_ResourceUnit!!");
            Destroy(gameObject);
            return;
        }
        m_this = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// With no list, only the flag is raised. Otherwise an index is queued only if its slot is
    /// empty and Manager_AssetBundle reports no loaded bundle for that name.
    /// </summary>
    public IEnumerator Pre_Load_Heores(List<int> listHeroIds = null)
    {
        if (listHeroIds == null)
        {
            Is_Pre_Loading = true;
        }
        else
        {
            for (int i = 0; i < listHeroIds.Count; i++)
            {
                Data_Unit unit = Document.Data.Get_UnitData(listHeroIds[i]);
                if (List_Prefab_Units[unit.Prefab_Index] == null)
                {
                    AssetBundle bundle = Manager_AssetBundle.getAssetBundle(List_Prefab_UnitNames[unit.Prefab_Index]);
                    if (!bundle)
                    {
                        Count_Pre_Load++;
                        List_PreLoad_PrefabIndexes.Add(unit.Prefab_Index);
                    }
                }
            }
            // Loads run in sequence; each finishes before the next starts.
            for (int i = 0; i < List_PreLoad_PrefabIndexes.Count; i++)
            {
                yield return StartCoroutine(LoadUnit_Porcess(List_PreLoad_PrefabIndexes[i]));
            }
            Is_Pre_Loading = true;
            
        }

    }
    // 유닛 번들을 로드함.
    public IEnumerator LoadUnit_Porcess(int prefabIndex)
    {
        // Fills the prefab slot from the bundle's main asset, then unloads the bundle with false,
        // which in Unity keeps the loaded prefab alive.
        yield return StartCoroutine(Manager_AssetBundle.LoadAssetBundle(List_Prefab_UnitNames[prefabIndex]));
        AssetBundle bundle = Manager_AssetBundle.getAssetBundle(List_Prefab_UnitNames[prefabIndex]);

        GameObject obj = (GameObject)bundle.mainAsset;
        Debug.Log(obj.name);
        List_Prefab_Units[prefabIndex] = obj.GetComponent<Unit>();
        Manager_AssetBundle.Unload(List_Prefab_UnitNames[prefabIndex], false);

        if (Is_Pre_Loading)
        {
            Count_Pre_Load--;
            if (Count_Pre_Load == 0)
            {
                Is_Pre_Loading = false;
                Debug.Log("Count_Pre_Load End");
            }
        }
    }

    /// <summary>
    /// 말 그대로 유닛을 만듬.
    /// </summary>
    public void Create_Unit(int nPrefabIndex, PlayData_Hero data, Vector3 pos, Quaternion rot, Vector3 scale, Transform parents, UIItem_Unit target)
    {

        if (Get_Unit(nPrefabIndex) != null)
        {

            // Spawns with identity rotation; rot is applied only as local rotation when a parent
            // is given.
            target.MyUnit = Instantiate(List_Prefab_Units[nPrefabIndex], pos, Quaternion.identity) as Unit;
            if (parents != null)
            {
                // Reparenting resets local position to zero, so pos matters only when parents is
                // null.
                target.MyUnit.transform.parent = parents;
                target.MyUnit.transform.localPosition = Vector3.zero;
                target.MyUnit.transform.localRotation = rot;
            }
            target.MyUnit.transform.localScale = scale;
            target.MyUnit.PlayData = data;
            // Battle stats are copied from the hero's play data onto the new unit.
            target.MyUnit.BattleData.Force = data.Force_Count;
            target.MyUnit.BattleData.Super_Force = data.Special_Force_Count;
            target.MyUnit.BattleData.Level = data.Hero_Level;
        }
        else
            StartCoroutine(Load_Unit_Bundle(nPrefabIndex, data, pos, rot, scale, parents, target));
    }


    public Unit Get_Unit(int nPrefabIndex)
    {
        return List_Prefab_Units[nPrefabIndex];
    }

    private IEnumerator Load_Unit_Bundle(int nPrefabIndex, PlayData_Hero data, Vector3 pos, Quaternion rot, Vector3 scale, Transform parents, UIItem_Unit target)
    {
        // Waits each frame while another coroutine loads this index; afterwards the slot may
        // already be filled.
        while (m_LoadingIndexes.Contains(nPrefabIndex))
        {
            yield return 0;
        }
        if (List_Prefab_Units[nPrefabIndex] == null)
        {
            // For bundle name "Knight" this opens persistentDataPath/unit/Knight.hlo.
            string fileName = string.Format("{0}/unit/{1}.hlo", Application.persistentDataPath, List_Prefab_UnitNames [nPrefabIndex]);
            Debug.Log (fileName);
            FileStream fs = new FileStream (fileName, FileMode.Open);
            AssetBundleCreateRequest req = AssetBundle.CreateFromMemory(Manager_File.GetByteArray(fs)); 
            m_LoadingIndexes.Add(nPrefabIndex);
            while (!req.isDone)
            {
                yield return 0;
            }

            // Each material's shader is replaced by the one Shader.Find returns for the same name;
            // materials with no match keep theirs and log a warning.
            Material[] materials = req.assetBundle.LoadAll(typeof(Material)) as Material[];
            for (int i = 0; i < materials.Length; i++)
            {
                string shaderName = materials[i].shader.name;
                Shader newShader = Shader.Find(shaderName);

                if (newShader != null)
                {
                    materials[i].shader = newShader;
                }
                else
                {
                    Debug.LogWarning("unable to refresh shader: " + shaderName + " in material " + materials[i].name);
                }
            }

            GameObject assetObj = req.assetBundle.mainAsset as GameObject;
            List_Prefab_Units[nPrefabIndex] = assetObj.GetComponent<Unit>();

            fs.Close ();
            // Unload(false) frees the bundle but keeps the prefab just stored.
            req.assetBundle.Unload(false);
            m_LoadingIndexes.Remove(nPrefabIndex);
        }

        // Same spawning and stat copy as Create_Unit, run after the prefab is available.
        target.MyUnit = Instantiate(List_Prefab_Units[nPrefabIndex], pos, Quaternion.identity) as Unit;
        if (parents != null)
        {
            target.MyUnit.transform.parent = parents;
            target.MyUnit.transform.localPosition = Vector3.zero;
            target.MyUnit.transform.localRotation = rot;
        }
        target.MyUnit.transform.localScale = scale;
        target.MyUnit.PlayData = data;
        target.MyUnit.BattleData.Force = data.Force_Count;
        target.MyUnit.BattleData.Super_Force = data.Special_Force_Count;
        target.MyUnit.BattleData.Level = data.Hero_Level;
    }
}
