/*
 * Holds the level's light angle, tints and reflection map, registers itself as Global.levelSun on
 * Awake, and draws an editor icon at its position.
 */
using UnityEngine;

public class LevelFxSun : MonoBehaviour
{
    public Vector3 lightAngle;
    public Color lightTint;
    public Texture reflectionMap;
    public Color rimTint;
    
    void Awake()
    {
        Global.levelSun = this;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "gizmos_tex_levelSun.tif", false);
    }
}
