using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen added by Manager_Game.Load_Scene under the persistent Loading_Camera. It sets the
/// next game state at once, loads the scene on the next frame, waits for the new scene's downloaded
/// prefabs when there are any, then clears Manager_Game.IsLoading and destroys itself.
/// </summary>
public class UIControl_Loading : MonoBehaviour
{
	public string Scene_Name;
	public Game_State Next_State;
	/// <summary>
	/// First scene prefab name Manager_SceneDownloader had listed, or null when there was none.
	/// </summary>
	public string Scene_Prefab;

	/// <summary>
	/// The state changes before the load, so the new scene's Awake can overwrite it (the main menu
	/// sets MainMenu itself), and a caller can still set another state for the frames left in the
	/// old scene.
	/// </summary>
	public void Set_Loading(string sceneName, Game_State state, string scenePrefab)
	{
		Scene_Name = sceneName;
		Next_State = state;
		Scene_Prefab = scenePrefab;

		Manager_Game.Set_State(state);

		StartCoroutine(Loading_Process());
	}

	IEnumerator Loading_Process()
	{
		// 로딩 화면을 한 프레임 보여준 뒤 씬 전환.
		yield return 0;

		Application.LoadLevel(Scene_Name);

		// The new scene's Awake and Start have run after this frame.
		yield return 0;

		// 씬 프리팹을 받는 씬이면 모두 생성될 때까지 대기.
		if (Scene_Prefab != null)
		{
			while (Manager_SceneDownloader.Instance != null && !Manager_SceneDownloader.Instance.IsLoad)
				yield return 0;
		}

		Manager_Game.Instance.IsLoading = false;
		Destroy(gameObject);
	}
}
