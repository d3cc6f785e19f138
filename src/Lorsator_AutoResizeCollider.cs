/*
 * Sizes the attached box collider to the widget's calculated local bounds plus an 8-unit margin,
 * then removes this component.
 */
using UnityEngine;

public class Lorsator_AutoResizeCollider : MonoBehaviour
{
	public UIWidget TargetWidget;
	public BoxCollider MyCollider;
	
	void Start()
	{
		TargetWidget = this.GetComponent<UIWidget>();
		MyCollider = this.GetComponent<BoxCollider>();
		
		TargetWidget.CalculateBounds();
		
		MyCollider.center = TargetWidget.localCenter;
		MyCollider.size = TargetWidget.localSize + new Vector2(8.0f, 8.0f);
		
		Destroy(this);
	}
}
