using System;

/// <summary>Sound-event id of a shield.</summary>
[Serializable]
public class AkShieldID {
}
