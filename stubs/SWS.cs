// Stand-in for the Simple Waypoint System (SWS): the scripts only enable a passenger's path mover.
namespace SWS {
	public class splineMove : UnityEngine.MonoBehaviour { }
}
