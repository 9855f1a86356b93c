using UnityEngine;

public enum InterractableType
{
    Enemy,
    Food,
    Ally
}

/// <summary>
/// Something the player can act on once InterractableSercher reports it in range.
/// </summary>
public interface IInterractable
{
    InterractableType interractale_type { get; }
    MonoBehaviour GetMB();
}
