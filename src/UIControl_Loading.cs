using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen added by Manager_Game.Load_Scene under the persistent Loading_Camera. It loads the
/// scene on the next frame and sets the next game state with the load, waits for the new scene's downloaded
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

	public void Set_Loading(string sceneName, Game_State state, string scenePrefab)
	{
		Scene_Name = sceneName;
		Next_State = state;
		Scene_Prefab = scenePrefab;

		StartCoroutine(Loading_Process());
	}

	/// <summary>
	/// The state the game was in when the scene was asked for.
	/// </summary>
	Game_State State_AtLoad;

	/// <summary>
	/// The state changes with the load, after the new scene's Awake and before its Start, so the old
	/// scene's objects never run in the next scene's state; a scene whose Awake set its own state (the
	/// main menu sets MainMenu) keeps it.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if (Manager_Game.Instance.State == State_AtLoad)
			Manager_Game.Set_State(Next_State);
	}

	IEnumerator Loading_Process()
	{
		// 로딩 화면을 한 프레임 보여준 뒤 씬 전환.
		yield return 0;

		State_AtLoad = Manager_Game.Instance.State;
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
