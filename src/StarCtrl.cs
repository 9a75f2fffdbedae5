/*
 * Colours the first amount stars yellow. It never recolours the others, and an amount above the
 * array length throws.
 */
using UnityEngine;

public class StarCtrl : MonoBehaviour
{
    public UISprite[] stars;

    public void SetStar(int amount)
    {
        for (int i = 0; i < amount;i++ )
        {
            stars[i].color = Color.yellow;
        }
    }

}
