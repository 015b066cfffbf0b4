// Stand-in for the soft-shadow asset's shadow-casting polygon, which can't be had here: the scripts
// only switch it on and off, so it is a plain Behaviour.
public class SFPolygon : UnityEngine.Behaviour
{
}
