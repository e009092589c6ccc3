/*
 * Gives scripts one static call that loads a scene by name.
 */
using UnityEngine;

public static class LoadScene
{
    public static void Load(string name)
    {
        Application.LoadLevel(name);
    }
}
