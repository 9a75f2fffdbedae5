/*
 * An empty component with no fields or behaviour; adding it to an object changes nothing.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class Lookmotion : MonoBehaviour 
{
   
}
