/*
 * Controls a battle zone object. Init collects the active child particle systems once and hides
 * the object. AwakeZone shows it again, builds a lightmap asset name from the battle type and
 * selected world or stage, and sets the fog color. Load_LightMap loads the bundle named
 * LightMap_Name and then swaps its texture into the scene lightmaps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_Zone : MonoBehaviour {
	public List<ParticleSystem> List_Particles = new List<ParticleSystem> ();
	public bool IsInit;

	public Color FogColor;
	public Color Unit_Color = new Color (0.55f, 0.55f, 0.55f);

	int LightMapTextureCnt = 1;

	public int BaseLevel;
	public float RotateY;

	public bool IsLoad;
	
	//---라이트맵
	public int LightMapIndex;
	LightmapData[] lightMapArray = null;
	LightmapData mapData;
	AssetBundle bundle = null;

	public string LightMap_Name;

	public void Init () {
		if (IsInit)
			return;

		// Runs before SleepZone deactivates the object, since this call without arguments skips
		// inactive components.
		ParticleSystem[] Array_Particles = (ParticleSystem[])GetComponentsInChildren<ParticleSystem> ();
		List_Particles.AddRange (Array_Particles);

		SleepZone ();

		IsInit = true;
	}

	public void AwakeZone () {
		IsLoad = false;
		gameObject.SetActive (true);

		// Marks the zone initialised even if Init was never called, so a later Init returns at
		// once.
		IsInit = true;

		string assetName = string.Empty;
		switch (Manager_Game.Instance.BattleType) {
			case Battle_Type.Stage:
			case Battle_Type.Time_Attack:
                if (Manager_Game.Instance.IsTest) {
                    // World numbers of 100 or more take their map number from elsewhere: test mode
                    // subtracts 100 from the map's World_Index, normal play uses Selected_Stage.
                    if (Document.PlayingData.Selected_World >= 100) {
                        // The 00 format pads to two digits: world 3 with LightMapIndex 1 gives
                        // resource_lightmap_world_03_01.
                        assetName = string.Format("resource_lightmap_world_{0:00}_{1:00}", FindObjectOfType<MapInfo>().World_Index - 100, LightMapIndex);
                    } else {
                        assetName = string.Format("resource_lightmap_world_{0:00}_{1:00}", FindObjectOfType<MapInfo>().World_Index, LightMapIndex);
                    }
                } else {
                    if (Document.PlayingData.Selected_World >= 100) {
                        assetName = string.Format("resource_lightmap_world_{0:00}_{1:00}", Document.PlayingData.Selected_Stage, LightMapIndex);
                    } else {
                        assetName = string.Format("resource_lightmap_world_{0:00}_{1:00}", Document.PlayingData.Selected_World, LightMapIndex);
                    }
				}

                int world;
                if (Document.PlayingData.Selected_World >= 100) {
                    world = Document.PlayingData.Selected_Stage;
                } else {
                    world = Document.PlayingData.Selected_World;
                }
				// The world number indexes the fog color table directly, so it must lie inside
				// that array.
				FogColor = Global.LightMap_FogColors [world];
				break;
			case Battle_Type.Colosseum:
			case Battle_Type.Guild_Battle:
				assetName = string.Format ("resource_lightmap_pvp_{0:00}", LightMapIndex);
				break;
			case Battle_Type.Boss_Raid:
            case Battle_Type.Guild_Raid:
				// Raid maps use a 1 to 200 camera clip range.
				Camera.main.nearClipPlane = 1f;
				Camera.main.farClipPlane = 200f;

                int raidIndex = Document.PlayingData.Selected_Stage;
                // Stage 9 reuses the lightmap of raid 3; every raid uses lightmap index 0.
                if (Document.PlayingData.Selected_Stage == 9)
                    raidIndex = 3;

				assetName = string.Format ("resource_lightmap_world_{0:00}_{1:00}", raidIndex, 0);
				break;
			case Battle_Type.Tower:
				assetName = string.Format ("resource_lightmap_tower_{0:00}", LightMapIndex);
				break;
			case Battle_Type.Daily_Dungeon:
            case Battle_Type.Infinity_Dungeon:
				assetName = string.Format ("resource_lightmap_daily_{0:00}", LightMapIndex);
				FogColor = new Color (0.2f, 0.2f, 0.2f);
				break;
		}

		// PvP, raid and tower battles set no fog color, so FogColor keeps its current value.
		RenderSettings.fogColor = FogColor;
		Debug.Log (assetName);

		IsLoad = true;
	}

	IEnumerator Load_LightMap () {
		yield return StartCoroutine (Manager_AssetBundle.LoadAssetBundle (LightMap_Name));

		Change_LightMap ();
	}

	void Change_LightMap () {

		// Changes a copy of the current lightmap array, which needs at least LightMapTextureCnt
		// entries, and assigns it back afterwards.
		lightMapArray = LightmapSettings.lightmaps;
		Debug.Log ("Lightmap Length : " + lightMapArray.Length);

		bundle = Manager_AssetBundle.getAssetBundle (LightMap_Name);
		Debug.Log (bundle.name + " : " + bundle.mainAsset.GetType ());
		
		for (int i = 0; i < LightMapTextureCnt; i ++) {
			mapData = new LightmapData ();
			// The bundle's main asset is cast with as, so a non-texture asset leaves lightmapFar
			// null.
			mapData.lightmapFar = bundle.mainAsset as Texture2D;
			lightMapArray [i] = mapData;
		}
		
		LightmapSettings.lightmaps = lightMapArray;
		
		IsLoad = true;
	}
      
	/// <summary>
	/// Hides the zone; AwakeZone shows it again.
	/// </summary>
	public void SleepZone () {
		gameObject.SetActive (false);
	}
}
