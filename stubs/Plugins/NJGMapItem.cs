// Stand-in for NJG MiniMap's map item: only the members this project calls.
using UnityEngine;

public class NJGMapItem : MonoBehaviour
{
    public int type;
}
