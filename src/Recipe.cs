/// <summary>
/// A dish: its name, also its achievement key, and the item names it needs, one per note.
/// </summary>
[System.Serializable]
public class Recipe
{
    public string Name;
    public string[] Ingredients;
}
