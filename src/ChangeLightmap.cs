/*
 * At startup, swaps in a far lightmap texture loaded from Resources for the first scene lightmap
 * entry, then assigns the array back to LightmapSettings.
 */
using UnityEngine;

public class ChangeLightmap : MonoBehaviour
{

    private LightmapData [] lightMapArray;
    private LightmapData mapData;
    /// <summary>
    /// Number of lightmap entries replaced, counting from index 0.
    /// </summary>
    private int LightMapTextureCnt = 1;
    // Use this for initialization
    void Start()
    {
        lightMapArray = UnityEngine.LightmapSettings.lightmaps;
        Debug.Log("Lightmap Length : " + lightMapArray.Length);
        for (int i = 0; i < LightMapTextureCnt; i++)
        {
            mapData = new LightmapData();
            // The "as" cast yields null if the loaded asset isn't a Texture2D.
            mapData.lightmapFar = Resources.Load("Lightmap/lightmap_00_02") as Texture2D;
            lightMapArray[i] = mapData;
        }

        UnityEngine.LightmapSettings.lightmaps = lightMapArray;
    }

}
