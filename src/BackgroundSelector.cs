/*
 * Builds and scrolls a horizontal strip of kitchen cards. Awake keeps the template card as slot 0
 * (the basic kitchen) and clones one card per tier to its right, so slot k shows tier k-1.
 * Dragging moves the strip, and once released, Update glides it to the nearest slot. Scrolling
 * only positions the strip; selection happens by clicking a card.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BackgroundSelector : MonoBehaviour, IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler {

    public float padding = 50;
    public Background backgrounds;
    public BackgroundPicker picker;

    private bool dragging;
    private List<BackgroundPicker> pickers = new List<BackgroundPicker>();

    #region IDragHandler implementation

    public void OnDrag (PointerEventData eventData)
    {
        Vector2 p = GetComponent<RectTransform>().anchoredPosition;
        p.x += transform.InverseTransformDirection(eventData.delta).x;
        // Keeps the strip between the first slot at x = 0 and the last at x = -(count-1)*padding.
        p.x = Mathf.Clamp(p.x, -(pickers.Count-1) * padding, 0);
        GetComponent<RectTransform>().anchoredPosition = p;
    }

    #endregion

    #region IBeginDragHandler implementation

    public void OnBeginDrag (PointerEventData eventData)
    {
        dragging = true;
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag (PointerEventData eventData)
    {
        dragging = false;
    }

    #endregion

    void Update()
    {
        if (!dragging) {
            int closest = 0;
            float minDist = float.PositiveInfinity;
            float x = GetComponent<RectTransform>().anchoredPosition.x;
            // Finds the slot whose resting x, -i*padding, is nearest. With padding 50 and x = -70,
            // slot 1 at -50 wins, 20 away.
            for (int i = 0; i < pickers.Count; i++)
            {
                float p = -i * padding;
                if (Mathf.Abs(x - p) < minDist)
                {
                    closest = i;
                    minDist = Mathf.Abs(x - p);
                }
            }

            float finalTarget = -closest * padding;

            // Moves at most 500 units per second, so the snap is animated rather than instant.
            finalTarget = Mathf.MoveTowards(x, finalTarget, Time.deltaTime * 500);

            GetComponent<RectTransform>().anchoredPosition = new Vector2(finalTarget, 0);
        }
    }

    void OnEnable()
    {
        dragging = false;
        // The slot index is tier+1, so the selected kitchen is shown. A tier of -1 lands on the
        // basic card at x = 0.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-(GlobalVars.SelectedBG+1) * padding, 0); 
    }

    void Awake()
    {
        pickers.Add(picker);
        for (int i = 0; i < backgrounds.BackgroundsSprites.Length; i++)
        {
            var obj = Instantiate(picker.gameObject) as GameObject;
            obj.transform.SetParent(picker.transform.parent, false);
            obj.transform.localScale = picker.transform.localScale;
            // Each clone sits one padding to the right of the previously placed card.
            Vector2 nextPos = pickers[pickers.Count - 1].GetComponent<RectTransform>().anchoredPosition;
            nextPos.x += padding;
            obj.GetComponent<RectTransform>().anchoredPosition = nextPos;
            pickers.Add(obj.GetComponent<BackgroundPicker>());
            pickers[pickers.Count - 1].SetBackground(backgrounds, i);
        }

        picker.SetBasic();
    }
}
