// Stand-in for EasyTouch Controls: only the members this project calls.
using UnityEngine;

public class ETCButton : MonoBehaviour
{
}

public class ETCTouchPad : MonoBehaviour
{
    public bool activated = true;
}
