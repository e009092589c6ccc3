/*
 * Keeps the current recipe's sticky notes in stack order and moves them in response to MainLogic
 * events. A new recipe destroys them, each added food spawns a tilted note, closing the recipe
 * window slides them into a row, and each item reaching the pot drops the first matching note and
 * shifts the later ones left by one slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickyNoteController : MonoBehaviour
{
    public static StickyNoteController Instance;

    public GameObject StickyNotePrefab;
    public Transform StickyNoteSpawnPosition;
    public Transform StickyNoteStackPosition;

    public float DelayBetweenNoteStartSlide = 0.7f;
    public float NoteSpacing = 1.4f;

    /// <summary>
    /// Index 0 is the leftmost slot; the list is recreated on each OnEnable, so notes spawned
    /// before a re-enable are no longer tracked.
    /// </summary>
    private List<StickyNote> _activeNotes;

    /// <summary>
    /// Gets the StickyNote For this idx
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public StickyNote GetNote(int idx)
    {
        return _activeNotes[idx];
    }

    /// <summary>
    /// We need to move these to UI front as its management is done long after kitchen node created
    /// </summary>
    public void RestoreAllLayers()
    {
        foreach (StickyNote note in _activeNotes)
        {
            foreach (SpriteRenderer rend in note.GetComponentsInChildren<SpriteRenderer>())
            {
                rend.sortingLayerName = "Default";
            }
        }
    }

    private void OnEnable()
    {
        Instance = this;

        _activeNotes = new List<StickyNote>();

        MainLogic ml = MainLogic.self;
        ml.OnNewRecipe += OnNewRecipe;
        ml.OnFoodAddedToRecipe += OnFoodAddedToRecipe;
        ml.OnNewRecipeWindowClosed += OnNewRecipeWindowClosed;
        ml.OnItemAdded += OnItemAdded;
    }

    private void OnDisable()
    {
        MainLogic ml = MainLogic.self;
        ml.OnNewRecipe -= OnNewRecipe;
        ml.OnFoodAddedToRecipe -= OnFoodAddedToRecipe;
        ml.OnNewRecipeWindowClosed -= OnNewRecipeWindowClosed;
        ml.OnItemAdded -= OnItemAdded;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Callbacks from mainlogic
    /// </summary>
    /// <param name="recipe"></param>    
    public void OnNewRecipe(Recipe recipe)
    {
        foreach (StickyNote note in _activeNotes)
        {
            if (note != null)
            {
                // A note already destroyed compares equal to null in Unity and is skipped.
                Destroy(note.gameObject);
            }
        }

        _activeNotes.Clear();
    }

    public void OnFoodAddedToRecipe(string food)
    {
        // Random tilt between -10 and +10 degrees around z.
        Quaternion quat = Quaternion.Euler(0, 0, -10.0f + Random.Range(0.0f, 20.0f));
        GameObject instance = Instantiate(StickyNotePrefab, StickyNoteSpawnPosition.position, quat) as GameObject;
        StickyNote note = instance.GetComponent<StickyNote>();
        note.Ini(food);
        _activeNotes.Add(note);
    }

    /// <summary>
    /// Now the screen has closed, the active notes slide into their places in the stack
    /// </summary>
    public void OnNewRecipeWindowClosed()
    {
        Vector3 target = StickyNoteStackPosition.transform.position;
        for (int i = 0; i < _activeNotes.Count; i++)
        {
            // Example with spacing 1.4 and delay 0.7: the note at index 2 waits 1.4 seconds, then
            // slides to 2.8 units right of the stack position.
            _activeNotes[i].MoveToInitialPosition(target, i * DelayBetweenNoteStartSlide);
            target.x += NoteSpacing;
        }
    }

    public void OnItemAdded(Item item)
    {
        // Declared outside the loop so the shift loop resumes at the removed note's index; with no
        // match it equals Count and nothing moves.
        int idx;
        for (idx = 0; idx < _activeNotes.Count; idx++)
        {
            if (item.ItemName == _activeNotes[idx].ItemName)
            {
                _activeNotes[idx].DropOffCounter();
                _activeNotes.RemoveAt(idx);
                break;
            }
        }

        for (; idx < _activeNotes.Count; idx++)
        {
            // Example: notes A, B, C and item B; B drops, and C, now at index 1, moves left by
            // NoteSpacing into B's slot.
            _activeNotes[idx].CollapseBy(NoteSpacing);
        }
    }


}
