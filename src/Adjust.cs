/*
 * Reads the sprite's UV array into uvs at start and rewrites the x of its first four entries from
 * offset and width.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class Adjust : MonoBehaviour
{
	
    public SpriteRenderer sprite;
    public Vector2[] uvs;
    public float offset = .1f;
    public float width = .2f;
	// Use this for initialization
	void Start ()
    {
        uvs = sprite.sprite.uv;
        // With the defaults, the four x values become 0.5, 0.6, 0.8 and 0.7.
        uvs[0].x = 0.5f;
        uvs[1].x = 0.5f + offset;
        uvs[2].x = 0.5f + offset + width;
        uvs[3].x = 0.5f + width;
    }
}
