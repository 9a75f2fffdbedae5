/*
 * Scrolls the renderer's main texture by setting its offset each frame to the elapsed time
 * multiplied by the U and V speeds.
 */
using UnityEngine;

public class LogoFlow : MonoBehaviour
{
    private Renderer render;
    public float m_SpeedU = 0.1f;
    public float m_SpeedV = -0.1f;
    
    void Awake () 
    {
        render = this.GetComponent<Renderer> ();
    }
	
	void Update () 
    {
        float offsetU = Time.time * m_SpeedU;
        float offsetV = Time.time * m_SpeedV;
        
        if (render)  
        {
            // Example: at 10 seconds with the default speeds, the offset is (1, -1).
            render.material.mainTextureOffset = new Vector2 (offsetU, offsetV);
        }
    }
}
