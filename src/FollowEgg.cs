/*
 * An empty MonoBehaviour with no fields or behaviour; attaching it has no effect.
 */
using UnityEngine;

public class FollowEgg : MonoBehaviour 
{
}
