/*
 * Init mirrors the character texture horizontally and loads char_00001.png into it through
 * Manager_Icon.
 */
using UnityEngine;

public class ControlUI_Tutorial_UI : MonoBehaviour
{
    public UITexture Texture_Character;

    public void Init()
    {
        Texture_Character.flip = UIBasicSprite.Flip.Horizontally;
        Manager_Icon.Instance.Set_Resource_Icon(Texture_Character, "char_00001.png", 0, 0);
    }
}
