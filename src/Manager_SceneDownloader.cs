using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the listed bundles in order at startup and sets IsLoad once all their main objects exist.
/// </summary>
public class Manager_SceneDownloader : MonoBehaviour
{
	public bool IsLoad = false;
	public EMTransition Transition;

	static Manager_SceneDownloader m_this = null;
	public static Manager_SceneDownloader Instance
	{
		get { return m_this; }
	}

	public List<string> List_ScenePrefabNames = new List<string>();

	// Use this for initialization
	void Awake ()
	{
		m_this = this;
		IsLoad = false;
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		for(int i = 0 ; i < List_ScenePrefabNames.Count ;i++)
		{
			Debug.Log(List_ScenePrefabNames[i]);
			// Waiting on each load keeps the bundles loading one at a time, in list order.
			yield return StartCoroutine(Manager_AssetBundle.LoadAssetBundle(List_ScenePrefabNames[i]));

			AssetBundle bundle = Manager_AssetBundle.getAssetBundle(List_ScenePrefabNames[i]);
			Debug.Log(bundle);
			GameObject obj = Instantiate(bundle.mainAsset) as GameObject;
		}

		Debug.LogWarning("IsLoad!!!!!");
		// Other code can poll IsLoad; it turns true only after every bundle's main asset is
		// instantiated.
		IsLoad = true;
	}
	/// <summary>
	/// Rebinds each material in the bundle to the shader of the same name found at runtime, keeping
	/// the bundled shader when none is found.
	/// </summary>
	void RefreshShader(AssetBundle bundle)
	{
		Material[] materials = bundle.LoadAll(typeof(Material)) as Material[];
		
		for ( int i = 0; i < materials.Length; ++i ) // Iterate over the the materials
		{
			string shaderName = materials[i].shader.name;                             // Save the shader name
			Shader  shader     = Shader.Find( shaderName );                           // Get an in game shader
			if ( shader != null )                                                     // Does it exist?
				materials[i].shader = shader;                                       // Set the material shader to it
			else
				Debug.LogWarning("unable to refresh shader: " + shaderName + " in material " + materials[i].name);
		}
	}
}
