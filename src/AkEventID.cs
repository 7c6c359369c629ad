/// <summary>
/// A sound event of the audio engine, as set on a component in the editor.
/// </summary>
public class AkEventID {
}
