using System;

/// <summary>A reference to an asset loaded on demand; the packs keep one for their atlas.</summary>
[Serializable]
public class ResourceReference
{
}
