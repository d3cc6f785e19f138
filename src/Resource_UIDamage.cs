/*
 * Drives one floating combat text: a damage number, a heal number or a message above a unit. Each
 * setter stops running iTweens on the root and both labels, sets the text, points FollowTarget at
 * the unit with an offset above it between the stage's game and UI cameras, stores the display
 * time in the inherited LeftTime, and starts a scale tween, a rise tween and an alpha fade. Damage
 * and heal use Text_Damage with alpha; messages use Text_Text with alphaText. Release_Resource
 * clears the label text and Target.
 */
using UnityEngine;

public class Resource_UIDamage : Managed_Resource {

    public Transform Target;
    public UILabel Text_Damage;
    public UILabel Text_Text;
    public TweenAlpha alpha;
    public TweenAlpha alphaText;


    public UIFollowTarget FollowTarget;

    public void SetDamage(Unit_Base target, Damage_Type type, int nDamage, float fUseTime, Color color)
    {
        if (this.gameObject == null)
        {
            Debug.LogError("who's call?");
        }
        // Stopping old tweens first lets a reused object restart cleanly.
        iTween.Stop(gameObject);
        iTween.Stop(Text_Damage.gameObject);
        iTween.Stop(Text_Text.gameObject);
        Text_Text.text = string.Empty;
        Text_Damage.text = nDamage.ToString();
        float offsetPosY = 1.5f;
        FollowTarget.IsTimer = true;
        FollowTarget.target = target.transform;
        FollowTarget.enabled = true;
        FollowTarget.gameCamera = Manager_Stage.Instance.GameCamera;
        FollowTarget.uiCamera = Manager_Stage.Instance.UICamera;
        FollowTarget.transform.localScale = Vector3.one;

        // Units float the text above their scaled nav height: NavHeight 2 with UnitScale 1.5 gives
        // 3.5; other targets use 1.
        if (target is Unit)
        {
            Unit temp = (Unit)target;
            FollowTarget.Offset = new Vector3(0, temp.Control_Move.NavHeight * temp.BattleData.UnitScale + 0.5f, 0);
        }
        else
        {
            FollowTarget.Offset = new Vector3(0, 1, 0);
        }
        Color use_color = Color.white;

        switch (type)
        {
            // Type picks size, color and motion: Enemy_Critical sets the rise to 2×50 = 100 local
            // units instead of 75, and Hero_Normal stretches a 1s display to 1.3s.
            case Damage_Type.Enemy_Normal: Text_Damage.fontSize = 72; break;
            case Damage_Type.Enemy_Critical: use_color = new Color(1, 0.72f, 0f); Text_Damage.fontSize = 108; offsetPosY = 2; break;
            case Damage_Type.Hero_Normal: use_color = Color.red; Text_Damage.fontSize = 60; fUseTime *= 1.3f; break;
            case Damage_Type.Hero_Critical: use_color = Color.red; Text_Damage.fontSize = 80; break;
            case Damage_Type.Damage_Refrect:
                use_color = Color.blue;
                Text_Damage.fontSize = 72;
                break;
        }
        // These battle types shrink text to 70%, truncated: 108 becomes 75.
        switch (Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Boss_Raid:
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Raid:
            case Battle_Type.Guild_Battle:
                {
                    Text_Damage.fontSize = (int)((float)Text_Damage.fontSize * 0.7f);
                }
                break;
        }

        // Black serves as "no override", falling back to the type color.
        if (color != Color.black)
        {
            Text_Damage.color = color;
        }
        else
        {
            Text_Damage.color = use_color;
        }
        LeftTime = fUseTime;
        // The punch takes the first 40% of the display time; the rise and fade span all of it.
        iTween.PunchScale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), fUseTime * 0.4f);
        iTween.MoveTo(Text_Damage.gameObject, iTween.Hash("islocal", true, "position", new Vector3(0, (offsetPosY * 50), 0), "time", fUseTime, "easetype", iTween.EaseType.easeOutElastic));
        alpha.duration = fUseTime;
        alpha.ResetToBeginning();
        alpha.Play();
    }

    /// <summary>
    /// 몹 메세지를 보여줌
    /// </summary>
    public void SetMessage(Unit target, string message, Color color, int nFontSize, float fUseTime)
    {
        IsUsed = true;
        iTween.Stop(gameObject);
        iTween.Stop(Text_Damage.gameObject);
        iTween.Stop(Text_Text.gameObject);
        Text_Text.text = message;
        Text_Damage.text = string.Empty;
        float offsetPosY = 2;
        FollowTarget.IsTimer = true;
        FollowTarget.target = target.transform;
        FollowTarget.enabled = true;
        FollowTarget.gameCamera = Manager_Stage.Instance.GameCamera;
        FollowTarget.uiCamera = Manager_Stage.Instance.UICamera;
        // Unlike the other setters, the target must be a Unit here, since its nav height is read
        // directly.
        FollowTarget.Offset = new Vector3(0, target.Control_Move.NavHeight * target.BattleData.UnitScale + 0.5f, 0);
        this.transform.localScale = new Vector3(1, 1, 1);

        Text_Text.color = color;
        Text_Text.fontSize = nFontSize;

        LeftTime = fUseTime;
        iTween.PunchScale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), fUseTime * 0.4f);
        iTween.MoveTo(Text_Text.gameObject, iTween.Hash("islocal", true, "position", new Vector3(0, (offsetPosY * 50), 0), "time", fUseTime, "easetype", iTween.EaseType.easeOutElastic));
        alphaText.duration = fUseTime;
        alphaText.ResetToBeginning();
        alphaText.Play();
    }


	public void SetHeal(Unit_Base target, Damage_Type type, int nHeal, float fUseTime)
	{
		IsUsed = true;
		iTween.Stop(gameObject);
		iTween.Stop(Text_Damage.gameObject);
		iTween.Stop(Text_Text.gameObject);
        Text_Text.text = string.Empty;
		// A heal of 250 shows "+250".
		Text_Damage.text = string.Format ("+{0}", nHeal);
        // The label's position is reset so the rise starts from its base position.
        Text_Damage.transform.localPosition = Vector3.zero;
		float offsetPosY = 1.5f;
		FollowTarget.IsTimer = true;
		FollowTarget.target = target.transform;
		FollowTarget.enabled = true;
		FollowTarget.gameCamera = Manager_Stage.Instance.GameCamera;
        FollowTarget.uiCamera = Manager_Stage.Instance.UICamera;
        FollowTarget.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

		if (target is Unit)
		{
            Unit temp = (Unit)target;
            FollowTarget.Offset = new Vector3(0, temp.Control_Move.NavHeight * temp.BattleData.UnitScale + 0.5f, 0);
		}
		else
		{
			FollowTarget.Offset = new Vector3(0, 1, 0);
		}
        this.transform.localScale = Vector3.one;

		// BloodHP heals show yellow, all others green.
		if (type == Damage_Type.BloodHP)
			Text_Damage.color = Color.yellow;
		else 
			Text_Damage.color = Color.green;

        Text_Damage.fontSize = 64;
        // Base size 64 becomes 44 in these battle types.
        switch (Manager_Game.Instance.BattleType)
        {
            case Battle_Type.Boss_Raid:
            case Battle_Type.Colosseum:
            case Battle_Type.Guild_Raid:
            case Battle_Type.Guild_Battle:
                {
                    Text_Damage.fontSize = (int)((float)Text_Damage.fontSize * 0.7f);
                }
                break;
        }


		LeftTime = fUseTime;
        // Heals scale to normal size and rise linearly instead of punching and bouncing.
        iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), fUseTime * 0.4f);
        iTween.MoveTo(Text_Damage.gameObject, iTween.Hash("islocal", true, "position", new Vector3(0, (offsetPosY * 50), 0), "time", fUseTime, "easetype", iTween.EaseType.linear));
		alpha.duration = fUseTime;
		alpha.ResetToBeginning();
		alpha.Play();
	}

	protected override void Release_Resource ()
	{
        // Base cleanup runs first, then the label text and Target are cleared.
        base.Release_Resource();
        Text_Damage.text = string.Empty;
		Target = null;
    }
}
