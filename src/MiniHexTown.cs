/// <summary>The town of a hex, created by HexInfo.CreateTown.</summary>
public class MiniHexTown : MiniHexInfo {
}
