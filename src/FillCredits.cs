/*
 * Builds a credits list from the Credits text resource and scrolls it vertically with wrap-around.
 * Start clears any children and turns each line into a heading, text, spacer or image element
 * under this transform. It then caches the scale and rect sizes and deactivates the object. Update
 * lets a mouse drag move the list and carries the drag's speed on for about a second after
 * release. Automatic scrolling resumes once timeBeforeAutoScroll has passed, and every move goes
 * through setPositionDiff.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillCredits : MonoBehaviour
{
    public GameObject head1;
    public GameObject head2;
    public GameObject head3;
    public GameObject text1;
    public GameObject spacer;
    public GameObject image;

    public float timeBeforeAutoScroll = 3f;
    public float autoScrollSpeed = 2f;

    private float mousePosition;
    private float velocity;
    private float lerpProgress;
    private float yScale;
    /// <summary>
    /// Starts below zero so automatic scrolling runs from the first Update.
    /// </summary>
    private float autoScrollTimer = -1f;
    private bool autoScrollEnabled = true;

    private RectTransform rectTransform;
    private RectTransform parentRectTransform;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentsInChildren also returns this transform itself, which is why the check below
        // is needed; Destroy takes effect at the end of the frame.
        foreach (Transform child in transform.GetComponentsInChildren<Transform>())
        {
            //We do not destroy ourself, obviously
            if(!transform.Equals(child))
                Destroy(child.gameObject);
        }

        if (head1 != null && head2 != null && head3 != null && text1 != null && spacer != null && image != null)
        {
            var textAsset = Resources.Load("Credits") as TextAsset;
            // Splitting on '\n' can leave '\r' at line ends; the Trim in createNewElement removes
            // it.
            var lineSeparation = textAsset.text.Split('\n');
            foreach(string line in lineSeparation)
            {
                GameObject element = createNewElement(line);
                CreditsElement ce = element.GetComponent<CreditsElement>();
                //If the element we've just created has Credit Element component, then spaces must be created
                if (ce != null)
                {
                    // A line with a CreditsElement component is added as top spacer, then element,
                    // then bottom spacer, and a spacing of zero adds nothing.
                    createSpacer(ce.SpacingTop);
                    setElementParent(element);
                    createSpacer(ce.SpacingBottom);
                }
                else
                {
                    setElementParent(element);
                }
            }
        }
        else
        {
            Debug.LogError("FillCredits is missing a reference");
        }
        yScale = transform.lossyScale.y;
        rectTransform = GetComponent<RectTransform>();
        parentRectTransform = transform.parent.GetComponent<RectTransform>();
        Vector3 temp = transform.position;
        temp.y = 0;
        transform.position = temp;
        // Update does not run until something re-enables the object.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousePosition = Input.mousePosition.y;
            autoScrollEnabled = false;
        }
        if (Input.GetMouseButton(0))
        {
            float diff = Input.mousePosition.y - mousePosition;

            //Dont update velocity anymore while we're supposed to be done
            if (!Input.GetMouseButtonUp(0))
            {
                // Velocity eases toward the per-frame drag distance with factor deltaTime * 40,
                // which is 0.8 at 0.02 s; above 0.025 s the factor passes 1 and the unclamped lerp
                // overshoots.
                velocity = Mathf.LerpUnclamped(velocity, diff, Time.deltaTime * 40);
            }
            mousePosition = Input.mousePosition.y;

            setPositionDiff(diff);
        }
        if (Input.GetMouseButtonUp(0))
        {
            // For the next second the list keeps moving by velocity, scaled from full down to zero
            // as lerpProgress falls.
            lerpProgress = 1;
            autoScrollTimer = timeBeforeAutoScroll;
            autoScrollEnabled = true;
        }
        if (lerpProgress > 0)
        {
            setPositionDiff(Mathf.Lerp(0, velocity, lerpProgress));
            lerpProgress -= Time.deltaTime;
        }
        if (autoScrollTimer > 0)
        {
            autoScrollTimer -= Time.deltaTime;
        }
        else if(autoScrollEnabled)
        {
            // The speed is scaled by Screen.height over the parent's height: speed 2 on a
            // 1920-pixel screen with a 960-unit parent moves 4 units per second.
            setPositionDiff(autoScrollSpeed * (Screen.height / parentRectTransform.sizeDelta.y) * Time.deltaTime);
        }
    }

    void setElementParent(GameObject elem)
    {
        elem.transform.SetParent(transform, false);
    }

    GameObject createNewElement(string text)
    {
        // Indentation is counted before trimming. Zero spaces chooses head1, one chooses head2,
        // two chooses head3, and three or more chooses text1, unless the trimmed line is empty
        // (spacer) or starts with [Image].
        var indentation = calculateIndentation(text);
        text = text.Trim();
        GameObject elem;
        if (text.StartsWith("[Image]"))
        {
            elem = Instantiate(image);
        }
        else if(string.Empty.Equals(text))
        {
            elem = Instantiate(spacer);
        }
        else if(indentation == 0)
        {
            elem = Instantiate(head1);
        }
        else if(indentation == 1)
        {
            elem = Instantiate(head2);
        }
        else if(indentation == 2)
        {
            elem = Instantiate(head3);
        }
        else
        {
            elem = Instantiate(text1);
        }
        if (text != null)
        {
            if (text.StartsWith("[Image]"))
            {
                var elem_image = elem.GetComponent<Image>();
                if (elem_image)
                {
                    // The rest of the line after the tag is the sprite's Resources path, so
                    // "[Image]Logo" loads the sprite Logo.
                    elem_image.sprite = Resources.Load<Sprite>(text.Replace("[Image]", string.Empty));
                }
            }
            else
            {
                Text elem_text = elem.GetComponent<Text>();
                if (elem_text)
                {
                    elem_text.text = text;
                }
            }
        }
        return elem;
    }

    void createSpacer(float size)
    {
        //Zero is default and should skip creating spacers
        if (size > 0)
        {
            GameObject spacer = Instantiate(this.spacer);
            LayoutElement layout = spacer.GetComponent<LayoutElement>();
            layout.preferredHeight = size;
            setElementParent(spacer);
        }
    }

    int calculateIndentation(string text)
    {
        int i = 0;
        // Only leading spaces count; a tab or any other character ends the count, and an all-space
        // line returns its full length.
        foreach(char c in text)
        {
            if (' '.Equals(c))
            {
                i++;
            }
            else
            {
                return i;
            }
        }
        return i;
    }
    //Adjust position by difference and give it wrap around
    void setPositionDiff(float diff)
    {
        var calcPosition = transform.position;
        calcPosition.y += diff;
        //This is basically an equation to calculate a period of sorts
        //The + rectTransform.sizeDelta.y is because we're centered normally, but need to be off screen.
        //The * yScales is in case of scaled canvas or scrollrect elements
        float wrapAround = (rectTransform.sizeDelta.y + parentRectTransform.sizeDelta.y) * yScale;
        // The list wraps at both ends without keeping the overshoot. With content 2000, parent
        // 1000 and yScale 1 the period is 3000, so y 3010 becomes 0 and y -5 becomes 3000.
        if (calcPosition.y < 0)
        {
            calcPosition.y = wrapAround;
        }
        if(calcPosition.y > wrapAround)
        {
            calcPosition.y = 0;
        }
        transform.position = calcPosition;
    }
}
