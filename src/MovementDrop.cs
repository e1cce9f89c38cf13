/*
 * ThrowDrop throws drops of this type ahead rather than to either side.
 */
using UnityEngine;

public class MovementDrop : Drop
{
}
