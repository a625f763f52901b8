/*
 * Flags that a screen layer copies into its own opaque and fullScreen state.
 */
using UnityEngine;

public class QuaterexLayoutDesc : MonoBehaviour
{
    public bool opaque = false;
    public bool fullScreen = false;
}
