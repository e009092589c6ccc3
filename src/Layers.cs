/// <summary>
/// Physics layers: food riding the conveyor, and food in play once thrown.
/// </summary>
public enum Layers
{
    Ingredients = 10,
    Items = 11
}
