/*
 * Lays control element prefabs out as UI children on a grid of 4 columns and 2 rows. Each
 * container pairs a prefab with its connected interactables and its top-left cell.
 * PaintControlElements destroys the painted children, then instantiates, connects and anchors a
 * copy for each usable container. RepositionControlElement and ReconnectControlElement find a
 * container by its prefab reference, write the changed copy back into the list and repaint.
 * AddElementCointainer and RemoveElementContainer only edit the list, so their change shows at the
 * next paint.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControlPanelManager : MonoBehaviour
{
    /// <summary>
    /// A struct, so a container taken from the list is a copy and must be stored back by index for
    /// a change to stick.
    /// </summary>
    [System.Serializable]
    public struct ElementContainer
    {
        public ControlElement ControlElement;
        public Interactable[] ConnectedObjects;
        // Element position
        public int XPosition;
        /// <summary>
        /// Rows count downward from the top edge of the panel, as the flipped anchor math in
        /// PaintControlElements shows.
        /// </summary>
        public int YPosition;
    }

    // Background size
    public const int XSize = 4;
    public const int YSize = 2;
    // List of ElementContainers that hold ControlElements, that can be painted on the background
    public List<ElementContainer> ElementContainers;

    void Start ()
    {
        PaintControlElements();
    }
	
    // Find ElementContainer by ControlElement reference
    private ElementContainer FindElementContainer(ControlElement controlElement)
    {
        foreach (ElementContainer element in ElementContainers)
        {
            if (element.ControlElement == controlElement) return element;
        }
        // When nothing matches, this returns a default container with a null element, and callers
        // then search the list for that value.
        return new ElementContainer();
    }

    public void PaintControlElements()
    {
        // Earlier copies are destroyed, so repositioning or reconnecting replaces them.
        foreach (ControlElement painted in GetComponentsInChildren<ControlElement>())
        {
            Destroy(painted.gameObject);
        }
        foreach (ElementContainer element in ElementContainers)
        {
            // Containers missing a prefab or a connection array are skipped; an empty array still
            // paints.
            if (element.ControlElement != null && element.ConnectedObjects != null)
            {
                ControlElement instance = Instantiate(element.ControlElement);
                // Passing false keeps the prefab's local values instead of preserving its world
                // position under the new parent.
                instance.transform.SetParent(transform, false);
                instance.SetConnectedObjects(element.ConnectedObjects);

                var rectPosition = instance.GetComponent<RectTransform>();

                // Example: XPosition 1 and Width 2 give xMin 0.25 and xMax 0.75 on the 4-column
                // grid.
                float xMin = (float)element.XPosition / ControlPanelManager.XSize;
                float xMax = (float)(element.XPosition + instance.Width) / ControlPanelManager.XSize;

                // Y is flipped below: YPosition 0 and Height 1 give yMin 0.5 and yMax 0, so the
                // anchors span 0.5 to 1, the top half.
                float yMin = (float)(element.YPosition + instance.Height) / ControlPanelManager.YSize;
                float yMax = (float)element.YPosition / ControlPanelManager.YSize;

                rectPosition.anchorMin = new Vector2(xMin, 1 - yMin);
                rectPosition.anchorMax = new Vector2(xMax, 1 - yMax);
                // Zero offsets make the rect fill exactly the anchored area.
                rectPosition.offsetMax = new Vector2(0, 0);
                rectPosition.offsetMin = new Vector2(0, 0);
            }
        }
    }

    public void AddElementCointainer(ControlElement controlElement, Interactable[] connectedObjects, int xPosition, int yPosition)
    {
        if(controlElement != null && ElementContainers != null)
        {
            ElementContainer elementContainer = new ElementContainer();

            elementContainer.ControlElement = controlElement;
            elementContainer.ConnectedObjects = connectedObjects;
            elementContainer.XPosition = xPosition;
            elementContainer.YPosition = yPosition;

            ElementContainers.Add(elementContainer);
        }
    }

    public void RepositionControlElement(ControlElement controlElement, int xPosition, int yPosition)
    {
        if (controlElement != null && ElementContainers != null)
        {
            var elementContainer = FindElementContainer(controlElement);
            // IndexOf compares the struct's fields, so it finds the entry that
            // FindElementContainer returned.
            int index = ElementContainers.IndexOf(elementContainer);
            if (index >= 0)
            {
                elementContainer.XPosition = xPosition;
                elementContainer.YPosition = yPosition;
                ElementContainers[index] = elementContainer;
                PaintControlElements();
            }
        }
    }

    public void ReconnectControlElement(ControlElement controlElement, Interactable[] connectedObjects)
    {
        if(controlElement != null && connectedObjects != null && ElementContainers != null)
        {
            var elementContainer = FindElementContainer(controlElement);
            int index = ElementContainers.IndexOf(elementContainer);
            if (index >= 0)
            {
                elementContainer.ConnectedObjects = connectedObjects;
                ElementContainers[index] = elementContainer;
                PaintControlElements();
            }
        }
    }

    public void RemoveElementContainer(ControlElement controlElement)
    {
        if(controlElement != null && ElementContainers != null)
        {
            var elementContainer = FindElementContainer(controlElement);
            if (ElementContainers.Contains(elementContainer))
            {
                // No repaint follows, so an instance already painted for this element stays until
                // PaintControlElements runs again.
                ElementContainers.Remove(elementContainer);
            }
        }
    }

    public void ResetControlElements()
    {
        if(ElementContainers != null)
        {
            // Resets the instances that PaintControlElements created; the prefabs in the
            // containers were never started or connected.
            foreach (ControlElement element in GetComponentsInChildren<ControlElement>())
            {
                element.Reset();
            }
        }
    }


}
