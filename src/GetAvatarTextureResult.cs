using System.Collections.Generic;

/// <summary>
/// Receives an avatar load's result: the user or platform ids and, when one was found, "texture".
/// </summary>
public delegate void GetAvatarTextureResult(Dictionary<string, object> result);
