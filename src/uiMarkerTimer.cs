/// <summary>Marker holder of a timed quest.</summary>
public class uiMarkerTimer : uiMarkerHolder {
}
