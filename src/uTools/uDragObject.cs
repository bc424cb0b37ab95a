/*
 * Moves a UI element with the pointer while it is dragged, acting on its own RectTransform unless
 * another one is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace uTools
{
    [AddComponentMenu("uTools/Internal/Drag Object(uTools)")]
    public class uDragObject : MonoBehaviour, IDragHandler
    {
        public RectTransform target;

        RectTransform cacheTarget
        {
            get
            {
                // The fallback is stored in target, so the lookup runs only once.
                if (target == null) target = GetComponent<RectTransform>();
                return target;
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 fromPos = cacheTarget.localPosition;
            // The delta is added as is: at (10,0,0), a delta of (3,-2) gives (13,-2,0).
            Vector3 toPos = fromPos + new Vector3(eventData.delta.x, eventData.delta.y, 0);

            uTweenPosition.Begin(cacheTarget.gameObject, fromPos, toPos, 0.02f, 0f);
        }
    }
}
