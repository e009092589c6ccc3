using UnityEngine;
using System.Collections;

/// <summary>
/// States run Spawned, SlidingIn, Waiting. Shifting is used while closing a gap, and Dropping ends
/// in Destroy.
/// </summary>
public class StickyNote : MonoBehaviour 
{
    public string ItemName;

    public SpriteRenderer NoteRenderer;
    public SpriteRenderer ItemRenderer;

    public float NoteSlideSpeed = 3.0f;
    private EStickyNoteState _noteState;
    /// <summary>
    /// The leftover delay is kept here so CollapseBy can restart a slide without resetting its
    /// wait.
    /// </summary>
    private float _remaingingDelay = 0.0f;
    private Vector3 _currentTarget = new Vector3();

    private void Start()
    {
        _noteState = EStickyNoteState.Spawned;
    }
	
    /// <summary>
    /// Initializes the note with a particular item
    /// </summary>
    /// <param name="itemName"></param>
    public void Ini(string itemName)
    {
        ItemName = itemName;
        ItemRenderer.sprite = MainLogic.self.GetFoodSpriteFromName(itemName);
    }

    /// <summary>
    /// Asks the note to slide to a new position in the stack after the delay
    /// </summary>
    /// <param name="position"></param>
    /// <param name="delay"></param>
    public void MoveToInitialPosition(Vector3 position, float delay)
    {
        StartCoroutine(SlideToInitialPosition(position, delay));
    }

    /// <summary>
    /// coroutinn
    /// </summary>
    /// <param name="position"></param>
    /// <param name="delay"></param>
    /// <returns></returns>
    private IEnumerator SlideToInitialPosition(Vector3 position, float delay)
    {
        // Stored so CollapseBy can retarget a slide that is still in progress.
        _currentTarget = position;
        _remaingingDelay = delay;
        _noteState = EStickyNoteState.SlidingIn;

        while (_remaingingDelay > 0.0f)
        {
            _remaingingDelay -= Time.deltaTime;
            yield return null;
        }

        while (true)
        {
            float move = Time.deltaTime * NoteSlideSpeed;
            Vector3 pos = transform.position;

            // Snaps to the target once it is within one frame's step, so it never overshoots.
            // Motion is toward negative x only, so the target must lie left of the note. At speed
            // 3 and 60 fps each step is 0.05.
            if (Mathf.Abs( position.x - pos.x) <= move)
            {
                transform.position = position;
                _noteState = EStickyNoteState.Waiting;
                break;
            }

            pos.x -= move;
            transform.position = pos;

            yield return null;
        }

    }

    /// <summary>
    /// We can update the target if it has not reached its destination
    /// </summary>
    /// <param name="move"></param>
    public void CollapseBy(float move)
    {
        // A note still sliding in gets a shifted target and keeps its remaining delay; any other
        // note shifts from where it stands now.
        if (_noteState == EStickyNoteState.SlidingIn)
        {
            _currentTarget.x -= move;
            StopAllCoroutines();
            StartCoroutine(SlideToInitialPosition(_currentTarget, _remaingingDelay));
        }
        else
        {
            // A call during an earlier shift starts a second coroutine, so the distances add up.
            StartCoroutine(MoveNoteBy(move));
        }
    }

    /// <summary>
    /// Coroutine
    /// </summary>
    /// <param name="move"></param>
    /// <returns></returns>
    private IEnumerator MoveNoteBy(float move)
    {
        _noteState = EStickyNoteState.Shifting;

        while (move > 0.0f)
        {
            // Half the slide speed: 1.5 units per second at the default of 3.
            float thisFrame = Time.deltaTime * NoteSlideSpeed * 0.5f;
            // Clamped so the total distance moved equals move exactly.
            float movement = Mathf.Min(move, thisFrame);

            Vector3 pos = transform.position;
            pos.x -= movement;
            transform.position = pos;

            move -= movement;

            yield return null;
        }

        _noteState = EStickyNoteState.Waiting;
    }

    /// <summary>
    /// Controller asks the note to drop off the top of the widow with an animation
    /// </summary>
    public void DropOffCounter()
    {
        // Repeated calls are ignored so the fade does not restart.
        if (_noteState == EStickyNoteState.Dropping)
        {
            return;
        }

        // Stops any slide or shift so it cannot fight the fall.
        StopAllCoroutines();
        _noteState = EStickyNoteState.Dropping;
        StartCoroutine(DropAnimation());
    }

    private IEnumerator DropAnimation()
    {
        float alpha = 1.0f;
        float speed = 0.5f;

        while (alpha > 0.0f)
        {
            // Alpha fades to zero over about one second, while fall speed grows by 5 per second
            // from 0.5.
            speed += Time.deltaTime * 5.0f;
            alpha -= Time.deltaTime;

            NoteRenderer.color = new Color(1, 1, 1, alpha);
            ItemRenderer.color = new Color(1, 1, 1, alpha);

            Vector3 pos = transform.position;
            pos.y -= speed * Time.deltaTime;
            transform.position = pos;

            yield return null;
        }

        Destroy(gameObject);
    }

}
