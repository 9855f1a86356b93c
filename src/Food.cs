using UnityEngine;

public enum FoodType
{
    FoodSingle,
    FoodEndless,
    WaterSingle,
    WaterEndless
}

/// <summary>
/// What eating adds to one stat.
/// </summary>
[System.Serializable]
public class FoodValue
{
    public StatType type;
    public int value;
}

/// <summary>
/// Something to eat or drink. PlayerController.Eat adds its values to the player's stats.
/// </summary>
public class Food : MonoBehaviour, IInterractable
{
    public bool enable_to_eat = true;
    public FoodType TypeOfFood;
    public FoodValue[] values;

    public virtual InterractableType interractale_type { get { return InterractableType.Food; } }

    public MonoBehaviour GetMB()
    {
        return this;
    }

    /// <summary>
    /// A water barrel hides until its time has passed; single food is used up.
    /// </summary>
    public void Eated()
    {
        water_barrel barrel = GetComponent<water_barrel>();
        if (barrel)
            barrel.Use();
        else if (TypeOfFood == FoodType.FoodSingle || TypeOfFood == FoodType.WaterSingle)
            Destroy(gameObject);
    }
}
