// Stand-in for the NJG minimap's item: it holds the icon type; no map is drawn.
using UnityEngine;

public class NJGMapItem : MonoBehaviour
{
    public int type;
}
