/*
 * Singleton holding game colors and effect sprites; the lookup maps four effect shape types to
 * EffectSprite slots.
 */
using UnityEngine;

public class ResourceManager : SingletonPersistent<ResourceManager>
{
    public Color[] ColorInGame;
    public Color Color_bg_normal;


    public Color Color_Effect_SuperBall;    
    public Color Color_Effect_FastCannon;    
    public Color Color_Effect_SuperBar;

    public Color Color_Effect_SlowMotion;

    public Sprite[] EffectSprite;

    public override void Awake()
    {        
        base.Awake();        
    }

    // 0 :Superball, 1 :Canon, 2 :SlowMotion, 3: FlashBar
    public Sprite Get_Sprite_Effect_By_Index(ShapeType type)
    {
        // Needs at least four sprites in the array; any other type returns null.
        if (type == ShapeType.E_SuperBall)
            return EffectSprite[0];        
        if (type == ShapeType.E_FastCanon)
            return EffectSprite[1];

        if (type == ShapeType.E_SlowMotion)
            return EffectSprite[2];

        if (type == ShapeType.E_FlashBar)
            return EffectSprite[3];

        return null;
    }	
    


}
