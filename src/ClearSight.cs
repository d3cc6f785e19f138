using UnityEngine;

/// <summary>
/// 카메라 앞쪽으로 ray캐스팅을 하여, 카메라와 플레이어 사이를 가리는 개체에
/// 투명하게 표현하는 컴포넌트를 부여합니다.
/// </summary>
public class ClearSight : MonoBehaviour
{
    public float DistanceToPlayer = 10.0f;
    public int MaskLayer = -1;

    void Start()
    {
        //InteractAble 레이어만 적용되도록함 (index는 20임)
        MaskLayer = 1 << 20;
    }

    void FixedUpdate()
    {
        // RaycastAll returns every blocker within range, not only the nearest one.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, DistanceToPlayer, MaskLayer);
        for (int i = 0; i < hits.Length; i++)
        {
            Renderer theRenderer = hits[i].collider.renderer;
            if (theRenderer == null) continue;

            AutoTransparent at = theRenderer.GetComponent<AutoTransparent>();

            if (at == null)
            {
                at = theRenderer.gameObject.AddComponent<AutoTransparent>();
            }
            // This runs every physics step the object blocks the view. The component is added once
            // and then reused.
            at.BeTransparent();
        }
    }
}
