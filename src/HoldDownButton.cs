/*
 * Keeps its connected Interactables, and the Interactable on itself or a child, on only while the
 * pointer is held on the button. Init switches them all off, both at Start and at the end of the
 * frame after Reset. A pointer press turns each one on, and both a release and leaving the button
 * turn each one off. Objects that implement IPushButton get UpdatePushButtonValue with true or
 * false instead of Activate or Deactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

    public class HoldDownButton : ControlElement, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        /// <summary>
        /// The Interactable found on this object or its children; it is kept from an earlier Init
        /// if a later search finds none.
        /// </summary>
        private Interactable OwnInteractable;
        private void Init()
        {
            foreach (Interactable item in GetConnectedObjects())
            {
                // Only connected objects that report IsActive are switched off here.
                if (item != null && item.IsActive)
                {
                item.Deactivate();
                }
            }

            // GetComponentInChildren also searches this GameObject itself.
            Interactable localInteractable = gameObject.GetComponentInChildren<Interactable>();
            if (localInteractable != null)
            {
                OwnInteractable = localInteractable;
            }

            if (OwnInteractable != null)
            {
                OwnInteractable.Deactivate();
            }

        }
        protected override void Start()
        {
            base.Start();
            Init();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            foreach (Interactable item in GetConnectedObjects())
            {
                if (item != null)
                {
                    // The IPushButton check comes first, so such objects are never sent Activate
                    // here.
                    if (item is IPushButton)
                    {
                    ((IPushButton)item).UpdatePushButtonValue(true);
                    }
                    else
                    {
                    item.Activate();
                    }
                }
            }

            if (OwnInteractable != null)
            {
                if (OwnInteractable is IPushButton)
                {
                ((IPushButton)OwnInteractable).UpdatePushButtonValue(true);
                }
                else
                {
                OwnInteractable.Activate();
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            foreach (Interactable item in GetConnectedObjects())
            {
                if (item != null)
                {
                    if (item is IPushButton)
                    {
                    ((IPushButton)item).UpdatePushButtonValue(false);
                    }
                    else
                    {
                    item.Deactivate();
                    }
                }
            }

            if (OwnInteractable != null)
            {
                if (OwnInteractable is IPushButton)
                {
                ((IPushButton)OwnInteractable).UpdatePushButtonValue(false);
                }
                else
                {
                OwnInteractable.Deactivate();
                }
            }
        }

        /// <summary>
        /// Dragging the pointer off the button ends the hold just like a release, so nothing stays
        /// on while the pointer is elsewhere.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            foreach (Interactable item in GetConnectedObjects())
            {
                if (item != null)
                {
                    if (item is IPushButton)
                    {
                    ((IPushButton)item).UpdatePushButtonValue(false);
                    }
                    else
                    {
                    item.Deactivate();
                    }
                }
            }

            if (OwnInteractable != null)
            {
                if (OwnInteractable is IPushButton)
                {
                ((IPushButton)OwnInteractable).UpdatePushButtonValue(false);
                }
                else
                {
                OwnInteractable.Deactivate();
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Init waits for the end of the current frame, so it acts on the connected objects as
            // they stand after this frame's updates.
            StartCoroutine(InitEndOfFrame());
        }

        private IEnumerator InitEndOfFrame() {
            yield return new WaitForEndOfFrame();

            Init();
        }
    }   
