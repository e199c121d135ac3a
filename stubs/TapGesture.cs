// Stand-in for the gesture plug-in's tap event: the object that the tap landed on.
using UnityEngine;

public class TapGesture
{
    public GameObject Selection;
}
