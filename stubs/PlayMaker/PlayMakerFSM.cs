// A plain stand-in for the PlayMaker state-machine component, written for this project: the game's
// files only declare a field of this type.
public class PlayMakerFSM : UnityEngine.MonoBehaviour {
}
