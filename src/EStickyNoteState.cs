/// <summary>
/// States of a sticky note, numbered Spawned 0 through Dropping 4.
/// </summary>
public enum EStickyNoteState
{
    Spawned,
    SlidingIn,
    Waiting,
    Shifting,
    Dropping
}
